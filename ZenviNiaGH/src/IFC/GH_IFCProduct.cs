/*
 * Wraps an IfcProduct as Grasshopper geometry goo. Convert picks the most specific wrapper for a
 * product, and the overrides turn the wrapped product into Rhino geometry. getBrep and getMesh
 * generate geometry from the product's database and scale it by ScaleSI times mScaleToCAD. bake
 * validates first, then generates geometry at the meshing tolerance and passes it to
 * processGeometry, while BakeGeometry adds objects to a Rhino document. CastTo serves Grasshopper
 * conversions from these generators and from the product's placement transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper Product type
    /// </summary>
    public class GH_IFCProduct : GH_IFCObject, IGH_IFCSpatialReferenceSelect
    {
        public GH_IFCProduct() { }
        internal GH_IFCProduct(IfcProduct a) : base(a) { }
        internal GH_IFCProduct(GH_IFCProduct a) : this((IfcProduct)a.Value) { }

        /// <summary>
        /// Returns null for null input. Cases are tested top to bottom, so a product that matches
        /// an earlier type never reaches a later one; elements, spatial elements and structural
        /// items go to their own factories. A linear element that is neither a horizontal nor a
        /// vertical alignment breaks out of the switch and, like any unmatched product, becomes a
        /// plain GH_IFCProduct.
        /// </summary>
        public static GH_IFCProduct Convert(IfcProduct p)
        {
            if (p == null)
                return null;
            switch (p)
            {
                case IfcElement ele:
                    return GH_IFCElement.Convert(ele);
                case IfcGrid grid:
                    return new GH_IFCGrid(grid);
                case IfcSpatialElement spatial:
                    return GH_IFCSpatialElement.FromSpatialElement(spatial);
                case IfcAlignment alignment:
                    return new GH_IFCAlignment(alignment);
                case IfcLinearElement ele:
                    switch (ele)
                    {
                        case IfcAlignmentHorizontal a:
                            return new GH_IFCAlignmentHorizontal(a);
                        case IfcAlignmentVertical aa:
                            return new GH_IFCAlignmentVertical(aa);
                    }
                    break;
                case IfcStructuralItem si:
                    return GH_IFCStructuralItem.FromStructuralItem(si);

            }
            return new GH_IFCProduct(p);
        }
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_IFCProduct(this);
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCProduct(this);
        }
        public override bool IsValid => true;

        protected override BoundingBox calcBoundingBox()
        {            
            return ((IfcProduct)Value).GetBoundingBox(false);
        }

        /// <summary>
        /// Returns true with the GUID of the first baked object. When the list is null or empty,
        /// obj_guid stays Guid.Empty and false is returned.
        /// </summary>
        public override bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = Guid.Empty;
            IfcProduct p = this.Value as IfcProduct;
            IfcProduct.SyncObjectLayer objLayer = new IfcProduct.SyncObjectLayer(p.Database, doc);
            IfcObjectDefinition.RhinoGenerateOptions options = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(p.Database) { MaxFacesFacetedAsBrep=200 });

            // The layer is read from the active document's layer table at the index held in att.
            Rhino.DocObjects.Layer layer = RhinoDoc.ActiveDoc.Layers[att.LayerIndex];
            // Passed by reference because BakeGeometry requires it; the value it holds afterwards
            // is not read here.
            int todo = 0;
            List<Guid> guids = p.BakeGeometry(new IfcObjectDefinition.RhinoFactory(doc, layer), layer, objLayer, options, ref todo);
            if (guids != null && guids.Count > 0)
            {
                obj_guid = guids[0];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Generates a Brep with the database's options and scales it by ScaleSI × mScaleToCAD,
        /// skipping the scale when that factor is within 0.00001 of 1. For example, 0.001 × 1000 =
        /// 1 leaves the Brep unchanged, while 0.001 × 1 shrinks it a thousandfold. A null Brep is
        /// returned as is.
        /// </summary>
        internal override Brep getBrep()
        {
            IfcProduct p = this.Value as IfcProduct;
            Brep b = p.GenerateBrep(new IfcRepresentationItem.GeometryGenerateOptions(p.Database), null);
            if (b != null)
            {
                if (Math.Abs(p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD - 1) > 0.00001)
                    b.Scale(p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
            }
            return b;
        }
        /// <summary>
        /// Uses the same scaling rule as getBrep, applied to the generated mesh; a null mesh passes
        /// straight through.
        /// </summary>
        internal override Mesh getMesh()
        {
            IfcProduct p = this.Value as IfcProduct;
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(p.Database);
            Mesh m = p.GenerateMesh(options, null);
            if (m != null)
            {
                if (Math.Abs(p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD - 1) > 0.00001)
                    m.Scale(p.Database.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
            }
            return m;
        }

        /// <summary>
        /// Validation runs before any geometry is made. VALID continues, INUSE throws with the
        /// validator's message, and any other result throws with an extra note appended to that
        /// message.
        /// </summary>
        internal override void bake(MeshingParameters mp, IfcProduct.GeometryCache geometryCache)
        {
            IfcProduct p = this.Value as IfcProduct;
            string exceptionMessage = "";
            switch (FileValidator.Validator.Validate(ref exceptionMessage))
            {
                case FileValidator.VALIDATE.VALID:
                    break;
                case FileValidator.VALIDATE.INUSE:
                    throw new Exception(exceptionMessage);
                default:
                    throw new Exception(exceptionMessage + " Attempt file opening overridden due to " + AppConstants.ProductName);
            }

            // A meshing tolerance smaller than 1e-9 in magnitude, such as 0, is replaced by the
            // database tolerance.
            double tol = mp.Tolerance;
            if (Math.Abs(tol) < 0.000000001)
                tol = p.Database.Tolerance;
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(tol, p.Database.Tolerance, p.Database.ToleranceAngleRadians) { MaxFacesFacetedAsBrep = 200, ConnectedFaceSetsAsMesh=true };

            // Fast path: when the primary shape model holds exactly one item, that item's geometry
            // is generated directly and moved by the placement transform, with null entries
            // skipped. With no representation, more than one item, or an empty result, the full
            // GenerateGeometry route runs instead, and only that route uses geometryCache.
            if (p.Representation != null)
            {
                IfcShapeModel sm = p.Representation.SelectPrimaryRepresentation();
                if (sm.Items.Count == 1)
                {
                    IEnumerable<GeometryBase> gbs = sm.Items.First().GetGeometry(options);
                    if(gbs != null && gbs.Count() > 0)
                    {
                        Transform t = p.PlacementTransform();
                        foreach (GeometryBase ggb in gbs)
                            ggb?.Transform(t);
                        processGeometry(gbs, mp);
                        return;
                    }
                }
            }
            IEnumerable<GeometryBase> gb2 = p.GenerateGeometry(options, geometryCache);
            processGeometry(gb2, mp);
        }
        
        /// <summary>
        /// Target types are tried in a fixed order: Grasshopper Brep, Rhino Brep, Grasshopper mesh,
        /// Rhino mesh, curves, transforms, planes, then the base class. Because of
        /// IsAssignableFrom, a request for a shared base type such as object takes the first branch
        /// whose generator succeeds. A failed Brep or mesh falls through to the next branch, and
        /// the transform branch always succeeds, so such a request never reaches the base class.
        /// </summary>
        public override bool CastTo<T>(out T target)
        {
            DatabaseIfc db = Value.Database;

            // These options are used only by the two curve branches.
            IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(db);
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_brep))
            {
                Brep b = getBrep();
                if (b != null)
                {
                    object model = new GH_Brep(b);
                    target = (T)model;
                    return true;
                }
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_brep))
            {
                Brep b = getBrep();
                if (b != null)
                {
                    object model = b;
                    target = (T)model;
                    return true;
                }
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_mesh))
            {
                Mesh b = getMesh();
                if (b != null)
                {
                    object model = new GH_Mesh(b);
                    target = (T)model;
                    return true;
                }
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_mesh))
            {
                Mesh b = getMesh();
                if (b != null)
                {
                    object model = b;
                    target = (T)model;
                    return true;
                }
            }
            object val = this.Value;
            // Only alignments and linear elements yield a curve, and the scale factor is applied
            // to it even when it equals 1.
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_curve))
            {
                Curve c = null;
                if (val is IfcAlignment alignment)
                    c = alignment.generateBaseCurve3D(options);
                else if (val is IfcLinearElement le)
                    c = le.generateBaseCurve3D(options);
                if (c != null)
                {
                    c.Scale(db.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
                    object model = new GH_Curve(c);
                    target = (T)model;
                    return true;
                }
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_curve))
            {
                Curve c = null;
                if (this.Value is IfcAlignment alignment)
                    c = alignment.generateBaseCurve3D(options);
                else if (this.Value is IfcLinearElement le)
                    c = le.generateBaseCurve3D(options);
                if (c != null)
                {
                    c.Scale(db.ScaleSI * ZenviNia.SolviFen.GGRhino.mScaleToCAD);
                    object model = c;
                    target = (T)model;
                    return true;
                }
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_transform))
            {
                object model = new GH_Transform(((IfcProduct)Value).PlacementTransform());
                target = (T)model;
                return true;
            }
            // Always succeeds: the plane is World XY carried by the placement transform, so its
            // origin is wherever the transform moves the world origin.
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_gh_plane))
            {
                Transform t = ((IfcProduct)Value).PlacementTransform();
                Plane p = Plane.WorldXY;
                p.Transform(t);
                object model = new GH_Plane(p);
                target = (T)model;
                return true;
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_transform))
            {
                Transform t = ((IfcProduct)Value).PlacementTransform();
                object model = t;
                target = (T)model;
                return true;
            }
            if (typeof(T).IsAssignableFrom(GH_TypeLib.t_rc_plane))
            {
                Transform t = ((IfcProduct)Value).PlacementTransform();
                Plane p = Plane.WorldXY;
                p.Transform(t);
                object model = p;
                target = (T)model;
                return true;
            }
            // Reached only when no branch above matched or every matching generator returned null.
            target = default;
            return base.CastTo<T>(out target);
        }

        /// <summary>
        /// Null when the wrapped product is not an IfcSpatialReferenceSelect.
        /// </summary>
        public IfcSpatialReferenceSelect IfcSpatialReferenceSelect => this.Value as IfcSpatialReferenceSelect;
    }
}
