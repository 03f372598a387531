using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create a <see cref="IfcSurfaceCurveSweptAreaSolid"/> from a <see cref="IfcProfileDef"/>, <see cref="Rhino.Geometry.Curve"/> and <see cref="GH_IFCSurface"/>.
    /// </summary>
    public class ggCreateIFCSurfaceCurveSweptAreaSolid : ggGHComp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ggCreateIFCSurfaceCurveSweptAreaSolid"/> class.
        /// </summary>
        public ggCreateIFCSurfaceCurveSweptAreaSolid() : base("ggCreateIFCSurfaceCurveSweptAreaSolid", "SurfaceCurveSweptAreaSolid", "Creates a IfcSurfaceCurveSweptAreaSolid", CategoryName.Name(), SubCategoryName.Cat3()) { }
        ///<summary>Gets the exposure level of the component.</summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        /// <summary>
        /// Registers the input parameters.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("ProfileDef", "PD", "IfcProfileDef", GH_ParamAccess.item);
            pManager.AddCurveParameter("Directrix", "DC", "Directrix", GH_ParamAccess.item);
            pManager.AddGeometryParameter("RefSurface", "SR", "Reference Surface", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers the output parameters.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("SurfaceCurveSweptAreaSolid", "SCSAS", "IfcSurfaceCurveSweptAreaSolid", GH_ParamAccess.item);
        }

        /// <summary>
        /// Solves the instance.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Grasshopper may call this off the UI thread; the solve is re-run on the UI thread so
            // the shared model is only touched from that thread.
            if (InvokeRequired)
                Invoke(new Action<IGH_DataAccess>(SolveInstance), new object[] { DA });
            else
            {
                base.SolveInstance(DA);
                // Unlike the fixed reference component, this component does not check the release
                // version before building the solid.
                GH_IFCProfileDef profile = null;
                if (DA.GetData(0, ref profile))
                {
                    GH_Curve directrix = null;
                    if (DA.GetData(1, ref directrix))
                    {
                        GH_IFCSurface gsurf = null;
                        // The reference surface must already be an IFC surface wrapper; a plain
                        // Rhino surface does not reach the conversion below.
                        if (DA.GetData(2, ref gsurf))
                        {
                            List<int> ids = new List<int>();
                            // The curve is duplicated so the input geometry owned by Grasshopper
                            // is never changed during conversion.
                            Rhino.Geometry.Curve directrix2 = directrix.Value.DuplicateCurve();
                            IfcProfileDef ipd = (profile as GH_IFCProfileDef).Value as IfcProfileDef;
                            double tol = ipd.Database.Tolerance;
                            double atol = ipd.Database.ToleranceAngleRadians;
                            // The position is always WorldXY. The directrix is converted here in
                            // the same call that builds the solid, and its new ids are added to
                            // the same list.
                            IfcSurfaceCurveSweptAreaSolid scsas = new IfcSurfaceCurveSweptAreaSolid(ipd, Rhino.Geometry.Plane.WorldXY, IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, directrix2, new IfcRepresentationItem.ConvertCurveOptions(tol, belvaFenPriority.Instance.Database.Tolerance, atol), ids), (gsurf.Value as IfcSurface), ids);
                            // All ids collected by the conversion and the constructor are
                            // registered with the model before the output is set.
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, new GH_IFCSweptAreaSolid(scsas));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("15892c16-f909-4b49-b9d2-d625d033fff5"); } }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.FixedReferenceSweptAreaSolid; } }
    }
}
