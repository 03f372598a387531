/*
 * Builds an IFC revolved area solid from either an existing IFC profile definition or a closed
 * planar curve, spun about an axis line by an angle. Grasshopper gathers the axis, angle and
 * profile. The profile branch takes its angle scale from the profile's own database. The curve
 * branch first checks the curve, then builds the solid in the shared instance database. Both
 * branches pass an index list to the solid's constructor and then hand that list to setData along
 * with a database.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRevolvedAreaSolid : ggGHComp
    {
        public ggCreateIFCRevolvedAreaSolid() : base("Create Revolved Area", "IFC Revolved", "Create IFCRevolvedAreaSolid from a profile definition curve, an axis and angle", belvaFenPriority.ASSEMBLY, ggRhinoIFC.TOPIC_COMPOSITIONTOOLS)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcProfileDef", "Profile", "IfcProfileDef", GH_ParamAccess.item);
            pManager.AddLineParameter("Axis", "A", "Axis of rotation Line", GH_ParamAccess.item);
            // The angle is given in radians and defaults to π, a half turn. It is converted by the
            // database angle scale before use.
            pManager.AddNumberParameter("Angle", "A", "Angle of rotation in Radians", GH_ParamAccess.item, Math.PI);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSolidModel", "ExASo", "IfcRevolvedAreaSolid", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_GeometricGoo ghc = null;
            Line l = Line.Unset;
            double angle = 0;
            // The axis, angle and profile must all be read. If any one is missing, the component
            // sets no output.
            if (DA.GetData(1, ref l) && DA.GetData(2, ref angle) && DA.GetData(0, ref ghc))
            {
                List<int> indices = new List<int>();
                // Values that are already IFC profile definitions are used directly. Any other
                // geometry must be convertible to a Rhino curve.
                if (ghc is GH_IFCProfileDef)
                {
                    // A profile definition is revolved with the WorldXY position and the
                    // angle divided by the profile database's angle scale.
                    IfcProfileDef profile = (ghc as GH_IFCProfileDef).Value as IfcProfileDef;
                    IfcRevolvedAreaSolid ifcEAS = new IfcRevolvedAreaSolid(profile, Plane.WorldXY, l, angle / profile.Database.ScaleAngle(), indices);
                    DA.SetData(0, new GH_IFCSolidModel((IfcSolidModel)ifcEAS));
                    // The return skips the setData call at the end of the method. This branch
                    // reports against the profile's database, not the instance database.
                    setData(ifcEAS.Database, indices);
                    return;
                }
                else
                {
                    Curve crv = null;
                    // Geometry that cannot be cast to a curve stops with an error before any IFC
                    // entity is made.
                    if (!ghc.CastTo(out crv))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to extract curve");
                        return;
                    }
                    double tolerance = belvaFenPriority.Instance.Database.Tolerance;
                    if (!crv.IsClosed)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only closed curves supported");
                        return;
                    }
                    // The curve must lie in a plane within the database tolerance. Otherwise no
                    // solid is built.
                    if (!crv.TryGetPlane(out Plane pl, tolerance))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Requires planar curve");
                        return;
                    }

                    DatabaseIfc db = belvaFenPriority.Instance.Database;
                    // With a scale factor s, an input angle of π reaches the constructor as π / s.
                    double a = db.ScaleAngle();
                    IfcRevolvedAreaSolid ifcRAS = new IfcRevolvedAreaSolid(db, crv, l, angle / a, indices);
                    GH_IFCSolidModel ghSModel = new GH_IFCSolidModel(ifcRAS);

                    DA.SetData(0, ghSModel);
                }
                // Reached only from the curve branch, because the profile branch has already
                // returned.
                setData(belvaFenPriority.Instance.Database, indices);
            }
        }
        public override Guid ComponentGuid => new Guid("224f42a2-b27a-4bf0-9a9a-29331ec37043");
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IFC_REVOLVEDAREASOLID;
    }
}
