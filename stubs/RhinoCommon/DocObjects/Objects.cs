// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// Document objects and their attributes, layers, groups, block definitions, materials.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
	public enum ObjectColorSource { ColorFromLayer = 0, ColorFromObject = 1, ColorFromMaterial = 2, ColorFromParent = 3 }
	public enum ObjectMaterialSource { MaterialFromLayer = 0, MaterialFromObject = 1, MaterialFromParent = 3 }

	public class ObjectAttributes
	{
		NameValueCollection m_userStrings = new NameValueCollection();
		List<int> m_groups = new List<int>();
		public ObjectAttributes() { }
		public ObjectAttributes Duplicate()
		{
			ObjectAttributes a = (ObjectAttributes)MemberwiseClone();
			a.m_userStrings = new NameValueCollection(m_userStrings);
			a.m_groups = new List<int>(m_groups);
			return a;
		}
		public Guid ObjectId { get; set; }
		public string Name { get; set; } = "";
		public string Url { get; set; } = "";
		public int LayerIndex { get; set; }
		public Color ObjectColor { get; set; } = Color.Black;
		public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
		public int MaterialIndex { get; set; } = -1;
		public ObjectMaterialSource MaterialSource { get; set; } = ObjectMaterialSource.MaterialFromLayer;
		public bool Visible { get; set; } = true;
		/// <summary>
		/// Nothing is stored here, and only a null mode gives false. Rhino records the display mode
		/// override for that viewport.
		/// </summary>
		public bool SetDisplayModeOverride(Display.DisplayModeDescription mode, Guid rhinoViewportId) { return mode != null; }
		/// <summary>
		/// Nothing is stored here and the result is always true. Rhino records that the object is
		/// hidden in that detail.
		/// </summary>
		public bool AddHideInDetailOverride(Guid detailId) { return true; }
		public void AddToGroup(int groupIndex) { if (!m_groups.Contains(groupIndex)) m_groups.Add(groupIndex); }
		public bool SetUserString(string key, string value)
		{
			if (value == null) m_userStrings.Remove(key);
			else m_userStrings[key] = value;
			return true;
		}
		public string GetUserString(string key) { return m_userStrings[key]; }
	}

	public class RhinoObject
	{
		internal RhinoDoc m_doc;
		internal GeometryBase m_geometry;
		internal ObjectAttributes m_attributes;
		internal bool m_selected, m_deleted;
		static uint s_serial;
		internal RhinoObject(GeometryBase geometry, ObjectAttributes attributes) { m_geometry = geometry; m_attributes = attributes; RuntimeSerialNumber = ++s_serial; }
		internal static RhinoObject Create(GeometryBase g, ObjectAttributes a) { return new RhinoObject(g, a); }
		public Guid Id => m_attributes.ObjectId;
		public RhinoDoc Document => m_doc;
		public uint RuntimeSerialNumber { get; }
		public ObjectAttributes Attributes { get { return m_attributes; } set { m_attributes = value; } }
		public GeometryBase Geometry => m_geometry;
		public ObjectType ObjectType => m_geometry == null ? ObjectType.None : m_geometry.ObjectType;
		public string Name { get { return m_attributes.Name; } set { m_attributes.Name = value; } }
		public bool IsDeleted => m_deleted;
		public bool IsVisible => m_attributes.Visible && (m_doc == null || m_doc.Layers[m_attributes.LayerIndex]?.IsVisible != false);
		public bool Visible => IsVisible;
		public int Select(bool on) { return Select(on, true); }
		public int Select(bool on, bool syncHighlight)
		{
			if (on && !IsVisible) return 0;
			m_selected = on;
			return 1;
		}
		public GeometryBase DuplicateGeometry() { return m_geometry?.Duplicate(); }
		public Material GetMaterial(bool frontMaterial)
		{
			if (m_doc == null) return new Material();
			int index = m_attributes.MaterialSource == ObjectMaterialSource.MaterialFromLayer ? (m_doc.Layers[m_attributes.LayerIndex]?.RenderMaterialIndex ?? -1) : m_attributes.MaterialIndex;
			return m_doc.Materials[index] ?? new Material();
		}
	}
	public class DetailViewObject : RhinoObject
	{
		internal DetailViewObject(GeometryBase g, ObjectAttributes a) : base(g, a) { }
		public Display.RhinoViewport Viewport { get; internal set; }
		/// <summary>
		/// This only reports whether a viewport is set. Rhino writes the changed viewport back into
		/// the detail object.
		/// </summary>
		public bool CommitViewportChanges() { return Viewport != null; }
	}
	public class InstanceObject : RhinoObject
	{
		internal InstanceObject(InstanceReferenceGeometry g, ObjectAttributes a) : base(g, a) { }
		InstanceReferenceGeometry Reference => (InstanceReferenceGeometry)m_geometry;
		public Transform InstanceXform => Reference.Xform;
		public InstanceDefinition InstanceDefinition => m_doc?.InstanceDefinitions.FindId(Reference.ParentIdefId);
		// The definition's objects placed by this instance, nested instances exploded too.
		public void Explode(bool explodeNestedInstances, out RhinoObject[] pieces, out ObjectAttributes[] pieceAttributes, out Transform[] pieceTransforms)
		{
			List<RhinoObject> p = new List<RhinoObject>();
			List<Transform> t = new List<Transform>();
			InstanceDefinition def = InstanceDefinition;
			if (def != null)
				foreach (RhinoObject o in def.GetObjects())
				{
					if (explodeNestedInstances && o is InstanceObject io)
					{
						RhinoObject[] np; ObjectAttributes[] na; Transform[] nt;
						io.m_doc = m_doc;
						io.Explode(true, out np, out na, out nt);
						p.AddRange(np);
						t.AddRange(nt.Select(x => InstanceXform * x));
					}
					else { p.Add(o); t.Add(InstanceXform); }
				}
			pieces = p.ToArray();
			pieceAttributes = p.Select(x => x.Attributes.Duplicate()).ToArray();
			pieceTransforms = t.ToArray();
		}
	}

	public class Layer
	{
		internal Tables.LayerTable m_table;
		NameValueCollection m_userStrings = new NameValueCollection();
		public Layer() { }
		internal Layer Duplicate()
		{
			Layer l = (Layer)MemberwiseClone();
			l.m_userStrings = new NameValueCollection(m_userStrings);
			return l;
		}
		internal void CopyFrom(Layer other)
		{
			Name = other.Name; Color = other.Color; IsVisible = other.IsVisible; ParentLayerId = other.ParentLayerId;
			RenderMaterialIndex = other.RenderMaterialIndex; IsExpanded = other.IsExpanded;
			m_userStrings = new NameValueCollection(other.m_userStrings);
		}
		public string Name { get; set; } = "";
		public int Index { get; internal set; } = -1;
		public int LayerIndex => Index;
		public Guid Id { get; set; }
		public Guid ParentLayerId { get; set; }
		public Color Color { get; set; } = Color.Black;
		public bool IsVisible { get; set; } = true;
		public bool IsExpanded { get; set; }
		public bool IsDeleted { get; internal set; }
		public int RenderMaterialIndex { get; set; } = -1;
		public Render.RenderMaterial RenderMaterial => Render.RenderMaterial.CreateBasicMaterial(m_table?.Document.Materials[RenderMaterialIndex]);
		internal string FullPath
		{
			get
			{
				Layer parent = ParentLayerId == Guid.Empty || m_table == null ? null : m_table.FindId(ParentLayerId);
				return parent == null ? Name : parent.FullPath + "::" + Name;
			}
		}
		public Layer[] GetChildren() { return m_table == null ? null : m_table.Where(l => !l.IsDeleted && l.ParentLayerId == Id && Id != Guid.Empty).ToArray() is Layer[] c && c.Length > 0 ? c : null; }
		/// <summary>
		/// The body is empty, so per-viewport visibility is never kept. Rhino stores it as an
		/// override for that viewport.
		/// </summary>
		public void SetPerViewportVisible(Guid viewportId, bool visible) { }
		/// <summary>
		/// The body is empty, so a per-viewport color is never kept. Rhino stores it as an override
		/// for that viewport.
		/// </summary>
		public void SetPerViewportColor(Guid viewportId, Color color) { }
		public bool SetUserString(string key, string value)
		{
			if (value == null) m_userStrings.Remove(key);
			else m_userStrings[key] = value;
			return true;
		}
		public string GetUserString(string key) { return m_userStrings[key]; }
		public NameValueCollection GetUserStrings() { return new NameValueCollection(m_userStrings); }
	}

	public class Group
	{
		internal Group(int index, string name) { Index = index; Name = name; Id = Guid.NewGuid(); }
		public int Index { get; }
		public Guid Id { get; }
		public string Name { get; set; }
		public bool IsDeleted { get; internal set; }
	}

	public class InstanceDefinition
	{
		readonly RhinoDoc m_doc;
		internal readonly List<RhinoObject> m_objects = new List<RhinoObject>();
		internal InstanceDefinition(RhinoDoc doc, int index, string name, string description) { m_doc = doc; Index = index; Name = name; Description = description; Id = Guid.NewGuid(); }
		public int Index { get; }
		public Guid Id { get; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Url { get; set; } = "";
		public bool IsDeleted { get; internal set; }
		public int ObjectCount => m_objects.Count;
		public RhinoObject Object(int index) { return index >= 0 && index < m_objects.Count ? m_objects[index] : null; }
		public RhinoObject[] GetObjects() { return m_objects.ToArray(); }
		public Guid[] GetObjectIds() { return m_objects.Select(o => o.Id).ToArray(); }
	}

	public class Material
	{
		public Material() { }
		internal Material Duplicate() { return (Material)MemberwiseClone(); }
		public int Index { get; internal set; } = -1;
		public Guid Id { get; set; }
		public string Name { get; set; } = "";
		public bool IsDeleted { get; internal set; }
		public Color DiffuseColor { get; set; } = Color.FromArgb(255, 255, 255);
		public double Transparency { get; set; }
	}

	public class DimensionStyle
	{
		public DimensionStyle() { }
		public int Index { get; internal set; } = -1;
		public Guid Id { get; internal set; }
		public string Name { get; set; } = "";
		public double TextHeight { get; set; } = 1.0;
	}

	public class ConstructionPlane
	{
		public ConstructionPlane() { }
		public string Name { get; set; }
		public Plane Plane { get; set; } = Plane.WorldXY;
	}

	public class ViewInfo
	{
		internal ViewInfo() { }
		public string Name { get; set; }
	}

	// A reference to a document object, or to a part of its geometry.
	public class ObjRef
	{
		readonly RhinoObject m_object;
		public ObjRef(RhinoObject rhinoObject) { m_object = rhinoObject; }
		public ObjRef(Guid id) : this(RhinoDoc.ActiveDoc.Objects.Find(id)) { }
		public Guid ObjectId => m_object?.Id ?? Guid.Empty;
		public RhinoDoc Document => m_object?.Document;
		public RhinoObject Object() { return m_object; }
		public GeometryBase Geometry() { return m_object?.Geometry; }
		public Curve Curve() { return m_object?.Geometry as Curve; }
		public Brep Brep() { GeometryBase g = m_object?.Geometry; return g is Brep b ? b : (g as Extrusion)?.ToBrep() ?? (g as Surface)?.ToBrep(); }
	}
}

