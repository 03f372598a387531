/*
 * Creates an IfcTransportElement in a spatial structure element from a representation item, with
 * an optional name, predefined type and property sets. The nested TransportElementTypeEnum,
 * exposed through ParamIfcTransportElementType, supplies the type choices, which are mapped by
 * name onto IfcTransportElementTypeEnum. A specific type is stored on the element. For databases
 * older than IFC4 it also produces a separate IfcTransportElementType related to the element,
 * except for USERDEFINED. Step ids of the created entities go to setData before the element is
 * added to the space and output.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using static ZenviNia.GH.IFC.ggCreateIFCTransportElement;

namespace ZenviNia.GH.IFC
{
  /// <summary>
  /// Enum-backed input parameter whose values come from TransportElementTypeEnum.
  /// </summary>
  public class ParamIfcTransportElementType : ggEnumParam<ggCreateIFCTransportElement.TransportElementTypeEnum>
  {
    public ParamIfcTransportElementType() : base() { }
    public override Guid ComponentGuid { get { return new Guid("7b1e3c52-4a9d-4f0e-9c61-2d8a5e7f3b90"); } }
  }

  public class ggCreateIFCTransportElement : ggGuidCompIFC
  {
    public ggCreateIFCTransportElement() : base("cIFCTransportElement", "cIFCTransportElement", "OBSOLETE - Use ggCreateTransportElement instead Creates a Transport Element (IfcTransportElement)", ggGHCommon.IfcTabName, "OBsSOLETE") { Hidden = true; }
    public override GH_Exposure Exposure => GH_Exposure.primary;
    protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.ves; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Input order is space 0, representation item 1, name 2, element type 3, properties 4; the
      // GetData indices below depend on it.
      int index = pManager.AddGeometryParameter("SpatialElement", "sp", "Spatial element to associate e.g. IfcSpace", GH_ParamAccess.item);
      index = pManager.AddGeometryParameter("Representation Item", "ri", "Representation Item e.g. ggBrep", GH_ParamAccess.item);
      index = pManager.AddTextParameter("Name", "n", "Name of the transport element", GH_ParamAccess.item);
      ParamIfcTransportElementType transportElementType = new ParamIfcTransportElementType();
      ggGHBasic.AddNamedValues(transportElementType, Enum.GetNames(typeof(ZenviNia.GH.IFC.ggCreateIFCTransportElement.TransportElementTypeEnum)));
      index = pManager.AddParameter(transportElementType, "ElementType", "et", "ElementType", GH_ParamAccess.item);
      index = pManager.AddGenericParameter("Properties", "p", "IfcPropertySet(s) to attach", GH_ParamAccess.list);
      // Space and representation item stay required; name, type and property sets are optional.
      pManager[3].Optional = pManager[4].Optional = pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("TransportElement", "te", "TransportElement", GH_ParamAccess.item);

    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        GH_IFCRepresentationItem ri = null;
        GH_IFCSpatialStructureElement space = null;
        // Name starts as an empty GH_String so an unconnected name input gives an empty Name
        // rather than null.
        Grasshopper.Kernel.Types.GH_String name = new Grasshopper.Kernel.Types.GH_String("");
        if (DA.GetData(1, ref ri) == false)
          return;
        DA.GetData(2, ref name);
        // The representation item is checked before the space; missing either returns with no
        // output.
        if (DA.GetData(0, ref space) == false)
          return;
        IfcTransportElementTypeEnum type = IfcTransportElementTypeEnum.NOTDEFINED;
        int index = 0;
        // Example: index 1 casts to ESCALATOR and parses to the IFC member of that name; with no
        // input the type stays NOTDEFINED.
        if (DA.GetData(3, ref index))
          try { Enum.TryParse<IfcTransportElementTypeEnum>(((TransportElementTypeEnum)index).ToString(), out type); }
          catch (Exception) { }
        
        List<int> ids = new List<int>();
        // The shape is built from the single representation item, adding to ids, and the GUID
        // comes from getGuid with an empty string since this component has no GUID input.
        IfcTransportElement te = new IfcTransportElement((IfcSpatialStructureElement)space.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ri.Value, ids)) { Guid = getGuid(""), Name = name.Value };
        ids.Add(te.StepId);
        GH_IFCElement gte = new GH_IFCElement(te);

        // NOTDEFINED leaves PredefinedType unset; USERDEFINED sets it but skips the separate type
        // object below.
        if (type != IfcTransportElementTypeEnum.NOTDEFINED)
        {
          te.PredefinedType = type;
          // Example: a pre-IFC4 database with ELEVATOR gets an IfcTransportElementType named like
          // the element and linked through setRelatingType.
          if(belvaFenPriority.Instance.Database.Release < ReleaseVersion.IFC4 && type != IfcTransportElementTypeEnum.USERDEFINED)
          {
            IfcTransportElementType tet = new IfcTransportElementType(belvaFenPriority.Instance.Database, name.Value, type);
            ids.Add(tet.StepId);
            te.setRelatingType(tet);
          }
        }

        List<GH_IFCPropertySet> props = new List<GH_IFCPropertySet>();
        // Each supplied property set is related to the new element; the input is optional, so this
        // is skipped when nothing is connected.
        if (DA.GetDataList(4, props))
          foreach (IfcPropertySet pset in props.Select(a => a.Value as IfcPropertySet))
            pset.RelateObjectDefinition(te);

        setData(belvaFenPriority.Instance.Database, ids);
        // The element is registered with its space only after setData has received the collected
        // ids.
        space.AddElement(gte);
        DA.SetData(0, gte);
      }
      catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Exception: " + ex.Message); }
    }
    public override Guid ComponentGuid { get { return new Guid("e4bbb651-1da5-41b2-af37-8970381ddbb5"); } }
    #region Custom UI
    /// <summary>
    /// Member order defines the integer values offered by the ElementType input.
    /// </summary>
    public enum TransportElementTypeEnum { ELEVATOR, ESCALATOR, MOVINGWALKWAY, USERDEFINED, NOTDEFINED }
    #endregion
  }
}
