/*
 * Creates an IfcDistributionPort attached either to a distribution element occurrence or to a
 * distribution element type. Three integer inputs select flow direction, port type and
 * distribution system from nested enums, and each choice is mapped to the IFC enum of the same
 * member name. The host's wrapper type decides the placement path. For an occurrence, the input
 * plane is changed into the host's placement coordinate system and wrapped in an
 * IfcAxis2Placement3D; for a type, the plane is passed straight to the port constructor. A list of
 * step ids gathered while building is handed to setData. Exceptions become a warning that includes
 * the stack trace.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using Rhino.Geometry;
using Rhino.Geometry.Collections;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCDistributionPort : ggGuidCompIFC
  {
    public ggCreateIFCDistributionPort() : base("ggCreateIFCDistributionPort" , "IfcDistributionPort", "Creates a Distribution Port (IfcDistributionPort)", ggGHCommon.IfcTabName, "Flow and Transport bak") { }
    public override GH_Exposure Exposure => GH_Exposure.primary;
    protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // Not marked optional, so SolveInstance returns with no output when no host is connected.
      pManager.AddGeometryParameter("IfcDistributionElement", "dep", "IfcDistributionElement to associate with (optional)", GH_ParamAccess.item);
      string[] names = Enum.GetNames(typeof(FlowDirectionEnum));
      // ListPaths appends the enum names to the description; the default 1 is SINK in
      // FlowDirectionEnum's order (SOURCE 0, SINK 1).
      pManager.AddIntegerParameter("FlowDirection", "fd", "FlowDirection" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 1);
      // pManager[1] is the FlowDirection input just added; the casts below rely on the same add
      // order for indices 2 and 3.
      ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, names);
      names = Enum.GetNames(typeof(DistributionPortTypeEnum));
      pManager.AddIntegerParameter("DistributionPortType", "dpt", "DistributionPortType" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)DistributionPortTypeEnum.NOTDEFINED);
      ggGHBasic.AddNamedValues(pManager[2] as Param_Integer, names);
      names = Enum.GetNames(typeof(DistributionSystemEnum));
      pManager.AddIntegerParameter("DistributionSystem", "ds", "DistributionSystem" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)DistributionSystemEnum.NOTDEFINED);
      ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, names);
      pManager.AddPlaneParameter("Plane", "pl", "Plane", GH_ParamAccess.item);
      pManager.AddTextParameter("GUID", "gu", "IfcGUID", GH_ParamAccess.item, "");
      pManager.AddTextParameter("Name", "na", "IfcRoot Name", GH_ParamAccess.item, _default);
      pManager.AddTextParameter("Description", "fd", "IfcRoot Description", GH_ParamAccess.item, "");
      pManager.AddTextParameter("ObjectType", "ot", "IfcObject ObjectType", GH_ParamAccess.item, "");
      // Only FlowDirection is marked optional; the other enum and text inputs fall back to their
      // defaults.
      pManager[1].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("cDistributionPort", "cdp", "cDistributionPort", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        GH_IFCObjectDefinition host = null;
        if (DA.GetData(0, ref host) == false)
          return;

        // IFC-side values start at NOTDEFINED and keep it when an input is not read.
        IfcFlowDirectionEnum direction = IfcFlowDirectionEnum.NOTDEFINED;
        IfcDistributionPortTypeEnum portType = IfcDistributionPortTypeEnum.NOTDEFINED;
        IfcDistributionSystemEnum system = IfcDistributionSystemEnum.NOTDEFINED;

        FlowDirectionEnum flowDirection = FlowDirectionEnum.NOTDEFINED;
        DistributionPortTypeEnum distributionPortType = DistributionPortTypeEnum.NOTDEFINED;
        DistributionSystemEnum distributionSystem = DistributionSystemEnum.NOTDEFINED;

        // index is reused for all three enum inputs; each block converts only right after its own
        // successful read.
        int index = 0;
        // Example: index 2 casts to SOURCEANDSINK, and TryParse maps that name onto the IFC flow
        // direction enum.
        if (DA.GetData(1, ref index))
          try { flowDirection = (FlowDirectionEnum)index; Enum.TryParse<IfcFlowDirectionEnum>(flowDirection.ToString(), out direction); }
          catch (Exception) { }
        if (DA.GetData(2, ref index))
          try { distributionPortType = (DistributionPortTypeEnum)index; Enum.TryParse<IfcDistributionPortTypeEnum>(distributionPortType.ToString(), out portType); }
          catch (Exception) { }
        if (DA.GetData(3, ref index))
          try { distributionSystem = (DistributionSystemEnum)index; Enum.TryParse<IfcDistributionSystemEnum>(distributionSystem.ToString(), out system); }
          catch (Exception) { }
        
        // The plane is required; Plane.Unset is only a placeholder until it is read.
        Plane pln = Plane.Unset;
        if (DA.GetData(4, ref pln) == false)
          return;
        
        string guid = "";
        string name = "";
        string description = "";
        string objectType = "";
        DA.GetData(5, ref guid);
        DA.GetData(6, ref name);
        DA.GetData(7, ref description);
        DA.GetData(8, ref objectType);
        // Collects step ids of entities built here so setData receives them together.
        List<int> ids = new List<int>();
        if (host is GH_IFCDistributionElement)
        {
          IfcDistributionElement de = ((host as GH_IFCDistributionElement).Value as IfcDistributionElement);
          // The host's placement is read back as a plane so the port can be positioned relative to
          // it.
          Plane plnDE = de.ObjectPlacement.PlacementPlane();
          // Change of basis between world XY and the host plane converts the input plane's
          // coordinates into the host's placement system.
          pln.Transform(Transform.ChangeBasis(Plane.WorldXY, plnDE));
          // The placement is created in the host's database, and ids is passed to the constructor
          // along with the plane.
          IfcAxis2Placement3D position = new IfcAxis2Placement3D(de.Database, pln, ids);
          // The occurrence constructor takes the host element and the built placement.
          DA.SetData(0, new GH_IFCProduct(new IfcDistributionPort(direction, portType, system, de, position, ids) { Guid = getGuid(guid), Name = name, Description = description, ObjectType = objectType }));
          setData(belvaFenPriority.Instance.Database, ids);
        }
        else if (host is GH_IFCDistributionElementType)
        {
          // Type branch: the raw plane goes to the constructor without any coordinate change.
          IfcDistributionElementType det = ((host as GH_IFCDistributionElementType).Value as IfcDistributionElementType);
          IfcDistributionPort dp = new IfcDistributionPort(direction, portType, system, det, pln, ids) { Guid = getGuid(guid), Name = name, Description = description, ObjectType = objectType };
          // The port's own StepId is added to ids explicitly in this branch.
          ids.Add(dp.StepId);
          DA.SetData(0, new GH_IFCProduct(dp));
          setData(belvaFenPriority.Instance.Database, ids);
        }
        else
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Host parameter needs to be a either a cIfcTransportElement or a IfcTransportElement");
      }
      catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Exception: " + ex.Message + ex.StackTrace); }
    }
    public override Guid ComponentGuid { get { return new Guid("4902AC6E-D514-43E5-8EDC-C30B56E26E14"); } }
    #region Custom UI
    /// <summary>
    /// Member order defines the integer values offered by the DistributionPortType input.
    /// </summary>
    public enum DistributionPortTypeEnum { CABLE, CABLECARRIER, DUCT, PIPE, USERDEFINED, NOTDEFINED }
    /// <summary>
    /// Member order defines the DistributionSystem input values; NOTDEFINED is last.
    /// </summary>
    public enum DistributionSystemEnum { AIRCONDITIONING, AUDIOVISUAL, CHEMICAL, CHILLEDWATER, COMMUNICATION, COMPRESSEDAIR, CONDENSERWATER, CONTROL, CONVEYING, DATA, DISPOSAL, DOMESTICCOLDWATER, DOMESTICHOTWATER, DRAINAGE, EARTHING, ELECTRICAL, ELECTROACOUSTIC, EXHAUST, FIREPROTECTION, FUEL, GAS, HAZARDOUS, HEATING, LIGHTING, LIGHTNINGPROTECTION, MUNICIPALSOLIDWASTE, OIL, OPERATIONAL, POWERGENERATION, RAINWATER, REFRIGERATION, SECURITY, SEWAGE, SIGNAL, STORMWATER, TELEPHONE, TV, VACUUM, VENT, VENTILATION, WASTEWATER, WATERSUPPLY, USERDEFINED, NOTDEFINED }
    /// <summary>
    /// Member order defines the FlowDirection input values.
    /// </summary>
    public enum FlowDirectionEnum { SOURCE, SINK, SOURCEANDSINK, NOTDEFINED }
    #endregion
  }
}
