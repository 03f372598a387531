/*
 * Grasshopper component that builds an IfcExtrudedAreaSolid of a given depth along world Z from
 * one of three kinds of profile input. SolveInstance reads the depth and then the profile. It
 * tries an existing GH_IFCProfileDef first, then a Brep, then a Curve, and stops at the first that
 * matches. Each successful branch passes the entity ids gathered during creation to setData on the
 * shared belvaFenPriority database before setting the output. A failed conversion only raises a
 * warning.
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
    public class ggCreateIFCExtrudedAreaCL : ggGHComp
    {
        public ggCreateIFCExtrudedAreaCL() : base(ABBR_DIRECTIONDESIGNATOR + "ExtrudedAreaCLSlab", "EACLS"
            , "Create ExtrudedAreaSolid using the provided profile definition using the world coordinate system\r\n" +
              "with the input value as the depth and positioned such that it is solely positive\r\n" +
              "use case: construction of ifcslabtype centreline", CATEGORY_NAME, IFC2X3 + "-" + IFC4 + " " + ABBR_SOLIDMODEL) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "Prf", "Profile Definition (Closed Curve or Planar Brep)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "D", "Extruded Depth", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcExtrudedAreaSolid", "SAS", "IfcExtrudedAreaSolid", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double depth = 0;

            // Depth is read before the profile. If either input is missing, the solve ends with no
            // output and no message.
            if (!DA.GetData(1, ref depth))
                return;
            IGH_Goo goo = null;
            if (!DA.GetData(0, ref goo))
                return;
            // All entities are created in the single database held by belvaFenPriority.Instance,
            // and ids collects the ids produced along the way so they reach setData together.
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            List<int> ids = new List<int>();
            // A ready profile definition is checked before any geometry cast, so it is used
            // directly without conversion.
            if (goo is GH_IFCProfileDef)
            {
                // The placement origin sits half the depth below the world origin and the
                // extrusion runs the full depth along +Z, so the solid is centred on z = 0. For a
                // depth of 200 it spans z = -100 to z = 100.
                IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid((IfcProfileDef)(goo as GH_IFCProfileDef).Value, new IfcAxis2Placement3D(db, new Plane(new Point3d(0, 0, -depth / 2), Vector3d.XAxis, Vector3d.YAxis), ids), new IfcDirection(db, new Vector3d(0, 0, 1), ids), depth);
                setData(db, ids);
                DA.SetData(0, new GH_IFCExtrudedAreaSolid(eas));
                return;
            }
            Brep brep = null;
            if (goo.CastTo(out brep))
            {
                // The duplicate keeps the incoming brep untouched by whatever ExtrudeBrep does to
                // it.
                Brep brep2 = brep.DuplicateBrep();
                // Brep and curve input are centred by ExtrudeBrep and CreateFromCurve, which are given the depth rather
                // than a vector.
                IfcExtrudedAreaSolid eas = IfcExtrudedAreaSolid.ExtrudeBrep(db, brep2, depth, ids, db.Tolerance);
                // A null result means the brep could not be converted, so only a warning is raised
                // and the output stays empty.
                if (eas == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Geometry could not be parsed");
                else
                {
                    setData(db, ids);
                    DA.SetData(0, new GH_IFCExtrudedAreaSolid(eas));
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
                    IfcExtrudedAreaSolid eas = IfcExtrudedAreaSolid.CreateFromCurve(db, crv2, depth,  ids, db.Tolerance);
                    if (eas == null)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Geometry could not be parsed");
                    else
                    {
                        setData(db, ids);
                        DA.SetData(0, new GH_IFCExtrudedAreaSolid(eas));
                    }
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Unable to determine brep or curve");
            }
        }
        /// <summary>
        /// The GUID identifies this component in saved Grasshopper documents and must stay fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("41B12D5B-A1D6-4078-86EC-B4C9BAABB979"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vet; }
        }
    }
}
