/*
 * Splits a swept area solid into its profile definition and a Brep built from the whole solid. The
 * profile is wrapped as GH_IFCProfileDef. The solid output comes from GetBrepGeometry, called with
 * generation options built from the entity's own Database. Output writing is skipped entirely
 * while insertSucceeded is false, and otherwise the base SolveInstance runs first.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikSweptAreaSolid : prireVikImportComponent
    {
        public prireVikSweptAreaSolid() : base("prireVikSweptAreaSolid", "prireVikSweptAreaSolid", "retrieve data from ifcsweptareasolid entity", "prireVik", ggLocalisation.RemoveAccents("IFCÉléments de géométrie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("SweptArea", "SweptArea", "SweptArea", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Solid", "Solid", "Solid", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCSweptAreaSolid gh = null;
            if (DA.GetData(0, ref gh))
            {
                IfcSweptAreaSolid sas = (IfcSweptAreaSolid)gh.Value;
                if (sas != null)
                {
                    IfcProfileDef pd = sas.SweptArea;
                    // A null SweptArea leaves output 0 unset, while the Brep for output 1 is still
                    // generated.
                    if (pd != null)
                        DA.SetData(0, new GH_IFCProfileDef(pd));
                    // The options are created fresh from sas.Database on each solve, and whatever
                    // GetBrepGeometry returns is written directly to output 1 with no check.
                    DA.SetData(1, sas.GetBrepGeometry(new IfcRepresentationItem.GeometryGenerateOptions(sas.Database), null));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("6ef9accd-87bf-46b1-9c8c-011052754220"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vet;
    }
}
