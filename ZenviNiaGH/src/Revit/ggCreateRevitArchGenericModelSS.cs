/*
 * Creates a generic-model family type from a category, a name and a list of shapes, handing the
 * geometry conversion to ggCreateRevitArchGenericModel.createTypeElement. Parameter inputs become
 * a "Parameters" property set before that call and are passed in along with a shared cids list and
 * mGeneratedObjects. On success the returned IfcTypeProduct gets the type attributes and is
 * declared in the shared database context. Its ids then go to setData, and it is wrapped in
 * GH_RvtTypeProduct for the single output. When the name or shapes are missing, the output is not
 * written at all.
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
    public class ggCreateRevitArchGenericModelSS : IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitArchGenericModelSS() : base(ggBasicAssembly.tab, "Revit " + ggRevitLib.ElementType.GenericModel.ToString(), "Gen. Revit", ggRevitAssembly.subtab, "Create " + ggRevitLib.ElementType.GenericModel.ToString() + " Element") { }
        /// <summary>
        /// Hidden keeps the component off the toolbar, while saved definitions that use it still
        /// load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(RevitArchGenericModelCategories));
            int ii = pManager.AddIntegerParameter("Category", "cat", "Revit " + ggRevitLib.ElementType.GenericModel.ToString() + " Category :\r\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)RevitArchGenericModelCategories.GenericModel);
            Param_Integer sc = pManager[0] as Param_Integer;
            // The named values are positions in the value-sorted name array. They match the enum
            // values only when those run 0, 1, 2 with no gaps.
            foreach (string name in names) sc.AddNamedValue(name, Array.IndexOf(names, name));
            // The "NAME" default gives the name input a value unless it is cleared.
            pManager.AddTextParameter("Name", "n", "Name", GH_ParamAccess.item, "NAME");
            // Shape, at index 2, is left out of the optional list below, so Grasshopper flags it
            // when it is unconnected.
            pManager.AddGeometryParameter("Shape", "s", "Element Local Geometry defined at WCS Origin" + "\r\n", GH_ParamAccess.list);
            pManager.AddTextParameter("Description", "desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Type Mark", "typ", "Type Mark", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameter", "p", "Parameter", GH_ParamAccess.list);
            pManager.AddGenericParameter("Type Attributes", "ta", "Type Attributes", GH_ParamAccess.item);
            // Inputs 3 to 6 are optional.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Proxy", "pxy", "Proxy", GH_ParamAccess.item); // 0
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            RevitArchGenericModelCategories t = RevitArchGenericModelCategories.GenericModel;
            {
                int tVal = (int)RevitArchGenericModelCategories.GenericModel;
                if (DA.GetData(0, ref tVal))
                {
                    // The cast does not check range, so an undefined integer passes on to
                    // createTypeElement as it is.
                    try { t = (RevitArchGenericModelCategories)tVal; }
                    catch (Exception) { }
                }
                string name = "", desc = "", tag = "";
                // A missing or empty name ends the solve with the output left unset.
                if (DA.GetData(1, ref name) && !string.IsNullOrEmpty(name))
                {
                    List<IGH_GeometricGoo> shape = new List<IGH_GeometricGoo>();
                    // Shapes are required. An empty or unconnected list also ends the solve
                    // without setting the output.
                    if (DA.GetDataList(2, shape))
                    {
                        GH_TypeAttributes att = null;
                        DA.GetData(6, ref att);
                        DA.GetData(3, ref desc);
                        DA.GetData(4, ref tag);

                        List<GH_RvtParameter> sps = new List<GH_RvtParameter>();
                        List<IfcPropertySetDefinition> psets = new List<IfcPropertySetDefinition>();
                        List<int> cids = new List<int>();
                        // Null entries and non-IfcProperty values are filtered out. No set is
                        // created when nothing usable remains.
                        if (DA.GetDataList(5, sps))
                        {
                            List<IfcProperty> pps = sps.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                            if (pps.Count > 0)
                            {
                                // cids is shared with createTypeElement and setData so ids from this
                                // solve are gathered together.
                                IfcPropertySet ps = new IfcPropertySet("Parameters", pps, cids);
                                psets.Add(ps);
                            }
                        }

                        // Only type creation is guarded. An exception here is reported with its
                        // message alone and leaves the output unset.
                        try
                        {
                            // Carries the shared database and its tolerance into the geometry
                            // conversion.
                            IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
                            // Material is passed as null whatever is connected.
                            if (ggCreateRevitArchGenericModel.createTypeElement(getGuid(""), name, tag, desc, shape, null, t, options, psets, cids, mGeneratedObjects) is IfcTypeProduct bep)
                            {
                                // Here attributes are applied before the type is declared in the
                                // context.
                                if (att != null)
                                    att.Value.applyAttributes(bep);
                                belvaFenPriority.Instance.Database.Context.AddDeclared(bep);
                                // setData comes after createTypeElement, so cids includes whatever
                                // that call and the property set added.
                                setData(belvaFenPriority.Instance.Database, cids);
                                DA.SetData(0, new GH_RvtTypeProduct(bep));
                            } 
                        }
                        catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); }
                    }
                }
            }
        }
        /// <summary>
        /// Fixed component id that saved definitions rely on.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("91e340c4-5056-46c0-902a-3e845e2bba42");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.Falconer;
    }
}