namespace Rhino.Geometry
{
	public enum TextHorizontalAlignment { Left = 0, Center = 1, Right = 2, Auto = 3 }
	public enum TextVerticalAlignment { Top = 0, MiddleOfTop = 1, BottomOfTop = 2, Middle = 3, MiddleOfBottom = 4, Bottom = 5, BottomOfBoundingBox = 6 }

	[Serializable]
	public class InstanceReferenceGeometry : GeometryBase
	{
		public InstanceReferenceGeometry(Guid instanceDefinitionId, Transform transform) { ParentIdefId = instanceDefinitionId; Xform = transform; }
		public Guid ParentIdefId { get; }
		public Transform Xform { get; private set; }
		public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.InstanceReference;
		internal override IEnumerable<Point3d> BoundingPoints()
		{
			DocObjects.InstanceDefinition d = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(ParentIdefId);
			if (d == null) return new Point3d[0];
			return d.GetObjects().SelectMany(o => o.Geometry.GetBoundingBox(Xform).GetCorners() ?? new Point3d[0]);
		}
		public override bool Transform(Transform xform) { Xform = xform * Xform; return true; }
		public override GeometryBase Duplicate() { return new InstanceReferenceGeometry(ParentIdefId, Xform); }
	}

	[Serializable]
	public class TextDot : GeometryBase
	{
		public TextDot(string text, Point3d location) { Text = text; Point = location; }
		public string Text { get; set; }
		public string SecondaryText { get; set; } = "";
		public Point3d Point { get; set; }
		public string FontFace { get; set; } = "Arial";
		public int FontHeight { get; set; } = 14;
		public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.TextDot;
		internal override IEnumerable<Point3d> BoundingPoints() { return new Point3d[] { Point }; }
		public override bool Transform(Transform xform) { Point3d p = Point; p.Transform(xform); Point = p; return true; }
		public override GeometryBase Duplicate() { return new TextDot(Text, Point) { SecondaryText = SecondaryText, FontFace = FontFace, FontHeight = FontHeight }; }
		public override string ToString() { return Text; }
	}

