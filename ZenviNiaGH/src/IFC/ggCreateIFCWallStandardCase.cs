/*
 * Two Grasshopper components that build an IfcWall from a host product, an IfcWallType and a
 * planar axis curve, wrap it as GH_IFCWall and pass the representation index list to setData
 * against the shared belvaFenPriority database. The length and angle tolerances come from the
 * host's database. A closed axis whose plane normal is not parallel to world Z goes to a
 * constructor that takes the length tolerance and no thickness. Any other axis needs a thickness
 * and is first reduced to an exact line or three-point arc when it matches one within tolerance.
 * The visible component takes Name and Description inputs, while the hidden one copies GlobalId,
 * Name, Description, ObjectType and Tag from an optional attribute bundle.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWallStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCWallStandardCase() : base("An IfcWallStandardCase", "WallStandardCase", "Creates a wall between two points or along a curve", ggGHSubClass.IfcBuildingElement, "Ggh IFC " + ggGHSubClass.IfcBuildingElement) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        /// <summary>
        /// Indices read in SolveInstance are: 0 host, 1 type, 2 height (default 0), 3 reverse
        /// (default false), 4 axis, 5 thickness, 6 opening planes list, 7 name, 8 description.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iParam = pManager.AddGeometryParameter("Host", "Host", "IfcProduct or Model to host element in: Project, Site, Building preferred.", GH_ParamAccess.item);
            int iType = pManager.AddGenericParameter("Type", "T", "IfcWallType", GH_ParamAccess.item);
            int iHeight = pManager.AddNumberParameter("Height", "H", "Wall Height. If set to 0, it is expected to use a Body is placed around input points", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Reverse Side", "RS", "Reverse/Flip Wall", GH_ParamAccess.item, false);
            pManager.AddCurveParameter("Axis", "A", "Curve for which Centre line of Wall will follow.  Could be Line, Arc, NurbsCurve, but not closed or periodic.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "Th", "Wall Thickness - necessary to supply only if body defined through starting point", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Opening Placements", "OP", "(Optional) Plane(s) defining Opening Location, must match number of opening widths", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item);
            // Thickness, opening planes, name and description may be empty, and height and reverse
            // fall back to their registered defaults. So host, type and axis are the only inputs
            // whose absence leaves no output.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCWallStandardCase", "WallStandardCase", "IFCWallStandardCase for subsequent addition to model", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Curve crv = null;
            GH_IFCProduct goo = null;
            GH_IFCWallType type = null;
            // Host and type must both be read. If either is missing the solve ends here with no
            // message from this method.
            if (DA.GetData(0, ref goo) && DA.GetData(1, ref type))
            {
                // The tolerances are taken from the host product's database, so the same curve can
                // take different branches in models with different tolerances.
                DatabaseIfc db = goo.Value.Database;
                double tol = db.Tolerance;
                double tol2 = db.ToleranceAngleRadians;
                // dSlope holds the Height input and is passed to every IfcWall constructor below.
                // width holds the thickness and stays 0 unless input 5 supplies a value.
                double dSlope = 0, width = 0;
                DA.GetData(2, ref dSlope);
                bool reverse = false;
                DA.GetData(3, ref reverse);
                Plane pln;
                if (DA.GetData(4, ref crv))
                {
                    // A curve with no plane within tolerance ends the solve with an error and no
                    // output.
                    if (!crv.TryGetPlane(out pln, tol))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve does not lie in horizontal plane, this is not supported");
                    else
                    {
                        List<int> indexRep = new List<int>();
                        // The walls are built from the duplicate, so the curve object held by the
                        // input parameter is not the one handed to the IfcWall constructors. The
                        // IsClosed test below still reads the original.
                        Curve crv1 = crv.DuplicateCurve();
                        IfcWall wall = null;
                        IfcWallType wallType = (IfcWallType)type.Value;
                        IfcProduct build = (IfcProduct)goo.Value;
                        // IsParallelTo returns 1 or -1 for parallel or antiparallel vectors and 0
                        // otherwise. This branch is therefore taken only for a closed curve whose
                        // plane normal is off world Z by more than the angle tolerance, and it
                        // uses the constructor that takes the length tolerance with no thickness
                        // or opening planes.
                        if (crv.IsClosed && pln.ZAxis.IsParallelTo(Vector3d.ZAxis, tol2) == 0)
                            wall = new IfcWall(build, wallType, crv1, dSlope, reverse, tol, indexRep);
                        List<Plane> positions = new List<Plane>();
                        // With no opening planes supplied, positions stays empty and the empty
                        // list is still passed to the constructors.
                        DA.GetDataList(6, positions);
                        // When no wall exists yet, thickness becomes mandatory. The axis is
                        // reduced to an exact Line or Arc when the curve matches within tolerance,
                        // so the wall is extruded or revolved rather than swept.
                        if (wall == null && DA.GetData(5, ref width))
                        {
                            // A linear axis becomes a LineCurve between its end points: collinear
                            // polyline points (0,0,0), (2,0,0), (5,0,0) give one 5-unit line. An
                            // arc-shaped axis is rebuilt through its start, the point at the
                            // middle of its parameter domain and its end; for a domain of 0 to 10
                            // that point is PointAt(5). Any three distinct points on a circle fix
                            // the arc, so that point need not be the geometric midpoint. Other
                            // curves are passed on as the duplicate.
                            if (crv1.IsLinear(tol))
                                wall = new IfcWall(build, wallType, new LineCurve(crv1.PointAtStart, crv1.PointAtEnd), width, dSlope, reverse, positions, indexRep);
                            else if (crv1.IsArc(tol))
                                wall = new IfcWall(build, wallType, new ArcCurve(new Arc(crv1.PointAtStart, crv1.PointAt(crv1.Domain.Mid), crv1.PointAtEnd)), width, dSlope, reverse, positions, indexRep);
                            else
                                wall = new IfcWall(build, wallType, crv1, width, dSlope, reverse, positions, indexRep);
                        }
                        else if (wall == null)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No height of width value supplied");
                        // Guid, name and description are applied only once a wall exists. Name and
                        // description replace the constructor's values only when supplied.
                        if (wall != null)
                        {
                            wall.Guid = getGuid("");
                            string name = ""; string desc = "";
                            if (DA.GetData(7, ref name))
                                wall.Name = name;
                            if (DA.GetData(8, ref desc))
                                wall.Description = desc;
                            GH_IFCWall wrap = new GH_IFCWall(wall);
                            // setData runs before SetData, so the index list reaches the shared
                            // database before the wrapped wall reaches the output.
                            setData(belvaFenPriority.Instance.Database, indexRep);
                            DA.SetData(0, wrap);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this Guid, which is
        /// distinct from the hidden variant's.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ID.COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASETHING); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcWall_16; } }
    }
    public class ggCreateIFCWallStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCWallStandardCase_OBSOLETE() : base("An IfcWallStandardCase", "Ifc WStandardCase", "Creates a wall between two points or along a curve", ggGHSubClass.IfcBuildingElement, "Ggh IFC " + ggGHSubClass.IfcBuildingElement) { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while definitions that already
        /// contain it still load through its own ComponentGuid.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int iParam = pManager.AddGeometryParameter("Host", "Host", "IfcProduct or Model to host element in: Project, Site, Building preferred.", GH_ParamAccess.item);
            // Attributes at index 1 shifts the rest: 2 type, 3 height, 4 reverse, 5 axis, 6
            // thickness, 7 opening planes. There are no name or description inputs.
            int paramIndex = pManager.AddGenericParameter("Attributes", "A", "Define additional attributes using 'Set Ifc Element Attributes'", GH_ParamAccess.item);
            int iType = pManager.AddGenericParameter("Type", "T", "IfcWallType", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Wall Height. If set to 0, it is expected to use a Body defined using Points. If Curve is a Line, it defaults to Slab", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Reverse Side", "RS", "Reverse/Flip Wall", GH_ParamAccess.item, false);
            pManager.AddCurveParameter("Axis", "A", "Curve for which Centre line of Wall will follow.  Could be Line, Arc, NurbsCurve, but not closed or periodic.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "Th", "Wall Thickness", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Opening Placements", "OP", "(Optional) Plane(s) defining Opening Location, must match number of opening widths", GH_ParamAccess.list);
            pManager[paramIndex].Optional = true;
            // Indices 6 and 7 here are thickness and opening planes, so together with attributes
            // these three are the only optional inputs.
            pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCWallStandardCase", "WStandardCase", "IFCWallStandardCase for subsequent addition to model", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Curve crv = null;
            GH_IFCProduct goo = null;
            if (DA.GetData(0, ref goo))
            {
                DatabaseIfc db = goo.Value.Database;
                double tol = db.Tolerance;
                double tol2 = db.ToleranceAngleRadians;
                GH_IFCElemParams parameterWrapper = new GH_IFCElemParams();
                // With no Attributes input the default wrapper keeps only a Guid set through
                // getGuid. A supplied wrapper replaces it and is used as given.
                if (!DA.GetData(1, ref parameterWrapper))
                    parameterWrapper.Value.Guid = getGuid("");
                GH_IFCWallType type = null;
                // A missing type returns at once, before height, reverse and axis are read.
                if (!DA.GetData(2, ref type))
                    return;
                double dSlope = 0, width = 0;
                DA.GetData(3, ref dSlope);
                bool reverse = false;
                DA.GetData(4, ref reverse);
                Plane pln;
                if (DA.GetData(5, ref crv))
                {
                    if (!crv.TryGetPlane(out pln, tol))
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve does not lie in horizontal plane, this is not supported");
                    else
                    {
                        List<int> indexRep = new List<int>();
                        Curve crv1 = crv.DuplicateCurve();
                        IfcWall wall = null;
                        IfcWallType wallType = (IfcWallType)type.Value;
                        IfcProduct build = (IfcProduct)goo.Value;
                        // Same condition as in the visible component: closed, and the plane normal
                        // is neither parallel nor antiparallel to world Z. The initializer copies
                        // the five attribute values after the constructor has run.
                        if(crv.IsClosed && pln.ZAxis.IsParallelTo(Vector3d.ZAxis, tol2) == 0)
                            wall = new IfcWall(build, wallType, crv1, dSlope, reverse, tol, indexRep) { GlobalId = parameterWrapper.Value.GlobalId, Name = parameterWrapper.Value.Name, Description = parameterWrapper.Value.Description, ObjectType = parameterWrapper.Value.ObjectType, Tag = parameterWrapper.Value.Tag };
                        else
                        {
                            // Planes are read as GH_Plane wrappers and unwrapped with ConvertAll.
                            // When none are supplied, positions stays the empty list created here.
                            List<GH_Plane> positionWrap = new List<GH_Plane>();
                            List<Plane> positions = new List<Plane>();
                            if (DA.GetDataList(7, positionWrap))
                                positions = positionWrap.ConvertAll(x => x.Value);
                            // Thickness alone decides whether a wall is built on this path.
                            // Without it, wall stays null and the error below is raised. The same
                            // line and arc reduction as the visible component applies.
                            if (DA.GetData(6, ref width))
                            {
                                if (crv1.IsLinear(tol))
                                    wall = new IfcWall(build, wallType, new LineCurve(crv1.PointAtStart, crv1.PointAtEnd), width, dSlope, reverse, positions, indexRep);
                                else if (crv1.IsArc(tol))
                                    wall = new IfcWall(build, wallType, new ArcCurve(new Arc(crv1.PointAtStart, crv1.PointAt(crv1.Domain.Mid), crv1.PointAtEnd)), width, dSlope, reverse, positions, indexRep);
                                else
                                    wall = new IfcWall(build, wallType, crv1, width, dSlope, reverse, positions, indexRep);
                            }
                            // The attributes are copied after construction, overriding the
                            // constructor's values. This covers only this branch, since the closed
                            // branch set them in its initializer.
                            if (wall != null)
                            {
                                wall.GlobalId = parameterWrapper.Value.GlobalId;
                                wall.Name = parameterWrapper.Value.Name;
                                wall.Description = parameterWrapper.Value.Description;
                                wall.ObjectType = parameterWrapper.Value.ObjectType;
                                wall.Tag = parameterWrapper.Value.Tag;
                            }
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No height of width value supplied");
                        }
                        if (wall != null)
                        {
                            GH_IFCWall wrap = new GH_IFCWall(wall);
                            // setData runs before SetData, so the index list reaches the shared
                            // database before the output is set.
                            setData(belvaFenPriority.Instance.Database, indexRep);
                            DA.SetData(0, wrap);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies this hidden component in saved definitions by this Guid, which is
        /// distinct from the visible one's.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid(ID.COMPONENT_IFCBUILDELE_ELEMENT_STANDARDCASE); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IfcWall_16; } }
    }
}
