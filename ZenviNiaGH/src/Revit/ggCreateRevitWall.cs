/*
 * Builds a Grasshopper component that creates an IfcWall in the shared database from a wall type
 * and a boundary given as either a planar curve or a single-face brep. SolveInstance first reduces
 * the boundary to one curve, orienting a brep's joined edges to its face normal. A closed curve
 * whose plane is vertical becomes a profile wall driven by height and the sloped flag. Any other
 * curve needs a Slope value and must be a line or a non-circular arc. Both paths can attach a
 * "Parameters" property set and element attributes, collect new step ids in newEnts for setData,
 * and clear the output with an error on failure.
 */
namespace ZenviNia.GH.Revit
{
    using ZenviNia.Ifc;
    using ZenviNia.GH.IFC;

    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;

    using Rhino.Geometry;

    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class ggCreateRevitWall : ggCreateRevitElementGeneric
    {
        public ggCreateRevitWall() : base(ggRevit.category + "." + ggRevit.doorwindow, "CreateWall", "CreateRevitWall", ggRevit.IconPath, ggRevit.expName + "Create Revit Wall") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        /// <summary>
        /// SolveInstance reads these inputs by index (0 wall type through 7 element), so their
        /// order must stay fixed.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Wall Type", "WT", "Revit Wall Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Wall Height (in ft)", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Sloped", "S", "Sloped", GH_ParamAccess.item, false);
            pManager.AddGenericParameter("Profile", "P", "Planar curve or single face brep bounding the wall", GH_ParamAccess.item);
            pManager.AddNumberParameter("Slope", "Sl", "Slope", GH_ParamAccess.item);

            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Properties", "P", "Revit Parameters", GH_ParamAccess.list);
            // After the next line only wall type, sloped and profile are required; sloped still
            // has a default of false, and a missing Slope is reported only when the slope path is
            // reached.
            pManager.AddGenericParameter("Element", "Id", "Create if null, update if specified", GH_ParamAccess.item);
            (pManager[1].Optional, pManager[4].Optional, pManager[5].Optional, pManager[6].Optional, pManager[7].Optional) = (true, true, true, true, true);
        }

