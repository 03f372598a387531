/*
 * Creates an IfcRelPositions that relates one IfcReferent to a list of products. The referent is
 * required, and the product list must yield data and hold at least one item; otherwise no
 * relationship is created. Each product goo is unwrapped to IfcProduct through a Select that runs
 * when the constructor enumerates it. The result goes to setData and then to the output, wrapped
 * as GH_IFCRoot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{

    public class prireVikPositions : ggGuidCompIFC
    {
        /// <summary>
        /// Hidden = true switches off the component's viewport preview.
        /// </summary>
        public prireVikPositions() : base("IfcRelPositions.Create", "Positions", "Create IfcRelPositions", ModelAssets._EntityCategory, "Object_Positions") { Hidden = true; }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.secondary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // This input is registered as generic, but SolveInstance reads it as GH_IFCReferent
            // and unwraps it to IfcReferent.
            pManager.AddGenericParameter("Positioning Element", "Positioning Element", "Positioning Element", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Positioned Element", "Elements", "Positioned Element", Grasshopper.Kernel.GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Relationship", "Relationship", "IfcRelPositions", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCReferent goopL = null;
            if (DA.GetData(0, ref goopL))
            {
                IfcReferent referent = (goopL as GH_Goo<BaseClassIfc>).Value as IfcReferent;
                List<GH_IFCProduct> goops = new List<GH_IFCProduct>();
                if (DA.GetDataList(1, goops))
                {
                    // This check stops an empty list from reaching the constructor when
                    // GetDataList still reports success.
                    if (goops.Count > 0)
                    {
                        IfcRelPositions relpositions = new IfcRelPositions(referent, goops.Select(x => (x as GH_Goo<BaseClassIfc>).Value as IfcProduct));
                        setData(relpositions);
                        DA.SetData(0, new GH_IFCRoot(relpositions));
                    }
                }
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{5C0AC6BF-C7E0-4150-98EB-30F7967E851D}"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcRelPositions; } }
    }
}
