/*
 * Builds an IFC actuator type from a predefined-type choice, a representation map, an optional
 * material and text attributes, and outputs it wrapped for Grasshopper. The nested
 * ActuatorTypeEnum supplies the selectable names, and ParamIfcActuatorType exposes them as an
 * input. SolveInstance reads the inputs in order and returns with no output when a required one is
 * missing. It maps the chosen index to IfcActuatorTypeEnum by member name and creates the type in
 * belvaFenPriority.Instance.Database. It then attaches the material and representation map and
 * hands the type to the base class's setData before setting the output; any exception becomes a
 * warning.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using static ZenviNia.GH.IFC.ggCreateIFCActuatorType;

namespace ZenviNia.GH.IFC
{
  /// <summary>
  /// Enum-backed input parameter whose values come from ActuatorTypeEnum.
  /// </summary>
  public class ParamIfcActuatorType : ggEnumParam<ggCreateIFCActuatorType.ActuatorTypeEnum>
  {
    public ParamIfcActuatorType() : base() { }
    public override Guid ComponentGuid { get{return new Guid("4ddf374b-9f56-4d50-8591-4b69f6687072");} }
  }

  public class ggCreateIFCActuatorType : ggGuidCompIFC
  {
    public ggCreateIFCActuatorType() : base("cIFCActuatorType", "cIFCActuatorType", "OBSOLETE - Use ggCreateActuatorType instead Creates an Actuator Type (IfcActuatorType)", ggGHCommon.IfcTabName, "OBSOLETE") { Hidden = true; }
    public override GH_Exposure Exposure => GH_Exposure.secondary;
    protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vfk; } }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      ParamIfcActuatorType type = new ParamIfcActuatorType();
      // Names are listed in declaration order, so the integer value of each named entry equals the
      // enum value, e.g. "HYDRAULICACTUATOR" is 2.
      string[] names = Enum.GetNames(typeof(ggCreateIFCActuatorType.ActuatorTypeEnum));
      ggGHBasic.AddNamedValues(type, names);
      // Default selection is NOTDEFINED, stored as its integer 6.
      type.PersistentData.Append(new GH_Integer((int)ActuatorTypeEnum.NOTDEFINED));
      int index = pManager.AddParameter(type, "Predefined Type", "pt", "Predefined Type", GH_ParamAccess.item);
      index = pManager.AddGenericParameter("RepresentationMap", "rm", "RepresentationMap", GH_ParamAccess.item);
      index = pManager.AddGenericParameter("Material", "m", "Material", GH_ParamAccess.item);
      index = pManager.AddTextParameter("GUID", "g", "GUID", GH_ParamAccess.item, "");
      index = pManager.AddTextParameter("Name", "n", "Name", GH_ParamAccess.item);
      index = pManager.AddTextParameter("Description", "d", "Description", GH_ParamAccess.item, "");
      index = pManager.AddTextParameter("Tag", "pt", "Tag", GH_ParamAccess.item, "");
      index = pManager.AddTextParameter("Type Identifier", "ti", "Type Identifier", GH_ParamAccess.item, "");
      // Inputs 0 (type), 1 (representation map) and 4 (name) stay required; material, GUID,
      // description, tag and type identifier are optional.
      pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("ActuatorType", "lt", "ActuatorType", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        IfcActuatorTypeEnum type = IfcActuatorTypeEnum.NOTDEFINED;

        ActuatorTypeEnum alt = ActuatorTypeEnum.NOTDEFINED;
        int index = 0;
        if (DA.GetData(0, ref index) == false)
          return;
        // The local enum is converted to the IFC enum by member name, e.g. index 4 becomes
        // THERMOSTATICACTUATOR and parses to the IFC member with that name.
        try { alt = (ActuatorTypeEnum)index; Enum.TryParse<IfcActuatorTypeEnum>(alt.ToString(), out type); }
        catch(Exception) { }
        GH_IFCRepresentationMap rm = null;
        if (DA.GetData(1, ref rm) == false)
          return;
        GH_IFCMaterial mat = null;
        IfcMaterial material = null;
        // Without a material input, material stays null and SetMaterial receives null.
        if (DA.GetData(2, ref mat))
          material = (IfcMaterial)mat.Value;
        // Optional strings start as empty strings so unconnected inputs yield empty attributes;
        // name has no default because input 4 is required.
        string guid = "", name = null, description = "", tag = "", typeID = "";
        DA.GetData(3, ref guid);
        if (DA.GetData(4, ref name) == false)
          return;
        DA.GetData(5, ref description);
        DA.GetData(6, ref tag);
        DA.GetData(7, ref typeID);
        // The Type Identifier input is stored in ElementType, and the GUID text goes through the
        // base class's getGuid.
        IfcActuatorType type1 = new IfcActuatorType(belvaFenPriority.Instance.Database, name, type) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = typeID};
        type1.SetMaterial(material);
        type1.RepresentationMaps.Add((IfcRepresentationMap)rm.Value);
        GH_IFCTypeProduct gh_type = new GH_IFCTypeProduct(type1);
        setData(type1);
        DA.SetData(0, gh_type);
      }
      catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Exception: " + ex.Message); }
    }
    public override Guid ComponentGuid { get { return new Guid("338f1045-abe3-4f90-ba42-067634300669"); } }

    #region Custom UI
    public enum ActuatorTypeEnum { ELECTRICACTUATOR, HANDOPERATEDACTUATOR, HYDRAULICACTUATOR, PNEUMATICACTUATOR, THERMOSTATICACTUATOR, USERDEFINED, NOTDEFINED }
    #endregion
  }
}
