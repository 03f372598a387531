/*
 * Builds an IFC slab type of predefined type ROOF from a single list of material layers and
 * outputs it wrapped as a GH_RvtSlabType. SolveInstance needs both a name and a non-empty layer
 * list. It then reads the IsExternal flag and tag, creates and registers the type, and adds an
 * optional Pset_SlabCommon, type attributes and a "Revit Parameters" property set. The collected
 * step ids are passed to setData. Any exception clears the output and adds an error message with
 * the stack trace.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using ZenviNia.Properties;
using System.Linq;
using System.Drawing;
using Grasshopper;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitRoofType : ggGuidCompIFC
    {
        public ggCreateRevitRoofType() : base(ggHIFCAssembly.ModuleName + Resources.CreateRoofType, Resources.CreateRoofType, Resources.CreateRoofType, ggHIFCAssembly.SubCategoryRevit, ggHIFCAssembly.SubCategoryCompositeTypes) { }
        /// <summary>
        /// Secondary places the component in the second group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Resources.Name, Resources.ttName, Resources.Name, GH_ParamAccess.item);
            pManager.AddGenericParameter(Resources.LayerSet, Resources.LSTT, Resources.LS, GH_ParamAccess.list);
            pManager.AddBooleanParameter(Resources.IsExternal, Resources.TTIsExternal, Resources.IsExternal, GH_ParamAccess.item, true);
            pManager.AddTextParameter(Resources.Tag, Resources.ttOmniClass, Resources.Tag, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Resources.HostParameter + "s", Resources.TTHostParam, Resources.Parameter + "s", GH_ParamAccess.list);
            pManager.AddGenericParameter(Resources.TypeAttributes, Resources.TTAttributes, Resources.TypeAttributes, GH_ParamAccess.item);

            // Name and layer set at indices 0 and 1 stay required; the flag, tag, host parameters
            // and attributes are optional.
            IGH_Param q = pManager[2], s = pManager[3], u = pManager[4], w = pManager[5];
            w.Optional = u.Optional = s.Optional = q.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", Resources.qsType, Resources.CompositeType, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_RvtMaterialLayer> layers = new List<GH_RvtMaterialLayer>();
            string name="";
            try
            {
                string tag = "";
                // A missing name sets a null output and returns before the other inputs are read.
                if (!DA.GetData(0,  ref name))
                {
                    DA.SetData(0, null);
                    return;
                }
                GH_TypeAttributes types = null;
                DA.GetData(5, ref types);
                // An empty or missing layer list skips all creation and reports an invalid layer
                // set error with a null output.
                if (DA.GetDataList(1, layers))
                {
                    bool b = true;
                    // IsExternal is applied as the type's Pset_SlabCommon, written only when
                    // false, as true is treated as the default.
                    DA.GetData(2, ref b);
                    DA.GetData(3, ref tag);
                    List<int> ids = new List<int>();
                    // Layers keep their input order and any category they carry, unlike the
                    // three-group variants; layer step ids are not added to ids, only the layer
                    // set, the type and its property sets.
                    IfcSlabType st = new IfcSlabType(name, new IfcMaterialLayerSet(layers.ConvertAll(x => x.Value as IfcMaterialLayer), name), IfcSlabTypeEnum.ROOF) { Guid = getGuid(""), Tag = tag };
                    // The type is registered in the database context first. The id of its layer
                    // set is then read back through st.MaterialSelect rather than kept from the
                    // constructor call.
                    belvaFenPriority.Instance.Database.Context.AddDeclared(st);
                    ids.Add(st.MaterialSelect.StepId);
                    ids.Add(st.StepId);
                    if (!b)
                        ids.Add(new Pset_SlabCommon(st) { IsExternal = false }.StepId);
                    // Attributes from input 5 are applied only when one was supplied; types stays
                    // null otherwise.
                    types?.Value.applyAttributes(st);
                    GH_RvtSlabType ghST = new GH_RvtSlabType(st);
                    List<GH_RvtParameter> ps = new List<GH_RvtParameter>();
                    // Host parameters from input 4 become one "Revit Parameters" property set on
                    // the type. When the list is empty, no set is created and no extra id is
                    // recorded.
                    if (DA.GetDataList(4, ps))
                    {
                        IfcPropertySet pset = new IfcPropertySet("Revit Parameters", ps.ConvertAll(x => x.Value as IfcProperty));
                        ids.Add(pset.StepId);
                        st.HasPropertySets.Add(pset);
                    }
                    // setData gets the layer set, type and any property set ids before the wrapped
                    // type reaches the output.
                    setData(belvaFenPriority.Instance.Database, ids);
                    DA.SetData(0, ghST);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.InvalidLayerSet);
                    DA.SetData(0, null);
                }
            }
            catch (Exception e) { DA.SetData(0, null); AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Resources.Error + e.Message + e.StackTrace); }
        }
        /// <summary>
        /// Grasshopper identifies saved components by this GUID, so changing it would break
        /// existing definitions that use this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{272B385B-E2DD-44AA-B195-9AFDEB23290B}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.createrooftype; } }
    }
}