	// Text laid out on a plane; its extent is estimated from the character count and text height.
	[Serializable]
	public class TextEntity : GeometryBase
	{
		public TextEntity() { }
		public static TextEntity Create(string text, Plane plane, DocObjects.DimensionStyle style, bool wrapped, double rectWidth, double rotationRadians)
		{
			// rotationRadians is ignored and the plane is kept exactly as given. Rhino turns the
			// text by that angle.
			return new TextEntity { PlainText = text ?? "", Plane = plane, TextHeight = style?.TextHeight ?? 1.0, TextIsWrapped = wrapped, FormatWidth = rectWidth };
		}
		public string PlainText { get; set; } = "";
		public string Text { get { return PlainText; } set { PlainText = value; } }
		public Plane Plane { get; set; } = Plane.WorldXY;
		public double TextHeight { get; set; } = 1.0;
		public bool TextIsWrapped { get; set; }
		public double FormatWidth { get; set; }
		public TextHorizontalAlignment TextHorizontalAlignment { get; set; }
		public TextVerticalAlignment TextVerticalAlignment { get; set; }
		/// <summary>
		/// This does nothing here. Rhino rewraps the text to the format width, while this stub only
		/// uses wrapping when estimating the extent in Lines.
		/// </summary>
		public void WrapText() { }
		List<string> Lines()
		{
			double charWidth = 0.6 * TextHeight;
			List<string> lines = new List<string>();
			foreach (string paragraph in PlainText.Replace("\r", "").Split('\n'))
			{
				if (!TextIsWrapped || FormatWidth <= 0) { lines.Add(paragraph); continue; }
				int perLine = Math.Max(1, (int)(FormatWidth / charWidth));
				string line = "";
				foreach (string word in paragraph.Split(' '))
				{
					string next = line.Length == 0 ? word : line + " " + word;
					if (next.Length > perLine && line.Length > 0) { lines.Add(line); line = word; }
					else line = next;
				}
				lines.Add(line);
			}
			return lines;
		}
		internal override IEnumerable<Point3d> BoundingPoints()
		{
			List<string> lines = Lines();
			double w = lines.Count == 0 ? 0 : lines.Max(l => l.Length) * 0.6 * TextHeight;
			double h = Math.Max(1, lines.Count) * TextHeight * 1.6 - 0.6 * TextHeight;
			double x0 = TextHorizontalAlignment == TextHorizontalAlignment.Center ? -w / 2 : (TextHorizontalAlignment == TextHorizontalAlignment.Right ? -w : 0);
			double y1 = TextVerticalAlignment == TextVerticalAlignment.Top ? 0 : (TextVerticalAlignment == TextVerticalAlignment.Middle ? h / 2 : h);
			Plane p = Plane;
			return new Point3d[] { p.PointAt(x0, y1 - h), p.PointAt(x0 + w, y1 - h), p.PointAt(x0 + w, y1), p.PointAt(x0, y1) };
		}
		public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Annotation;
		public override bool Transform(Transform xform) { Plane p = Plane; p.Transform(xform); Plane = p; return true; }
		public override GeometryBase Duplicate() { return (TextEntity)MemberwiseClone(); }
	}
}
