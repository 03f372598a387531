/*
 * Collects conversion settings from fourteen inputs into a single
 * IfcRepresentationItem.GeometryToIfcOptions object and outputs it for use by other components.
 * Length defaults are scaled from fixed values by the shared database's ScaleSI. Any optional
 * number input left unset keeps its default, and most boolean inputs carry registered defaults.
 * The options are created only when the first boolean input (index 5) is read.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;


namespace ZenviNia.GH.IFC
{
    public class ggGeometryConvertOptions : ggGHComp
    {
        public ggGeometryConvertOptions()
          : base(ao.bla + awn.uzl(327711), awn.uzl(327734), awn.uzl(327743), ao.bkx, ao.blc + awn.uzl(327856))
        {
        }
				
				public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
						// Inputs 0 to 4 are read in order into tolInput, tol, shortTol, angleTol
						// and maxRad.
						int iTol = pManager.AddNumberParameter(awn.uzl(328515), awn.uzl(328543), awn.uzl(328541), GH_ParamAccess.item);
            int iLin = pManager.AddNumberParameter(awn.uzl(328485), awn.uzl(328491), awn.uzl(390314), GH_ParamAccess.item);
            int iAng = pManager.AddNumberParameter(awn.uzl(390755), awn.uzl(389425), awn.uzl(389507), GH_ParamAccess.item);
						int iAngle = pManager.AddNumberParameter(awn.uzl(390068), awn.uzl(390078), awn.uzl(390076), GH_ParamAccess.item);
            int iRad = pManager.AddNumberParameter(awn.uzl(389637), awn.uzl(389643), awn.uzl(389641), GH_ParamAccess.item);

						// Boolean inputs 5 to 10 map in order to merge, detectVoiding, detectExtr,
						// generateAdvanced, swept and convertExtruded.
						pManager.AddBooleanParameter(awn.uzl(389668), awn.uzl(389643), awn.uzl(389678), GH_ParamAccess.item, false);
						pManager.AddBooleanParameter(awn.uzl(389828), awn.uzl(389838), awn.uzl(389836), GH_ParamAccess.item, false);
						pManager.AddBooleanParameter(awn.uzl(389764), awn.uzl(389770), awn.uzl(389768), GH_ParamAccess.item, true);
						pManager.AddBooleanParameter(awn.uzl(388419), awn.uzl(390078), awn.uzl(388410), GH_ParamAccess.item, false);
						pManager.AddBooleanParameter(awn.uzl(388512), awn.uzl(388523), awn.uzl(388521), GH_ParamAccess.item, false);

						pManager.AddBooleanParameter(awn.uzl(388199), awn.uzl(388781), awn.uzl(387197), GH_ParamAccess.item, true);
						// Index 11 is the target extrusion depth. Indices 12 and 13 are
						// triangulateAllFaces and exportCurves.
						int iExtru = pManager.AddNumberParameter(awn.uzl(387081), awn.uzl(328543), awn.uzl(387091), GH_ParamAccess.item);
						pManager.AddBooleanParameter(awn.uzl(387278), awn.uzl(328491), awn.uzl(387237), GH_ParamAccess.item, false);
						pManager.AddBooleanParameter(awn.uzl(387963), awn.uzl(387842), awn.uzl(387840), GH_ParamAccess.item, false);
						IGH_Param intolerance = pManager[iTol];
						IGH_Param inshort = pManager[iLin];
						IGH_Param inangle = pManager[iAng];
						IGH_Param inangletol = pManager[iAngle];
						IGH_Param inradius = pManager[iRad];
						IGH_Param inextrusion = pManager[iExtru];
						// Making the six number inputs optional lets GetData fail without an
						// error, so the scaled defaults in SolveInstance remain.
						inradius.Optional = inextrusion.Optional = inangletol.Optional = inangle.Optional = inshort.Optional = intolerance.Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(370296), awn.uzl(370207), awn.uzl(370205), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double toleranceUnits = belvaFenPriority.Instance.Database.ScaleSI;
            // Each default is divided by ScaleSI. For example, with ScaleSI of 0.001 the 0.0005
            // default becomes 0.5 and the 0.001 short-line default becomes 1.
            double tolInput = 0.0005 / toleranceUnits;
            double tol = 0.00001 / toleranceUnits;
            double shortTol = 0.001 / toleranceUnits;
            // The default angle tolerance is one degree, expressed in radians.
            double angleTol = Math.PI / 180;
            // maxRad stays NaN when input 4 is unset, and that NaN is passed as MaxArcRadius.
            double maxRad = double.NaN;
            DA.GetData(0, ref tolInput);
            DA.GetData(1, ref tol);
            DA.GetData(2, ref shortTol);
            DA.GetData(3, ref angleTol);
            DA.GetData(4, ref maxRad);
            // The initial values of merge and detectExtr only apply if their reads fail. Their
            // registered input defaults are false, and those override the initial values when the
            // reads succeed.
            bool merge = true, detectExtr = true, detectVoiding = true;
            bool convertExtruded = true;
            bool generateAdvanced = false, swept = false;
            // Output depends only on reading input 5. The remaining booleans fall back to their
            // initial values if their reads fail.
            if (DA.GetData(5, ref merge))
            {
                DA.GetData(6, ref detectVoiding);
                DA.GetData(7, ref detectExtr);
                DA.GetData(8, ref generateAdvanced);
                DA.GetData(9, ref swept);
                DA.GetData(10, ref convertExtruded);
                double extrusionDepth = double.NaN;
                // Resets to NaN when input 11 is unset, so TargetExtrusionDepth is NaN unless a
                // depth is supplied.
                if (!DA.GetData(11, ref extrusionDepth))
                    extrusionDepth = double.NaN;
                bool triangulateAllFaces = false;
                bool exportCurves = false;
                DA.GetData(12, ref triangulateAllFaces);
                DA.GetData(13, ref exportCurves);
                // tolInput goes to the constructor, while tol is assigned separately as Tolerance.
                // The second argument is null and the shared database is the third.
                IfcRepresentationItem.GeometryToIfcOptions opt = new IfcRepresentationItem.GeometryToIfcOptions(tolInput, null, belvaFenPriority.Instance.Database)
                {
                    Tolerance = tol, ShortLineLength = shortTol, AngleTolerance = angleTol, MergeMeshCoPlanarFaces = merge,
                    DetectVoidingFeatures = detectVoiding, DetectExtrusions = detectExtr, ExtrusionFaceBased = convertExtruded,
                    TargetExtrusionDepth = extrusionDepth, GenerateAdvancedBreps = generateAdvanced, GenerateSweptSolids = swept,
                    MaxArcRadius = maxRad, TriangulateAllFaces = triangulateAllFaces, ExportCurves = exportCurves
                };
                DA.SetData(0, new GH_GeometryToIfcOptions(opt));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(370225)); } }
				protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vek; } }

    }
}
