/*
 * Plain parameter holders carrying the settings for structural curve and surface members, their
 * edges, and root and element attributes. Each has an empty constructor that keeps the field
 * defaults and another that copies its arguments into the fields; only the curve member and
 * element holders treat some arguments specially.
 */
namespace ZenviNia.Ifc
{
    /// <summary>
    /// Settings for structural curve members: their type, end attributes, the indices of the
    /// coordinates giving their axes (default 1), the tolerance within which ends share a node,
    /// the coordinates and curves; each extremity defaults to a new instance when null is passed.
    /// </summary>
    public class StructuralCurveMemberParams
    {
        internal IfcStructuralCurveMemberTypeEnum PredefinedType;
        internal double Tolerance;
        internal IfcStructuralCurveMember.ExtremityAttributes StartAttributes = new IfcStructuralCurveMember.ExtremityAttributes();
        internal IfcStructuralCurveMember.ExtremityAttributes EndAttributes = new IfcStructuralCurveMember.ExtremityAttributes();
        /// <summary>
        /// The three axis indices default to 1, and the constructor stores the given values
        /// unchanged with no range check.
        /// </summary>
        internal int XAxisVertex2 = 1;
        internal int YAxisVertex = 1;
        internal int XAxisVertex1 = 1;
        /// <summary>
        /// The constructor appends the given points and curves to these fresh lists, so later
        /// changes to the caller's lists do not reach them; a null list throws.
        /// </summary>
        internal System.Collections.Generic.List<Rhino.Geometry.Point3d> Coordinates = new System.Collections.Generic.List<Rhino.Geometry.Point3d>();
        internal System.Collections.Generic.List<Rhino.Geometry.Curve> Curves = new System.Collections.Generic.List<Rhino.Geometry.Curve>();

        internal StructuralCurveMemberParams()
        {
        }

        internal StructuralCurveMemberParams(IfcStructuralCurveMemberTypeEnum memberType, IfcStructuralCurveMember.ExtremityAttributes startExtremity, IfcStructuralCurveMember.ExtremityAttributes endExtremity, int xAxisVertex2, int yAxisVertex, int xAxisVertex1, double tolerance, System.Collections.Generic.List<Rhino.Geometry.Point3d> coordinates, System.Collections.Generic.List<Rhino.Geometry.Curve> curves)
        {
            PredefinedType = memberType;
            if (startExtremity != null)
            {
                StartAttributes = startExtremity;
            }
            if (endExtremity != null)
            {
                EndAttributes = endExtremity;
            }
            XAxisVertex2 = xAxisVertex2;
            YAxisVertex = yAxisVertex;
            XAxisVertex1 = xAxisVertex1;
            Tolerance = tolerance;
            Coordinates.AddRange(coordinates);
            Curves.AddRange(curves);
        }
    }

    /// <summary>
    /// Describes one edge of a surface member; every field defaults to null or zero, and the
    /// constructor copies its four arguments as given.
    /// </summary>
    public class StructuralSurfaceMemberEdgeParams
    {
        internal IfcBoundaryCondition BoundaryCondition;
        internal IfcStructuralConnectionCondition ConnectionCondition;
        internal double Offset;
        internal IfcAxis2Placement3D Placement;

        internal StructuralSurfaceMemberEdgeParams()
        {
        }

        internal StructuralSurfaceMemberEdgeParams(IfcBoundaryCondition boundaryCondition, IfcStructuralConnectionCondition connectionCondition, double offset, IfcAxis2Placement3D placement)
        {
            BoundaryCondition = boundaryCondition;
            ConnectionCondition = connectionCondition;
            Offset = offset;
            Placement = placement;
        }
    }

    public class StructuralSurfaceMemberParams
    {
        internal IfcStructuralSurfaceMemberTypeEnum MemberType;
        internal IfcBoundaryFaceCondition FaceCondition;
        /// <summary>
        /// Edges starts empty, but the constructor replaces it with the caller's list itself, so
        /// both share one list and a null argument leaves it null.
        /// </summary>
        internal System.Collections.Generic.List<StructuralSurfaceMemberEdgeParams> Edges = new System.Collections.Generic.List<StructuralSurfaceMemberEdgeParams>();
        /// <summary>
        /// One subdivision and active by default; the constructor overrides both with its
        /// arguments.
        /// </summary>
        internal int Subdivisions = 1;
        internal bool IsActive = true;

        internal StructuralSurfaceMemberParams()
        {
        }

        internal StructuralSurfaceMemberParams(IfcStructuralSurfaceMemberTypeEnum memberType, bool isActive, System.Collections.Generic.List<StructuralSurfaceMemberEdgeParams> edges, int subdivisions, IfcBoundaryFaceCondition faceCondition)
        {
            MemberType = memberType;
            IsActive = isActive;
            Subdivisions = subdivisions;
            Edges = edges;
            FaceCondition = faceCondition;
        }
    }

    /// <summary>
    /// The attributes of a root entity: its id, name and description.
    /// </summary>
    public class RootParams
    {
        /// <summary>
        /// The constructor stores its arguments as given: there is no null check, and an empty Guid
        /// stays empty.
        /// </summary>
        public System.Guid Guid = System.Guid.Empty;
        public string Name = "", Description = "";
        public RootParams() { }
        public RootParams(System.Guid guid, string name, string description)
        {
            Guid = guid;
            Name = name;
            Description = description;
        }
    }
    /// <summary>
    /// The attributes an element is given when it is created; without a GlobalId it gets a new one.
    /// </summary>
    public class ElementParams
    {
        /// <summary>
        /// Each instance generates its own Guid at creation, and the constructor keeps it when
        /// handed an empty one.
        /// </summary>
        internal System.Guid mGuid = System.Guid.NewGuid();
        internal string mName = "", mDescription = "", mObjectType = "", mTag = "";
        public System.Guid Guid { get { return mGuid; } set { mGuid = value; } }
        /// <summary>
        /// Encoded from mGuid on every read, so it follows any later change of Guid.
        /// </summary>
        public string GlobalId { get { return ParserIfc.EncodeGuid(mGuid); } }
        /// <summary>
        /// Setters turn null into an empty string, and the constructor goes through them, so these
        /// fields never hold null.
        /// </summary>
        public string Name { get { return mName; } set { mName = value ?? ""; } }
        public string Description { get { return mDescription; } set { mDescription = value ?? ""; } }
        public string ObjectType { get { return mObjectType; } set { mObjectType = value ?? ""; } }
        public string Tag { get { return mTag; } set { mTag = value ?? ""; } }

        internal ElementParams() { }
        internal ElementParams(System.Guid guid, string name, string description, string objectType, string tag)
        {
            if (guid != System.Guid.Empty)
                mGuid = guid;
            Name = name;
            Description = description;
            ObjectType = objectType;
            Tag = tag;
        }
    }
}
