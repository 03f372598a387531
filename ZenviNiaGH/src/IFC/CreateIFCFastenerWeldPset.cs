/*
 * Two Grasshopper components that turn optional inputs into IFC property objects held in a shared
 * IFC database. The weld component reads sixteen optional inputs. It wraps each supplied value as
 * a single-value property in the database reached through belvaFenPriority.Instance, and outputs a
 * set named "Fastener Weld" only when at least one value arrived. The reinforcing bar component
 * needs a bar diameter and a material. It takes the cross-section area from the input or derives
 * it from the diameter, and maps integer inputs onto IFC bar type and surface enums by name. Both
 * components fill a list of references while building, then pass it to setData after construction.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  public class ggCreateIFCFastenerWeldPset : ggGHComp
  {
    public ggCreateIFCFastenerWeldPset() : base("ggCreateIFCFastenerWeldPset", "WELDPSET", "Create new IFC Weld Fastner Pset", "ZenviNia", "IFC Property") { }
    /// <summary>
    /// The senary section places it in the sixth toolbar group, and the obscure flag keeps it out
    /// of the regular toolbar layout.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.senary | GH_Exposure.obscure;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddTextParameter("ReferenceSchema", "refSchema", "Type of item grouped into a nesting position", GH_ParamAccess.item);
      pManager.AddTextParameter("ReferenceLetter", "refLetter", "Individual letter identification of parts grouped into a nesting position", GH_ParamAccess.item);
      pManager.AddTextParameter("ReferenceType", "refType", "Types of members used in the nesting position", GH_ParamAccess.item);
      pManager.AddTextParameter("ReferenceGroup", "refGroup", "Type of nesting position", GH_ParamAccess.item);
      pManager.AddIntegerParameter("Quantity", "quant", "Nimber of weld fasteners in this position", GH_ParamAccess.item);
      pManager.AddTextParameter("QuantityUnit", "quantUnit", "Unit of quantity", GH_ParamAccess.item);
      pManager.AddNumberParameter("WeldLength", "weldLen", "Total length of weld", GH_ParamAccess.item);
      pManager.AddNumberParameter("WeldAreaLength", "weldAreaLen", "Total length of area weld", GH_ParamAccess.item);
      pManager.AddNumberParameter("WeldFilletThroatLength", "weldThroatLen", "Total length of fillet weld throat", GH_ParamAccess.item);
      pManager.AddNumberParameter("WeldFilletLegLength", "weldLegLen", "Fillet weld leg length", GH_ParamAccess.item);
      pManager.AddNumberParameter("WeldXSize", "weldXsize", "Lenth of weld in X direction", GH_ParamAccess.item);
      pManager.AddNumberParameter("WeldYSize", "weldYsize", "Lenth of weld in Y direction", GH_ParamAccess.item);
      pManager.AddNumberParameter("WeldZSize", "weldZsize", "Lenth of weld in Z direction", GH_ParamAccess.item);
      pManager.AddNumberParameter("Centroid", "centroid", "Total length of fillet weld throat", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Solid", "solid", "Whether solid or surface", GH_ParamAccess.item);
      pManager.AddBooleanParameter("Staggered", "staggered", "Whether welds are staggered in the same line", GH_ParamAccess.item);
      // Every input is optional, so the component runs with any subset of values, and each unset
      // input simply produces no property.
      pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional =
        pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional =
        pManager[12].Optional = pManager[13].Optional = pManager[14].Optional = pManager[15].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("IfcPropertySet", "pset", "IFC Property Set", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      // Goo wrappers are used instead of int, double and bool so that a value that was not
      // supplied stays null and can be told apart from 0 or false.
      string schema = null, letter=null, type = null, group = null, quantUnit = null;
      GH_Integer quant = null;
      GH_Number weldLen = null, weldAreaLen = null , weldFilletThroatLen = null, weldFilletLegLen = null;
      GH_Number weldXsize = null, weldYsize = null, weldZsize = null, centroid = null;
      GH_Boolean solid = null, staggered = null;
      // GetData leaves the local untouched when an input has no data, so each null check below
      // means "not supplied".
      DA.GetData(0, ref schema);
      DA.GetData(1, ref letter);
      DA.GetData(2, ref type);
      DA.GetData(3, ref group);
      DA.GetData(4, ref quant);
      DA.GetData(5, ref quantUnit);
      DA.GetData(6, ref weldLen);
      DA.GetData(7, ref weldAreaLen);
      DA.GetData(8, ref weldFilletThroatLen);
      DA.GetData(9, ref weldFilletLegLen);
      DA.GetData(10, ref weldXsize);
      DA.GetData(11, ref weldYsize);
      DA.GetData(12, ref weldZsize);
      DA.GetData(13, ref centroid);
      DA.GetData(14, ref solid);
      DA.GetData(15, ref staggered);
      // One refs list is shared by every property constructor and by the set constructor, and
      // setData receives it only after all of them have run.
      System.Collections.Generic.List<int> refs = new System.Collections.Generic.List<int>();
      System.Collections.Generic.List<IfcProperty> props = new System.Collections.Generic.List<IfcProperty>();
      // Properties are added in input order, and that order becomes their order inside the set.
      if (schema != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference Schema Name", 
          new IfcLabel(schema), refs));
      if (letter != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference Letter", 
          new IfcLabel(letter), refs));
      if (type != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference Type", 
          new IfcLabel(type), refs));
      if (group != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Reference Group", 
          new IfcLabel(group), refs));
      // The integer is unwrapped from GH_Integer and stored as an IFC integer rather than a
      // measure.
      if (quant != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Quantity", 
          new IfcInteger(quant.Value), refs));
      if (quantUnit != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "QuantityUnit", 
          new IfcLabel(quantUnit), refs));
      // Numeric inputs are stored as positive length measures exactly as given, with no unit
      // conversion, unlike the area on the reinforcing bar component.
      if (weldLen != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Weld Length", 
          new IfcPositiveLengthMeasure(weldLen.Value), refs));
      if (weldAreaLen != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Weld Area Length", 
          new IfcPositiveLengthMeasure(weldAreaLen.Value), refs));
      if (weldFilletThroatLen != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "weld Fillet Throat Length", 
          new IfcPositiveLengthMeasure(weldFilletThroatLen.Value), refs));
      if (weldFilletLegLen != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Weld Fillet Leg Length", 
          new IfcPositiveLengthMeasure(weldFilletLegLen.Value), refs));
      if (weldXsize != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Weld X Size", 
          new IfcPositiveLengthMeasure(weldXsize.Value), refs));
      if (weldYsize != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Weld Y Size", 
          new IfcPositiveLengthMeasure(weldYsize.Value), refs));
      if (weldZsize != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Weld Z Size", 
          new IfcPositiveLengthMeasure(weldZsize.Value), refs));
      // Centroid is also stored as a positive length measure.
      if (centroid != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Centroid", 
          new IfcPositiveLengthMeasure(centroid.Value), refs));
      // Booleans are unwrapped from GH_Boolean into IFC booleans.
      if (solid != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Solid", 
          new IfcBoolean(solid.Value), refs));
      if (staggered != null)
        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Staggered", 
          new IfcBoolean(staggered.Value), refs));
      // With no inputs supplied, nothing is created, setData is not called and the output stays
      // empty.
      if (props.Count > 0)
      {
        // The set is built only after the property list is complete, because it takes that list as
        // its contents.
        GH_IFCPropertySet ps = new GH_IFCPropertySet(new IfcPropertySet("Fastener Weld", props, refs));
        setData(belvaFenPriority.Instance.Database, refs);
        DA.SetData(0, ps);
      }
    }
    /// <summary>
    /// Grasshopper identifies the component in saved definitions by this fixed GUID, so changing it
    /// would orphan existing instances.
    /// </summary>
    public override Guid ComponentGuid => new Guid("EBF1DB75-C2CC-486E-B388-BF3ED8FE9C8E");

    /// <summary>
    /// The icon bitmap comes from the project resources.
    /// </summary>
    protected override Bitmap Icon => Properties.Resources.vfw;
  }
  public class ggCreateIFCReinforcingBarProperty : ggCreateIFCElementGeneric
  {
    /// <summary>
    /// Member names must match IfcReinforcingBarSurfaceEnum names, because the chosen value is
    /// converted to the IFC enum by name.
    /// </summary>
    public enum ReinforcingBarSurfaceEnum
    {
      PLAIN, TEXTURED, NOTDEFINED
    }
    /// <summary>
    /// Member names must match IfcReinforcingBarTypeEnum names for the same reason, and the integer
    /// position of each name is what the user enters.
    /// </summary>
    public enum ReinforcingBarTypeEnum
    {
      MAIN, SHEAR, LIGATURE, STUD, PUNCHING, EDGE, RING, ANCHORING, USERDEFINED, NOTDEFINED
    }
    public ggCreateIFCReinforcingBarProperty() : base("ggCreateIFCReinforcingBarProperty", "REINFORCINGBARPROPERTY", "Create new IFC ReinforcingBarProperty", "ZenviNia", "IFC Property") { }
    /// <summary>
    /// Unlike the weld component, this one is not flagged obscure.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.senary;
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      // The diameter input is not optional, and SolveInstance returns without output when it has
      // no value.
      pManager.AddNumberParameter("BarDiameter", "barDiameter", "The diameter of the reinforcing bars this type represents. Due to softIfc limitaitons, if unset here, will use the cross-section area to infer this if area provided below", GH_ParamAccess.item);
      pManager.AddGenericParameter("Material", "material", "Material", GH_ParamAccess.item);
      pManager.AddNumberParameter("CrossSectionArea", "barArea", "The cross-section of the reinforcing bar, this is mandatory for softIfc if Bar Diameter not set above", GH_ParamAccess.item);
      // unitNames is reused for three enums, and each list is turned into named values for the
      // matching integer input.
      string[] unitNames = System.Enum.GetNames(typeof(Units.Area));
      RhinoDoc doc = RhinoDoc.ActiveDoc;
      // When no Rhino document is open, the geometry unit falls back to meters, which selects mm2
      // below.
      Rhino.UnitSystem unitGeometry = doc == null ? Rhino.UnitSystem.Meters : doc.ModelUnitSystem;
      // Inches, feet or yards select inch2 as the default area unit, and every other system
      // selects mm2. For example, a model in feet defaults to inch2.
      Units.Area unitArea = (unitGeometry == Rhino.UnitSystem.Inches || unitGeometry == Rhino.UnitSystem.Feet || unitGeometry == Rhino.UnitSystem.Yards) ? Units.Area.inch2 : Units.Area.mm2;
      pManager.AddIntegerParameter("CrossSectionAreaUnit", "areaUnit", "Units of the cross section area. " + ggGHBasic.ListPaths(unitNames), GH_ParamAccess.item, (int)unitArea);
      // Indexes 3, 4 and 5 refer to the inputs just added, so the registration order must stay as
      // it is.
      ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, unitNames);
      unitNames = System.Enum.GetNames(typeof(ReinforcingBarTypeEnum));
      pManager.AddIntegerParameter("ReinforcingBarType", "type", "Desctiption of the reinorcing bar type " + ggGHBasic.ListPaths(unitNames), GH_ParamAccess.item, (int)ReinforcingBarTypeEnum.NOTDEFINED);
      ggGHBasic.AddNamedValues(pManager[4] as Param_Integer, unitNames);
      unitNames = System.Enum.GetNames(typeof(ReinforcingBarSurfaceEnum));
      pManager.AddIntegerParameter("ReinforcingBarSurface", "surface", "Surface propertey of the reinorcing bar " + ggGHBasic.ListPaths(unitNames), GH_ParamAccess.item, (int)ReinforcingBarSurfaceEnum.TEXTURED);
      ggGHBasic.AddNamedValues(pManager[5] as Param_Integer, unitNames);
      // Only the area input is optional. Material has no default and must be connected, while the
      // three integer inputs carry defaults.
      pManager[2].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGenericParameter("IfcReinforcingBarProperty", "material", "IFC Reinforcing Bar Property Set", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      base.SolveInstance(DA);
      double barDiameter = 0;
      // Without a diameter, the component produces no output.
      if (!DA.GetData(0, ref barDiameter))
        return;
      // The material must be wrapped in GH_IFCMaterial. Its database, not the shared one, receives
      // the new property.
      GH_IFCMaterial goo = null;
      if (DA.GetData(1, ref goo))
      {
        IfcMaterial material = goo.Value as IfcMaterial;
        DatabaseIfc db = material.Database;
        // The area defaults to a circle's area, πd²/4. For example, d = 20 gives about 314.16.
        // unitAreaType is reused as a scratch integer for the three enum inputs.
        double area = Math.PI * barDiameter * barDiameter / 4.0; int unitAreaType = 0;
        // The unit input has a default, so conversion happens whenever an area is supplied. An
        // area derived from the diameter is never divided by a unit factor.
        if (DA.GetData(2, ref area) && DA.GetData(3, ref unitAreaType))
        {
          Units.Area unitArea = Units.Area.mm2;
          try { unitArea = (Units.Area)unitAreaType; } catch (Exception) { }
          // The supplied area is divided by the factor returned for the chosen unit. A factor of 1
          // leaves it unchanged.
          double conversionLength = Units.getAreaUnitFactor(unitArea);
          area = area / conversionLength;
        }
        IfcReinforcingBarTypeEnum reinforcingBarType = IfcReinforcingBarTypeEnum.NOTDEFINED;
        ReinforcingBarTypeEnum rbtEnum = ReinforcingBarTypeEnum.NOTDEFINED;
        // The integer indexes the local enum, and that member's name is then parsed into the IFC
        // enum. For example, 1 gives SHEAR, which parses to the IFC SHEAR value.
        if (DA.GetData(4, ref unitAreaType)) 
        { 
          try 
          { rbtEnum = (ReinforcingBarTypeEnum)unitAreaType;
            Enum.TryParse<IfcReinforcingBarTypeEnum>(rbtEnum.ToString(), out reinforcingBarType);
          } catch (Exception) { }
        }
        // TEXTURED matches the input's default, so an unset or unreadable surface value still
        // yields TEXTURED.
        IfcReinforcingBarSurfaceEnum reinforcingBarSurfaceEnum = IfcReinforcingBarSurfaceEnum.TEXTURED;
        ReinforcingBarSurfaceEnum ribsEnum = ReinforcingBarSurfaceEnum.TEXTURED;
        if (DA.GetData(5, ref unitAreaType))
        {
          try
          {
            ribsEnum = (ReinforcingBarSurfaceEnum)unitAreaType;
            Enum.TryParse<IfcReinforcingBarSurfaceEnum>(ribsEnum.ToString(), out reinforcingBarSurfaceEnum);
          }
          catch (Exception) { }
        }

        // This list collects the references created by the property constructor. It is passed to
        // setData together with the shared database.
        System.Collections.Generic.List<int> refs = new System.Collections.Generic.List<int>();
        IFCReinforcingBarProperty uit = new IFCReinforcingBarProperty(db, barDiameter, material, area, reinforcingBarType, reinforcingBarSurfaceEnum, refs);
        // The output is set before setData runs, so downstream components receive the wrapped
        // property even though registration happens afterwards.
        DA.SetData(0, new GH_IFCReinforcingBarProperty(uit));
        setData(belvaFenPriority.Instance.Database, refs);
      }
    }
    /// <summary>
    /// This fixed GUID identifies the component in saved Grasshopper definitions and must not
    /// change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("afd5260c-d114-43df-818c-fefea658134b");

    protected override Bitmap Icon => Properties.Resources.vfh;
  }
}
