/*
 * Converts the first face of a Grasshopper surface into an IFC B-spline surface with knots and
 * outputs it wrapped as a GH_IFCSurface. The Form input is an integer index into the local
 * BSplineSurfaceForm enum. That member's name is then looked up in IfcBSplineSurfaceForm, so the
 * two enums are matched by name rather than by number. Whether the NURBS face is rational decides
 * between the rational and non-rational IFC class. After the output is set, the shared database
 * and the ids list are passed to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBSplineSurface : ggGHComp
    {
        /// <summary>
        /// Member order fixes the integers offered on the Form input: PLANE_SURF is 0 and
        /// UNSPECIFIED is 10, which is why 10 is that input's default.
        /// </summary>
        public enum BSplineSurfaceForm
        {
            PLANE_SURF,
            CYLINDRICAL_SURF,
            CONICAL_SURF,
            SPHERICAL_SURF,
            TOROIDAL_SURF,
            SURF_OF_REVOLUTION,
            RULED_SURF,
            GENERALISED_CONE,
            QUADRIC_SURF,
            SURF_OF_LINEAR_EXTRUSION,
            UNSPECIFIED
        }
        public ggCreateIFCBSplineSurface() : base("ggCreateIFCBSplineSurface", "BSplineSurface", "Inserts an IfcBSplineSurface with knots", "prireVik", "Curve")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Surface", "Surface", "Underlying Surface (Needs to be NURBS Surface)", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(ggCreateIFCBSplineSurface.BSplineSurfaceForm));
            pManager.AddIntegerParameter("SurfaceForm", "Form", "Underlying Curve" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 10);
            // Each name becomes a named value carrying its enum number, so picking SPHERICAL_SURF
            // from the menu feeds 3 into SolveInstance.
            foreach (string s in names)
                (pManager[1] as Grasshopper.Kernel.Parameters.Param_Integer).AddNamedValue(s, (int)Enum.Parse(typeof(ggCreateIFCBSplineSurface.BSplineSurfaceForm), s));
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("BSplineSurface", "BSplineSurface", "Surface", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_Surface ghSurface = null;
            if (DA.GetData(0, ref ghSurface))
            {
                // Both start as UNSPECIFIED, so this is the form used when the Form input yields
                // no value.
                IfcBSplineSurfaceForm surfaceForm = IfcBSplineSurfaceForm.UNSPECIFIED;
                BSplineSurfaceForm form = BSplineSurfaceForm.UNSPECIFIED;
                int f = 0;
                if (DA.GetData(1, ref f))
                {
                    try
                    {
                        form = (BSplineSurfaceForm)f;
                        // The conversion goes through the name: 3 becomes SPHERICAL_SURF here, and
                        // that text is then parsed as the IFC member of the same name.
                        Enum.TryParse<IfcBSplineSurfaceForm>(form.ToString(), out surfaceForm);
                    }
                    catch (Exception) { }
                }
                DatabaseIfc id = belvaFenPriority.Instance.Database;
                List<int> ids = new List<int>();
                if (ghSurface.IsValid)
                {
                    // Only the first face of the Brep is converted, so any further faces of a
                    // polysurface play no part.
                    NurbsSurface nurbs = ghSurface.Value.Faces[0].ToNurbsSurface();
                    // ToNurbsSurface can return null, in which case nothing is output and setData
                    // is not called.
                    if (nurbs != null)
                    {
                        if (nurbs.IsRational)
                        {
                            // mRhinoId stores the reference id of the source Rhino object on the
                            // new IFC entity.
                            GH_IFCSurface ghBSpline = new GH_IFCSurface(new IfcRationalBSplineSurfaceWithKnots(id, nurbs, ids) { SurfaceForm = surfaceForm, mRhinoId = ghSurface.ReferenceID });
                            DA.SetData(0, ghBSpline);
                        }
                        else
                        {
                            GH_IFCSurface ghBSpline = new GH_IFCSurface(new IfcBSplineSurfaceWithKnots(id, nurbs, ids) { SurfaceForm = surfaceForm, mRhinoId = ghSurface.ReferenceID });
                            DA.SetData(0, ghBSpline);
                        }
                        // Runs only after one of the two branches has built a surface and set the
                        // output.
                        setData(id, ids);
                    }
                }
            }
        }

        public override Guid ComponentGuid => new Guid("A2388DF4-2F7E-4E5A-80EE-FB294654FFA8");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfs;
    }
}
