/*
 * Exposes the segments of a composite curve entity as a list of wrapped items, one per segment, in
 * the order of the entity's Segments collection. The component follows the shared prireVik
 * pattern: the insertSucceeded gate, then the base SolveInstance, then the input fetched as
 * GH_IFCCompositeCurve and the entity cast out of its Value.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikCompositeCurve : prireVikImportComponent
    {
        /// <summary>
        /// Unlike the point-list, face-set and solid readers, this component is registered under
        /// the geometry and topology subcategory.
        /// </summary>
        public prireVikCompositeCurve() : base("prireVikCompositeCurve", "prireVikCompositeCurve", "retrieve data from ifc composite curve", "prireVik", ggLocalisation.RemoveAccents("IFCGéométrie & Topologie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Segments", "Segments", "Segments", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCCompositeCurve gh = null;
            if (DA.GetData(0, ref gh))
            {
                IfcCompositeCurve cc = (IfcCompositeCurve)gh.Value;
                if (cc != null)
                {
                    // Select is lazy, so each makeGoo call runs while SetDataList enumerates the
                    // sequence, and an entity with zero segments yields an empty output list.
                    DA.SetDataList(0, cc.Segments.Select(x => GH_IFCSegment.makeGoo(x)));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("fe803935-21c1-467f-8742-793f74837174"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.veo;
    }
}
