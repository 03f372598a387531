/*
 * Builds an IFC slab type of predefined type ROOF from up to three layer lists, as a hidden
 * component. It shares its name with the single-list roof component but has its own nickname,
 * description and GUID. SolveInstance reads the name, then joins the three lists in reversed
 * order, copying layers so categories are dropped. It creates and registers the type and collects
 * the ids of the layers, the layer set, the type and optional property sets for setData. Unlike
 * the floor variant, it raises no thickness warning. Any exception clears the output and reports
 * the error with its stack trace.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using System.Drawing;
using System.Linq;
using Grasshopper;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitRoofTypeSS : ggGuidCompIFC
    {
        /// <summary>
        /// The name repeats the single-list roof component's name; Grasshopper tells the two apart
        /// by ComponentGuid, while nickname and description use the SS resource.
        /// </summary>
        public ggCreateRevitRoofTypeSS() : base(ggHIFCAssembly.ModuleName + Resources.CreateRoofType, Resources.CreateRoofTypeSS, Resources.CreateRoofTypeSS, ggHIFCAssembly.SubCategoryRevit, ggHIFCAssembly.SubCategoryCompositeTypes) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Resources.Name, Resources.ttName, Resources.Name, GH_ParamAccess.item);
            pManager.AddGenericParameter(Resources.ExteriorCoreLayers, Resources.ECLNN, Resources.TTECL, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.StructuralCoreLayers, Resources.SCLNN, Resources.TTSCL, GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.InteriorCoreLayers, Resources.ICLNN, Resources.TTICL, GH_ParamAccess.list);
            pManager.AddBooleanParameter(Resources.IsExternal, Resources.TTIsExternal, Resources.IsExternal, GH_ParamAccess.item, true);
            pManager.AddTextParameter(Resources.Tag, Resources.ttOmniClass, Resources.Tag, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Resources.HostParameter + "s", Resources.TTHostParam, Resources.Parameter + "s", GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.TypeAttributes, Resources.TTAttributes, Resources.TypeAttributes, GH_ParamAccess.item);

            // Every input except the name at index 0 is optional, so each layer list may be empty;
            // SolveInstance decides whether enough layers arrived.
            IGH_Param p = pManager[1], q = pManager[2], s = pManager[3], u = pManager[4], w = pManager[5], y = pManager[6], x = pManager[7];
            x.Optional = y.Optional = w.Optional = u.Optional = s.Optional = q.Optional = p.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", Resources.qsType, Resources.CompositeType, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_RvtMaterialLayer> xList = new List<GH_RvtMaterialLayer>(), zList = new List<GH_RvtMaterialLayer>(), yList = new List<GH_RvtMaterialLayer>();
            string name = "";
            try
            {
                string tag = "";
                // A missing name sets a null output and returns without reading layers or flags.
                if (!DA.GetData(0, ref name))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_TypeAttributes types = null;
                DA.GetData(7, ref types);
                // The single | forces all three GetDataList calls, so each list is filled even
                // when an earlier one already returned true. The error branch is reached only when
                // all three lists are empty.
                if (DA.GetDataList(1, xList) | DA.GetDataList(2, zList) | DA.GetDataList(3, yList))
                {
                    bool b = true;
                    // IsExternal is applied as the type's Pset_SlabCommon, written only when
                    // false, as true is treated as the default.
                    DA.GetData(4, ref b);
                    DA.GetData(5, ref tag);
                    List<IfcMaterialLayer> layers = new List<IfcMaterialLayer>();
                    // The third input goes first, then the second, then the first, each walked
                    // last to first. With A1,A2 on input 1, B1 on input 2 and C1,C2 on input 3,
                    // the set is C2,C1,B1,A2,A1.
                    for (int i = yList.Count - 1; i >= 0; i--)
                    {
                        IfcMaterialLayer l = yList[i].Value as IfcMaterialLayer;
                        // A layer with a category is swapped for a new layer with the same
                        // material, thickness, name, ventilation, description and priority,
                        // without the category; the input layer stays as it was.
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
                    // Layer ids are read after the copies are made, so ids refer to the layers
                    // actually placed in the set.
                    List<int> ids = layers.ConvertAll(x => x.StepId);
                    // Unlike the floor variant, the total thickness is not compared with the CAD
                    // scale, so no unit warning is raised here.
                    IfcSlabType st = new IfcSlabType(name, new IfcMaterialLayerSet(layers, name), IfcSlabTypeEnum.ROOF) { Guid = getGuid(""), Tag = tag };
                    belvaFenPriority.Instance.Database.Context.AddDeclared(st);
                    // The type is registered before its ids are collected; the layer set id is
                    // read back through st.MaterialSelect.
                    ids.Add(st.MaterialSelect.StepId);
                    ids.Add(st.StepId);
                    if (!b)
                        ids.Add(new Pset_SlabCommon(st) { IsExternal = false }.StepId);
                    // Type attributes from input 7 are applied only when supplied; types stays
                    // null otherwise.
                    types?.Value.applyAttributes(st);
                    GH_RvtSlabType ghST = new GH_RvtSlabType(st);
                    List<GH_RvtParameter> ps = new List<GH_RvtParameter>();
                    // Host parameters from input 6 become one "Revit Parameters" property set on
                    // the type. An empty list adds neither a set nor an id.
                    if (DA.GetDataList(6, ps))
                    {
                        IfcPropertySet pset = new IfcPropertySet("Revit Parameters", ps.ConvertAll(x => x.Value as IfcProperty));
                        ids.Add(pset.StepId);
                        st.HasPropertySets.Add(pset);
                    }
                    // setData gets every collected id, including each layer's, before the wrapped
                    // type is written to the output.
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
        /// Grasshopper identifies saved components by this GUID, which also separates this
        /// component from the single-list roof component that shares its name.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{d9d4b356-62df-4ae5-9647-b8a4ba4d280b}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.createrooftype; } }
    }
}
