/*
 * Hidden Grasshopper component that extrudes a curve profile along an input vector into an
 * IfcExtrudedAreaSolid. SolveInstance reads the vector and then the curve. It converts a copy of
 * the curve through CreateFromCurveProfile in the shared belvaFenPriority database and passes the
 * gathered ids to setData before setting the output.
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
    public class ggCreateIFCExtrudedAreaSS : ggGHComp
    {
        public ggCreateIFCExtrudedAreaSS() : base(ABBR_DIRECTIONDESIGNATOR + "ExtrudedAreaSS", "EAS"
            , "Create ExtrudedAreaSolid using the provided profile definition using the world coordinate system", CATEGORY_NAME, IFC2X3 + "-" + IFC4 + " " + ABBR_SOLIDMODEL) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Curve", "Crv", "Profile Definition (Closed Curve or Planar Brep)", GH_ParamAccess.item);
            pManager.AddVectorParameter("Extruded Direction", "EXD", "Extrusion direction, its length is the depth", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcExtrudedAreaSolid", "SAS", "IfcExtrudedAreaSolid", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_Vector gv = null;
            // The vector is read first; without it the solve ends silently before the curve is
            // looked at.
            if (!DA.GetData(1, ref gv))
                return;

            // dir is handed unchanged to CreateFromCurveProfile, which receives no separate depth
            // value.
            Vector3d dir = gv.Value;
            GH_Curve gc = null;
            if (!DA.GetData(0, ref gc))
                return;
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            List<int> ids = new List<int>();
            // A null or invalid curve skips conversion and ends in the warning below with no
            // output.
            if (gc != null && gc.IsValid)
            {
                // The copy keeps the input curve unchanged by CreateFromCurveProfile.
                Curve crv = gc.Value.DuplicateCurve();
                // An empty string is passed as the name argument, and ids collects every entity id
                // created during conversion.
                IfcExtrudedAreaSolid eas = IfcExtrudedAreaSolid.CreateFromCurveProfile(db, crv, dir, "", ids, db.Tolerance);
                if (eas == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Geometry could not be parsed");
                else
                {
                    // The wrapper is built as GH_IFCExtrudedAreaSolid but held through its
                    // GH_IFCSweptAreaSolid type.
                    GH_IFCSweptAreaSolid val = new GH_IFCExtrudedAreaSolid(eas);
                    setData(db, ids);
                    DA.SetData(0, val);
                }
            }
            else
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine Curve or ExtrusionBoundaryRepresentation for arbitrary profile definition");
        }

        /// <summary>
        /// The GUID identifies this component in saved Grasshopper documents and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("176F029B-A549-47C4-AD73-2D48BAC06CC3"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vet; }
        }
    }
}
