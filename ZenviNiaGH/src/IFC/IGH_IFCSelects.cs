/*
 * Gives each IFC select type its own one-property interface. A Grasshopper wrapper can implement
 * several of them, and a component then reads the same object back as whichever select its input
 * needs. Each getter already returns the value typed as that select, so the reading component
 * needs no cast of its own.
 */
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// The wrappers of the IFC select types: a component that takes any member of a select takes the
    /// wrapper through one of these, and reads the wrapped value as that select.
    /// </summary>
    public interface GH_IFCShell { IfcShell IfcShell { get; } }
    public interface GH_IFCCsgSelect { IfcCsgSelect IfcCsgSelect { get; } }
    public interface GH_IFCSurfaceOrFaceSurface { IfcSurfaceOrFaceSurface IfcSurfaceOrFaceSurface { get; } }
    /// <summary>
    /// The getter is named ColourOrFactor, without the Ifc prefix most neighbouring getters use, so
    /// reading code must use this exact name.
    /// </summary>
    public interface GH_IFCColourOrFactor { IfcColourOrFactor ColourOrFactor { get; } }
    public interface IGH_IFCLayeredItem { IfcLayeredItem IfcLayeredItem { get; } }
    public interface IGH_IFCLibrarySelect { IfcLibrarySelect LibrarySelect { get; } }
    public interface IGH_IFCResourceObjectSelect { IfcResourceObjectSelect ResourceObject { get; } }
    public interface IGH_IFCClassificationSelect { IfcClassificationSelect IfcClassification { get; } }
    public interface IGH_IFCClassificationReferenceSelect { IfcClassificationReferenceSelect IfcClassificationReference { get; } }
    public interface GH_IFCDefinitionSelect { IfcDefinitionSelect IfcDefinitionSelect { get; } }
    public interface GH_IFCProductRepresentationSelect { IfcProductRepresentationSelect IfcProductRepresentationSelect { get; } }
    public interface IGH_IFCSpatialReferenceSelect { IfcSpatialReferenceSelect IfcSpatialReferenceSelect { get; } }
    public interface GH_IFCAxis2Placement { IfcAxis2Placement IfcAxis2Placement { get; } }
    public interface GH_IFCMaterialSelect { IfcMaterialSelect IfcMaterialSelect { get; } }
    public interface GH_IFCFillStyleSelect { IfcFillStyleSelect IfcFillStyleSelect { get; } }
    public interface GH_IFCUnit { IfcUnit IfcUnit { get; } }
    /// <summary>
    /// The interface name says style, but its getter, IfcStyleAssignment, yields an
    /// IfcStyleAssignmentSelect.
    /// </summary>
    public interface GH_IFCStyle { IfcStyleAssignmentSelect IfcStyleAssignment { get; } }
    public interface GH_IFCValue { IfcValue IfcValue { get; } }
    /// <summary>
    /// Has no members, so it only marks a type: code can test an object for it but reads nothing
    /// through it.
    /// </summary>
    public interface IGH_IFCPropertyResource { }
}
