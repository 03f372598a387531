/*
 * Declares an internal contract for alignment elements that build IFC curve segments or horizontal
 * alignment segments from a supplied segment.
 */
using Rhino.Geometry;

internal interface AlignmentElement
{
	/// <summary>
	/// Both overloads receive the preceding element and a 2D offset, and set the out flag modified.
	/// </summary>
	ZenviNia.Ifc.IfcCurveSegment2D CreateSegment(ZenviNia.Ifc.DatabaseIfc db, AlignmentElement previous, ZenviNia.Ifc.IfcCurveSegment2D segment, Vector2d offset, ConversionTolerances tolerances, ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions options, ZenviNia.Ifc.IfcProduct.GeometryCache cache, out bool modified);
	ZenviNia.Ifc.IfcAlignmentHorizontalSegment CreateSegment(ZenviNia.Ifc.DatabaseIfc db, AlignmentElement previous, ZenviNia.Ifc.IfcAlignmentHorizontalSegment segment, Vector2d offset, ConversionTolerances tolerances, out bool modified);
}
