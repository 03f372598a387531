/*
 * Performs the same generic-model type creation as the shape-based component, but adds a Material
 * input that is passed to createTypeElement, which moves description, type mark, parameters and
 * type attributes to inputs 4 to 7. SolveInstance reads the category and name, requires shapes,
 * and turns the parameters into a "Parameters" property set. It then calls
 * ggCreateRevitArchGenericModel.createTypeElement with the shared database's tolerance. The
 * returned type is declared, its ids are sent to setData, the output is set, and the attributes
 * are applied last. A missing name or shapes, a result that is not a type, or an exception each
 * end with a null output.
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
    public class ggCreateRevitArchGenericModelSS2 : IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitArchGenericModelSS2() : base(ggBasicAssembly.tab, "Revit " + ggRevitLib.ElementType.GenericModel.ToString(), "Gen. Revit Arch", ggRevitAssembly.subtab, "Create " + ggRevitLib.ElementType.GenericModel.ToString() + " Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(RevitArchGenericModelCategories));
            int ii = pManager.AddIntegerParameter("Category", "cat", "Revit " + ggRevitLib.ElementType.GenericModel.ToString() + " Category :\r\n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)RevitArchGenericModelCategories.GenericModel);
            Param_Integer sc = pManager[0] as Param_Integer;
            foreach (string name in names) sc.AddNamedValue(name, Array.IndexOf(names, name));
            pManager.AddTextParameter("Name", "n", "Name", GH_ParamAccess.item, "NAME");
            pManager.AddGeometryParameter("Shape", "s", "Element Local Geometry defined at WCS Origin" + "\r\n", GH_ParamAccess.list);
            // Material sits at index 3 and pushes every later input down by one compared with the
            // material-less component.
            pManager.AddGenericParameter("Material", "mtrl", "Material", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Type Mark", "typ", "Type Mark", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameter", "p", "Parameter", GH_ParamAccess.list);
            pManager.AddGenericParameter("Type Attributes", "ta", "Type Attributes", GH_ParamAccess.item);
            // Inputs 3 to 7 are optional. Shape, at index 2, stays required.
            pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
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
                RevitArchGenericModelCategories t = RevitArchGenericModelCategories.GenericModel;
                {
                    int tVal = (int)RevitArchGenericModelCategories.GenericModel;
                    if (DA.GetData(0, ref tVal))
                    {
                        // The cast does not range-check, so an undefined integer is passed on
                        // unchanged.
                        try { t = (RevitArchGenericModelCategories)tVal; }
                        catch (Exception) { }
                    }
                    string name = "";
                    string desc = "", typ = "";
                    // A missing or empty name skips creation and reaches the null output at the
                    // end.
                    if (DA.GetData(1, ref name) && !string.IsNullOrEmpty(name))
                    {
                        GH_TypeAttributes att = null;
                        // Attributes are read before the shape check, but they are used only after
                        // a type is created.
                        DA.GetData(7, ref att);
                        List<IGH_GeometricGoo> shape = new List<IGH_GeometricGoo>();
                        // An unconnected or empty shape list falls through to the null output.
                        if (DA.GetDataList(2, shape))
                        {
                            GH_RvtMaterial mtrl = null;
                            IfcMaterial material = null;
                            // A connected material is used only when its Value is an IfcMaterial.
                            // Anything else leaves material null, the same as no input.
                            if (DA.GetData(3, ref mtrl))
                                material = (mtrl as GH_RvtMaterial).Value as IfcMaterial;
                            DA.GetData(4, ref desc);
                            DA.GetData(5, ref typ);

                            List<GH_RvtParameter> sps = new List<GH_RvtParameter>();
                            List<IfcPropertySetDefinition> psets = new List<IfcPropertySetDefinition>();
                            List<int> cids = new List<int>();
                            // Parameters are read from index 6. Null entries and non-IfcProperty
                            // values are dropped before a set is made.
                            if (DA.GetDataList(6, sps))
                            {
                                List<IfcProperty> pps = sps.Where(x => x != null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                                if (pps.Count > 0)
                                {
                                    IfcPropertySet ps = new IfcPropertySet("Parameters", pps, cids);
                                    psets.Add(ps);
                                }
                            }

                            try
                            {
                                IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
                                // A result that is not an IfcTypeProduct skips this block and
                                // reaches the null output.
                                if (ggCreateRevitArchGenericModel.createTypeElement(getGuid(""), name, typ, desc, shape, material, t, options, psets, cids, mGeneratedObjects) is IfcTypeProduct bep)
                                {
                                    belvaFenPriority.Instance.Database.Context.AddDeclared(bep);
                                    setData(belvaFenPriority.Instance.Database, cids);
                                    DA.SetData(0, new GH_RvtTypeProduct(bep));
                                    // Attributes are applied last, after declaration, setData and
                                    // the output have all been done with bep.
                                    if (att != null)
                                        att.Value.applyAttributes(bep);
                                    // The return skips the null output that follows.
                                    return;
                                }
                            }
                            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); }
                        }
                    }
                }
                // Covers a missing name or shapes, a non-type result and an exception caught by
                // the inner handler.
                DA.SetData(0, null);
            }
            catch (Exception e)
            {
                DA.SetData(0, null);
                // Exceptions outside the inner handler clear the output and report the message
                // with its stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error, please report to \r\nJohn Doe - jdoe@example.com, \r\n555-0100\r\n\r\n" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Fixed component id that saved definitions rely on.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("da83b402-ebab-479f-bbd8-2b1398f99f18");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.Falconer;
    }
}
