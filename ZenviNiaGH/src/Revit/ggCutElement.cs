/*
 * Two Grasshopper components that convert Rhino geometry into IFC entities in the shared database.
 * ggCutElement turns one geometry into a single representation item and wraps it as an
 * IfcOpeningElement on the input element. ggCreateRevitStructGenericModel turns a geometry list
 * into a representation map and builds an element type from it; an integer category selects
 * whether that is a beam, column, plate, footing or proxy type, and the type is declared in the
 * database context. Both components read their inputs in order, collect the StepIds of new
 * entities in a list that they pass to setData, and output null when input is missing or an
 * exception occurs.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using System.Collections.Generic;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
  /// <summary>
  /// Builds an opening element from one solid or surface applied to an existing IFC element.
  /// </summary>
  public class ggCutElement : ggCreateRevitElementGeneric
  {
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
    public ggCutElement()
      : base("Cut Element", "CutElm", "Apply Solid/Surface Cut to Ifc Element", Global.TabNameLowlevel, Global.BasicPanelName)
    {
      Hidden = true;
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGenericParameter("Element", "E", "Ifc Element Data", GH_ParamAccess.item);
      // Both inputs are required; without the geometry the output is set to null.
      pManager.AddGeometryParameter("Geometry", "G", "Curve defining cut volume. For voids ensure curves are planar", GH_ParamAccess.item);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGeometryParameter("Elm", "Elm", "IfcOpeningElement", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        GH_IFCProduct data = null;
        if (DA.GetData(0, ref data))
        {
          IGH_GeometricGoo geomGoo = null;
          if (!DA.GetData(1, ref geomGoo))
          {
              DA.SetData(0, null);
              return;
          }
          // A fresh Guid is passed by reference, so the conversion may replace it.
          Guid guid = Guid.NewGuid();
          List<int> generatedObjects = new List<int>();
          IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
          // Cut geometry uses face-based extrusion and no forced vertical direction, while the
          // structural component turns face-based extrusion off for columns and framing.
          opts.ExtrusionFaceBased = true; opts.ForceVertical = false;
          // New StepIds go into the local list, and the base class field mGeneratedObjects is
          // passed alongside it.
          List<IfcRepresentationItem> lstfrs = ggCreateRevitArchGenericModel.createIfcRepresentationItem(geomGoo, ref guid, opts, generatedObjects, mGeneratedObjects);
          if (lstfrs == null)
          {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to convert provided Geometry into IfcRepresentationItem");
              return;
          }
          // The opening takes exactly one representation item, so geometry that converts into
          // several separate items is rejected.
          if (lstfrs.Count > 1)
          {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only single unioned Solid/Surface are supported");
              return;
          }
          // The opening is placed at the factory's XY plane placement, so the converted geometry
          // keeps its coordinates relative to that placement.
          IfcLocalPlacement localPlacement = new IfcLocalPlacement(belvaFenPriority.Instance.Database.Factory.XYPlanePlacement);
          IfcOpeningElement opening = new IfcOpeningElement(data.Value as IfcElement, localPlacement, IfcProductDefinitionShape.Create(lstfrs[0], generatedObjects));
          // The opening's own StepId is added after construction, next to the ids of the shape
          // created inside IfcProductDefinitionShape.Create.
          generatedObjects.Add(opening.StepId);
          DA.SetData(0, new GH_IFCOpeningElement(opening));
          setData(belvaFenPriority.Instance.Database, generatedObjects);
          return;
        }
        else
        {
            DA.SetData(0, null);
        }
      }
      catch (Exception e)
      {
        DA.SetData(0, null);
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
      }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("8c920657-89dc-47fc-8c99-62123d3bba1f"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.geoIFC_file;
      }
    }
  }
  /// <summary>
  /// Component that defines a structural element type from geometry, which ggCreateRevitInstance
  /// can then place.
  /// </summary>
  public class ggCreateRevitStructGenericModel : ggCreateRevitElementGeneric
  {
    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.secondary; }
    }
    public ggCreateRevitStructGenericModel()
      : base("Revit Structural Generic Model", "RevtGeneric", "Create Revit GenericModel with Structural Category", Global.TabNameLowlevel, Global.BasicPanelName)
    {
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      string[] categories = Enum.GetNames(typeof(RevitStructGenericModelCategories));
      // An integer input that defaults to Framing; the category names are listed in its
      // description and attached to the parameter as named values.
      pManager.AddIntegerParameter("Model Category", "mC", "Select the desired structural model category. Valid entries shown within component.\nEntries are:" + ggGHBasic.ListPaths(categories), GH_ParamAccess.item, (int)RevitStructGenericModelCategories.Framing);
      Param_Integer iParam = (pManager[0] as Param_Integer);
      string[] sCategories = categories;
      ggGHBasic.AddNamedValues(iParam, sCategories);
      pManager.AddTextParameter("Type", "T", "Type: e.g. A36 I-Section", GH_ParamAccess.item, "GenericModelType");
      pManager.AddGeometryParameter("Geometry", "G", "Geometry (Point, Lines, AND Planar, Closed Curves)", GH_ParamAccess.list);
      pManager.AddGenericParameter("Material", "M", "Single Ifc Material", GH_ParamAccess.item);
      pManager.AddTextParameter("Comments", "C", "Comments", GH_ParamAccess.item, "");
      pManager.AddTextParameter("Mark", "M", "Mark: Piece mark of element type", GH_ParamAccess.item);
      pManager.AddGenericParameter("Parameters", "P", "*Parameters", GH_ParamAccess.list);
      pManager.AddGenericParameter("Options", "O", "Element Options (Guid, Name, Descrip)", GH_ParamAccess.item);
      // The category, type name and geometry inputs are required, and the first two of them have
      // default values.
      pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;

    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter("Generic Model", "GM", "Generic Model for Structures", GH_ParamAccess.item);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      try
      {
        base.SolveInstance(DA);
        RevitStructGenericModelCategories retVal = RevitStructGenericModelCategories.Framing;
        int modelCategoryAsInt = 0;
        if (DA.GetData(0, ref modelCategoryAsInt))
        {
          // A cast from an integer to an enum does not check the range, so an integer with no
          // named member is kept and later falls to the proxy-type default branch.
          try { retVal = (RevitStructGenericModelCategories)modelCategoryAsInt; } catch (Exception) { }
        }
        string strType = "", strComments = "", strMark = "";
        // Element attributes from the Options input are applied to the created type, not to an
        // instance of it.
        GH_TypeAttributes attributes = null; DA.GetData(7, ref attributes);
        // An empty type name stops the solve with a null output.
        if (DA.GetData(1, ref strType) && !string.IsNullOrEmpty(strType))
        {
          List<IGH_GeometricGoo> pts = new List<IGH_GeometricGoo>();
          if (DA.GetDataList(2, pts))
          {
            GH_RvtMaterial ghmat = null; IfcMaterial material = null;
            // The material stays null when the Material input is empty.
            if (DA.GetData(3, ref ghmat))
              material = (ghmat.Value as IfcMaterial);
            List<GH_RvtParameter> properties = new List<GH_RvtParameter>();
            List<IfcPropertySetDefinition> defs = new List<IfcPropertySetDefinition>();
            DA.GetData(4, ref strComments);
            DA.GetData(5, ref strMark);
            List<int> generatedObjects = new List<int>();
            // All the parameters go into a single set named "Element Property Set"; a value that
            // is not an IfcProperty becomes a null entry through the as-cast.
            if (DA.GetDataList(6, properties))
            {
              defs.Add(new IfcPropertySet("Element Property Set", properties.ConvertAll(a => a.Value as IfcProperty), generatedObjects));
            }
            try
            {
              // An empty key is passed, so the type's ElementType is set to an empty string.
              IfcTypeProduct type = convertGEometricToIfc(getGuid(""), strType, strComments, "", pts, material, retVal, defs, generatedObjects, mGeneratedObjects);
              if (type != null)
              {
                type.Tag = strMark;
                if (attributes != null)
                  attributes.Value.applyAttributes(type);
                // Declaring the type in the project context is what registers it in the database.
                belvaFenPriority.Instance.Database.Context.AddDeclared(type);
                setData(belvaFenPriority.Instance.Database, generatedObjects);
                DA.SetData(0, new GH_RvtTypeProduct(type));
                return;
              }
            }
            catch (Exception ex)
            {
              // An error in building the type is reported with its message only, and the solve
              // then falls through to a null output.
              AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
            }
          }
        }
        DA.SetData(0, null);
      }
      catch (Exception e)
      {
        DA.SetData(0, null);
        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
      }
    }
    public override Guid ComponentGuid
    {
      get { return new Guid("bad17724-7f1b-11e8-adc0-fa7ae01bbebc"); }
    }
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        return Properties.Resources.geoIFC_file;
      }
    }
    /// <summary>
    /// Converts the geometry list into one representation map, builds an element type that matches
    /// the category, and fills in the Guid, description, material, map and property sets. The
    /// type's StepId is added to generatedObjects; the caller sets the tag and declares the type.
    /// </summary>
    internal static IfcTypeProduct convertGEometricToIfc(Guid guid, string strType, string strComments, string key, List<IGH_GeometricGoo> pts, IfcMaterial material, RevitStructGenericModelCategories modelCategory, List<IfcPropertySetDefinition> lstPropDefs, List<int> generatedObjects, List<BaseClassIfc> lstAlternates)
    {
      IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
      // Column and Framing turn off face-based extrusion; the other categories keep the default
      // setting of the options.
      switch (modelCategory)
      {
        case RevitStructGenericModelCategories.Column:
        case RevitStructGenericModelCategories.Framing:
          opts.ExtrusionFaceBased = false;
          break;
      }
      // A copy of the Guid is passed by reference so the map creation can change it, and the final
      // value becomes the type's Guid.
      Guid guidOut = guid;
      IfcRepresentationMap irm = ggCreateRevitArchGenericModel.createIfcRepresentationMap(pts, ref guidOut, opts, generatedObjects, lstAlternates);
      IfcElementType elm = null;
      // Connection and Stiffener both produce an IfcPlateType of kind SHEET; values that match no
      // case produce an IfcBuildingElementProxyType.
      switch (modelCategory)
      {
        case RevitStructGenericModelCategories.Column:
          elm = new IfcColumnType(belvaFenPriority.Instance.Database, strType, IfcColumnTypeEnum.COLUMN);
          break;
        case RevitStructGenericModelCategories.Connection:
          elm = new IfcPlateType(belvaFenPriority.Instance.Database, strType, IfcPlateTypeEnum.SHEET);
          break;
        case RevitStructGenericModelCategories.Foundation:
          elm = new IfcFootingType(belvaFenPriority.Instance.Database, strType, IfcFootingTypeEnum.NOTDEFINED);
          break;
        case RevitStructGenericModelCategories.Framing:
          elm = new IfcBeamType(belvaFenPriority.Instance.Database, strType, IfcBeamTypeEnum.BEAM);
          break;
        case RevitStructGenericModelCategories.Stiffener:
          elm = new IfcPlateType(belvaFenPriority.Instance.Database, strType, IfcPlateTypeEnum.SHEET);
          break;
        default:
          elm = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, strType, IfcBuildingElementProxyTypeEnum.NOTDEFINED);
          break;
      }
      generatedObjects.Add(elm.StepId);
      elm.Guid = guidOut;
      elm.ElementType = key;
      elm.Description = strComments;
      elm.SetMaterial(material);
      elm.RepresentationMaps.Add(irm);
      // The property sets are attached directly through HasPropertySets, which is an empty list
      // when no parameters were given.
      elm.HasPropertySets.AddRange(lstPropDefs);
      return elm;
    }
  }
}
