/*
 * Builds one Revit family type as an IFC type object inside the shared database at
 * belvaFenPriority.Instance, from a category number, a name and an optional description, type
 * mark, parameter list and type attributes. SolveInstance picks the IFC type class from the
 * category and declares the object in the database context. It then stamps the object with a GUID,
 * tag and description and wraps it in GH_RvtTypeProduct for the single output. After that it
 * attaches a "Parameters" property set and passes the collected step ids to setData. A missing
 * name or any exception leaves the output null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using static Grasshopper.GUI.Canvas.GH_Canvas;
using Grasshopper.GUI;
using System.Windows.Forms;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitArchAdaptiveComponentFamily : ggGuidCompIFC
    {
        public ggCreateRevitArchAdaptiveComponentFamily() : base(ggBasicAssembly.tab, "Create Revit Adaptive", "Revit Adaptive", ggRevitAssembly.subtab, "Create Revit Adaptive Component") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(RevitArchAdaptiveCategories));
            int ii = pManager.AddIntegerParameter("Category", "cat", "Revit Adaptive Element Category :\r\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)RevitArchAdaptiveCategories.GenericModel);
            Param_Integer sc = pManager[0] as Param_Integer;
            // Each name gets a named value equal to its position in the Enum.GetNames array, which
            // is sorted by value. These positions equal the enum values only when the values run
            // 0, 1, 2 with no gaps.
            foreach (string name in names) sc.AddNamedValue(name, Array.IndexOf(names, name));
            pManager.AddTextParameter("Name", "name", "Revit Adaptive Element Name", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Shape", "Sh", "Revit Adaptive Element Local Geometry defined at WCS Origin", GH_ParamAccess.list);
            pManager.AddTextParameter("Description", "desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Type Mark", "typ", "Type Mark", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameter", "p", "Parameter", GH_ParamAccess.list);
            pManager.AddGenericParameter("Type Attributes", "ta", "Type Attributes", GH_ParamAccess.item);
            // Shape is optional here and is never read; only category, name, description, type
            // mark, parameters and type attributes are used.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Proxy", "pxy", "Proxy", GH_ParamAccess.item); // 0
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // GenericModel is used when the category input yields no data.
                RevitArchAdaptiveCategories t = RevitArchAdaptiveCategories.GenericModel;
                {
                    int tVal = (int)t;
                    if (DA.GetData(0, ref tVal))
                    {
                        // A cast to an enum does not check range. A value with no name, such as
                        // 99, passes through unchanged, matches none of the named branches below
                        // and ends in the final else, giving a building element proxy type.
                        try { t = (RevitArchAdaptiveCategories)tVal; }
                        catch (Exception) { }
                    }
                    string name = "";
                    // The name is the one required value. An unconnected, null or empty name skips
                    // all creation and reaches the null output further down.
                    if (DA.GetData(1, ref name) && !string.IsNullOrEmpty(name))
                    {
                        GH_TypeAttributes att = null;
                        DA.GetData(6, ref att);
                        // Collects step ids for setData. The first id is the new type's own.
                        List<int> cids = new List<int>();
                        string desc = "", tag = "";
                        DA.GetData(3, ref desc);
                        DA.GetData(4, ref tag);
                        IfcElementType et = null;
                        // The raw value 0 is tested before any named case, so whichever category
                        // holds 0 becomes a furniture type carrying the system family element type
                        // string.
                        if ((int)t == 0)
                            et = new IfcFurnitureType(belvaFenPriority.Instance.Database, name, IfcFurnitureTypeEnum.NOTDEFINED) { ElementType = "System Family:SPS_FurnitureUnitType" };
                        else if (t == RevitArchAdaptiveCategories.Column)
                            et = new IfcColumnType(belvaFenPriority.Instance.Database, name, IfcColumnTypeEnum.COLUMN);
                        else if (t == RevitArchAdaptiveCategories.CurtainPanel)
                            et = new IfcPlateType(belvaFenPriority.Instance.Database, name, IfcPlateTypeEnum.CURTAIN_PANEL);
                        else if (t == RevitArchAdaptiveCategories.Door)
                            et = new IfcDoorType(belvaFenPriority.Instance.Database, name, IfcDoorTypeEnum.DOOR, IfcDoorTypeOperationEnum.NOTDEFINED, null, null);
                        else if (t == RevitArchAdaptiveCategories.Furniture)
                            et = new IfcFurnitureType(belvaFenPriority.Instance.Database, name, IfcFurnitureTypeEnum.NOTDEFINED);
                        else
                            et = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, IfcBuildingElementProxyTypeEnum.NOTDEFINED);
                        if (et != null)
                        {
                            // The type is declared in the database context before attributes,
                            // GUID, tag and description are set and before its StepId is read.
                            belvaFenPriority.Instance.Database.Context.AddDeclared(et);
                            if (att != null)
                                att.Value.applyAttributes(et);
                            cids.Add(et.StepId);
                            et.Guid = getGuid("");
                            et.Tag = tag;
                            et.Description = desc;
                            // The output is set before the parameters exist. The property set is
                            // related to the same et afterwards.
                            DA.SetData(0, new GH_RvtTypeProduct(et as IfcTypeProduct));

                            List<GH_RvtParameter> sps = new List<GH_RvtParameter>();
                            // GetDataList returns false when this optional input is unconnected.
                            // Null entries and values that are not IfcProperty are dropped, so an
                            // empty or unusable list creates no property set.
                            if (DA.GetDataList(5, sps))
                            {
                                List<IfcProperty> pps = sps.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                                if (pps.Count > 0)
                                {
                                    // The set receives cids, the same list later handed to
                                    // setData, and is linked to et through RelateObjectDefinition.
                                    new IfcPropertySet("Parameters", pps, cids).RelateObjectDefinition(et);
                                }
                            }
                            // setData runs last so it sees cids after the property set has been
                            // built. The return skips the null output below.
                            setData(belvaFenPriority.Instance.Database, cids);
                            return;
                        }
                    }
                }
                // Reached only when the name is missing or empty. It clears any earlier output.
                DA.SetData(0, null);
            }
            catch (Exception e)
            {
                DA.SetData(0, null);
                // Any exception clears the output and shows the message and stack trace on the
                // component.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error, please report to \r\nJohn Doe - jdoe@example.com, \r\n555-0100\r\n\r\n" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Fixed component id. Grasshopper uses it to match saved definitions, so it must stay the
        /// same.
        /// </summary>
        public override Guid ComponentGuid => new Guid("418a8e37-00f7-4c9b-90c8-2134da33df71");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.Falconer;
    }
}
