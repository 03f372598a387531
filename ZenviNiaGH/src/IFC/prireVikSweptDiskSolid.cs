/*
 * Reports the radius of a swept disk solid and rebuilds its directrix as a Rhino curve. NaN marks
 * an unset StartParam or EndParam. The directrix is generated in full only when both are NaN, and
 * otherwise through the overload that takes both parameters. Both curve calls use one
 * GeometryGenerateOptions built from the entity's Database. Work proceeds only once
 * insertSucceeded is true and the base SolveInstance has run.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikSweptDiskSolid : prireVikImportComponent
    {
        public prireVikSweptDiskSolid() : base("prireVikSweptDiskSolid", "prireVikSweptDiskSolid", "Get the geometry of IfcSweptDiskSolid entity", "prireVik", ggLocalisation.RemoveAccents("IFCÉléments de géométrie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Radius", "Radius", "Radius", GH_ParamAccess.item);
            pManager.AddCurveParameter("Directrix", "Directrix", "Directrix", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCSweptDiskSolid gh = null;
            if (DA.GetData(0, ref gh))
            {
                IfcSweptDiskSolid sds = (IfcSweptDiskSolid)gh.Value;
                if (sds != null)
                {
                    // Radius goes out as a plain number with no wrapper, unlike the other outputs
                    // in this group.
                    DA.SetData(0, sds.Radius);
                    // One options object is created per solve and used by whichever GetCurve
                    // overload runs.
                    IfcRepresentationItem.GeometryGenerateOptions opt = new IfcRepresentationItem.GeometryGenerateOptions(sds.Database);
                    // The untrimmed curve is taken only when both parameters are NaN. If just one
                    // is NaN, the else branch still passes it on; for example, StartParam 2 with
                    // EndParam NaN calls GetCurve(2, NaN, opt, null).
                    if (double.IsNaN(sds.StartParam) && double.IsNaN(sds.EndParam))
                        DA.SetData(1, sds.Directrix.GetCurve(opt, null));
                    else
                        DA.SetData(1, sds.Directrix.GetCurve(sds.StartParam, sds.EndParam, opt, null));
                }
            }

        }
        public override Guid ComponentGuid { get { return new Guid("ed10a640-775e-4edb-88b4-1a2e580ffc9a"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vet;
    }
}
