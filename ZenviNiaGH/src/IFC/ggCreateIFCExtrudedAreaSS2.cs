/*
 * Hidden Grasshopper component that builds an IfcExtrudedAreaSolid whose direction and depth both
 * come from one vector. After reading the vector and the profile input, SolveInstance uses an
 * existing GH_IFCProfileDef directly at the database's XY plane placement. Otherwise it converts a
 * copy of a Brep through CreateFromBrepEdges, or a copy of a Curve through CreateFromCurveProfile.
 * Every successful branch hands the collected ids to setData on the shared belvaFenPriority
 * database and outputs the result as a GH_IFCSweptAreaSolid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;

using ZenviNia.Ifc;

using static ZenviNia.Nomenclature.Nomenclature;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCExtrudedAreaSS2 : ggGHComp
    {
        public ggCreateIFCExtrudedAreaSS2() : base(ABBR_DIRECTIONDESIGNATOR + "ExtrudedAreaSS", "EAS"
            , "Create ExtrudedAreaSolid using the provided profile definition using the world coordinate system", CATEGORY_NAME, IFC2X3 + "-" + IFC4 + " " + ABBR_SOLIDMODEL) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "Prf", "Profile Definition (Closed Curve or Planar Brep)", GH_ParamAccess.item);
            pManager.AddVectorParameter("Extruded Direction", "EXD", "Extrusion direction, its length is the depth", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("SweptAreaSolid", "SAS", "IfcExtrudedAreaSolid", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // Unset is only a placeholder; it is replaced when GetData succeeds and never used
            // otherwise.
            Vector3d dir = Vector3d.Unset;

            // The vector is read before the profile, and a missing value ends the solve silently.
            if (!DA.GetData(1, ref dir))
                return;
            IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            List<int> ids = new List<int>();
            if (goo is GH_IFCProfileDef)
            {
                // The vector's length becomes the depth and its direction the extrusion direction,
                // so (0, 0, 300) gives a depth of 300 along world Z. The position is the factory's
                // shared XY plane placement rather than a new placement entity.
                IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid((IfcProfileDef)(goo as GH_IFCProfileDef).Value, db.Factory.XYPlanePlacement, new IfcDirection(db, dir, ids), dir.Length);
                // In this branch the solid's own StepId joins ids, alongside the id added by the
                // IfcDirection constructor.
                ids.Add(eas.StepId);
                setData(db, ids);
                DA.SetData(0, new GH_IFCSweptAreaSolid(eas));
                return;
            }
            Brep brep = null;
            if (goo.CastTo(out brep))
            {
                // The copy keeps the caller's brep unchanged by anything CreateFromBrepEdges does.
                Brep brep2 = brep.DuplicateBrep();
                IfcExtrudedAreaSolid eas = IfcExtrudedAreaSolid.CreateFromBrepEdges(db, brep2, dir, ids, db.Tolerance);
                // CreateFromBrepEdges returns null when the geometry cannot be turned into a profile, and
                // this is reported as a warning rather than an error.
                if (eas == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Geometry could not be parsed");
                else
                {
                    setData(db, ids);
                    DA.SetData(0, new GH_IFCSweptAreaSolid(eas));
                }
            }
            else
            {
                Curve crv = null;
                // This is reached only when the input is neither a profile definition nor castable
                // to a Brep.
                if (goo.CastTo(out crv))
                {
                    Curve crv2 = crv.DuplicateCurve();
                    // The copy keeps the input curve unchanged, and an empty string is passed as
                    // the name.
                    IfcExtrudedAreaSolid eas = IfcExtrudedAreaSolid.CreateFromCurveProfile(db, crv2, dir, "", ids, db.Tolerance);
                    if (eas == null)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Geometry could not be parsed");
                    else
                    {
                        setData(db, ids);
                        DA.SetData(0, new GH_IFCSweptAreaSolid(eas));
                    }
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine brep or curve");
            }
        }
        /// <summary>
        /// The GUID identifies this component in saved Grasshopper documents and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("41BA6594-77D4-4D3F-9B31-81FB27D6A18F"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vet; }
        }
    }
}
