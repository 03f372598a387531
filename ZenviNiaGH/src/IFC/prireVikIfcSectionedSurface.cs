/*
 * Decomposes an IFC sectioned surface into four outputs: its directrix curve, the list of linear
 * placements where the cross sections sit, the list of cross-section profiles, and the
 * fixed-axis-vertical flag. Each item is wrapped for Grasshopper as it is emitted. Placements
 * become GH_IFCAxis2PlacementLinear, profiles go through GH_IFCProfileDef.makeGoo, and the
 * directrix goes through GH_IFCCurve.convert.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class prireVikIfcSectionedSurface : prireVikImportComponent
    {
        public prireVikIfcSectionedSurface() : base("gg-IFCSectionedSurface", "SectionedSurface", "Imports Ifc Sectioned Surface", ExposureCategory, ExposureSubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Sectioned Surface", "Sectioned Surface", "Sectioned Surface", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Directrix", "Directrix", "Directrix", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Cross Section Positions", "Cross Section Positions", "Cross Section Positions", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Cross Sections", "Cross Sections", "Cross Sections", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Fixed Axis Vertical", "Fixed Axis Vertical", "Fixed Axis Vertical", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSectionedSurface goo = null;
            if (DA.GetData(0, ref goo))
            {
                IfcSectionedSurface ics = (IfcSectionedSurface)goo.Value;
                // Returning here leaves all four outputs empty when the wrapper carries no
                // surface.
                if (ics == null)
                    return;
                DA.SetData(0, GH_IFCCurve.convert(ics.Directrix));
                // Select is lazy, so the wrappers are built when SetDataList enumerates the
                // sequence, one per position and in order.
                DA.SetDataList(1, ics.CrossSectionPositions.Select(x=>new GH_IFCAxis2PlacementLinear(x)));
                // Each profile is wrapped through makeGoo, keeping the order of CrossSections.
                DA.SetDataList(2, ics.CrossSections.Select(x => GH_IFCProfileDef.makeGoo(x)));
                // The flag goes out as a single boolean item.
                DA.SetData(3, ics.FixedAxisVertical);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("{7d19860a-48eb-410b-835c-0d2a241b59e4}"); } }
        /// <summary>
        /// The icon is shared with the offset-curve decomposer.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_offsetcurvebydistances;
    }
}
