// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// The tables of the in-memory document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
	public class ObjectTable : IEnumerable<RhinoObject>
	{
		readonly RhinoDoc m_doc;
		internal readonly List<RhinoObject> m_objects = new List<RhinoObject>();
		internal ObjectTable(RhinoDoc doc) { m_doc = doc; }
		public RhinoDoc Document => m_doc;
		public int Count => m_objects.Count(o => !o.IsDeleted);
		IEnumerable<RhinoObject> Live => m_objects.Where(o => !o.IsDeleted);
		public IEnumerator<RhinoObject> GetEnumerator() { return Live.ToList().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public BoundingBox BoundingBox
		{
			get
			{
				BoundingBox b = BoundingBox.Empty;
				foreach (RhinoObject o in Live) if (o.IsVisible) b.Union(o.Geometry.GetBoundingBox(true));
				return b;
			}
		}
		Guid AddObject(RhinoObject o)
		{
			o.m_doc = m_doc;
			// An id given in the attributes is kept unless another object has it.
			if (o.m_attributes.ObjectId == Guid.Empty || m_objects.Any(x => x.Id == o.m_attributes.ObjectId)) o.m_attributes.ObjectId = Guid.NewGuid();
			m_objects.Add(o);
			return o.Id;
		}
		Guid AddGeometry(GeometryBase geometry, ObjectAttributes attributes)
		{
			if (geometry == null) return Guid.Empty;
			return AddObject(RhinoObject.Create(geometry.Duplicate(), attributes == null ? m_doc.CreateDefaultAttributes() : attributes.Duplicate()));
		}
		public Guid Add(GeometryBase geometry) { return AddGeometry(geometry, null); }
		public Guid Add(GeometryBase geometry, ObjectAttributes attributes) { return AddGeometry(geometry, attributes); }
		public Guid AddPoint(Point3d point) { return AddGeometry(new Geometry.Point(point), null); }
		public Guid AddPoint(Point3d point, ObjectAttributes attributes) { return AddGeometry(new Geometry.Point(point), attributes); }
		public Guid[] AddPoints(IEnumerable<Point3d> points) { return points.Select(p => AddPoint(p)).ToArray(); }
		public Guid AddPointCloud(IEnumerable<Point3d> points, ObjectAttributes attributes) { return AddGeometry(new PointCloud(points), attributes); }
		public Guid AddLine(Point3d from, Point3d to) { return AddGeometry(new LineCurve(from, to), null); }
		public Guid AddLine(Point3d from, Point3d to, ObjectAttributes attributes) { return AddGeometry(new LineCurve(from, to), attributes); }
		public Guid AddLine(Line line, ObjectAttributes attributes) { return AddGeometry(new LineCurve(line), attributes); }
		public Guid AddPolyline(IEnumerable<Point3d> points) { return AddGeometry(new PolylineCurve(points), null); }
		public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes) { return AddGeometry(new PolylineCurve(points), attributes); }
		public Guid AddCurve(Curve curve) { return AddGeometry(curve, null); }
		public Guid AddCurve(Curve curve, ObjectAttributes attributes) { return AddGeometry(curve, attributes); }
		public Guid AddBrep(Brep brep) { return AddGeometry(brep, null); }
		public Guid AddBrep(Brep brep, ObjectAttributes attributes) { return AddGeometry(brep, attributes); }
		public Guid AddSurface(Surface surface) { return AddGeometry(surface, null); }
		public Guid AddMesh(Mesh mesh) { return AddGeometry(mesh, null); }
		public Guid AddMesh(Mesh mesh, ObjectAttributes attributes) { return AddGeometry(mesh, attributes); }
		public Guid AddTextDot(string text, Point3d location) { return AddGeometry(new TextDot(text, location), null); }
		public Guid AddTextDot(string text, Point3d location, ObjectAttributes attributes) { return AddGeometry(new TextDot(text, location), attributes); }
		public Guid AddTextDot(TextDot dot, ObjectAttributes attributes) { return AddGeometry(dot, attributes); }
		public Guid AddText(TextEntity text) { return AddGeometry(text, null); }
		public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform) { return AddInstanceObject(instanceDefinitionIndex, instanceXform, null); }
		public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform, ObjectAttributes attributes)
		{
			InstanceDefinition def = m_doc.InstanceDefinitions[instanceDefinitionIndex];
			if (def == null) return Guid.Empty;
			return AddObject(new InstanceObject(new InstanceReferenceGeometry(def.Id, instanceXform), attributes == null ? m_doc.CreateDefaultAttributes() : attributes.Duplicate()));
		}
		public RhinoObject Find(Guid objectId) { return Live.FirstOrDefault(o => o.Id == objectId); }
		public RhinoObject FindId(Guid id) { return Find(id); }
		public RhinoObject Find(uint runtimeSerialNumber) { return Live.FirstOrDefault(o => o.RuntimeSerialNumber == runtimeSerialNumber); }
		public RhinoObject[] FindByLayer(Layer layer) { return layer == null ? new RhinoObject[0] : Live.Where(o => o.Attributes.LayerIndex == layer.Index).ToArray(); }
		public RhinoObject[] FindByLayer(string layerName)
		{
			Layer l = m_doc.Layers.FindName(layerName);
			return l == null ? new RhinoObject[0] : FindByLayer(l);
		}
		/// <summary>
		/// Both flags are ignored, so every selected live object is returned; Rhino uses them to
		/// decide whether selected lights and grips belong in the result.
		/// </summary>
		public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) { return Live.Where(o => o.m_selected).ToList(); }
		public int Select(IEnumerable<Guid> objectIds) { return objectIds.Count(id => Select(id)); }
		public bool Select(Guid objectId) { return Select(objectId, true); }
		public bool Select(Guid objectId, bool select)
		{
			RhinoObject o = Find(objectId);
			if (o == null) return false;
			bool done = o.Select(select) != 0 || !select;
			UI.ObjectPropertiesPageCollection.ShowSelection(m_doc);
			return done;
		}
		public int UnselectAll()
		{
			int n = 0;
			foreach (RhinoObject o in Live) if (o.m_selected) { o.m_selected = false; n++; }
			return n;
		}
		public bool Delete(Guid objectId, bool quiet) { RhinoObject o = Find(objectId); return o != null && Delete(o, quiet); }
		public bool Delete(RhinoObject obj, bool quiet)
		{
			if (obj == null || obj.IsDeleted) return false;
			obj.m_deleted = true;
			return true;
		}
		public int Delete(IEnumerable<Guid> objectIds, bool quiet) { return objectIds.Count(id => Delete(id, quiet)); }
		/// <summary>
		/// ignoreLayerMode is ignored, here and in Show below, and only the attributes' Visible
		/// flag is changed; Rhino uses that flag to decide whether the object's layer state is
		/// taken into account.
		/// </summary>
		public bool Hide(Guid objectId, bool ignoreLayerMode) { RhinoObject o = Find(objectId); if (o == null) return false; o.Attributes.Visible = false; return true; }
		public bool Hide(RhinoObject obj, bool ignoreLayerMode) { return obj != null && Hide(obj.Id, ignoreLayerMode); }
		public bool Show(Guid objectId, bool ignoreLayerMode) { RhinoObject o = Find(objectId); if (o == null) return false; o.Attributes.Visible = true; return true; }
		public bool Show(RhinoObject obj, bool ignoreLayerMode) { return obj != null && Show(obj.Id, ignoreLayerMode); }
		public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet) { RhinoObject o = Find(objectId); return o != null && ModifyAttributes(o, newAttributes, quiet); }
		public bool ModifyAttributes(RhinoObject obj, ObjectAttributes newAttributes, bool quiet)
		{
			if (obj == null || newAttributes == null) return false;
			Guid id = obj.Id;
			obj.m_attributes = newAttributes.Duplicate();
			obj.m_attributes.ObjectId = id;
			return true;
		}
		public bool Replace(Guid objectId, GeometryBase geometry)
		{
			RhinoObject o = Find(objectId);
			if (o == null || geometry == null) return false;
			o.m_geometry = geometry.Duplicate();
			return true;
		}
		public bool Replace(Guid objectId, Curve curve) { return Replace(objectId, (GeometryBase)curve); }
		public bool Replace(Guid objectId, Brep brep) { return Replace(objectId, (GeometryBase)brep); }
		public bool Replace(Guid objectId, Mesh mesh) { return Replace(objectId, (GeometryBase)mesh); }
		public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal)
		{
			RhinoObject o = Find(objectId);
			if (o == null) return Guid.Empty;
			GeometryBase g = o.Geometry.Duplicate();
			g.Transform(xform);
			if (deleteOriginal) { o.m_geometry = g; return o.Id; }
			return Add(g, o.Attributes);
		}
	}

	public class LayerTable : IEnumerable<Layer>
	{
		readonly RhinoDoc m_doc;
		readonly List<Layer> m_layers = new List<Layer>();
		int m_current;
		internal LayerTable(RhinoDoc doc)
		{
			m_doc = doc;
			Add(new Layer { Name = "Default" });
		}
		public RhinoDoc Document => m_doc;
		public int Count => m_layers.Count;
		public Layer this[int index] => index >= 0 && index < m_layers.Count ? m_layers[index] : null;
		public IEnumerator<Layer> GetEnumerator() { return m_layers.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public int CurrentLayerIndex => m_current;
		public Layer CurrentLayer => m_layers[m_current];
		public int Add(Layer layer)
		{
			if (layer == null || string.IsNullOrEmpty(layer.Name)) return -1;
			if (m_layers.Any(l => !l.IsDeleted && l.ParentLayerId == layer.ParentLayerId && string.Equals(l.Name, layer.Name, StringComparison.OrdinalIgnoreCase))) return -1;
			Layer copy = layer.Duplicate();
			copy.m_table = this;
			copy.Index = m_layers.Count;
			if (copy.Id == Guid.Empty) copy.Id = Guid.NewGuid();
			m_layers.Add(copy);
			return copy.Index;
		}
		public int Add(string layerName, Color layerColor) { return Add(new Layer { Name = layerName, Color = layerColor }); }
		public bool Modify(Layer newSettings, int layerIndex, bool quiet)
		{
			Layer l = this[layerIndex];
			if (l == null || newSettings == null) return false;
			l.CopyFrom(newSettings);
			return true;
		}
		public bool Modify(Layer newSettings, Guid layerId, bool quiet) { Layer l = FindId(layerId); return l != null && Modify(newSettings, l.Index, quiet); }
		public bool Delete(int layerIndex, bool quiet)
		{
			Layer l = this[layerIndex];
			if (l == null || layerIndex == m_current || l.IsDeleted) return false;
			l.IsDeleted = true;
			foreach (RhinoObject o in m_doc.Objects.ToList()) if (o.Attributes.LayerIndex == layerIndex) m_doc.Objects.Delete(o, true);
			return true;
		}
		public int Find(string layerName, bool ignoreDeletedLayers)
		{
			Layer l = m_layers.FirstOrDefault(x => (!ignoreDeletedLayers || !x.IsDeleted) && string.Equals(x.Name, layerName, StringComparison.OrdinalIgnoreCase));
			return l == null ? -1 : l.Index;
		}
		public int Find(Guid layerId, bool ignoreDeletedLayers)
		{
			Layer l = m_layers.FirstOrDefault(x => (!ignoreDeletedLayers || !x.IsDeleted) && x.Id == layerId);
			return l == null ? -1 : l.Index;
		}
		public Layer FindName(string layerName) { return m_layers.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.Name, layerName, StringComparison.OrdinalIgnoreCase)); }
		public Layer FindId(Guid layerId) { return m_layers.FirstOrDefault(x => !x.IsDeleted && x.Id == layerId); }
		public int FindByFullPath(string layerPath, int notFoundReturnValue)
		{
			Layer l = m_layers.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
			return l == null ? notFoundReturnValue : l.Index;
		}
	}

	public class GroupTable : IEnumerable<Group>
	{
		readonly RhinoDoc m_doc;
		readonly List<Group> m_groups = new List<Group>();
		internal GroupTable(RhinoDoc doc) { m_doc = doc; }
		public RhinoDoc Document => m_doc;
		public int Count => m_groups.Count;
		public Group this[int index] => index >= 0 && index < m_groups.Count ? m_groups[index] : null;
		public IEnumerator<Group> GetEnumerator() { return m_groups.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public int Add(string groupName) { return Add(groupName, new Guid[0]); }
		public int Add(IEnumerable<Guid> objectIds) { return Add(null, objectIds); }
		public int Add(string groupName, IEnumerable<Guid> objectIds)
		{
			if (groupName != null && Find(groupName) >= 0) return -1;
			Group g = new Group(m_groups.Count, string.IsNullOrEmpty(groupName) ? "Group" + (m_groups.Count + 1).ToString("00") : groupName);
			m_groups.Add(g);
			foreach (Guid id in objectIds) AddToGroup(g.Index, id);
			return g.Index;
		}
		public bool AddToGroup(int groupIndex, Guid objectId)
		{
			RhinoObject o = m_doc.Objects.Find(objectId);
			if (o == null || this[groupIndex] == null) return false;
			o.Attributes.AddToGroup(groupIndex);
			return true;
		}
		public bool AddToGroup(int groupIndex, IEnumerable<Guid> objectIds) { return objectIds.All(id => AddToGroup(groupIndex, id)); }
		public int Find(string groupName) { return Find(groupName, true); }
		public int Find(string groupName, bool ignoreDeletedGroups)
		{
			Group g = m_groups.FirstOrDefault(x => (!ignoreDeletedGroups || !x.IsDeleted) && string.Equals(x.Name, groupName, StringComparison.OrdinalIgnoreCase));
			return g == null ? -1 : g.Index;
		}
		public Group FindName(string groupName) { int i = Find(groupName); return i < 0 ? null : m_groups[i]; }
	}

	public class InstanceDefinitionTable : IEnumerable<InstanceDefinition>
	{
		readonly RhinoDoc m_doc;
		readonly List<InstanceDefinition> m_defs = new List<InstanceDefinition>();
		internal InstanceDefinitionTable(RhinoDoc doc) { m_doc = doc; }
		public RhinoDoc Document => m_doc;
		public int Count => m_defs.Count;
		public InstanceDefinition this[int index] => index >= 0 && index < m_defs.Count ? m_defs[index] : null;
		public IEnumerator<InstanceDefinition> GetEnumerator() { return m_defs.Where(d => !d.IsDeleted).ToList().GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
		{
			if (string.IsNullOrEmpty(name) || Find(name) != null) return -1;
			List<GeometryBase> g = geometry.Where(x => x != null).ToList();
			List<ObjectAttributes> a = attributes == null ? new List<ObjectAttributes>() : attributes.ToList();
			Transform toBase = Transform.Translation(Point3d.Origin - basePoint);
			InstanceDefinition def = new InstanceDefinition(m_doc, m_defs.Count, name, description);
			for (int i = 0; i < g.Count; i++)
			{
				GeometryBase x = g[i].Duplicate();
				x.Transform(toBase);
				RhinoObject o = RhinoObject.Create(x, (i < a.Count && a[i] != null ? a[i] : m_doc.CreateDefaultAttributes()).Duplicate());
				o.m_doc = m_doc;
				if (o.m_attributes.ObjectId == Guid.Empty) o.m_attributes.ObjectId = Guid.NewGuid();
				def.m_objects.Add(o);
			}
			m_defs.Add(def);
			return def.Index;
		}
		public InstanceDefinition Find(string instanceDefinitionName) { return m_defs.FirstOrDefault(d => !d.IsDeleted && string.Equals(d.Name, instanceDefinitionName, StringComparison.OrdinalIgnoreCase)); }
		public InstanceDefinition Find(string instanceDefinitionName, bool ignoreDeletedInstanceDefinitions) { return m_defs.FirstOrDefault(d => (!ignoreDeletedInstanceDefinitions || !d.IsDeleted) && string.Equals(d.Name, instanceDefinitionName, StringComparison.OrdinalIgnoreCase)); }
		public InstanceDefinition FindId(Guid id) { return m_defs.FirstOrDefault(d => !d.IsDeleted && d.Id == id); }
		public InstanceDefinition Find(Guid instanceId, bool ignoreDeletedInstanceDefinitions) { return m_defs.FirstOrDefault(d => (!ignoreDeletedInstanceDefinitions || !d.IsDeleted) && d.Id == instanceId); }
	}

	public class MaterialTable : IEnumerable<Material>
	{
		readonly RhinoDoc m_doc;
		readonly List<Material> m_materials = new List<Material>();
		internal MaterialTable(RhinoDoc doc) { m_doc = doc; }
		public RhinoDoc Document => m_doc;
		public int Count => m_materials.Count;
		public Material this[int index] => index >= 0 && index < m_materials.Count ? m_materials[index] : null;
		public IEnumerator<Material> GetEnumerator() { return m_materials.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public int Add(Material material)
		{
			Material m = material.Duplicate();
			m.Index = m_materials.Count;
			if (m.Id == Guid.Empty) m.Id = Guid.NewGuid();
			m_materials.Add(m);
			return m.Index;
		}
		public int Find(string materialName, bool ignoreDeletedMaterials)
		{
			Material m = m_materials.FirstOrDefault(x => (!ignoreDeletedMaterials || !x.IsDeleted) && string.Equals(x.Name, materialName, StringComparison.OrdinalIgnoreCase));
			return m == null ? -1 : m.Index;
		}
		public int Find(Guid materialId, bool ignoreDeletedMaterials)
		{
			Material m = m_materials.FirstOrDefault(x => (!ignoreDeletedMaterials || !x.IsDeleted) && x.Id == materialId);
			return m == null ? -1 : m.Index;
		}
		public bool Modify(Material newSettings, int materialIndex, bool quiet)
		{
			Material m = this[materialIndex];
			if (m == null || newSettings == null) return false;
			Material copy = newSettings.Duplicate();
			copy.Index = materialIndex;
			copy.Id = m.Id;
			m_materials[materialIndex] = copy;
			return true;
		}
	}

	public class NamedConstructionPlaneTable : IEnumerable<ConstructionPlane>
	{
		readonly RhinoDoc m_doc;
		readonly List<ConstructionPlane> m_planes = new List<ConstructionPlane>();
		internal NamedConstructionPlaneTable(RhinoDoc doc) { m_doc = doc; }
		public RhinoDoc Document => m_doc;
		public int Count => m_planes.Count;
		public ConstructionPlane this[int index] => index >= 0 && index < m_planes.Count ? m_planes[index] : null;
		public IEnumerator<ConstructionPlane> GetEnumerator() { return m_planes.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public int Add(string name, Plane plane)
		{
			int i = Find(name);
			ConstructionPlane c = new ConstructionPlane { Name = name, Plane = plane };
			if (i >= 0) { m_planes[i] = c; return i; }
			m_planes.Add(c);
			return m_planes.Count - 1;
		}
		public int Find(string name) { return m_planes.FindIndex(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase)); }
		public bool Delete(int index) { if (this[index] == null) return false; m_planes.RemoveAt(index); return true; }
		public bool Delete(string name) { return Delete(Find(name)); }
	}

	public class NamedViewTable : IEnumerable<ViewInfo>
	{
		readonly RhinoDoc m_doc;
		readonly List<ViewInfo> m_views = new List<ViewInfo>();
		internal NamedViewTable(RhinoDoc doc) { m_doc = doc; }
		public RhinoDoc Document => m_doc;
		public int Count => m_views.Count;
		public ViewInfo this[int index] => index >= 0 && index < m_views.Count ? m_views[index] : null;
		public IEnumerator<ViewInfo> GetEnumerator() { return m_views.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public int FindByName(string name) { return m_views.FindIndex(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase)); }
		/// <summary>
		/// Only checks that the index and the viewport exist and returns true; the viewport is left
		/// as it was, whereas Rhino copies the named view into it.
		/// </summary>
		public bool Restore(int index, RhinoViewport viewport) { return this[index] != null && viewport != null; }
	}

	public class ViewTable : IEnumerable<RhinoView>
	{
		readonly RhinoDoc m_doc;
		internal readonly List<RhinoView> m_views = new List<RhinoView>();
		RhinoView m_active;
		internal ViewTable(RhinoDoc doc)
		{
			m_doc = doc;
			// Front and Right get the Top projection here, while in Rhino those views use their
			// own Front and Right projections; the Perspective view starts as the active one.
			foreach (string name in new[] { "Top", "Front", "Right", "Perspective" })
				m_views.Add(new RhinoView(m_doc, name, name == "Perspective" ? DefinedViewportProjection.Perspective : DefinedViewportProjection.Top));
			m_active = m_views[3];
		}
		public RhinoDoc Document => m_doc;
		public IEnumerator<RhinoView> GetEnumerator() { return m_views.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public RhinoView ActiveView
		{
			get { return m_active; }
			set { if (value != null) m_active = value; }
		}
		public bool RedrawEnabled { get; set; } = true;
		public bool ModelSpaceIsActive => !(m_active is RhinoPageView);
		/// <summary>
		/// Draws nothing, unlike Rhino, which redraws the document's views.
		/// </summary>
		public void Redraw() { }
		/// <summary>
		/// compareCaptions is ignored and only the main viewport's name is compared,
		/// case-insensitively; Rhino matches the view's caption when that flag is true.
		/// </summary>
		public RhinoView Find(string mainViewportName, bool compareCaptions) { return m_views.FirstOrDefault(v => string.Equals(v.MainViewport.Name, mainViewportName, StringComparison.OrdinalIgnoreCase)); }
		public RhinoView Find(Guid mainViewportId) { return m_views.FirstOrDefault(v => v.MainViewport.Id == mainViewportId); }
		/// <summary>
		/// position and floating are ignored and the view gets no window, while Rhino opens the new
		/// view at that rectangle, floating when asked.
		/// </summary>
		public RhinoView Add(string title, DefinedViewportProjection projection, Rectangle position, bool floating)
		{
			RhinoView v = new RhinoView(m_doc, title, projection);
			m_views.Add(v);
			return v;
		}
	}

	public class DimStyleTable : IEnumerable<DimensionStyle>
	{
		readonly RhinoDoc m_doc;
		readonly List<DimensionStyle> m_styles = new List<DimensionStyle>();
		internal DimStyleTable(RhinoDoc doc)
		{
			m_doc = doc;
			m_styles.Add(new DimensionStyle { Name = "Default", Index = 0, Id = Guid.NewGuid() });
		}
		public RhinoDoc Document => m_doc;
		public int Count => m_styles.Count;
		public DimensionStyle this[int index] => index >= 0 && index < m_styles.Count ? m_styles[index] : null;
		public IEnumerator<DimensionStyle> GetEnumerator() { return m_styles.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
		public DimensionStyle FindName(string name) { return m_styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)); }
		public DimensionStyle FindId(Guid id) { return m_styles.FirstOrDefault(s => s.Id == id); }
	}

	// The document's user text: section\entry keys.
	public class StringTable
	{
		readonly RhinoDoc m_doc;
		readonly Dictionary<string, string> m_values = new Dictionary<string, string>();
		internal StringTable(RhinoDoc doc) { m_doc = doc; }
		public RhinoDoc Document => m_doc;
		public int Count => m_values.Count;
		static string Key(string section, string entry) { return section + "\\" + entry; }
		public string GetValue(string key) { string v; return m_values.TryGetValue(key, out v) ? v : null; }
		public string GetValue(string section, string entry) { return GetValue(Key(section, entry)); }
		public string SetString(string key, string value)
		{
			string old = GetValue(key);
			if (value == null) m_values.Remove(key); else m_values[key] = value;
			return old;
		}
		public string SetString(string section, string entry, string value) { return SetString(Key(section, entry), value); }
		public void Delete(string key) { m_values.Remove(key); }
		public void Delete(string section, string entry) { m_values.Remove(Key(section, entry)); }
	}
}
