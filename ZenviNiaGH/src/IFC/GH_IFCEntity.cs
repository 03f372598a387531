using System;
using System.Collections.Generic;
using System.Xml;
using Rhino.Geometry;
using GH_IO.Serialization;
using ZenviNia.Ifc;
using ZenviNia.SolviFen;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

/// <summary>
/// This library provides an interface to enable the stepcode-based ZenviNia.Ifc assembly to be used within Grasshopper.
/// </summary>
namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Class defining an IFC Entity Grasshopper data type. This data type operates as an interface to the StpEntity object of the ZenviNia.Ifc assembly
    /// </summary>
    public class GH_IFCEntity : GH_GeometricGoo<BaseClassIfc>
    {
        /// <summary>
        /// Default constructor with no defined BaseClassIfc
        /// </summary>
        /// <summary>
        /// The name and nickname of a parameter that carries IFC entities.
        /// </summary>
        internal const string Name = "IfcEntity", Nickname = "Entity";
        public GH_IFCEntity() : base() { }
        internal GH_IFCEntity(GH_IFCEntity a) : base(a.Value) { }
        internal GH_IFCEntity(BaseClassIfc a) : base(a) { }
        /// <summary>
        /// Instance of the ZenviNia.Ifc.BaseClassIfc
        /// </summary>
        public BaseClassIfc StpEntity { get { return Value; } }
        /// <summary>
        /// Casts the <see cref="BaseClassIfc"/> provided to a grasshopper definition.
        /// </summary>
        /// <param name="e">The provided <see cref="BaseClassIfc"/> instances.</param>
        /// <returns>The converted <see cref="BaseClassIfc"/>, encapsulated in a grasshopper goo container.</returns>
        public static GH_IFCEntity Convert(BaseClassIfc e)
        {
            // Subclass checks run in this order and the first match wins, so an entity matching
            // several branches gets the earliest wrapper. Anything unmatched falls back to a plain
            // GH_IFCEntity.
            if (e is IfcRoot ir)
                return GH_IFCRoot.Convert(ir);
            if (e is IfcRepresentationItem iri)
                return GH_IFCRepresentationItem.makeGoo(iri);
            if (e is IfcObjectPlacement iop)
                return GH_IFCObjectPlacement.makeGoo(iop);
            if (e is IfcAddress ia)
                return new GH_IFCAddress(ia);
            if (e is IfcGridAxis iga)
                return new GH_IFCGridAxis(iga);
            // Usage definitions are tested before material definitions; moving this after the next
            // check would change which wrapper is returned for any type that matches both.
            if (e is IfcMaterialUsageDefinition iud)
                return GH_IFCMaterialUsageDefinition.Convert(iud);
            if (e is IfcMaterialDefinition id)
                return GH_IFCMaterialDefinition.Convert(id);
            if (e is IfcMaterialList iml)
                return new GH_IFCMaterialList(iml);
            if (e is IfcColourSpecification ics)
                return GH_IFCColourSpecification.Convert(ics);
            if (e is IfcClassification ic)
                return new GH_IFCClassification(ic);
            if (e is IfcProfileDef pd)
                return GH_IFCProfileDef.makeGoo(pd);
            if (e is IfcPresentationStyle ips)
                return GH_IFCPresentationStyle.Convert(ips);
            return new GH_IFCEntity(e);
        }
        /// <summary>
        /// Units that are neither named nor derived are wrapped generically. The "as" cast yields
        /// null when the unit is not a BaseClassIfc, giving a wrapper with a null Value.
        /// </summary>
        internal static GH_IFCEntity Convert(IfcUnit a)
        {
            if (a is IfcNamedUnit inu)
                return GH_IFCNamedUnit.Convert(inu);
            if (a is IfcDerivedUnit idu)
                return new GH_IFCDerivedUnit(idu);
            return new GH_IFCEntity(a as BaseClassIfc);
        }
        /// <summary>
        /// Returns null rather than a generic wrapper when the reference is neither a product nor a
        /// system, so callers must handle a null result.
        /// </summary>
        internal static IGH_Goo Convert(IfcSpatialReferenceSelect a)
        {
            if (a is IfcProduct ip)
                return GH_IFCProduct.Convert(ip);
            if (a is IfcSystem isys)
                return GH_IFCSystem.Convert(isys);
            return null;
        }
        /// <summary>
        /// A value in the wrapper of its kind (simple, measure or derived measure); null for none.
        /// </summary>
        internal static IGH_Goo ConvertValue(IfcValue a)
        {
            if (a is IfcSimpleValue simple)
                return new GH_IFCSimpleValue(simple);
            if (a is IfcMeasureValue measure)
                return new GH_IFCMeasureValue(measure);
            if (a is IfcDerivedMeasureValue derived)
                return new GH_IFCDerivedMeasureValue(derived);
            return null;
        }
        /// <summary>
        /// The plain value of an IFC value (a number, text, boolean...) in its Grasshopper goo.
        /// </summary>
        internal static IGH_Goo ConvertPlainValue(object value) { return GH_Convert.ToGoo(value); }
        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:bool CastTo(out Q target)"/></summary>
        public override bool CastTo<Q>(out Q target)
        {
            // Each integer target receives the STEP identifier. The checks run before any geometry
            // conversion, so asking for an integer never yields geometry.
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_int))
            {
                target = (Q)(object)new GH_Integer(Value.StepId);
                return true;
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_int16))
            {
                // Narrowing to short wraps values above 32767 without an error in an unchecked
                // context, e.g. 40000 becomes -25536.
                target = (Q)(object)(short)Value.StepId;
                return true;
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_int32))
            {
                target = (Q)(object)Value.StepId;
                return true;
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_int64))
            {
                target = (Q)(object)(long)Value.StepId;
                return true;
            }
            // Only placements and transformation operators have a transform. For other entities
            // this block falls through to the later checks and finally fails.
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_transform))
            {
                if (this is GH_IFCObjectPlacement placement)
                {
                    target = (Q)(object)placement.m_transform;
                    return true;
                }
                if (this is GH_IFCCartesianTransformationOperator transformationOperator)
                {
                    target = (Q)(object)(transformationOperator.Value as IfcCartesianTransformationOperator).Transform();
                    return true;
                }
            }
            // Exact type comparison here, unlike the IsAssignableFrom tests elsewhere, so only a
            // request for GH_Transform itself matches.
            if (typeof(Q) == typeof(GH_Transform))
            {
                if (this is GH_IFCObjectPlacement placement)
                {
                    target = (Q)(object)new GH_Transform(placement.m_transform);
                    return true;
                }
                if (this is GH_IFCCartesianTransformationOperator transformationOperator)
                {
                    target = (Q)(object)new GH_Transform((transformationOperator.Value as IfcCartesianTransformationOperator).Transform());
                    return true;
                }
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_plane))
            {
                if (this is GH_IFCObjectPlacement placement)
                {
                    target = (Q)(object)new GH_Plane(placement.m_plane.Value);
                    return true;
                }
                if (this is GH_IFCCartesianTransformationOperator transformationOperator)
                {
                    Transform xform = (transformationOperator.Value as IfcCartesianTransformationOperator).Transform();
                    // The plane is produced only for a valid transform. Otherwise this branch
                    // falls through and may end with a false result.
                    if (xform.IsValid)
                    {
                        // Mapping the world XY plane through the transform gives the local frame:
                        // the origin maps to the translation and the axes to the rotated basis.
                        Plane plane = Plane.WorldXY;
                        plane.Transform(xform);
                        target = (Q)(object)new GH_Plane(plane);
                        return true;
                    }
                }
                // Alignment segments supply their own plane and need no transform.
                if (this is GH_IFCAlignmentHorizontalSegment)
                {
                    target = (Q)(object)new GH_Plane((Value as IfcAlignmentHorizontalSegment).Plane());
                    return true;
                }
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_plane))
            {
                if (this is GH_IFCObjectPlacement placement)
                {
                    target = (Q)(object)placement.m_plane.Value;
                    return true;
                }
                if (this is GH_IFCCartesianTransformationOperator transformationOperator)
                {
                    Transform xform = (transformationOperator.Value as IfcCartesianTransformationOperator).Transform();
                    if (xform.IsValid)
                    {
                        Plane plane = Plane.WorldXY;
                        plane.Transform(xform);
                        target = (Q)(object)plane;
                        return true;
                    }
                }
                if (this is GH_IFCAlignmentHorizontalSegment)
                {
                    target = (Q)(object)(Value as IfcAlignmentHorizontalSegment).Plane();
                    return true;
                }
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve))
            {
                // A face converts to its outer boundary curve only. When there is no outer bound,
                // or the curve cannot be built, the later GEntity checks still get a chance.
                if (Value is IfcFace face)
                {
                    IfcFaceBound bound = face.OuterBound;
                    if (bound != null)
                    {
                        Curve curve = bound.Bound.GetCurve(bound.Database.Tolerance);
                        if (curve != null)
                        {
                            target = (Q)(object)new GH_Curve(curve);
                            return true;
                        }
                    }
                }
            }
            if (this is GH_IFCGEntity gEntity)
            {
                // A curve is returned only when exactly one is cached, because several curves
                // cannot fit one target. The duplicate keeps callers from changing the preview
                // geometry.
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_curve) && gEntity.mCurves.Count == 1)
                {
                    target = (Q)(object)new GH_Curve(gEntity.mCurves[0].DuplicateCurve());
                    return true;
                }
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_curve) && gEntity.mCurves.Count == 1)
                {
                    target = (Q)(object)gEntity.mCurves[0].DuplicateCurve();
                    return true;
                }
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_brep))
                {
                    Brep brep = gEntity.getBrep();
                    if (brep != null)
                    {
                        target = (Q)(object)new GH_Brep(brep);
                        return true;
                    }
                }
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_brep))
                {
                    Brep brep = gEntity.getBrep();
                    if (brep != null)
                    {
                        target = (Q)(object)brep;
                        return true;
                    }
                }
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_mesh))
                {
                    Mesh mesh = gEntity.getMesh();
                    // When no mesh can be produced, a single cached preview mesh is used instead.
                    // The plain Mesh target below has no such fallback.
                    if (mesh == null && gEntity.mMeshes.Count == 1)
                        mesh = gEntity.mMeshes[0];
                    if (mesh != null)
                    {
                        target = (Q)(object)new GH_Mesh(mesh);
                        return true;
                    }
                }
                if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_mesh))
                {
                    Mesh mesh = gEntity.getMesh();
                    if (mesh != null)
                    {
                        target = (Q)(object)mesh;
                        return true;
                    }
                }
            }
            if (Value is Q entity)
            {
                target = entity;
                return true;
            }
            // Returning false with a default value tells Grasshopper that the conversion is not
            // supported.
            target = default(Q);
            return false;
        }
        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:bool CastFrom(object source)"/></summary>
        public override bool CastFrom(object source) { return false; }
        /// <summary>
        /// Overridden method for the grasshopper duplicate method. This is just a hard copy of the GH_IFCEntity container.
        /// </summary>
        /// <returns>An hard copy of the GH_IFCEntity.</returns>
        public override IGH_Goo Duplicate() { return new GH_IFCEntity(this); }
        /// <summary>Always returns True. Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="A:bool IsValid { get; }"/></summary>
        public override bool IsValid { get { return true; } }
        /// <summary>The entity type depends on the <see cref="StpEntity"/> value, with null returning 'IFC Entity'. Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="A:string TypeDescription { get; }"/></summary>
        public override string TypeDescription { get { return Value == null ? "IFC Entity" : Value.StepClassName; } }
        /// <summary>The entity type (i.e. type the <see cref="StpEntity"/> value), with null returning 'IfcEntity'. Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="A:string TypeName { get; }"/></summary>
        public override string TypeName { get { return Value == null ? "IfcEntity" : Value.StepClassName; } }
        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:bool Read(GH_IO.Serialization.GH_IReader reader)"/></summary>
        public override bool Read(GH_IReader reader) { return true; }
        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:bool Write(GH_IO.Serialization.GH_IWriter writer)"/></summary>
        public override bool Write(GH_IWriter writer) { return true; }

        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:string ToString()"/></summary>
        public override string ToString()
        {
            // Text form depends on the entity. Spatial elements always use STEP, and other
            // entities use the format of their database.
            BaseClassIfc ifcEntity = Value;
            if (ifcEntity == null)
                return null;
            if (ifcEntity is IfcSpatialElement)
                return ifcEntity.StringSTEP(ifcEntity.Database == null ? ReleaseVersion.IFC4X3 : ifcEntity.Database.Release);
            if(ifcEntity.Database != null)
            {
                if(ifcEntity.Database.Format == FormatIfcSerialization.JSON)
                    return ifcEntity.getJson(null, new BaseClassIfc.SetJsonOptions()).ToString();
                if(ifcEntity.Database.Format == FormatIfcSerialization.XML)
                    return ifcEntity.toXmlElement(new XmlDocument(), "", null, new Dictionary<string, XmlElement>()).OuterXml;
            }
            // Reached for STEP databases, for entities with no database, and for any other format.
            return ifcEntity.StringSTEP(ifcEntity.Database == null ? ReleaseVersion.IFC4X3 : ifcEntity.Database.Release);
        }

        /// <summary>Defined in Grasshopper: <see cref="IGH_Goo"/> <see cref="M:IGH_GeometricGoo DuplicateGeometry()"/></summary>
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            // Transform, morph and duplicate-geometry return null and the bounding box is empty,
            // so plain entities carry no geometry to transform.
            return null;
        }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo)"/> <see cref="M:BoundingBox Boundingbox { get; }"/></summary>
        public override BoundingBox Boundingbox { get { return BoundingBox.Empty; } }

        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:IGH_GeometricGoo Transform(Transform xform)"/></summary>
        public override IGH_GeometricGoo Transform(Transform xform)
        {
            return null;
        }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:BoundingBox GetBoundingBox(Transform xform)"/></summary>
        public override BoundingBox GetBoundingBox(Transform xform)
        {
            return BoundingBox.Empty;
        }
        /// <summary>Defined in Grasshopper: <see cref="IGH_GeometricGoo"/> <see cref="M:IGH_GeometricGoo Morph(SpaceMorph xmorph)"/></summary>
        public override IGH_GeometricGoo Morph(SpaceMorph xmorph)
        {
            return null;
        }
    }
}
