/*
 * Wraps IFC schema entities from ZenviNia.Ifc as Grasshopper goo values, with one wrapper class
 * per IFC entity type, arranged in a class tree that mirrors the IFC inheritance tree. The static
 * Convert methods form a dispatch chain. GH_IFCRoot.Convert tests the runtime type and passes the
 * entity to the Convert of the next more specific wrapper. That method repeats the test until no
 * branch matches, and then builds its own level's wrapper. Nearly every wrapper has a
 * parameterless constructor, one that takes the IFC entity, and one that rewraps another wrapper's
 * Value. A few wrappers add behaviour: any root can be cast to its Guid, baking a context writes
 * its database, a project draws its sites, and slab and wall types draw no preview.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Base wrapper for any IfcRoot: Value holds the IFC entity, and this level adds a cast to the
    /// entity's Guid.
    /// </summary>
    public class GH_IFCRoot : GH_IFCGEntity
    {
        public GH_IFCRoot() { }
        internal GH_IFCRoot(IfcRoot a) : base(a) { }
        /// <summary>
        /// Copy constructor: a.Value is cast directly to IfcRoot, so a Value of any other type
        /// throws InvalidCastException here, while a null Value passes through.
        /// </summary>
        internal GH_IFCRoot(GH_IFCRoot a) : this((IfcRoot)a.Value) { }

        /// <summary>
        /// Handles Guid requests first and sends every other target type to the base cast.
        /// </summary>
        public override bool CastTo<Q>(out Q target)
        {
            // IsAssignableFrom is true when Q is GH_Guid or any base type or interface of it, such
            // as object or IGH_Goo, so requests for those types also receive a GH_Guid instead of
            // going to the base cast.
            if (typeof(Q).IsAssignableFrom(typeof(GH_Guid)))
            {
                IfcRoot ifcRoot = Value as IfcRoot;
                // The as-cast gives null rather than throwing when Value is not an IfcRoot, which
                // sends control to the fall-through below.
                if (ifcRoot != null)
                {
                    target = (Q)(object)new GH_Guid(ifcRoot.Guid);
                    return true;
                }

                target = default(Q);
            }

            return base.CastTo<Q>(out target);
        }

        /// <summary>
        /// Picks the wrapper for root. Object definitions and property definitions go to their own
        /// dispatchers, and any other root becomes a plain GH_IFCRoot. A null root fails both is
        /// tests and is handed to the GH_IFCRoot constructor.
        /// </summary>
        internal static GH_IFCRoot Convert(IfcRoot root)
        {
            if (root is IfcObjectDefinition)
                return GH_IFCObjectDefinition.Convert((IfcObjectDefinition)root);
            else if (root is IfcPropertyDefinition)
                return GH_IFCPropertyDefinition.FromPropertyDefinition((IfcPropertyDefinition)root);
            return new GH_IFCRoot(root);
        }
    }
    /// <summary>
    /// Wrapper for IfcObjectDefinition that also exposes its Value through the
    /// GH_IFCDefinitionSelect interface.
    /// </summary>
    public class GH_IFCObjectDefinition : GH_IFCRoot, GH_IFCDefinitionSelect
    {
        public GH_IFCObjectDefinition() { }
        internal GH_IFCObjectDefinition(IfcObjectDefinition p)
          : base(p)
        { }
        internal GH_IFCObjectDefinition(GH_IFCObjectDefinition d)
          : this((IfcObjectDefinition)d.Value)
        { }
        /// <summary>
        /// Explicit interface member, visible only through a GH_IFCDefinitionSelect reference; it
        /// yields null when Value is not an IfcDefinitionSelect.
        /// </summary>
        IfcDefinitionSelect GH_IFCDefinitionSelect.IfcDefinitionSelect { get { return Value as IfcDefinitionSelect; } }
        /// <summary>
        /// Unlike GH_IFCRoot.Convert, this method returns null for a null input. For example, an
        /// IfcWallType passes the IfcTypeObject test here, then the IfcTypeProduct, IfcElementType
        /// and IfcBuiltElementType tests down the chain, and ends as a GH_IFCWallType.
        /// </summary>
        static internal GH_IFCObjectDefinition Convert(IfcObjectDefinition p)
        {
            if (p == null)
                return null;
            // Contexts are wrapped at this level without further dispatch, objects and type
            // objects go to their own dispatchers, and any other definition stays a
            // GH_IFCObjectDefinition.
            if (p is IfcContext)
                return new GH_IFCContext((IfcContext)p);
            else if (p is IfcObject)
                return GH_IFCObject.Convert((IfcObject)p);
            else if (p is IfcTypeObject)
                return GH_IFCTypeObject.Convert((IfcTypeObject)p);
            return new GH_IFCObjectDefinition(p);
        }
    }

    /// <summary>
    /// Wrapper for IfcContext; baking writes the context's database instead of adding Rhino
    /// geometry.
    /// </summary>
    public class GH_IFCContext : GH_IFCObjectDefinition
    {
        public GH_IFCContext() { }
        internal GH_IFCContext(IfcContext c)
          : base(c)
        { }
        internal GH_IFCContext(GH_IFCContext c)
          : this((IfcContext)c.Value)
        { }
        /// <summary>
        /// Ignores doc and att and adds nothing to the document here, so obj_guid is always
        /// Guid.Empty. The result is whatever Database.WriteFile returns, or false when Value is
        /// not an IfcContext or has no Database.
        /// </summary>
        public override bool BakeGeometry(RhinoDoc doc, ObjectAttributes att, out Guid obj_guid)
        {
            Guid g = Guid.Empty;
            obj_guid = g;

            IfcContext p = Value as IfcContext;
            if (p != null && p.Database != null)
                return p.Database.WriteFile();
            return false;
        }

        /// <summary>
        /// A context carries no geometry of its own at this level, so its box is empty.
        /// </summary>
        protected override BoundingBox calcBoundingBox()
        {
            return BoundingBox.Empty;
        }
    }
    /// <summary>
    /// Wrapper for IfcProject that keeps site and building wrappers alongside it for preview.
    /// </summary>
    public class GH_IFCProject : GH_IFCContext
    {
        /// <summary>
        /// Both lists start empty, so a new project draws only what the base draws until sites are
        /// added to m_site.
        /// </summary>
        internal List<GH_IFCSite> m_site = new List<GH_IFCSite>();
        internal List<GH_IFCBuilding> m_building = new List<GH_IFCBuilding>();
        public GH_IFCProject() { }
        public GH_IFCProject(IfcProject p)
          : base(p)
        { }
        /// <summary>
        /// Rewraps a.Value only; m_site and m_building are not carried over, so the copy starts
        /// with empty lists.
        /// </summary>
        internal GH_IFCProject(GH_IFCProject a) : this((IfcProject)a.Value) { }

        /// <summary>
        /// Draws each site's meshes first and the project's own meshes last, through the base.
        /// </summary>
        internal override void DrawViewportMeshesOverride(GH_PreviewMeshArgs args)
        {
            for (int i = 0; i < m_site.Count; i++)
            {
                m_site[i].DrawViewportMeshesOverride(args);
            }
            base.DrawViewportMeshesOverride(args);
        }

        /// <summary>
        /// Uses the same order as the mesh pass: site wires first, then the base wires.
        /// </summary>
        internal override void DrawViewportWiresOverride(GH_PreviewWireArgs args)
        {
            for (int i = 0; i < m_site.Count; i++)
            {
                m_site[i].DrawViewportWiresOverride(args);
            }
            base.DrawViewportWiresOverride(args);
        }
    }
    /// <summary>
    /// Wrapper for IfcProjectLibrary; it inherits GH_IFCContext behaviour, including writing the
    /// database on bake.
    /// </summary>
    public class GH_IFCProjectLibrary : GH_IFCContext
    {
        public GH_IFCProjectLibrary() { }
        internal GH_IFCProjectLibrary(IfcProjectLibrary c)
          : base(c)
        { }
        internal GH_IFCProjectLibrary(GH_IFCProjectLibrary c) : this((IfcProjectLibrary)c.Value) { }
    }
    /// <summary>
    /// Derives from GH_IFCObjectDefinition, not GH_IFCTypeObject, so a GH_IFCTaskType is never
    /// treated as a type-object wrapper.
    /// </summary>
    public class GH_IFCTaskType : GH_IFCObjectDefinition
    {
        public GH_IFCTaskType() { }
        internal GH_IFCTaskType(IfcTaskType c)
          : base(c)
        { }
        internal GH_IFCTaskType(GH_IFCTaskType c)
          : this((IfcTaskType)c.Value)
        { }
        /// <summary>
        /// nameof yields the text "IfcTaskType" and follows any rename of that class.
        /// </summary>
        internal const string sTypeName = nameof(IfcTaskType);
        // The abbreviation and description texts are not part of this source: each stands for its own name.
        internal const string sTypeAbbreviation = nameof(sTypeAbbreviation);
        internal const string sTypeDescription = nameof(sTypeDescription);
    }

    /// <summary>
    /// Wrapper for IfcTypeObject and the root of the type-wrapper branch.
    /// </summary>
    public class GH_IFCTypeObject : GH_IFCObjectDefinition
    {
        public GH_IFCTypeObject() { }
        internal GH_IFCTypeObject(IfcTypeObject t) : base(t) { }
        internal GH_IFCTypeObject(GH_IFCTypeObject t) : this((IfcTypeObject)t.Value) { }

        /// <summary>
        /// No null check at this level: a null input fails the is test and is wrapped as a
        /// GH_IFCTypeObject. Type products continue down the chain.
        /// </summary>
        static internal GH_IFCTypeObject Convert(IfcTypeObject type)
        {
            if (type is IfcTypeProduct)
                return GH_IFCTypeProduct.Convert((IfcTypeProduct)type);
            return new GH_IFCTypeObject(type);
        }
    }
    public class GH_IFCTypeProduct : GH_IFCTypeObject
    {
        public GH_IFCTypeProduct() { }
        internal GH_IFCTypeProduct(IfcTypeProduct t) : base(t) { }
        internal GH_IFCTypeProduct(GH_IFCTypeProduct t) : this((IfcTypeProduct)t.Value) { }

        /// <summary>
        /// Element types continue down the chain; every other type product is wrapped as a
        /// GH_IFCTypeProduct.
        /// </summary>
        static internal GH_IFCTypeProduct Convert(IfcTypeProduct type)
        {
            if (type is IfcElementType)
                return GH_IFCElementType.Convert((IfcElementType)type);
            return new GH_IFCTypeProduct(type);
        }
    }
    public class GH_IFCElementType : GH_IFCTypeProduct
    {
        public GH_IFCElementType() { }
        internal GH_IFCElementType(IfcElementType t) : base(t) { }
        internal GH_IFCElementType(GH_IFCElementType t) : this((IfcElementType)t.Value) { }

        /// <summary>
        /// Built element types go to the next dispatcher. Distribution element types are wrapped
        /// directly, because their wrapper has no Convert of its own.
        /// </summary>
        static internal GH_IFCElementType Convert(IfcElementType type)
        {
            if (type is IfcBuiltElementType)
                return GH_IFCBuildingElementType.Convert((IfcBuiltElementType)type);
            else if(type is IfcDistributionElementType)
                return new GH_IFCDistributionElementType((IfcDistributionElementType)type);
            return new GH_IFCElementType(type);
        }
    }
    public class GH_IFCBuildingElementType : GH_IFCElementType
    {
        public GH_IFCBuildingElementType() { }
        internal GH_IFCBuildingElementType(IfcBuiltElementType t) : base(t) { }
        internal GH_IFCBuildingElementType(GH_IFCBuildingElementType t) : this((IfcBuiltElementType)t.Value) { }

        /// <summary>
        /// This is the last level of the chain. Each matching type gets its leaf wrapper and
        /// anything else stays a GH_IFCBuildingElementType. A window type is built with W and H
        /// both 0, so its m_W and m_H start at 0.
        /// </summary>
        static internal GH_IFCBuildingElementType Convert(IfcBuiltElementType type)
        {
            if (type is IfcBeamType)
                return new GH_IFCBeamType((IfcBeamType)type);
            else if (type is IfcColumnType)
                return new GH_IFCColumnType((IfcColumnType)type);
            else if (type is IfcCurtainWallType)
                return new GH_IFCCurtainWallType((IfcCurtainWallType)type);
            else if (type is IfcMemberType)
                return new GH_IFCMemberType((IfcMemberType)type);
            else if (type is IfcSlabType)
                return new GH_IFCSlabType((IfcSlabType)type);
            else if (type is IfcWallType)
                return new GH_IFCWallType((IfcWallType)type);
            else if (type is IfcWindowType)
                return new GH_IFCWindowType((IfcWindowType)type, 0, 0);
            return new GH_IFCBuildingElementType(type);
        }
    }
    public class GH_IFCBeamType : GH_IFCBuildingElementType
    {
        public GH_IFCBeamType() { }
        internal GH_IFCBeamType(IfcBeamType t) : base(t) { }
        internal GH_IFCBeamType(GH_IFCBeamType t) : this((IfcBeamType)t.Value) { }
    }
    public class GH_IFCColumnType : GH_IFCBuildingElementType
    {
        public GH_IFCColumnType() { }
        internal GH_IFCColumnType(IfcColumnType t) : base(t) { }
        internal GH_IFCColumnType(GH_IFCColumnType t) : this((IfcColumnType)t.Value) { }
    }
    public class GH_IFCCurtainWallType : GH_IFCBuildingElementType
    {
        public GH_IFCCurtainWallType() { }
        internal GH_IFCCurtainWallType(IfcCurtainWallType t) : base(t) { }
        internal GH_IFCCurtainWallType(GH_IFCCurtainWallType t) : this((IfcCurtainWallType)t.Value) { }
    }
    /// <summary>
    /// m_W and m_H are set only by the three-argument constructor and copied by the copy
    /// constructor; the parameterless constructor leaves both at 0.
    /// </summary>
    public class GH_IFCDoorType : GH_IFCBuildingElementType
    {
        internal double m_W, m_H;
        public GH_IFCDoorType() { }
        internal GH_IFCDoorType(IfcDoorType t, double W, double H) : base(t) { m_W = W; m_H = H; }
        internal GH_IFCDoorType(GH_IFCDoorType t) : this((IfcDoorType)t.Value, t.m_W, t.m_H) { }
    }
    public class GH_IFCMemberType : GH_IFCBuildingElementType
    {
        public GH_IFCMemberType() { }
        public GH_IFCMemberType(IfcMemberType t) : base(t) { }
        internal GH_IFCMemberType(GH_IFCMemberType t) : this((IfcMemberType)t.Value) { }
    }
    public class GH_IFCPileType : GH_IFCBuildingElementType
    {
        public GH_IFCPileType() { }
        internal GH_IFCPileType(IfcPileType t) : base(t) { }
        internal GH_IFCPileType(GH_IFCPileType t) : this((IfcPileType)t.Value) { }
    }
    /// <summary>
    /// Wraps an IfcPlate occurrence, not a type: it derives from GH_IFCBuildingElement, unlike the
    /// type wrappers around it.
    /// </summary>
    public class GH_IFCPlate : GH_IFCBuildingElement
    {
        public GH_IFCPlate() { }
        public GH_IFCPlate(IfcPlate r)
          : base(r)
        { }
        internal GH_IFCPlate(GH_IFCPlate a) : this((IfcPlate)a.Value) { }
    }
    public class GH_IFCPlateType : GH_IFCBuildingElementType
    {
        public GH_IFCPlateType() { }
        internal GH_IFCPlateType(IfcPlateType t) : base(t) { }
        internal GH_IFCPlateType(GH_IFCPlateType t) : this((IfcPlateType)t.Value) { }
    }
    public class GH_IFCRoofType : GH_IFCBuildingElementType
    {
        public GH_IFCRoofType() { }
        internal GH_IFCRoofType(IfcRoofType t)
          : base(t)
        { }
        internal GH_IFCRoofType(GH_IFCRoofType r) : this((IfcRoofType)r.Value) { }
    }
    public class GH_IFCSlabType : GH_IFCBuildingElementType
    {
        public GH_IFCSlabType() { }
        internal GH_IFCSlabType(IfcSlabType t) : base(t) { }
        internal GH_IFCSlabType(GH_IFCSlabType t) : this((IfcSlabType)t.Value) { }

        /// <summary>
        /// Empty override: slab types draw no preview meshes, and the base drawing is not run.
        /// </summary>
        internal override void DrawViewportMeshesOverride(GH_PreviewMeshArgs args)
        {
        }

        /// <summary>
        /// Empty override: no wires are drawn for slab types, and the base wire pass is skipped.
        /// </summary>
        internal override void DrawViewportWiresOverride(GH_PreviewWireArgs args)
        {
        }
    }
    public class GH_IFCWallType : GH_IFCBuildingElementType
    {
        public GH_IFCWallType() { }
        internal GH_IFCWallType(IfcWallType t) : base(t) { }
        internal GH_IFCWallType(GH_IFCWallType t) : this((IfcWallType)t.Value) { }

        /// <summary>
        /// Empty override: wall types draw no preview meshes, and the base drawing is not run.
        /// </summary>
        internal override void DrawViewportMeshesOverride(GH_PreviewMeshArgs args)
        {
        }

        /// <summary>
        /// Empty override: no wires are drawn for wall types, and the base wire pass is skipped.
        /// </summary>
        internal override void DrawViewportWiresOverride(GH_PreviewWireArgs args)
        {
        }
    }
    /// <summary>
    /// Same m_W and m_H fields as GH_IFCDoorType. The two-argument constructor leaves them at 0,
    /// the three-argument constructor sets them, and the copy constructor carries both over.
    /// </summary>
    public class GH_IFCWindowType : GH_IFCBuildingElementType
    {
        internal double m_W, m_H;
        public GH_IFCWindowType() { }
        internal GH_IFCWindowType(IfcWindowType a, double W, double H) : base(a) { m_W = W; m_H = H; }
        /// <summary>
        /// Used where only the entity is known; m_W and m_H keep their default 0.
        /// </summary>
        internal GH_IFCWindowType(IfcWindowType a) : base(a) { }
        internal GH_IFCWindowType(GH_IFCWindowType a) : this((IfcWindowType)a.Value, a.m_W, a.m_H) { }
    }
    /// <summary>
    /// Sits beside the built element types under GH_IFCElementType and is the target of the
    /// distribution branch in GH_IFCElementType.Convert.
    /// </summary>
    public class GH_IFCDistributionElementType : GH_IFCElementType
    {
        public GH_IFCDistributionElementType() { }
        internal GH_IFCDistributionElementType(IfcDistributionElementType t) : base(t) { }
        internal GH_IFCDistributionElementType(GH_IFCDistributionElementType t) : this((IfcDistributionElementType)t.Value) { }
    }
    public class GH_IFCElementAssemblyType : GH_IFCElementType
    {
        public GH_IFCElementAssemblyType() { }
        internal GH_IFCElementAssemblyType(IfcElementAssemblyType t) : base(t) { }
        internal GH_IFCElementAssemblyType(GH_IFCElementAssemblyType t) : this((IfcElementAssemblyType)t.Value) { }
    }

    /// <summary>
    /// Flow segment wrappers derive from GH_IFCTypeProduct directly, outside the element-type
    /// branch; the cable, duct and pipe segment types below specialise it.
    /// </summary>
    public class GH_IFCFlowSegmentType : GH_IFCTypeProduct
    {
        public GH_IFCFlowSegmentType() { }
        internal GH_IFCFlowSegmentType(IfcFlowSegmentType t) : base(t) { }
        internal GH_IFCFlowSegmentType(GH_IFCFlowSegmentType t) : this((IfcFlowSegmentType)t.Value) { }
    }
    public class GH_IFCCableCarrierSegmentType : GH_IFCFlowSegmentType
    {
        public GH_IFCCableCarrierSegmentType() { }
        internal GH_IFCCableCarrierSegmentType(IfcCableCarrierSegmentType t) : base(t) { }
        internal GH_IFCCableCarrierSegmentType(GH_IFCCableCarrierSegmentType t) : this((IfcCableCarrierSegmentType)t.Value) { }
    }
    public class GH_IFCCableSegmentType : GH_IFCFlowSegmentType
    {
        public GH_IFCCableSegmentType() { }
        internal GH_IFCCableSegmentType(IfcCableSegmentType t) : base(t) { }
        internal GH_IFCCableSegmentType(GH_IFCCableSegmentType t) : this((IfcCableSegmentType)t.Value) { }
    }
    public class GH_IFCDuctSegmentType : GH_IFCFlowSegmentType
    {
        public GH_IFCDuctSegmentType() { }
        internal GH_IFCDuctSegmentType(IfcDuctSegmentType t) : base(t) { }
        internal GH_IFCDuctSegmentType(GH_IFCDuctSegmentType t) : this((IfcDuctSegmentType)t.Value) { }
    }
    public class GH_IFCPipeSegmentType : GH_IFCFlowSegmentType
    {
        public GH_IFCPipeSegmentType() { }
        internal GH_IFCPipeSegmentType(IfcPipeSegmentType t) : base(t) { }
        internal GH_IFCPipeSegmentType(GH_IFCPipeSegmentType t) : this((IfcPipeSegmentType)t.Value) { }
    }
    /// <summary>
    /// Like the flow segment and fastener wrappers, derives straight from GH_IFCTypeProduct.
    /// </summary>
    public class GH_IFCPipeFittingType : GH_IFCTypeProduct
    {
        public GH_IFCPipeFittingType() { }
        internal GH_IFCPipeFittingType(IfcPipeFittingType t) : base(t) { }
        internal GH_IFCPipeFittingType(GH_IFCPipeFittingType t) : this((IfcPipeFittingType)t.Value) { }
    }
    public class GH_IFCMechanicalFastenerType : GH_IFCTypeProduct
    {
        public GH_IFCMechanicalFastenerType() { }
        internal GH_IFCMechanicalFastenerType(IfcMechanicalFastenerType t) : base(t) { }
        internal GH_IFCMechanicalFastenerType(GH_IFCMechanicalFastenerType t) : this((IfcMechanicalFastenerType)t.Value) { }
    }

    /// <summary>
    /// Spatial element types form their own branch under GH_IFCTypeProduct, with space and spatial
    /// zone types beneath it.
    /// </summary>
    public class GH_IFCSpatialElementType : GH_IFCTypeProduct
    {
        public GH_IFCSpatialElementType() { }
        internal GH_IFCSpatialElementType(IfcSpatialElementType t) : base(t) { }
        internal GH_IFCSpatialElementType(GH_IFCSpatialElementType t) : this((IfcSpatialElementType)t.Value) { }
    }
    public class GH_IFCSpaceType : GH_IFCSpatialElementType
    {
        public GH_IFCSpaceType() { }
        internal GH_IFCSpaceType(IfcSpaceType t) : base(t) { }
        internal GH_IFCSpaceType(GH_IFCSpaceType t) : this((IfcSpaceType)t.Value) { }
    }
    public class GH_IFCSpatialZoneType : GH_IFCSpatialElementType
    {
        public GH_IFCSpatialZoneType() { }
        internal GH_IFCSpatialZoneType(IfcSpatialZoneType t) : base(t) { }
        internal GH_IFCSpatialZoneType(GH_IFCSpatialZoneType t) : this((IfcSpatialZoneType)t.Value) { }
    }

    /// <summary>
    /// Wrapper for IfcObject and the entry point for occurrence wrappers: controls, groups,
    /// processes and products.
    /// </summary>
    public class GH_IFCObject : GH_IFCObjectDefinition
    {
        public GH_IFCObject() { }
        internal GH_IFCObject(IfcObject p) : base(p) { }
        internal GH_IFCObject(GH_IFCObject c) : this((IfcObject)c.Value) { }

        /// <summary>
        /// Returns null for a null input. Controls and groups are wrapped at this level without
        /// further dispatch, so any IfcControl subtype comes back as a GH_IFCControl. Processes and
        /// products go to their own dispatchers, and every other object stays a GH_IFCObject.
        /// </summary>
        static internal GH_IFCObject Convert(IfcObject obj)
        {
            if (obj == null)
                return null;
            if (obj is IfcControl)
                return new GH_IFCControl((IfcControl)obj);
            else if (obj is IfcGroup)
                return new GH_IFCGroup((IfcGroup)obj);
            else if (obj is IfcProcess)
                return GH_IFCProcess.Convert((IfcProcess)obj);
            else if (obj is IfcProduct)
                return GH_IFCProduct.Convert((IfcProduct)obj);
            return new GH_IFCObject(obj);
        }
    }
    public class GH_IFCControl : GH_IFCObject
    {
        public GH_IFCControl() { }
        internal GH_IFCControl(IfcControl c)
          : base(c)
        { }
        internal GH_IFCControl(GH_IFCControl c) : this((IfcControl)c.Value) { }
    }
    /// <summary>
    /// Derives from GH_IFCControl and adds only constructors.
    /// </summary>
    public class GH_IFCCostSchedule : GH_IFCControl
    {
        public GH_IFCCostSchedule() { }
        internal GH_IFCCostSchedule(IfcCostSchedule c)
          : base(c)
        { }
        internal GH_IFCCostSchedule(GH_IFCCostSchedule c) : this((IfcCostSchedule)c.Value) { }
    }
    public class GH_IFCScheduleTimeControl : GH_IFCControl
    {
        public GH_IFCScheduleTimeControl() { }
        internal GH_IFCScheduleTimeControl(IfcScheduleTimeControl c)
          : base(c)
        { }
        internal GH_IFCScheduleTimeControl(GH_IFCScheduleTimeControl c) : this((IfcScheduleTimeControl)c.Value) { }
        /// <summary>
        /// nameof yields the text "IfcScheduleTimeControl".
        /// </summary>
        internal const string sTypeName = nameof(IfcScheduleTimeControl);
    }
    public class GH_IFCWorkControl : GH_IFCControl
    {
        public GH_IFCWorkControl() { }
        internal GH_IFCWorkControl(IfcWorkControl c)
          : base(c)
        { }
        internal GH_IFCWorkControl(GH_IFCWorkControl c) : this((IfcWorkControl)c.Value) { }
    }
    public class GH_IFCWorkCalendar : GH_IFCControl
    {
        public GH_IFCWorkCalendar() { }
        internal GH_IFCWorkCalendar(IfcWorkCalendar c)
          : base(c)
        { }
        internal GH_IFCWorkCalendar(GH_IFCWorkCalendar c) : this((IfcWorkCalendar)c.Value) { }
        /// <summary>
        /// nameof yields the text "IfcWorkCalendar".
        /// </summary>
        internal const string sTypeName = nameof(IfcWorkCalendar);
        // The abbreviation text is not part of this source: it stands for its own name.
        internal const string sTypeNameAbbrev = nameof(sTypeNameAbbrev);
    }
    /// <summary>
    /// Work plans and schedules both derive from GH_IFCWorkControl, matching the IFC schema, where
    /// both specialise IfcWorkControl.
    /// </summary>
    public class GH_IFCWorkPlan : GH_IFCWorkControl
    {
        public GH_IFCWorkPlan() { }
        internal GH_IFCWorkPlan(IfcWorkPlan c)
          : base(c)
        { }
        internal GH_IFCWorkPlan(GH_IFCWorkPlan c) : this((IfcWorkPlan)c.Value) { }
    }
    public class GH_IFCWorkSchedule : GH_IFCWorkControl
    {
        public GH_IFCWorkSchedule() { }
        internal GH_IFCWorkSchedule(IfcWorkSchedule c)
          : base(c)
        { }
        internal GH_IFCWorkSchedule(GH_IFCWorkSchedule c) : this((IfcWorkSchedule)c.Value) { }
    }
    /// <summary>
    /// Wrapper for IfcGroup; GH_IFCObject.Convert builds it directly for any group.
    /// </summary>
    public class GH_IFCGroup : GH_IFCObject
    {
        /// <summary>
        /// new hides an inherited Name member, so these constants apply only when reached through
        /// GH_IFCGroup; for example, GH_IFCGroup.Name is "IfcGroup" and Nickname is "Group".
        /// </summary>
        internal new const string Name = "IfcGroup", Nickname = "Group";
        public GH_IFCGroup() { }
        public GH_IFCGroup(IfcGroup r)
          : base(r)
        { }
        /// <summary>
        /// Copy constructor: casts a.Value to IfcGroup and builds a new wrapper from it.
        /// </summary>
        internal GH_IFCGroup(GH_IFCGroup a) : this((IfcGroup)a.Value) { }
    }
}
