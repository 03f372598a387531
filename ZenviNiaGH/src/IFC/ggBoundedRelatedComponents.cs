/*
 * Grasshopper components that turn Rhino curves, or IFC curve segments built elsewhere, into IFC
 * curve entities in the shared database held by belvaFenPriority.Instance. The Rhino-curve
 * components read the curve and build a ConvertCurveOptions from tolerances. They then let
 * IfcBoundedCurve.convertToIFCCurve or the IfcCompositeCurve constructor create the entities,
 * passing a list of ids that is afterwards handed, with the database, to setData. A missing input
 * ends a solve silently with no output. The hidden components stay loadable for saved definitions,
 * so their Guids must not change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;
using ZenviNia.Ifc;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    using GH = Grasshopper;

    /// <summary>
    /// Converts a Rhino curve into an IFC bounded curve, using the user's tolerance input together
    /// with the database's linear tolerance and a fixed angular tolerance.
    /// </summary>
    public class ggCreateIFCBoundedCurve : ggGHComp
    {
        public ggCreateIFCBoundedCurve()
          : base("bi64INJruWyCebmgsKGJDC", "BoundedCurve", "bi64INJruWyCebmgsKGJDC", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.primary; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve", GH.Kernel.GH_ParamAccess.item);
            // The default of 0.01 lets the tolerance input be left unconnected.
            pManager.AddNumberParameter("Tolerance", "T", "Tolerance", GH.Kernel.GH_ParamAccess.item, 0.01);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve", "C", "Curve", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH.Kernel.Types.GH_Curve gh_c = null;
            double tol = 0.01;
            // The || short-circuits, so the tolerance is read only after a curve was found, and
            // either one missing stops the solve.
            if (!DA.GetData(0, ref gh_c) || !DA.GetData(1, ref tol))
                return;

            // An invalid Rhino curve ends the solve with no output and no message.
            if (!gh_c.IsValid)
                return;
            List<int> ids = new List<int>();
            // Conversion works on a duplicate, so the curve held by the input goo itself is not
            // handed to the converter.
            Curve crv = gh_c.Value.DuplicateCurve();
            double tolLinear = belvaFenPriority.Instance.Database.Tolerance;
            // PI/36 radians is 5 degrees, fixed here, whereas the hidden version below takes the
            // angle from the database.
            double tolAngular = System.Math.PI / 36;
            // The options get the input tolerance first, then the database linear tolerance, then
            // the angle; the hidden version below puts the linear tolerance in the first slot as
            // well.
            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(tol, tolLinear, tolAngular);
            IfcBoundedCurve bc = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, crv, options, ids);
            // ReferenceID ties the IFC curve to the Rhino document object the curve was referenced
            // from; for a curve made inside Grasshopper it is Guid.Empty.
            bc.mRhinoId = gh_c.ReferenceID;
            GH_IFCBoundedCurve curve = GH_IFCBoundedCurve.convert(bc);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, curve);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("cf13e104-06d0-4608-be58-d9dd07387135"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
    /// <summary>
    /// Hidden predecessor of ggCreateIFCBoundedCurve with no tolerance input: the database's linear
    /// tolerance fills both tolerance slots, and the database's own angular tolerance is used.
    /// </summary>
    public class ggCreateIFCBoundedCurve_OBSOLETE : ggGHComp
    { 
        public ggCreateIFCBoundedCurve_OBSOLETE()
          : base("ggCreateIFCBoundedCurve0000", "BoundedCurve", "ggCreateIFCBoundedCurve0000", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve", GH.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve", "C", "Curve", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH.Kernel.Types.GH_Curve gh_c = null;
            if (!DA.GetData(0, ref gh_c))
                return;

            if (!gh_c.IsValid)
                return;
            List<int> ids = new List<int>();
            Curve crv = gh_c.Value.DuplicateCurve();
            double tolLinear = belvaFenPriority.Instance.Database.Tolerance;
            double tolAngular = belvaFenPriority.Instance.Database.ToleranceAngleRadians;
            IfcBoundedCurve bc = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, crv, new IfcRepresentationItem.ConvertCurveOptions(tolLinear, tolLinear, tolAngular), ids);
            bc.mRhinoId = gh_c.ReferenceID;
            GH_IFCBoundedCurve curve = GH_IFCBoundedCurve.convert(bc);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, curve);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("AC0BAB0C-DF9C-4DB1-B8F4-7B59445C08F3"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
    /// <summary>
    /// Converts a Rhino curve, turning a PolyCurve into a composite of its segments and any other
    /// curve through convertToIFCCurve, and marks curves lying flat at zero height as 2D.
    /// </summary>
    public class ggCreateIFCCompositeCurve : ggGHComp
    { 
        public ggCreateIFCCompositeCurve()
          : base("CompositeCurve001", "CompositeCurve", "CompositeCurve001", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve", "C", "Curve", GH.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("DeviationTolerance", "T", "DeviationTolerance", GH.Kernel.GH_ParamAccess.item);
            // Because this input is optional, the options keep whatever deviation tolerance
            // ConvertCurveOptions was built with unless a value is supplied.
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve", "C", "Curve", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH.Kernel.Types.GH_Curve gh_c = null;
            if (!DA.GetData(0, ref gh_c))
                return;
            List<int> ids = new List<int>();
            IfcCurve crv = null;
            {
                IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                double tol = belvaFenPriority.Instance.Database.Tolerance;
                double tol2 = 0;
                if (DA.GetData(1, ref tol2))
                    options.DeviationTolerance = tol2;
                // treatAs2D needs two checks: the plane fitted to the curve must have its origin
                // within the database tolerance of Z = 0, and its normal must be parallel to world
                // Z in either sense, since IsParallelTo returns 1 or -1 for that. For example,
                // with a tolerance of 0.001 a circle in the plane z = 0.0004 is marked 2D, while
                // the same circle at z = 3, or one standing in a vertical plane, stays 3D.
                Plane plane = ZenviNia.Geometry.ArcCalculator.fitPlane(gh_c.Value, belvaFenPriority.Instance.Database.Tolerance);
                if(Math.Abs(plane.OriginZ) < tol)
                {
                    if (plane.ZAxis.IsParallelTo(Vector3d.ZAxis) != 0)
                        options.treatAs2D = true;
                }
                PolyCurve pc = gh_c.Value as PolyCurve;
                // A PolyCurve goes to the IfcCompositeCurve constructor, while any other curve
                // type is converted as a single curve whose result need not be a composite.
                if(pc != null)
                    crv = new IfcCompositeCurve(belvaFenPriority.Instance.Database, pc, options, ids);
                else
                    crv = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, gh_c.Value, options, ids);
            }
            crv.mRhinoId = gh_c.ReferenceID;
            setData(belvaFenPriority.Instance.Database, ids);
            // GH_IFCCurve.convert is used because crv may be either the composite or whatever
            // convertToIFCCurve returned.
            DA.SetData(0, GH_IFCCurve.convert(crv));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("ABCE4D7F-85EB-450C-A714-1F128DCC01E2"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
    /// <summary>
    /// Assembles IFC curve segments, in list order, into one IfcCompositeCurve without involving
    /// any Rhino geometry.
    /// </summary>
    public class ggCreateIFCCompositeCurveFromSegments : ggGHComp
    { 
        public ggCreateIFCCompositeCurveFromSegments()
          : base("CompositeCurve002", "CompositeCurveFromSegments", "CompositeCurveFromSegments002", ggCategoryName.IFC, ggSubCategoryName.Curve)
        { }

        public override GH.Kernel.GH_Exposure Exposure
        {
            get { return GH.Kernel.GH_Exposure.hidden; }
        }

        protected override void RegisterInputParams(GH.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Segments", "S", "Segments", GH.Kernel.GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Composite Curves", "CC", "Composite Curves", GH.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(GH.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCSegment> segments = new List<GH_IFCSegment>();
            // When GetDataList fails, for example with nothing connected, no output is set.
            if(DA.GetDataList(0, segments))
            {
                // The as-cast maps any segment whose value is not an IfcCurveSegment to null, and
                // those nulls are passed on in the sequence given to the constructor.
                IfcCompositeCurve crv = new IfcCompositeCurve(segments.Select(x => x.Value as IfcCurveSegment));
                // Only the composite goes to setData, since the segments arrive as inputs and were
                // created by other components.
                setData(crv);
                DA.SetData(0, new GH_IFCBoundedCurve(crv));
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("2FA9C958-D96B-4745-960E-0773F06327EA"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.circle;
            }
        }
    }
}
