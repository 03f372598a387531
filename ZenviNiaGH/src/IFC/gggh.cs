/*
 * Grasshopper components that build IFC entities from their inputs: a rigid coordinate operation
 * tied to a representation context and projected CRS, a Rhino plane from northing, easting and
 * elevation, and local and linear placements. Each component derives from ggGHComp, calls the base
 * SolveInstance first, then reads its inputs by index. The IFC-producing components build entities
 * through ZenviNia.Ifc constructors, hand them to setData and output them inside a GH_ wrapper. A
 * database comes from an input entity or, for a local placement with no parent, from
 * belvaFenPriority.Instance.Database. When a required input cannot be read, the component writes
 * no output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GH_IO.Serialization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Application = Grasshopper.Instances;
using ZenviNia.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Combines a representation context, a projected CRS and X, Y and height numbers into an
    /// IfcRigidOperation. It outputs the operation wrapped as a GH_IFCCoordinateOperation, and all
    /// five inputs must be supplied.
    /// </summary>
    public class ggCreateIfcRigidOperation : ggGHComp
    {
        public ggCreateIfcRigidOperation(): base(ggGHStrings.CategoryPrefix+"Project", "CreateRigidOperation", "Creates Rigid Operation", ggGHStrings.SubCategory, ggGHStrings.DocumentationUrl+"grid/ifcprojectedcrs.htm") { }
        /// <summary>
        /// Quinary exposure puts this component in a later ribbon section than the primary
        /// components below.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ggGHStrings.ContextName, ggGHStrings.ContextNickname, ggGHStrings.ContextDescription, GH_ParamAccess.item);
            pManager.AddGenericParameter("ProjectedCRS", "PCRS", "ProjectedCRS", GH_ParamAccess.item);
            pManager.AddNumberParameter("X", "X", "X", GH_ParamAccess.item);
            pManager.AddNumberParameter("Y", "Y", "Y", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Height", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter(ggGHStrings.ContextName, ggGHStrings.PlaneName, ggGHStrings.ContextName, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCGeometricRepresentationContext _context = null;
            GH_IFCProjectedCRS _pCRS = null;
            double _X = 0, _Y = 0, _Angle = 0;
            // The && chain stops at the first input that cannot be read, so a missing item leaves
            // the output empty rather than building with the zero initial values.
            if (DA.GetData(0, ref _context) && DA.GetData(1, ref _pCRS) && DA.GetData(2, ref _X) && DA.GetData(3, ref _Y) 
                && DA.GetData(4, ref _Angle) )
            {
                // The inner as-cast yields null if the wrapper's Value holds some other entity
                // type.
                IfcProjectedCRS pCRS = ((_pCRS as GH_IFCProjectedCRS).Value as IfcProjectedCRS);
                IfcGeometricRepresentationContext ctx = ((_context as GH_IFCGeometricRepresentationContext).Value as IfcGeometricRepresentationContext);
                // When the CRS belongs to a different database than the context, it is duplicated
                // through the context database's factory, so the new operation references entities
                // of a single database.
                if (pCRS.Database != ctx.Database)
                    pCRS = ctx.Database.Factory.Duplicate(pCRS) as IfcProjectedCRS;
                // X and Y are wrapped as length measures while the height is passed as a plain
                // number.
                IfcRigidOperation crs = new IfcRigidOperation(ctx, pCRS, new IfcLengthMeasure(_X), new IfcLengthMeasure(_Y), _Angle);
                // setData receives the finished operation before it is placed on the output.
                setData(crs);
                DA.SetData(0, new GH_IFCCoordinateOperation(crs));
            }
        }
        /// <summary>
        /// Grasshopper identifies saved instances of a component by this GUID, so changing it
        /// detaches existing definitions from this class.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{2F43CD06-7FEA-42C3-AA05-89F5B2E86A42}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfj; } }
    }
    /// <summary>
    /// Produces a Rhino plane from survey-style coordinates and a bearing, shifted by an origin
    /// point. It creates no IFC entity and does not call setData.
    /// </summary>
    public class ggCreatePlaneFromNorthEastElev : ggGHComp
    {
        public ggCreatePlaneFromNorthEastElev()
          : base(ggGHStrings.CategoryPrefix + "Project", "Plane.NorthEastElev", "Creates Plane from Northing/Easting/Elevation", ggGHStrings.SubCategory, ggGHStrings.DocumentationUrl + "technical_info/ifcsite.htm") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Origin, Elevation and Bearing have defaults, so only Northing and Easting must be
            // connected.
            pManager.AddPointParameter("Origin", "O", "Origin", GH_ParamAccess.item, Point3d.Origin);
            pManager.AddNumberParameter("Northing", "N", "Northing", GH_ParamAccess.item);
            pManager.AddNumberParameter("Easting", "E", "Easting", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "Elev.", "Elevation", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Bearing", "Brg", "Bearing in radians", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(ggGHStrings.PlaneName, ggGHStrings.PlaneNickname, ggGHStrings.PlaneName, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Point3d _origin = Point3d.Origin;
            double _Northing = 0, _Easting = 0, _Elevation = 0, _Angle = 0;
            // Inputs with registered defaults return those defaults when unconnected, so this
            // condition fails only when Northing or Easting is missing.
            if (DA.GetData(0, ref _origin) && DA.GetData(1, ref _Northing) && DA.GetData(2, ref _Easting) && DA.GetData(3, ref _Elevation) && DA.GetData(4, ref _Angle))
            {
                // Easting becomes X, Northing becomes Y and Elevation becomes Z. For example,
                // Easting 100, Northing 200 and Elevation 5 pass the point (100, 200, 5) to
                // FromBasePoint together with the bearing.
                Plane pln = BasicOpenNurbs.FromBasePoint(new Rhino.Geometry.Point3d(_Easting, _Northing, _Elevation), _Angle);
                // The plane is then moved by the origin's position vector. An origin of (10, 0, 0)
                // shifts the plane built from (100, 200, 5) by 10 along X.
                pln.Translate(new Vector3d(_origin.X, _origin.Y, _origin.Z));
                DA.SetData(0, pln);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{A99FAE02-6FF3-4C6E-B029-9F412874EE61}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfj; } }
    }
    /// <summary>
    /// Wraps an axis placement, given directly or as a plane, in an IfcLocalPlacement, optionally
    /// relative to a parent object placement.
    /// </summary>
    public class ggCreateIfcLocalPlacement : ggGHComp
    {
        public ggCreateIfcLocalPlacement() : base(ggGHStrings.CategoryPrefix + "Geometry", "CreateLocalPlacement", "Creates an IfcLocalPlacement", ggGHStrings.SubCategory, ggGHStrings.DocumentationUrl + "Geometry/ifclocalplacement.htm") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(ggGHStrings.ParentName, ggGHStrings.ParentNickname, ggGHStrings.ParentDescription, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ggGHStrings.PlacementName, ggGHStrings.PlacementName, ggGHStrings.PlacementName, GH_ParamAccess.item);
            // Only the parent is optional; without a placement input nothing is produced.
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(ggGHStrings.LocalPlacementName, ggGHStrings.LocalPlacementNickname, ggGHStrings.LocalPlacementName, GH_ParamAccess.item);  }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObjectPlacement _objectPlacement = null;
            IfcObjectPlacement parent = null;
            // If no parent is connected, parent stays null and the new placement is absolute.
            if (DA.GetData(0, ref _objectPlacement))
                parent = (_objectPlacement as GH_IFCObjectPlacement).Value as IfcObjectPlacement;
            // A new axis made from a plane is created in the parent's database, or in
            // belvaFenPriority.Instance.Database when there is no parent.
            DatabaseIfc db = parent == null ? belvaFenPriority.Instance.Database : parent.Database;
            // sList is passed to the plane-based axis constructor and receives the new placement's
            // StepId, and it goes to setData along with db.
            List<int> sList = new List<int>();
            IGH_Goo _placement = null;
            if (DA.GetData(1, ref _placement))
            {
                IfcAxis2Placement axis = null;
                // An input that is already a GH_IFCAxis2Placement supplies its axis entity
                // unchanged, and no new axis is built.
                if (_placement is GH_IFCAxis2Placement axisKV)
                    axis = axisKV.IfcAxis2Placement;
                else
                {
                    Plane pln = Plane.Unset;
                    // Any other input is accepted if Grasshopper can cast it to a Plane, which
                    // then becomes a new IfcAxis2Placement3D in db.
                    if (_placement.CastTo<Plane>(out pln))
                        axis = new IfcAxis2Placement3D(db, pln, sList);
                    else
                    {
                        // Input that is neither an axis placement nor castable to a plane raises
                        // an error and ends the solve with no output.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggGHStrings.InvalidPlacementMessage);
                        return;
                    }
                }
                IfcLocalPlacement lp = new IfcLocalPlacement(axis);
                // PlacementRelTo is null when no parent was given.
                lp.PlacementRelTo = parent;
                sList.Add(lp.StepId);
                GH_IFCLocalPlacement iff = new GH_IFCLocalPlacement(lp);
                setData(db, sList);
                DA.SetData(0, iff);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{238F7CA5-C383-4818-A8B6-29CC4293A2E1}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfj; } }
    }
    /// <summary>
    /// Builds an IfcLinearPlacement from a required object-placement axis and a required
    /// IfcAxis2PlacementLinear, and outputs it as a GH_IFCObjectPlacement.
    /// </summary>
    public class ggCreateIfcLinearPlacement : ggGHComp
    {
        public ggCreateIfcLinearPlacement() : base(ggGHStrings.CategoryPrefix + "Geometry", "CreateLinearPlacement", "Creates an IfcLinearPlacement", ggGHStrings.SubCategory, ggGHStrings.DocumentationUrl + "ifclinearplacement.htm") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Axis", "Axis", "Axis", GH_ParamAccess.item);
            pManager.AddGenericParameter("Placement", "P", "Placement", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Placement", "Placement", "Placement", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // The component's Message is set to "Invalid Data" before any input is read, and this
            // method does not change it afterwards.
            string errMsg = "Invalid Data";
            Message = errMsg;
            GH_IFCObjectPlacement _axis = null;
            GH_IFCAxis2PlacementLinear _point = null;
            // GetData converts each input to the typed wrapper; if either conversion fails, the
            // condition is false and nothing is output.
            if (DA.GetData(0, ref _axis) && DA.GetData(1, ref _point))
            {
                // The inner as-casts yield null when a wrapper's Value is not of the expected
                // entity type.
                IfcLinearPlacement lp = new IfcLinearPlacement((_axis as GH_IFCObjectPlacement).Value as IfcObjectPlacement, (_point as GH_IFCAxis2PlacementLinear).Value as IfcAxis2PlacementLinear);
                GH_IFCObjectPlacement iff = new GH_IFCObjectPlacement(lp);
                setData(lp);
                DA.SetData(0, iff);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{F092A5B6-F5A9-4AF0-A41C-AB041F4C309B}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfj; } }
    }
    /// <summary>
    /// Builds an IfcLinearPlacement from an IfcCurve and an IfcPointByDistanceExpression,
    /// optionally adding an orientation and a Cartesian position.
    /// </summary>
    public class ggCreateIfcLinearPlacement_OBSOLETE : ggGHComp
    {
        public ggCreateIfcLinearPlacement_OBSOLETE() : base(ggGHStrings.CategoryPrefix + "Geometry", "CreateLinearPlacement", "Creates an IfcLinearPlacement", ggGHStrings.SubCategory, ggGHStrings.DocumentationUrl) { }
        /// <summary>
        /// Hidden exposure keeps this component off the ribbon while definitions that already
        /// contain it can still resolve it through its GUID.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Ifc" + ggGHStrings.CurveName, ggGHStrings.CurveName, ggGHStrings.CurveName, GH_ParamAccess.item);
            pManager.AddGenericParameter("Placement", "P", "Placement", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcOrientationExpression", "Orientation", "IfcOrientationExpression", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Cartesian", "C", "Including cartesian position", GH_ParamAccess.item, false);
            // Orientation is optional, and Cartesian falls back to its false default when
            // unconnected.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Placement", "Placement", "Placement", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string errMsg = "Invalid Data";
            GH_IFCCurve _curve = null;
            GH_IFCPointByDistanceExpression _point = null;
            GH_IFCOrientationExpression _orientation = null;
            Message = errMsg;
            List<int> sList = new List<int>();
            if (DA.GetData(0, ref _curve) && DA.GetData(1, ref _point))
            {
                // The new placement's StepId goes first into sList; an added Cartesian axis
                // placement receives the same list.
                IfcLinearPlacement lp = new IfcLinearPlacement((_curve as GH_IFCCurve).Value as IfcCurve, (_point as GH_IFCPointByDistanceExpression).Value as IfcPointByDistanceExpression);
                sList.Add(lp.StepId);
                // Orientation is assigned only when that optional input supplies a value.
                if (DA.GetData(2, ref _orientation))
                    lp.Orientation = (_orientation as GH_IFCOrientationExpression).Value as IfcOrientationExpression;
                bool includeCartesianPosition = false;
                // Both a successful read and a true value are needed before a Cartesian position
                // is computed.
                if(DA.GetData(3, ref includeCartesianPosition) && includeCartesianPosition)
                {
                    Plane pl = Plane.WorldXY;
                    // WorldXY transformed by the placement's own Transform gives the plane stored
                    // as its Cartesian position, created in the placement's database.
                    pl.Transform(lp.Transform());
                    lp.CartesianPosition = new IfcAxis2Placement3D(lp.Database, pl, sList);
                }
                GH_IFCObjectPlacement iff = new GH_IFCObjectPlacement(lp);
                // setData receives the placement's database and the collected step ids rather than
                // the entity itself.
                setData(lp.Database, sList);
                DA.SetData(0, iff);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{90E70AAF-2C03-412E-8C96-09A1B541D1F0}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfj; } }
    }
    /// <summary>
    /// Same flow as the linear placement component above, but the span value produces an
    /// IfcLinearSpanPlacement.
    /// </summary>
    public class ggCreateIfcLinearSpanPlacement_OBSOLETE : ggGHComp
    {
        public ggCreateIfcLinearSpanPlacement_OBSOLETE() : base(ggGHStrings.CategoryPrefix + "Geometry", "CreateLinearSpanPlacement", "Creates an IfcLinearSpanPlacement", ggGHStrings.SubCategory, ggGHStrings.DocumentationUrl) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Ifc" + ggGHStrings.CurveName, ggGHStrings.CurveName, ggGHStrings.CurveName, GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcPointByDistanceExpression", "L", "IfcPointByDistanceExpression", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcOrientationExpression", "Orientation", "IfcOrientationExpression", GH_ParamAccess.item);

            pManager.AddBooleanParameter("Cartesian", "C", "Including cartesian position", GH_ParamAccess.item, false);
            // Span has no default, so it must be connected even though it is registered last.
            pManager.AddNumberParameter("Span", "S", "Span", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Placement", "Placement", "Placement", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string errMsg = "Invalid Data";
            GH_IFCCurve _curve = null;
            GH_IFCPointByDistanceExpression _point = null;
            GH_IFCOrientationExpression _orientation = null;
            double _span = 0;
            Message = errMsg;
            List<int> sList = new List<int>();
            // Span is read from index 4 because the optional orientation and the Cartesian flag
            // occupy indices 2 and 3.
            if (DA.GetData(0, ref _curve) && DA.GetData(1, ref _point) && DA.GetData(4, ref _span))
            {
                IfcLinearSpanPlacement lp = new IfcLinearSpanPlacement((_curve as GH_IFCCurve).Value as IfcCurve, (_point as GH_IFCPointByDistanceExpression).Value as IfcPointByDistanceExpression, _span);
                sList.Add(lp.StepId);
                if (DA.GetData(2, ref _orientation))
                    lp.Orientation = (_orientation as GH_IFCOrientationExpression).Value as IfcOrientationExpression;
                bool includeCartesianPosition = false;
                // As in the linear placement component, a true Cartesian flag stores the
                // transformed WorldXY plane as the placement's Cartesian position.
                if (DA.GetData(3, ref includeCartesianPosition) && includeCartesianPosition)
                {
                    Plane pl = Plane.WorldXY;
                    pl.Transform(lp.Transform());
                    lp.CartesianPosition = new IfcAxis2Placement3D(lp.Database, pl, sList);
                }
                GH_IFCObjectPlacement iff = new GH_IFCObjectPlacement(lp);
                setData(lp.Database, sList);
                DA.SetData(0, iff);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{DDF13F5D-435B-432D-BA1F-98A33A492FE7}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfj; } }
    }
}
