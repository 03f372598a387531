/*
 * Defines the building-services distribution classes: elements and their types for flow segments,
 * fittings, terminals, controllers, moving devices, energy conversion devices, control elements
 * and chambers. Nearly every class only chains its constructors to the base. Several elements
 * override StepClassName so that, in a database whose release is before IFC4, a subclass instance
 * is written under the generic class name. Paired BuildStringSTEP and ParseStep overrides append
 * or consume trailing fields by release, and each pair must read exactly what it writes.
 * addFlowElements builds pipe segments and fittings along a polyline, and IfcFlowSegmentType picks
 * a pipe or duct segment from its own runtime type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using Rhino.Geometry;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Kinds of distribution chamber; NOTDEFINED is the starting value of both chamber classes'
	/// field and the fallback passed to parseEnum when they parse.
	/// </summary>
	public enum IfcDistributionChamberElementTypeEnum { NOTDEFINED, USERDEFINED, FORMEDDUCT, INSPECTIONCHAMBER, INSPECTIONPIT, MANHOLE, METERCHAMBER, SUMP, TRENCH, VALVECHAMBER };

	#region Distribution elements
	/// <summary>
	/// Element of a distribution system (MEP); IFC4 nests its ports.
	/// </summary>
	[Serializable]
	public partial class IfcDistributionElement : IfcElement
	{
		internal IfcDistributionElement() : base() { }
		protected IfcDistributionElement(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// Copy constructor: the base copies the inherited data of e into db under options, and
		/// this class adds nothing of its own.
		/// </summary>
		internal IfcDistributionElement(DatabaseIfc db, IfcDistributionElement e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcDistributionElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		/// <summary>
		/// The element is assigned to the system when one is given.
		/// </summary>
		protected IfcDistributionElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation)
		{
			// The system is optional; with null the element is created but belongs to no system.
			if (system != null)
				system.AssignObject(this);
		}
		/// <summary>
		/// The Line, Arc and Curve constructors hand type, orientation, cardinal point, clipping
		/// planes and genData straight to IfcElement, which builds the element along the given
		/// curve.
		/// </summary>
		protected IfcDistributionElement(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, l, orient, ip, clippings, genData) { }
		protected IfcDistributionElement(IfcObjectDefinition host, IfcTypeProduct type, Arc a, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, a, orient, ip, clippings, genData) { }
		protected IfcDistributionElement(IfcObjectDefinition host, IfcTypeProduct type, Curve c, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, c, orient, ip, clippings, options, genData) { }
	}
	/// <summary>
	/// Type of a distribution element.
	/// </summary>
	[Serializable]
	public partial class IfcDistributionElementType : IfcElementType
	{
		internal IfcDistributionElementType() : base() { }
		protected IfcDistributionElementType(DatabaseIfc db) : base(db) { }
		protected IfcDistributionElementType(DatabaseIfc db, IfcDistributionElementType t, DuplicateOptions options) : base(db, t, options) { }
		/// <summary>
		/// The name is assigned after the base constructor has attached the type to db.
		/// </summary>
		public IfcDistributionElementType(DatabaseIfc db, string name) : base(db) { Name = name; }
	}
	/// <summary>
	/// Element of a flow (duct, pipe, cable) system.
	/// </summary>
	[Serializable]
	public partial class IfcDistributionFlowElement : IfcDistributionElement
	{
		/// <summary>
		/// Port references for the flow's sink and source; both start null and are not set anywhere
		/// in these classes.
		/// </summary>
		internal IfcDistributionPort mSinkPort = null, mSourcePort = null;
		internal IfcDistributionFlowElement() : base() { }
		protected IfcDistributionFlowElement(DatabaseIfc db) : base(db) { }
		protected IfcDistributionFlowElement(DatabaseIfc db, IfcDistributionFlowElement e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcDistributionFlowElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcDistributionFlowElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		protected IfcDistributionFlowElement(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, l, orient, ip, clippings, genData) { }
		protected IfcDistributionFlowElement(IfcObjectDefinition host, IfcTypeProduct type, Arc a, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, a, orient, ip, clippings, genData) { }
		protected IfcDistributionFlowElement(IfcObjectDefinition host, IfcTypeProduct type, Curve c, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, c, orient, ip, clippings, options, genData) { }
		/// <summary>
		/// Along the polyline in the host: a pipe segment of the segment type on each of its lines
		/// (added to flows) and, where two lines meet, a pipe fitting of the fitting type (added to
		/// fittings), placed at the corner with its X axis along the incoming line; a fitting shows
		/// the first representation map of its type, and that mapped item and the placement's
		/// transform are added to fromPorts and toPorts.
		/// </summary>
		internal static void addFlowElements(IfcProduct host, Polyline polyline, IfcPipeSegmentType segmentType, IfcPipeFittingType fittingType, IfcDistributionSystem system, IfcCardinalPointReference cardinalPoint, List<int> genData,
			List<IfcFlowSegment> flows, List<IfcDistributionElement> fittings, List<IfcRepresentationItem> fromPorts, List<Transform> toPorts)
		{
			// A polyline of n points gives n - 1 segments; one with fewer than two points runs no
			// iterations and adds nothing to any list. For 4 points: three segments, and fittings
			// at points 1 and 2.
			for (int i = 0; i + 1 < polyline.Count; i++)
			{
				// The segment is added before the i == 0 check, so the first line also gets its
				// segment even though it gets no fitting.
				flows.Add(new IfcPipeSegment(host, segmentType, system, new Line(polyline[i], polyline[i + 1]), cardinalPoint, genData));
				// At the first point there is no incoming line, so fittings only go on interior
				// vertices and never on the polyline's two ends.
				if (i == 0)
					continue;
				// For points (0,0,0), (1,0,0), (1,1,0) at i = 1: incoming is (1,0,0) and outgoing
				// is (0,1,0), a right-angle bend.
				Vector3d incoming = polyline[i] - polyline[i - 1], outgoing = polyline[i + 1] - polyline[i];
				// Rhino's three-argument Plane takes X along incoming and turns Y toward outgoing,
				// so the bend lies in the plane's XY plane; for the example above, X = (1,0,0) and
				// Y = (0,1,0).
				Plane plane = new Plane(polyline[i], incoming, outgoing);
				// Collinear or zero-length lines give an invalid plane; this fallback takes
				// incoming as the plane's normal, so for a straight run the fitting's Z axis, not
				// its X axis, follows the line.
				if (!plane.IsValid)
					plane = new Plane(polyline[i], incoming);
				// shape stays null when the fitting type has no representation map; the fitting is
				// then made without geometry and nothing is added to fromPorts or toPorts.
				IfcProductDefinitionShape shape = null;
				// Only the type's first representation map is used; any later maps are ignored
				// here.
				IfcRepresentationMap map = fittingType.RepresentationMaps.FirstOrDefault();
				if (map != null)
				{
					// The mapped item reuses the type's map geometry instead of copying it for
					// each fitting.
					IfcMappedItem item = new IfcMappedItem(map, genData);
					shape = new IfcProductDefinitionShape(new IfcShapeRepresentation(item));
					// The new shape representation and product shape ids go into genData with the
					// fitting's id below, so the caller holds the id of every entity made for this
					// corner.
					genData.Add(shape.Representations.First().StepId);
					genData.Add(shape.StepId);
					// fromPorts and toPorts are filled together, so the item at index k matches
					// the transform at index k; both can be shorter than fittings when the type
					// has no map.
					fromPorts.Add(item);
					// Maps world XY onto the corner plane, the same frame the fitting is placed
					// in.
					toPorts.Add(Transform.PlaneToPlane(Plane.WorldXY, plane));
				}
				// The placement is built relative to the host from the corner plane; the base
				// constructor assigns the fitting to the system when one is given.
				IfcPipeFitting fitting = new IfcPipeFitting(host, host.RelativePlacement(plane, genData), shape, system);
				// Links the fitting to fittingType, which supplied the map used for its shape.
				fitting.setRelatingType(fittingType);
				genData.Add(fitting.StepId);
				fittings.Add(fitting);
			}
		}
	}
	/// <summary>
	/// Type of a flow element.
	/// </summary>
	[Serializable]
	public abstract partial class IfcDistributionFlowElementType : IfcDistributionElementType
	{
		protected IfcDistributionFlowElementType() : base() { }
		protected IfcDistributionFlowElementType(DatabaseIfc db) : base(db) { }
		protected IfcDistributionFlowElementType(DatabaseIfc db, IfcDistributionFlowElementType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Control element (actuator, alarm, controller, sensor); IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcDistributionControlElement : IfcDistributionElement
	{
		internal IfcDistributionControlElement() : base() { }
		protected IfcDistributionControlElement(DatabaseIfc db) : base(db) { }
		protected IfcDistributionControlElement(DatabaseIfc db, IfcDistributionControlElement e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcDistributionControlElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcDistributionControlElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Before IFC4 a subclass of this class, such as a sensor, is written as
		/// IfcDistributionControlElement; with no database, with IFC4 or later, or for this class
		/// itself the base name is used.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 && GetType() != typeof(IfcDistributionControlElement) ? "IfcDistributionControlElement" : base.StepClassName; } }
		/// <summary>
		/// IFC2x3 writes the control element's optional ControlElementId.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? ",$" : ""); }
		/// <summary>
		/// Mirrors BuildStringSTEP: after the base fields, a pre-IFC4 record still holds the
		/// ControlElementId field, which is skipped so pos points past it; its value is not kept.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Must match the write side's release test, or pos ends up one field off for any field
			// read after this.
			if (release < ReleaseVersion.IFC4)
				ParserSTEP.StripField(str, ref pos, len);
		}
	}
	/// <summary>
	/// Type of a control element.
	/// </summary>
	[Serializable]
	public abstract partial class IfcDistributionControlElementType : IfcDistributionElementType
	{
		protected IfcDistributionControlElementType() : base() { }
		protected IfcDistributionControlElementType(DatabaseIfc db) : base(db) { }
		protected IfcDistributionControlElementType(DatabaseIfc db, IfcDistributionControlElementType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Flow segment (duct, pipe, cable); IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcFlowSegment : IfcDistributionFlowElement
	{
		internal IfcFlowSegment() : base() { }
		protected IfcFlowSegment(DatabaseIfc db) : base(db) { }
		protected IfcFlowSegment(DatabaseIfc db, IfcFlowSegment e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcFlowSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcFlowSegment(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		protected IfcFlowSegment(IfcObjectDefinition host, IfcTypeProduct type, Line l, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, l, orient, ip, clippings, genData) { }
		protected IfcFlowSegment(IfcObjectDefinition host, IfcTypeProduct type, Arc a, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, List<int> genData) : base(host, type, a, orient, ip, clippings, genData) { }
		protected IfcFlowSegment(IfcObjectDefinition host, IfcTypeProduct type, Curve c, Vector3d orient, IfcCardinalPointReference ip, List<Plane> clippings, IfcRepresentationItem.ConvertCurveOptions options, List<int> genData) : base(host, type, c, orient, ip, clippings, options, genData) { }
		/// <summary>
		/// Before IFC4 an IfcPipeSegment or IfcDuctSegment is written under the class name
		/// IfcFlowSegment; from IFC4 on, or with no database, each keeps its own name.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 && GetType() != typeof(IfcFlowSegment) ? "IfcFlowSegment" : base.StepClassName; } }
	}
	/// <summary>
	/// Type of a flow segment.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFlowSegmentType : IfcDistributionFlowElementType
	{
		protected IfcFlowSegmentType() : base() { }
		protected IfcFlowSegmentType(DatabaseIfc db) : base(db) { }
		protected IfcFlowSegmentType(DatabaseIfc db, IfcFlowSegmentType t, DuplicateOptions options) : base(db, t, options) { }
		/// <summary>
		/// A segment of this type along the line (arc, polyline or curve) in the host: a pipe segment
		/// (with its ports in the system) of a pipe segment type, a duct segment of a duct segment
		/// type; null for other kinds of type.
		/// </summary>
		internal IfcFlowSegment IfcFlowSegment(IfcProduct host, IfcDistributionSystem system, Line line, IfcCardinalPointReference cardinalPoint, List<int> genData)
		{
			// Chooses the segment class from this type's runtime class; the pipe test runs first,
			// and only the pipe segment is given the system.
			if (this is IfcPipeSegmentType pipeType)
				return new IfcPipeSegment(host, pipeType, system, line, cardinalPoint, genData);
			// The duct constructor receives null in place of the system, so a duct segment made
			// here is assigned to no system even when one is passed.
			if (this is IfcDuctSegmentType ductType)
				return new IfcDuctSegment(host, ductType, line, cardinalPoint, null, genData);
			// Any other segment type gives null, which callers must check before using the result.
			return null;
		}
		/// <summary>
		/// Same dispatch as the Line overload, building the segment along an arc.
		/// </summary>
		internal IfcFlowSegment IfcFlowSegment(IfcProduct host, IfcDistributionSystem system, Arc arc, IfcCardinalPointReference cardinalPoint, List<int> genData)
		{
			if (this is IfcPipeSegmentType pipeType)
				return new IfcPipeSegment(host, pipeType, system, arc, cardinalPoint, genData);
			if (this is IfcDuctSegmentType ductType)
				return new IfcDuctSegment(host, ductType, arc, cardinalPoint, null, genData);
			return null;
		}
		/// <summary>
		/// Same dispatch for a polyline; this overload takes no cardinal point and passes none on.
		/// </summary>
		internal IfcFlowSegment IfcFlowSegment(IfcProduct host, IfcDistributionSystem system, Polyline polyline, List<int> genData)
		{
			if (this is IfcPipeSegmentType pipeType)
				return new IfcPipeSegment(host, pipeType, system, polyline, genData);
			if (this is IfcDuctSegmentType ductType)
				return new IfcDuctSegment(host, ductType, polyline, null, genData);
			return null;
		}
		/// <summary>
		/// Same dispatch for a general curve; conversion of the curve is left to the segment
		/// constructors.
		/// </summary>
		internal IfcFlowSegment IfcFlowSegment(IfcProduct host, IfcDistributionSystem system, Curve curve, IfcCardinalPointReference cardinalPoint, List<int> genData)
		{
			if (this is IfcPipeSegmentType pipeType)
				return new IfcPipeSegment(host, pipeType, system, curve, cardinalPoint, genData);
			if (this is IfcDuctSegmentType ductType)
				return new IfcDuctSegment(host, ductType, curve, cardinalPoint, null, genData);
			return null;
		}
	}
	/// <summary>
	/// Flow fitting; IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcFlowFitting : IfcDistributionFlowElement
	{
		internal IfcFlowFitting() : base() { }
		protected IfcFlowFitting(DatabaseIfc db) : base(db) { }
		protected IfcFlowFitting(DatabaseIfc db, IfcFlowFitting e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcFlowFitting(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcFlowFitting(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Before IFC4 a subclass instance is written as IfcFlowFitting; from IFC4 on it keeps its
		/// own class name.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 && GetType() != typeof(IfcFlowFitting) ? "IfcFlowFitting" : base.StepClassName; } }
	}
	/// <summary>
	/// Type of a flow fitting.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFlowFittingType : IfcDistributionFlowElementType
	{
		protected IfcFlowFittingType() : base() { }
		protected IfcFlowFittingType(DatabaseIfc db) : base(db) { }
		protected IfcFlowFittingType(DatabaseIfc db, IfcFlowFittingType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Flow terminal (air terminal, lamp, outlet, sanitary terminal...); IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcFlowTerminal : IfcDistributionFlowElement
	{
		internal IfcFlowTerminal() : base() { }
		protected IfcFlowTerminal(DatabaseIfc db) : base(db) { }
		protected IfcFlowTerminal(DatabaseIfc db, IfcFlowTerminal e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcFlowTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcFlowTerminal(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Before IFC4 a subclass instance is written as IfcFlowTerminal; with IFC4 or later, or
		/// with no database, the base name is used.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 && GetType() != typeof(IfcFlowTerminal) ? "IfcFlowTerminal" : base.StepClassName; } }
	}
	/// <summary>
	/// Type of a flow terminal.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFlowTerminalType : IfcDistributionFlowElementType
	{
		protected IfcFlowTerminalType() : base() { }
		protected IfcFlowTerminalType(DatabaseIfc db) : base(db) { }
		protected IfcFlowTerminalType(DatabaseIfc db, IfcFlowTerminalType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Flow controller (valve, switch); IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcFlowController : IfcDistributionFlowElement
	{
		internal IfcFlowController() : base() { }
		protected IfcFlowController(DatabaseIfc db) : base(db) { }
		protected IfcFlowController(DatabaseIfc db, IfcFlowController e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcFlowController(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcFlowController(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Before IFC4 a subclass instance is written as IfcFlowController; otherwise the base name
		/// is used.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 && GetType() != typeof(IfcFlowController) ? "IfcFlowController" : base.StepClassName; } }
	}
	/// <summary>
	/// Type of a flow controller.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFlowControllerType : IfcDistributionFlowElementType
	{
		protected IfcFlowControllerType() : base() { }
		protected IfcFlowControllerType(DatabaseIfc db) : base(db) { }
		protected IfcFlowControllerType(DatabaseIfc db, IfcFlowControllerType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Flow moving device (pump, fan); IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcFlowMovingDevice : IfcDistributionFlowElement
	{
		internal IfcFlowMovingDevice() : base() { }
		protected IfcFlowMovingDevice(DatabaseIfc db) : base(db) { }
		protected IfcFlowMovingDevice(DatabaseIfc db, IfcFlowMovingDevice e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcFlowMovingDevice(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcFlowMovingDevice(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Before IFC4 a subclass instance is written as IfcFlowMovingDevice; otherwise the base
		/// name is used.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 && GetType() != typeof(IfcFlowMovingDevice) ? "IfcFlowMovingDevice" : base.StepClassName; } }
	}
	/// <summary>
	/// Type of a flow moving device.
	/// </summary>
	[Serializable]
	public abstract partial class IfcFlowMovingDeviceType : IfcDistributionFlowElementType
	{
		protected IfcFlowMovingDeviceType() : base() { }
		protected IfcFlowMovingDeviceType(DatabaseIfc db) : base(db) { }
		protected IfcFlowMovingDeviceType(DatabaseIfc db, IfcFlowMovingDeviceType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Energy conversion device (burner, boiler); IFC2x3 writes each kind as this class.
	/// </summary>
	[Serializable]
	public partial class IfcEnergyConversionDevice : IfcDistributionFlowElement
	{
		internal IfcEnergyConversionDevice() : base() { }
		protected IfcEnergyConversionDevice(DatabaseIfc db) : base(db) { }
		protected IfcEnergyConversionDevice(DatabaseIfc db, IfcEnergyConversionDevice e, DuplicateOptions options) : base(db, e, options) { }
		protected IfcEnergyConversionDevice(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		protected IfcEnergyConversionDevice(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }
		/// <summary>
		/// Before IFC4 a subclass instance is written as IfcEnergyConversionDevice; otherwise the
		/// base name is used.
		/// </summary>
		public override string StepClassName { get { return mDatabase != null && mDatabase.Release < ReleaseVersion.IFC4 && GetType() != typeof(IfcEnergyConversionDevice) ? "IfcEnergyConversionDevice" : base.StepClassName; } }
	}
	/// <summary>
	/// Type of a energy conversion device.
	/// </summary>
	[Serializable]
	public abstract partial class IfcEnergyConversionDeviceType : IfcDistributionFlowElementType
	{
		protected IfcEnergyConversionDeviceType() : base() { }
		protected IfcEnergyConversionDeviceType(DatabaseIfc db) : base(db) { }
		protected IfcEnergyConversionDeviceType(DatabaseIfc db, IfcEnergyConversionDeviceType t, DuplicateOptions options) : base(db, t, options) { }
	}
	/// <summary>
	/// Chamber of a distribution system (manhole, sump...); IFC4 adds its kind.
	/// </summary>
	[Serializable]
	public partial class IfcDistributionChamberElement : IfcDistributionFlowElement
	{
		/// <summary>
		/// Starts as NOTDEFINED and keeps that value for any chamber read from a pre-IFC4 file.
		/// </summary>
		internal IfcDistributionChamberElementTypeEnum mPredefinedType = IfcDistributionChamberElementTypeEnum.NOTDEFINED;
		public IfcDistributionChamberElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDistributionChamberElement() : base() { }
		/// <summary>
		/// The predefined type is copied after the base has copied the inherited data.
		/// </summary>
		internal IfcDistributionChamberElement(DatabaseIfc db, IfcDistributionChamberElement e, DuplicateOptions options) : base(db, e, options) { mPredefinedType = e.mPredefinedType; }
		public IfcDistributionChamberElement(DatabaseIfc db) : base(db) { }
		public IfcDistributionChamberElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation) : base(host, placement, representation) { }
		public IfcDistributionChamberElement(IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation, IfcDistributionSystem system) : base(host, placement, representation, system) { }

		/// <summary>
		/// A chamber set to MANHOLE writes it as a trailing field under IFC4 or later; before IFC4
		/// the field is left out, so the kind is lost when writing an older release.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release);
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		/// <summary>
		/// Reads the trailing PredefinedType only for IFC4 or later, matching BuildStringSTEP; for
		/// earlier files the field keeps NOTDEFINED.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDistributionChamberElementTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// Type of distributionchamberelement, with its PredefinedType.
	/// </summary>
	[Serializable]
	public partial class IfcDistributionChamberElementType : IfcDistributionFlowElementType
	{
		/// <summary>
		/// Unlike the chamber element, the type keeps its predefined type in every release.
		/// </summary>
		internal IfcDistributionChamberElementTypeEnum mPredefinedType = IfcDistributionChamberElementTypeEnum.NOTDEFINED;
		public IfcDistributionChamberElementTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcDistributionChamberElementType() : base() { }
		/// <summary>
		/// The predefined type is copied after the base has copied the inherited type data.
		/// </summary>
		internal IfcDistributionChamberElementType(DatabaseIfc db, IfcDistributionChamberElementType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; }
		public IfcDistributionChamberElementType(DatabaseIfc db, string name, IfcDistributionChamberElementTypeEnum predefinedType) : base(db) { Name = name; mPredefinedType = predefinedType; }

		/// <summary>
		/// Appends PredefinedType in every release, with no release test.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return base.BuildStringSTEP(release) + "," + IfcProduct.enumValue(mPredefinedType);
		}
		/// <summary>
		/// Reads PredefinedType in every release, matching the write above; NOTDEFINED is the
		/// fallback given to parseEnum.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPredefinedType = IfcProduct.parseEnum(str, ref pos, len, IfcDistributionChamberElementTypeEnum.NOTDEFINED);
		}
	}
	#endregion
}
