/*
 * Wraps IFC grids, ports and spatial elements as Grasshopper goo. The building, storey, site and
 * space wrappers hold lists of child wrappers that callers fill through their Add methods. Drawing
 * walks down these lists: a site draws its buildings, a building draws its storeys, and then each
 * draws its own representation if it has one, or else its contained elements. Baking and bounding
 * boxes use only the contained elements. The From methods pick the most specific wrapper by
 * runtime type, and the storey adds a plane at its elevation that it draws and casts to.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
#region GH
namespace ZenviNia.GH.IFC
{
    public class GH_IFCGrid : GH_IFCProduct
    {
        public GH_IFCGrid() : base() { }
        internal GH_IFCGrid(GH_IFCGrid a) : base((IfcGrid)a.Value) { }
        internal GH_IFCGrid(IfcGrid a) : base(a) { }
    }    
    public class GH_IFCPort : GH_IFCProduct
    {
        public GH_IFCPort() : base() { }
        internal GH_IFCPort(GH_IFCPort a) : base((IfcPort)a.Value) { }
        internal GH_IFCPort(IfcPort a) : base(a) { }
    }    
    public class GH_IFCSpatialElement : GH_IFCProduct
    {
        public GH_IFCSpatialElement() : base() { }
        internal GH_IFCSpatialElement(GH_IFCSpatialElement a) : base((IfcSpatialElement)a.Value) { }
        internal GH_IFCSpatialElement(IfcSpatialElement a) : base(a) { }
        /// <summary>
        /// Structure elements go on to FromSpatialStructureElement for a finer choice. Any other
        /// spatial element, and null, gets the plain wrapper.
        /// </summary>
        internal static GH_IFCSpatialElement FromSpatialElement(IfcSpatialElement a)
        {
            IfcSpatialStructureElement s = a as IfcSpatialStructureElement;
            if (s != null)
                return GH_IFCSpatialStructureElement.FromSpatialStructureElement(s);
            return new GH_IFCSpatialElement(a);
        }
    }
    /// <summary>
    /// Spatial container that previews, bakes and bounds the element wrappers added to it.
    /// mElements is filled only through AddElement and RemoveElement; copies take the same
    /// elements.
    /// </summary>
    public class GH_IFCSpatialStructureElement : GH_IFCSpatialElement
    {
        /// <summary>
        /// Built on first lookup from ContainedProductsByGlobalId() and never rebuilt, so products added to the entity
        /// later are not found.
        /// </summary>
        private Dictionary<string, IfcProduct> mProducts;
        /// <summary>
        /// The list order sets the drawing and baking order. AddElement does not check for
        /// duplicates, so an element added twice is drawn and baked twice.
        /// </summary>
        internal List<GH_IFCElement> mElements = new List<GH_IFCElement>();
        public GH_IFCSpatialStructureElement() : base() { }
        /// <summary>
        /// The copy shares the same IFC entity and the same contained elements.
        /// </summary>
        internal GH_IFCSpatialStructureElement(GH_IFCSpatialStructureElement a) : base((IfcSpatialElement)a.Value) { mElements.AddRange(a.mElements); }
        internal GH_IFCSpatialStructureElement(IfcSpatialStructureElement a) : base(a) { }
        internal void AddElement(GH_IFCElement a)
        {
            mElements.Add(a);
        }
        internal void RemoveElement(GH_IFCElement a)
        {
            // Removes only the first matching entry, and does nothing when the element is absent.
            mElements.Remove(a);
        }
        /// <summary>
        /// Looks up a product by GlobalId among the products the entity contains, and returns null
        /// when none matches. A null id makes TryGetValue throw. A Value that is not an
        /// IfcSpatialStructureElement makes the first lookup throw.
        /// </summary>
        internal IfcProduct FindProduct(string a)
        {
            if (mProducts == null)
                mProducts = (Value as IfcSpatialStructureElement).ContainedProductsByGlobalId();
            IfcProduct r = null;
            if (mProducts.TryGetValue(a, out r))
                return r;
            return null;
        }
        /// <summary>
        /// Tests for building, then storey, then space, then site, and returns the first match.
        /// Other structure elements, and null, get the plain wrapper.
        /// </summary>
        internal static GH_IFCSpatialStructureElement FromSpatialStructureElement(IfcSpatialStructureElement a)
        {
            IfcBuilding b = a as IfcBuilding;
            if (b != null)
                return new GH_IFCBuilding(b);
            IfcBuildingStorey c = a as IfcBuildingStorey;
            if (c != null)
                return new GH_IFCBuildingStorey(c);
            IfcSpace s = a as IfcSpace;
            if(s != null)
                return new GH_IFCSpace(s);
            IfcSite st = a as IfcSite;
            if(st != null)
                return new GH_IFCSite(st);
            return new GH_IFCSpatialStructureElement(a);
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCSpatialStructureElement(this);
        }
        /// <summary>
        /// When the entity has its own Representation, the base draws it and the children are
        /// skipped. Otherwise each contained element is drawn in list order, so a storey with no
        /// representation and three elements shows those three.
        /// </summary>
        internal override void DrawViewportMeshesOverride(Grasshopper.Kernel.GH_PreviewMeshArgs a)
        {
            IfcSpatialStructureElement s = Value as IfcSpatialStructureElement;
            if (s != null && s.Representation != null)
            {
                base.DrawViewportMeshesOverride(a);
                return;
            }
            for (int j = 0; j < mElements.Count; j++)
                mElements[j].DrawViewportMeshesOverride(a);
        }
        /// <summary>
        /// Makes the same choice as the mesh preview: the entity's own representation when it has
        /// one, or else the wires of each contained element.
        /// </summary>
        internal override void DrawViewportWiresOverride(Grasshopper.Kernel.GH_PreviewWireArgs a)
        {
            IfcSpatialStructureElement s = Value as IfcSpatialStructureElement;
            if (s != null && s.Representation != null)
            {
                base.DrawViewportWiresOverride(a);
                return;
            }
            for (int j = 0; j < mElements.Count; j++)
                mElements[j].DrawViewportWiresOverride(a);
        }
        /// <summary>
        /// Bakes each contained element with the same attributes, but not the entity's own
        /// geometry. obj_guid ends as the id from the last element baked, or stays Guid.Empty when
        /// there are no elements. The method returns true whatever the elements report.
        /// </summary>
        public override bool BakeGeometry(Rhino.RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            obj_guid = Guid.Empty;
            for (int j = 0; j < mElements.Count; j++)
                mElements[j].BakeGeometry(doc, att, out obj_guid);
            return true;
        }
        /// <summary>
        /// Unions the transformed boxes of the contained elements only. With no elements the box is
        /// empty, even when the entity has a representation.
        /// </summary>
        public override Rhino.Geometry.BoundingBox GetBoundingBox(Rhino.Geometry.Transform xform)
        {
            if (mElements.Count > 0)
            {
                Rhino.Geometry.BoundingBox bb = Rhino.Geometry.BoundingBox.Empty;
                for (int j = 0; j < mElements.Count; j++)
                    bb.Union(mElements[j].GetBoundingBox(xform));
                return bb;
            }
            return Rhino.Geometry.BoundingBox.Empty;
        }
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return (IGH_GeometricGoo)Duplicate();
        }
    }
    public class GH_IFCBuilding : GH_IFCSpatialStructureElement
    {
        /// <summary>
        /// Storeys are kept apart from mElements, so they are drawn but are not baked or counted in
        /// the bounding box.
        /// </summary>
        internal List<GH_IFCBuildingStorey> mStoreys = new List<GH_IFCBuildingStorey>();
        public GH_IFCBuilding() : base() { }
        /// <summary>
        /// The copy takes the same elements and storeys.
        /// </summary>
        internal GH_IFCBuilding(GH_IFCBuilding a) : base(a) { mStoreys.AddRange(a.mStoreys); }
        internal GH_IFCBuilding(IfcBuilding a) : base(a) { }
        public override IGH_Goo Duplicate() { return new GH_IFCBuilding(this); }
        internal void AddStorey(GH_IFCBuildingStorey a)
        {
            mStoreys.Add(a);
        }
        internal void RemoveStorey(GH_IFCBuildingStorey a)
        {
            mStoreys.Remove(a);
        }
        /// <summary>
        /// Storeys are drawn before the base call, so they show whether or not the building has its
        /// own representation.
        /// </summary>
        internal override void DrawViewportMeshesOverride(Grasshopper.Kernel.GH_PreviewMeshArgs a)
        {
            for (int j = 0; j < mStoreys.Count; j++)
                mStoreys[j].DrawViewportMeshesOverride(a);
            base.DrawViewportMeshesOverride(a);
        }
        internal override void DrawViewportWiresOverride(Grasshopper.Kernel.GH_PreviewWireArgs a)
        {
            for (int j = 0; j < mStoreys.Count; j++)
                mStoreys[j].DrawViewportWiresOverride(a);
            base.DrawViewportWiresOverride(a);
        }
    }
    public class GH_IFCBuildingStorey : GH_IFCSpatialStructureElement
    {
        /// <summary>
        /// A horizontal plane through (0, 0, elevation) with a Z normal, set only by the entity
        /// constructor. An elevation of 3.0 puts its origin at (0, 0, 3). The empty constructor
        /// leaves the plane at its default value.
        /// </summary>
        internal Rhino.Geometry.Plane mPlane;
        public GH_IFCBuildingStorey() : base() { }
        /// <summary>
        /// Chains to the entity constructor, which rebuilds mPlane from the elevation, and then
        /// copies the contained element list.
        /// </summary>
        internal GH_IFCBuildingStorey(GH_IFCBuildingStorey a) : this((IfcBuildingStorey)a.Value) { mElements.AddRange(a.mElements); }
        internal GH_IFCBuildingStorey(IfcBuildingStorey a) : base(a) {
            mPlane = new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(0, 0, a.mElevation), Rhino.Geometry.Vector3d.ZAxis);
        }
        public override IGH_Goo Duplicate() { return new GH_IFCBuildingStorey(this); }
        /// <summary>
        /// Draws the storey plane at the preview plane radius from the central settings, then the
        /// base adds the storey's representation or its elements. A preview colour of exactly RGB
        /// 150, 0, 0 draws the plane in gray, and any other colour draws it in that colour. The
        /// axes stay dark red and dark green.
        /// </summary>
        internal override void DrawViewportWiresOverride(Grasshopper.Kernel.GH_PreviewWireArgs a)
        {
            double d = Grasshopper.CentralSettings.PreviewPlaneRadius;
            System.Drawing.Color c = a.Color;
            if (c.R == 150 && c.G == 0 && c.B == 0)
                GH_Plane.DrawPlane(a.Pipeline, mPlane, d, 4, System.Drawing.Color.Gray, System.Drawing.Color.DarkRed, System.Drawing.Color.DarkGreen);
            else
                GH_Plane.DrawPlane(a.Pipeline, mPlane, d, 4, a.Color, System.Drawing.Color.DarkRed, System.Drawing.Color.DarkGreen);
            base.DrawViewportWiresOverride(a);
        }
        public override bool CastTo<Q>(out Q target)
        {
            // IsAssignableFrom also matches wider targets such as object or IGH_Goo, so those get
            // a GH_Plane instead of reaching the base cast.
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_gh_plane))
            {
                object o = new GH_Plane(mPlane);
                target = (Q)o;
                return true;
            }
            if (typeof(Q).IsAssignableFrom(GH_TypeLib.t_rc_plane))
            {
                object o = mPlane;
                target = (Q)o;
                return true;
            }
            target = default(Q);
            return base.CastTo<Q>(out target);
        }
    }
    public class GH_IFCSite : GH_IFCSpatialStructureElement
    {
        internal List<GH_IFCBuilding> mBuildings = new List<GH_IFCBuilding>();
        public GH_IFCSite(IfcSite p) : base(p) { }
        /// <summary>
        /// Chains to the entity constructor, then copies both the element list and the building
        /// list.
        /// </summary>
        internal GH_IFCSite(GH_IFCSite a) : this((IfcSite)a.Value) { mElements.AddRange(a.mElements); mBuildings.AddRange(a.mBuildings); }
        public override IGH_Goo Duplicate() { return new GH_IFCSite(this); }
        internal void AddBuilding(GH_IFCBuilding a)
        {
            mBuildings.Add(a);
        }
        internal void RemoveBuilding(GH_IFCBuilding a)
        {
            mBuildings.Remove(a);
        }
        /// <summary>
        /// Buildings are drawn before the base call, and the base then draws the site's
        /// representation or its contained elements.
        /// </summary>
        internal override void DrawViewportMeshesOverride(Grasshopper.Kernel.GH_PreviewMeshArgs a)
        {
            for (int j = 0; j < mBuildings.Count; j++)
                mBuildings[j].DrawViewportMeshesOverride(a);
            base.DrawViewportMeshesOverride(a);
        }
        internal override void DrawViewportWiresOverride(Grasshopper.Kernel.GH_PreviewWireArgs a)
        {
            for (int j = 0; j < mBuildings.Count; j++)
                mBuildings[j].DrawViewportWiresOverride(a);
            base.DrawViewportWiresOverride(a);
        }
    }
    public class GH_IFCSpace : GH_IFCSpatialStructureElement
    {
        public GH_IFCSpace() : base() { }
        internal GH_IFCSpace(GH_IFCSpace a) : this((IfcSpace)a.Value) { mElements.AddRange(a.mElements); }
        public override IGH_Goo Duplicate() { return new GH_IFCSpace(this); }
        internal GH_IFCSpace(IfcSpace a) : base(a) { }
    }
}
#endregion
