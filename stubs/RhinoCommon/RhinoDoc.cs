// Stand-in of the Rhino host (RhinoCommon): Rhino can't be had here. Only what the plug-ins call.
// One document held in memory: objects with attributes, layers, groups, block definitions,
// materials, named construction planes and views.
using System;
using System.Collections.Generic;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace Rhino
{
	public class RhinoDoc
	{
		static uint s_serial = 0;
		static RhinoDoc s_active;
		static readonly List<RhinoDoc> s_docs = new List<RhinoDoc>();
		RhinoDoc()
		{
			RuntimeSerialNumber = ++s_serial;
			Objects = new ObjectTable(this);
			Layers = new LayerTable(this);
			Groups = new GroupTable(this);
			InstanceDefinitions = new InstanceDefinitionTable(this);
			Materials = new MaterialTable(this);
			NamedConstructionPlanes = new NamedConstructionPlaneTable(this);
			NamedViews = new NamedViewTable(this);
			Views = new ViewTable(this);
			DimStyles = new DimStyleTable(this);
			Strings = new StringTable(this);
			s_docs.Add(this);
		}
		public static RhinoDoc ActiveDoc => s_active ?? (s_active = new RhinoDoc());
		public static RhinoDoc FromRuntimeSerialNumber(uint serialNumber) { return s_docs.Find(d => d.RuntimeSerialNumber == serialNumber); }
		public static event EventHandler<DocumentEventArgs> DocumentPropertiesChanged;
		public static event EventHandler<DocumentOpenEventArgs> EndOpenDocument;
		// Opens a new document as the active one, as Rhino does at start after loading its plug-ins; no template is read here.
		public static RhinoDoc Create(string modelTemplateFileName)
		{
			s_active = new RhinoDoc();
			EndOpenDocument?.Invoke(null, new DocumentOpenEventArgs(s_active));
			return s_active;
		}
		internal static void RaiseDocumentPropertiesChanged(RhinoDoc doc) { DocumentPropertiesChanged?.Invoke(null, new DocumentEventArgs(doc)); }

		public uint RuntimeSerialNumber { get; }
		public string Name { get; set; } = "";
		public string Path { get; set; } = "";
		public ObjectTable Objects { get; }
		public LayerTable Layers { get; }
		public GroupTable Groups { get; }
		public InstanceDefinitionTable InstanceDefinitions { get; }
		public MaterialTable Materials { get; }
		public NamedConstructionPlaneTable NamedConstructionPlanes { get; }
		public NamedViewTable NamedViews { get; }
		public ViewTable Views { get; }
		public DimStyleTable DimStyles { get; }
		public StringTable Strings { get; }
		public double ModelAbsoluteTolerance { get; set; } = 0.001;
		public double ModelAngleToleranceRadians { get; set; } = Math.PI / 180.0;
		UnitSystem m_units = UnitSystem.Millimeters;
		public UnitSystem ModelUnitSystem
		{
			get { return m_units; }
			set { m_units = value; RaiseDocumentPropertiesChanged(this); }
		}
		public ObjectAttributes CreateDefaultAttributes() { return new ObjectAttributes { LayerIndex = Layers.CurrentLayerIndex }; }
		uint m_undo = 0;
		public uint BeginUndoRecord(string description) { return ++m_undo; }
		public bool EndUndoRecord(uint undoRecordSerialNumber) { return true; }
	}
}