        /// <summary>
        /// Outputs the GH_RvtWall wrapper on success, or null whenever no wall is created.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Element", "E", "Instance of created element", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            try
            {
                GH_RvtWallType wallType = null;
                // Without a wall type the method skips straight to clearing the output, with no
                // error message.
                if (DA.GetData(0, ref wallType))
                {
                    double height = 0;
                    double slope = 0;
                    // This tolerance comes from the shared database rather than the Rhino
                    // document, and it drives edge joining, plane fitting, planarity and the line
                    // and arc tests.
                    double tol = belvaFenPriority.Instance.Database.Tolerance;
                    DA.GetData(1, ref height);
                    bool sloped = false;
                    DA.GetData(2, ref sloped);
                    IGH_GeometricGoo boundary = null;
                    if (DA.GetData(3, ref boundary))
                    {
                        Curve crv = null;
                        GH_Brep ghBrep = boundary as GH_Brep;
                        if (ghBrep != null)
                        {
                            Brep brep = ghBrep.Value;
                            // A brep with more than one face is rejected, so the wall profile
                            // always comes from a single face.
                            if (brep.Faces.Count > 1)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep must have a single face");
                                return;
                            }
                            BrepFace face = brep.Faces[0];
                            // A second loop would be an inner hole, which one joined boundary
                            // curve cannot express.
                            if (face.Loops.Count > 1)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep face must have a single loop");
                                return;
                            }
                            // AdjacentEdges returns indices into brep.Edges; each edge is
                            // duplicated so joining and reversing never touch the input brep.
                            int[] edgeIndices = face.AdjacentEdges();
                            List<Curve> edges = new List<Curve>(edgeIndices.Length);
                            foreach (int index in edgeIndices)
                                edges.Add(brep.Edges[index].DuplicateCurve());
                            // The edges must join into exactly one curve; for example, the four
                            // edges of a rectangular face join into one closed polyline.
                            Curve[] joined = Curve.JoinCurves(edges, tol);
                            if (joined == null || joined.Length != 1)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Brep edges could not be joined into a single curve");
                                return;
                            }
                            crv = joined[0];
                            Plane plane = ZenviNia.Geometry.ArcCalculator.FitPlane(crv, tol);
                            if (!plane.IsValid)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Plane of boundary could not be determined");
                                return;
                            }
                            // The face normal at the point nearest the bounding box centre is
                            // compared with the fitted plane's Z axis. If they point apart, the
                            // curve is reversed so its direction agrees with the face. For
                            // example, a normal of (0,-1,0) against a Z axis of (0,1,0) gives an
                            // angle of pi, which is more than pi/2, so the curve is reversed.
                            BoundingBox bb = crv.GetBoundingBox(true);
                            if (face.ClosestPoint(bb.Center, out double u, out double v))
                            {
                                Vector3d normal = face.NormalAt(u, v);
                                double angle = Vector3d.VectorAngle(normal, plane.ZAxis);
                                if (normal.IsValid && angle > Math.PI / 2)
                                    crv.Reverse();
                            }
                        }
                        else
                        {
                            // Curves are duplicated so the input is not changed; any other goo is
                            // cast, and a failed cast leaves crv null for the check below.
                            GH_Curve ghCurve = boundary as GH_Curve;
                            if (ghCurve != null)
                                crv = ghCurve.Value.DuplicateCurve();
                            else
                                boundary.CastTo(out crv);
                        }
                        if (crv == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Boundary must be a curve or single face brep");
                            return;
                        }

                        // The Element input (index 7) is read as attributes that are applied to
                        // the wall after it is built; Tag defaults to an empty string.
                        GH_ElementAttributes attr = null;
                        DA.GetData(7, ref attr);
                        string rvtTag = "";
                        DA.GetData(5, ref rvtTag);

                        // The plane found here decides, through its Z axis, whether a closed curve
                        // counts as a vertical profile.
                        if (!crv.TryGetPlane(out Plane p, tol))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Boundary is not planar");
                            return;
                        }

                        // newEnts gathers the step ids of entities created by the wall constructor
                        // and of the property set, and is handed to setData once the wall exists.
                        List<int> newEnts = new List<int>();
                        IfcWallType wt = (IfcWallType)wallType.Value;
                        IfcBuilding db = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                        if (crv.IsClosed)
                        {
                            // A normal perpendicular to world Z means the profile stands
                            // vertically, for example a rectangle in the XZ plane. A closed curve
                            // lying flat falls through to the slope path and there fails the line
                            // and arc tests.
                            if (p.ZAxis.IsPerpendicularTo(Vector3d.ZAxis, db.Database.ToleranceAngleRadians))
                            {
                                IfcWall wall = new IfcWall(db, wt, crv, height, sloped, tol, newEnts)
                                {
                                    Guid = getGuid(""),
                                    Tag = rvtTag
                                };

                                GH_RvtWall ghWall = new GH_RvtWall(wall);
                                var param = new List<GH_RvtParameter>();
                                // GetDataList returns false when the list is empty, so no property
                                // set is made. Each value is cast with 'as', so an item that is
                                // not an IfcProperty becomes a null entry.
                                if (DA.GetDataList(6, param))
                                {
                                    IfcPropertySet ips = new IfcPropertySet("Parameters", param.ConvertAll(x => x.Value as IfcProperty));
                                    newEnts.Add(ips.StepId);
                                    ips.RelateObjectDefinition(wall);
                                }

                                if (attr != null)
                                    attr.Value.applyAttributes(wall);

                                DA.SetData(0, ghWall);
                                setData(belvaFenPriority.Instance.Database, newEnts);
                                return;
                            }
                        }
                        List<Plane> dummy = null;
                        // Slope (index 4) is optional; open or non-vertical curves cannot be built
                        // without it.
                        if (DA.GetData(4, ref slope))
                        {
                            IfcWall wall = null;
                            // Only the end points are kept, so a curve that is straight within tol
                            // becomes an exact line.
                            if (crv.IsLinear(tol))
                            {
                                wall = new IfcWall(db, wt, new Line(crv.PointAtStart, crv.PointAtEnd), slope, height, sloped, dummy, newEnts)
                                {
                                    Guid = getGuid(""),
                                    Tag = rvtTag
                                };
                            }
                            else
                            {
                                if (crv.TryGetArc(out Arc arc, tol))
                                {
                                    // A full circle has no distinct start and end from which to
                                    // rebuild a three-point arc, so it is rejected.
                                    if (arc.IsCircle)
                                    {
                                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Circle is not valid for wall");
                                        return;
                                    }
                                    // The arc is rebuilt through the start point, the point at the
                                    // middle of the parameter domain, and the end point. The
                                    // middle point lies on the arc even if it is not at the arc's
                                    // midpoint, so the three points still define the same arc.
                                    wall = new IfcWall(db, wt, new Arc(crv.PointAtStart, crv.PointAt(crv.Domain.Mid), crv.PointAtEnd), slope, height, sloped, dummy, newEnts)
                                    {
                                        Guid = getGuid(""),
                                        Tag = rvtTag
                                    };
                                }
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Boundary is not line or arc");
                                    return;
                                }
                            }
                            if (wall != null)
                            {
                                GH_RvtWall ghWall = new GH_RvtWall(wall);
                                var param = new List<GH_RvtParameter>();
                                if (DA.GetDataList(6, param))
                                {
                                    IfcPropertySet ips = new IfcPropertySet("Parameters", param.ConvertAll(x => x.Value as IfcProperty));
                                    newEnts.Add(ips.StepId);
                                    ips.RelateObjectDefinition(wall);
                                }
                                setData(belvaFenPriority.Instance.Database, newEnts);
                                DA.SetData(0, ghWall);
                                if (attr != null)
                                    attr.Value.applyAttributes(wall);
                                return;
                            }
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Slope not specified");
                    }
                }
                // Reached when the wall type or boundary is missing or Slope was not given.
                DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                // The error message includes the stack trace as well as the exception message.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Grasshopper uses this id to match saved definitions to the component, so changing it
        /// stops existing files from finding it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("6b0f3f7e-2c1d-4d8a-9e53-7a4c2b1e9d10"); } }

        protected override Bitmap Icon { get { return Properties.Resources.vdg; } }
    }
}
