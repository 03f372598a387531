/*
 * Builds an IFC slab type of predefined type FLOOR from up to three layer lists and outputs it
 * wrapped as a GH_RvtSlabType. SolveInstance first needs a name. It then joins the three lists
 * into one layer set in a fixed reversed order, copying any layer that carries a category so the
 * copy has none. The type, its layer set, an optional Pset_SlabCommon and an optional "Revit
 * Parameters" property set are created in that order. Their step ids, together with each layer's,
 * go to setData. Any exception clears the output and reports the message with its stack trace.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitFloorType_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateRevitFloorType_OBSOLETE(): base(ggHIFCAssembly.ModuleName + "-OBS" + Resources.CreateFloorType, Resources.OBSOLETE + Resources.CreateFloorType, Resources.OBSOLETE + Resources.CreateFloorType, ggHIFCAssembly.SubCategoryRevit, ggHIFCAssembly.SubCategoryCompositeTypes) { }
        /// <summary>
        /// Hidden keeps the component off the toolbar while it remains registered under its GUID.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "n", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter(Resources.ExteriorCoreLayers, Resources.ECLNN, Resources.TTECL, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.StructuralCoreLayers, Resources.SCLNN, Resources.TTSCL, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.InteriorCoreLayers, Resources.ICLNN, Resources.TTICL, GH_ParamAccess.list);
            pManager.AddBooleanParameter(Resources.IsExternal, Resources.TTIsExternal, Resources.IsExternal, GH_ParamAccess.item, true);
            pManager.AddTextParameter(Resources.Tag, Resources.TTGuid, Resources.Tag, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Resources.HostParameter + "s", Resources.xyHP, Resources.Parameter + "s", GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.TypeAttributes, Resources.xyTypeAttributes, Resources.TypeAttributes, GH_ParamAccess.item);

            // Every input except the name at index 0 is optional, so empty layer lists do not stop
            // the solve; SolveInstance checks the layers itself.
            IGH_Param p = pManager[1], q = pManager[2], s = pManager[3], u = pManager[4], w = pManager[5], y = pManager[6], x = pManager[7];
            x.Optional = y.Optional = w.Optional = u.Optional = s.Optional = q.Optional = p.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Resources.CompositeTypeObj, Resources.TTRvtCompType, Resources.CompositeTypeObj, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_RvtMaterialLayer> xList = new List<GH_RvtMaterialLayer>(), zList = new List<GH_RvtMaterialLayer>(), yList = new List<GH_RvtMaterialLayer>();
            string name = "", tag = "";
            try
            {
                // Without a name nothing is built and the output is set to null before any other
                // input is read.
                if (!DA.GetData(0, ref name))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_TypeAttributes types = null;
                DA.GetData(7, ref types);
                // The non-short-circuit | makes all three GetDataList calls run, so each list gets
                // filled; with || the later lists would stay empty once an earlier one returned
                // true. The branch runs when at least one list has data, and the error below only
                // when all three are empty.
                if (DA.GetDataList(1, xList) | DA.GetDataList(2, zList) | DA.GetDataList(3, yList))
                {
                    bool b = true;
                    // IsExternal is applied as the type's Pset_SlabCommon, written only when
                    // false, as true is treated as the default.
                    DA.GetData(4, ref b);
                    DA.GetData(5, ref tag);
                    List<IfcMaterialLayer> layers = new List<IfcMaterialLayer>();
                    // The third input is appended first, then the second, then the first, each
                    // walked last to first. With A1,A2 on input 1, B1 on input 2 and C1,C2 on
                    // input 3, the set becomes C2,C1,B1,A2,A1.
                    for (int i = yList.Count - 1; i >= 0; i--)
                    {
                        IfcMaterialLayer l = yList[i].Value as IfcMaterialLayer;
                        // A layer with a category is replaced by a new layer with the same
                        // material, thickness, name, ventilation, description and priority,
                        // without passing on the category; the input layer itself is not modified.
                        if (!String.IsNullOrEmpty(l.mCategory))
                        {
                            l = new IfcMaterialLayer(l.Material, l.mLayerThickness, l.mName) { IsVentilated = l.mIsVentilated, Description = l.mDescription, Priority = l.mPriority };
                        }
                        layers.Add(l);
                    }
                    for (int i = zList.Count - 1; i >= 0; i--)
                    {
                        IfcMaterialLayer l = zList[i].Value as IfcMaterialLayer;
                        if (!String.IsNullOrEmpty(l.mCategory))
                        {
                            l = new IfcMaterialLayer(l.Material, l.mLayerThickness, l.mName) { IsVentilated = l.mIsVentilated, Description = l.mDescription, Priority = l.mPriority };
                        }
                        layers.Add(l);
                    }
                    for (int i = xList.Count - 1; i >= 0; i--)
                    {
                        IfcMaterialLayer l = xList[i].Value as IfcMaterialLayer;
                        if (!String.IsNullOrEmpty(l.mCategory))
                        {
                            l = new IfcMaterialLayer(l.Material, l.mLayerThickness, l.mName) { IsVentilated = l.mIsVentilated, Description = l.mDescription, Priority = l.mPriority };
                        }
                        layers.Add(l);
                    }
                    // Ids are taken after the category copies, so a replaced layer contributes the
                    // id of its copy, not of the input layer.
                    List<int> ids = layers.ConvertAll(x => x.StepId);
                    IfcMaterialLayerSet els = new IfcMaterialLayerSet(layers, name);
                    // A total thickness above GGRhino.mScaleToCAD only adds a warning about the
                    // global unit; the type is still built and output.
                    if (els.getThickness() > ZenviNia.SolviFen.GGRhino.mScaleToCAD)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Resources.WarningGlobalUnit);
                    // The inherited getGuid("") supplies the type's Guid. AddDeclared registers
                    // the type with the database context before its ids are collected.
                    IfcSlabType st = new IfcSlabType(name, els, IfcSlabTypeEnum.FLOOR) { Guid = getGuid(""), Tag = tag };
                    belvaFenPriority.Instance.Database.Context.AddDeclared(st);
                    // ids ends up in the order: layers, material selection, type, then any
                    // property sets added below.
                    ids.Add(st.MaterialSelect.StepId);
                    ids.Add(st.StepId);
                    if (!b)
                        ids.Add(new Pset_SlabCommon(st) { IsExternal = false }.StepId);
                    // Type attributes are applied only when input 7 supplied them; otherwise types
                    // stays null and the call is skipped.
                    types?.Value.applyAttributes(st);
                    GH_RvtSlabType ghST = new GH_RvtSlabType(st);
                    List<GH_RvtParameter> ps = new List<GH_RvtParameter>();
                    // Host parameters become one property set named "Revit Parameters" attached to
                    // the type, each item's value cast to IfcProperty. When input 6 is empty, no
                    // set is made.
                    if (DA.GetDataList(6, ps))
                    {
                        IfcPropertySet pset = new IfcPropertySet("Revit Parameters", ps.ConvertAll(x => x.Value as IfcProperty));
                        ids.Add(pset.StepId);
                        st.HasPropertySets.Add(pset);
                    }
                    // setData receives the shared database and every collected id before the
                    // wrapped type is written to the output.
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, ghST);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.InvalidLayerSet);
                    DA.SetData(0, null);
                }
            }
            catch (Exception e) { DA.SetData(0, null);  AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.Error + e.Message + e.StackTrace); }
        }
        /// <summary>
        /// Grasshopper matches saved components by this GUID, so changing it would stop existing
        /// definitions from resolving to this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{8A679F06-1155-4353-922A-D0F986902621}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.createfloortype; } }
    }
}
