/*
 * Reads a LandXML alignment element into memory and turns it into an IFC alignment. Parse walks
 * the child elements and hands each known one to its own parser, then reads the scalar attributes.
 * BuildAlignment takes one of two paths, chosen by the target database release. Below IFC4X3_RC2
 * it attaches an IfcAlignmentCurve, built from 2D horizontal and vertical segments, to a site or
 * facility. Otherwise it builds horizontal and vertical layouts, station referents and a property
 * set under the project. Either path can end by sweeping cross profiles along a single gradient
 * curve into a sectioned surface; BuildVerticalAlignment fills one vertical layout for the newer
 * path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Rhino.Geometry;


	// This is the LandXML Alignments class
  class AlignmentData : LandXmlBase
  {
    #region Attributes
    /// <summary>
    /// Starts as an empty string rather than null, so the IsNullOrEmpty checks in BuildAlignment
    /// treat an alignment with no name attribute as unnamed.
    /// </summary>
    private string name = "";
    internal string Name { get { return name; } set { name = value; } } // The alignment name
	internal double Elevation { get; set; }
    /// <summary>
    /// Defaults to 0. It becomes StartDistAlong on the older path, seeds the running station used
    /// for segment tags, and is subtracted from station-equation positions.
    /// </summary>
    private double startStation;
    internal double StartStation { get { return startStation; } set { startStation = value; } } // the station of this alignment start point
    private string description = "";
    internal string Description { get { return description; } set { description = value; } }
    private string label = "";
    internal string Label { get { return label; } set { label = value; } }
    private string code = "";
    internal string Code { get { return code; } set { code = value; } }

    /// <summary>
    /// Every instance reports the same static element name as its prefix.
    /// </summary>
    public override string Prefix { get { return DefaultElementName; } }
    #endregion Attributes

    #region Constructors
    internal AlignmentData() { }
    #endregion Constructors

    #region Methods

    /// <summary>
    /// Children that match none of the five names are ignored. A repeated horizontal, cross-profile
    /// or cant child replaces the earlier one, while profiles and stations accumulate in document
    /// order.
    /// </summary>
    internal static AlignmentData Parse(XmlNode n)
    {
      AlignmentData alignment = new AlignmentData();
      foreach (XmlNode child in n.ChildNodes)
      {
        // Stripping the namespace prefix lets qualified and unqualified element names match. The
        // last argument of string.Compare makes the match ignore case.
        string childName = StripNamespacePrefix(child.Name);
        if (string.Compare(childName, StringTable.DecodeString(22371), true) == 0)
          alignment.HorizontalAlignment = Alignment2.Parse(child);
        else if (string.Compare(childName, StringTable.DecodeString(22389), true) == 0)
          alignment.VerticalLayouts.Add(Profile.Parse(child));
        else if (string.Compare(childName, StringTable.DecodeString(22397), true) == 0)
          alignment.Stations.Add(Station.Parse(child));
        else if (string.Compare(childName, StringTable.DecodeString(22345), true) == 0)
          alignment.CrossProfiles = AlignmentProfile.Parse(child);
        else if (string.Compare(childName, StringTable.DecodeString(22356), true) == 0)
          alignment.Exporter = CantProfile.Parse(child);
      }
      // Any attribute that is missing leaves its default in place: empty strings for the text
      // values and 0 for the start station.
      XmlAttribute y = n.Attributes[StringTable.DecodeString(20733)];
      if (y != null)
        alignment.Name = y.Value;
      y = n.Attributes[StringTable.DecodeString(20678)];
      if (y != null)
        alignment.Description = y.Value;
      double station = 0;
      // double.TryParse with no format provider uses the current culture. If the text does not
      // parse, StartStation is not assigned and keeps its earlier value.
      y = n.Attributes[StringTable.DecodeString(20683)];
      if (y != null && double.TryParse(y.Value, out station))
        alignment.StartStation = station;
      y = n.Attributes[StringTable.DecodeString(20688)];
      if (y != null)
        alignment.Code = y.Value;
      y = n.Attributes[StringTable.DecodeString(20698)];
      if (y != null)
        alignment.Label = y.Value;
      return alignment;
    }

    // This is the primary method for generating the Alignment
	internal ZenviNia.Ifc.IfcAlignment BuildAlignment(ZenviNia.Ifc.IfcProject project, ZenviNia.Ifc.IfcSpatialStructureElement container, Vector3d offset, ConversionTolerances tolerances, ZenviNia.Ifc.IfcRepresentationItem.GeometryGenerateOptions options, ZenviNia.Ifc.IfcProduct.GeometryCache cache, ref List<string> messages)
	{
		// Returns null only when the older path produces no horizontal segments. The offset is
		// added to output coordinates: XY for horizontal geometry, and Z through
		// BuildVerticalAlignment.
		ZenviNia.Ifc.DatabaseIfc database = project.Database;
		Vector2d offset2d = new Vector2d(offset.X, offset.Y);
		ZenviNia.Ifc.IfcAlignment alignment = null;
		// Only the newer path assigns this list. On the older path it stays null, so the
		// cross-section block at the end never runs there.
		List<ZenviNia.Ifc.IfcGradientCurve> gradientCurves = null;
		if (database.Release < ZenviNia.Ifc.ReleaseVersion.IFC4X3_RC2)
		{
			ZenviNia.Ifc.IfcSite site = container as ZenviNia.Ifc.IfcSite;
			ZenviNia.Ifc.IfcFacility facility = container as ZenviNia.Ifc.IfcFacility;
			// The older schema needs a site or facility to own the alignment, so any other
			// container, or null, throws here.
			if (site == null && facility == null)
				throw new Exception(StringTable.DecodeString(20907));
			List<ZenviNia.Ifc.IfcAlignment2DHorizontalSegment> segments = new List<ZenviNia.Ifc.IfcAlignment2DHorizontalSegment>();
			if (HorizontalAlignment != null)
			{
				// The previous element and its segment are passed to each CreateSegment call,
				// which also reports through tangential whether the new segment continues
				// tangentially from the previous one.
				AlignmentElement previous = null;
				ZenviNia.Ifc.IfcCurveSegment2D previousSegment = null;
				foreach (AlignmentElement element in HorizontalAlignment.Children)
				{
					bool tangential = false;
					ZenviNia.Ifc.IfcCurveSegment2D curveSegment = element.CreateSegment(database, previous, previousSegment, offset2d, tolerances, options, cache, out tangential);
					ZenviNia.Ifc.IfcAlignment2DHorizontalSegment segment = new ZenviNia.Ifc.IfcAlignment2DHorizontalSegment(curveSegment);
					if (tangential)
						segment.TangentialContinuity = true;
					// Boundary points are looked up for three element kinds only. For any other
					// kind both stay null, and the segment gets no tags.
					SpiralPoint startPoint = null;
					PointData endPoint = null;
					AlignmentSegment segmentElement = element as AlignmentSegment;
					if (segmentElement != null)
					{
						startPoint = segmentElement.StartPoint;
						endPoint = segmentElement.EndPoint;
					}
					else
					{
						HorizontalSegment horizontalSegment = element as HorizontalSegment;
						if (horizontalSegment != null)
						{
							startPoint = horizontalSegment.StartPoint;
							endPoint = horizontalSegment.EndPoint;
						}
						else
						{
							AlignmentSpiral spiral = element as AlignmentSpiral;
							if (spiral != null)
							{
								startPoint = spiral.StartPoint;
								endPoint = spiral.SuperelevationSection;
							}
						}
					}
					if (startPoint != null && !string.IsNullOrEmpty(startPoint.Identifier))
						segment.StartTag = startPoint.Identifier;
					if (endPoint != null && !string.IsNullOrEmpty(endPoint.Identifier))
						segment.EndTag = endPoint.Identifier;
					segments.Add(segment);
					previousSegment = curveSegment;
					previous = element;
				}
			}
			// With no segments nothing is built, alignment stays null, and the method returns null
			// below.
			if (segments.Count > 0)
			{
				ZenviNia.Ifc.IfcAlignment2DHorizontal horizontal = new ZenviNia.Ifc.IfcAlignment2DHorizontal(segments) { StartDistAlong = StartStation };
				// With no vertical layout, the alignment carries only horizontal geometry and is
				// returned at once, skipping the terrain and cross-section steps.
				if (VerticalLayouts.Count == 0)
				{
					if (site != null)
						return new ZenviNia.Ifc.IfcAlignment(site, new ZenviNia.Ifc.IfcAlignmentCurve(horizontal)) { Name = Name, Description = Description };
					if (facility != null)
						return new ZenviNia.Ifc.IfcAlignment(facility, new ZenviNia.Ifc.IfcAlignmentCurve(horizontal)) { Name = Name, Description = Description };
				}
				// Only the first profile is used on this path. Each vertical alignment that yields
				// segments creates a new IfcAlignment and reassigns alignment, so the last one
				// created is returned. Its Name comes from the vertical's Description, and its
				// Description from the vertical's Name.
				Profile profile = VerticalLayouts[0];
				foreach (VerticalAlignment vertical in profile.VerticalAlignments)
				{
					List<ZenviNia.Ifc.IfcAlignment2DVerticalSegment> verticalSegments = vertical.CreateAlignment2DSegments(horizontal.Database);
					if (verticalSegments.Count > 0)
					{
						ZenviNia.Ifc.IfcAlignmentCurve curve = new ZenviNia.Ifc.IfcAlignmentCurve(horizontal, new ZenviNia.Ifc.IfcAlignment2DVertical(verticalSegments));
						curve.Tag = vertical.Description;
						if (site != null)
							alignment = new ZenviNia.Ifc.IfcAlignment(site, curve) { Name = vertical.Description, Description = vertical.Name };
						else if (facility != null)
							alignment = new ZenviNia.Ifc.IfcAlignment(facility, curve) { Name = vertical.Description, Description = vertical.Name };
					}
				}
				// Terrain points of the same first profile become geographic elements in the
				// container, positioned along the horizontal curve.
				foreach (TerrainDefinition terrain in profile.ProfilePoints)
					terrain.CreateGeographicElements(container, horizontal);
			}
		}
		else
		{
			// On the newer path the alignment belongs to the project rather than the container,
			// and it is returned even when it has no horizontal geometry.
			alignment = new ZenviNia.Ifc.IfcAlignment(project);
			alignment.Name = Name;
			alignment.Description = Description;
			ZenviNia.Ifc.IfcCompositeCurve horizontalCurve = null;
			if (HorizontalAlignment != null)
			{
				ZenviNia.Ifc.IfcAlignmentHorizontal alignmentHorizontal = new ZenviNia.Ifc.IfcAlignmentHorizontal(alignment);
				// Hashing the Name plus a fixed string gives the same GlobalId each time the same
				// alignment is converted.
				alignmentHorizontal.GlobalId = ZenviNia.Ifc.ParserIfc.HashGlobalID(Name + StringTable.DecodeString(20960));
				AlignmentElement previous = null;
				ZenviNia.Ifc.IfcAlignmentHorizontalSegment previousSegment = null;
				PointData endPoint = null;
				// Incremented only after a segment is created, so skipped elements leave no gaps
				// in the segment ids.
				int segmentIndex = 0;
				// Running station used for fallback tags. For example, with StartStation 100 and
				// segment lengths 50 and 30, the tags are 100/150 and then 150/180.
				double station = StartStation;
				foreach (AlignmentElement element in HorizontalAlignment.Children)
				{
					// ProfileNode elements create no segment but still become the previous element
					// below.
					if (!(element is ProfileNode))
					{
						bool tangential;
						ZenviNia.Ifc.IfcAlignmentHorizontalSegment segment = element.CreateSegment(database, previous, previousSegment, offset2d, tolerances, out tangential);
						// The continue also skips the update of previous, so the next element is
						// created relative to the last element that did produce a segment.
						if (segment == null)
							continue;
						ZenviNia.Ifc.IfcAlignmentSegment ifcSegment = new ZenviNia.Ifc.IfcAlignmentSegment(alignmentHorizontal, segment);
						ifcSegment.GlobalId = ZenviNia.Ifc.ParserIfc.HashGlobalID(Name + StringTable.DecodeString(20851) + segmentIndex.ToString());
						segmentIndex++;
						SpiralPoint startPoint = null;
						AlignmentSegment segmentElement = element as AlignmentSegment;
						if (segmentElement != null)
						{
							startPoint = segmentElement.StartPoint;
							endPoint = segmentElement.EndPoint;
						}
						else
						{
							HorizontalSegment horizontalSegment = element as HorizontalSegment;
							if (horizontalSegment != null)
							{
								startPoint = horizontalSegment.StartPoint;
								endPoint = horizontalSegment.EndPoint;
							}
							else
							{
								AlignmentSpiral spiral = element as AlignmentSpiral;
								if (spiral != null)
								{
									startPoint = spiral.StartPoint;
									endPoint = spiral.SuperelevationSection;
								}
							}
						}
						// Unlike the older path, a point without an identifier is tagged with its
						// station as text.
						if (startPoint != null)
						{
							if (!string.IsNullOrEmpty(startPoint.Identifier))
								segment.StartTag = startPoint.Identifier;
							else
								segment.StartTag = station.ToString();
						}
						station += segment.SegmentLength;
						if (endPoint != null)
						{
							if (!string.IsNullOrEmpty(endPoint.Identifier))
								segment.EndTag = endPoint.Identifier;
							else
								segment.EndTag = station.ToString();
						}
						previousSegment = segment;
					}
					previous = element;
				}
				// After the last segment, a zero-length closing segment is added at the final end
				// point, provided the last segment is longer than the tolerance. Its type follows
				// the last segment's type.
				if (previous != null && previousSegment != null && previousSegment.SegmentLength > options.Tolerance)
				{
					// endPoint holds the end point of the last element that had one; without one,
					// the point stays Unset.
					Point3d lastPoint = Point3d.Unset;
					if (endPoint != null)
						lastPoint = endPoint.ToPoint3d();
					ZenviNia.Ifc.IfcCartesianPoint point = new ZenviNia.Ifc.IfcCartesianPoint(database, lastPoint.X + offset.X, lastPoint.Y + offset.Y);
					ZenviNia.Ifc.IfcAlignmentHorizontalSegment finalSegment = null;
					// A line keeps its direction, so the closing segment reuses the last line's
					// start direction.
					if (previousSegment.PredefinedType == ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum.LINE)
						finalSegment = new ZenviNia.Ifc.IfcAlignmentHorizontalSegment(point, previousSegment.StartDirection, 0, 0, 0, ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum.LINE);
					else if (previousSegment.PredefinedType == ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC)
					{
						// For an arc, the closing segment keeps the same radius at both ends. The
						// direction comes from the element's Offset, scaled and normalized. When
						// that is NaN, it comes from the tangent at the arc's end, measured from
						// the X axis. Only HorizontalSegment elements get a closing arc.
						double radius = previousSegment.StartRadiusOfCurvature;
						HorizontalSegment horizontalSegment = previous as HorizontalSegment;
						double direction = double.NaN;
						if (horizontalSegment != null)
						{
							if (!double.IsNaN(horizontalSegment.Offset))
								direction = NormalizeAngle(horizontalSegment.Offset * tolerances.AngleScale);
							if (double.IsNaN(direction))
							{
								Plane plane = previousSegment.PlaneAtLength(previousSegment.SegmentLength, database.Tolerance);
								direction = ZenviNia.Geometry.BasicOpenNurbs.calcAngleBetweenXYVectors(Vector3d.XAxis, plane.XAxis) * tolerances.AngleScale;
							}
							if (!double.IsNaN(direction))
								finalSegment = new ZenviNia.Ifc.IfcAlignmentHorizontalSegment(point, direction, radius, radius, 0, ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC);
						}
					}
					else if (previousSegment.PredefinedType == ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum.CLOTHOID)
					{
						// The closing segment uses the spiral's end radius. An end radius within
						// tolerance of zero, for example a spiral ending on a straight, gives a
						// LINE; any other gives a CIRCULARARC.
						double radius = previousSegment.EndRadiusOfCurvature;
						ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum type = Math.Abs(radius) > options.Tolerance ? ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum.CIRCULARARC : ZenviNia.Ifc.IfcAlignmentHorizontalSegmentTypeEnum.LINE;
						AlignmentSpiral spiral = previous as AlignmentSpiral;
						if (spiral != null)
						{
							double direction = double.NaN;
							if (!double.IsNaN(spiral.Offset))
								direction = NormalizeAngle(spiral.Offset * tolerances.AngleScale);
							// A spiral's direction comes only from its Offset. If that is NaN, no
							// closing segment is created.
							if (!double.IsNaN(direction))
								finalSegment = new ZenviNia.Ifc.IfcAlignmentHorizontalSegment(point, direction, radius, radius, 0, type);
						}
					}
					// The closing segment is tagged with the final station at both ends. It reuses
					// the current segmentIndex for its id, because the counter is not incremented
					// afterward.
					if (finalSegment != null)
					{
						finalSegment.StartTag = station.ToString();
						finalSegment.EndTag = station.ToString();
						ZenviNia.Ifc.IfcAlignmentSegment finalAlignmentSegment = new ZenviNia.Ifc.IfcAlignmentSegment(alignmentHorizontal, finalSegment);
						finalAlignmentSegment.GlobalId = ZenviNia.Ifc.ParserIfc.HashGlobalID(Name + StringTable.DecodeString(20851) + segmentIndex.ToString());
					}
				}
				// The horizontal curve is computed once and shared by every vertical layout and by
				// the referent placements below.
				horizontalCurve = alignmentHorizontal.ComputeHorizontalGeometry(alignment);
				// Vertical alignments from all profiles are flattened. Exactly one is built
				// directly on the alignment. Any other count gives each vertical its own nested
				// child alignment, and gradientCurves ends up holding the last child's curves, or
				// null when there are none.
				List<VerticalAlignment> verticals = VerticalLayouts.SelectMany(x => x.VerticalAlignments).ToList();
				if (verticals.Count == 1)
				{
					VerticalAlignment vertical = verticals[0];
					if (string.IsNullOrEmpty(alignment.Name))
						alignment.Name = vertical.Description;
					gradientCurves = BuildVerticalAlignment(alignment, vertical, horizontalCurve, offset, options.Tolerance);
					// Cant data, when present, is attached with the gradient curves of the layout
					// just built.
					if (Exporter != null)
						Exporter.AddToAlignment(alignment, StartStation, gradientCurves);
				}
				else
				{
					foreach (VerticalAlignment vertical in verticals)
					{
						ZenviNia.Ifc.IfcAlignment childAlignment = new ZenviNia.Ifc.IfcAlignment(alignment) { Name = vertical.Description };
						gradientCurves = BuildVerticalAlignment(childAlignment, vertical, horizontalCurve, offset, options.Tolerance);
						if (Exporter != null)
							Exporter.AddToAlignment(childAlignment, StartStation, gradientCurves);
					}
				}
			}
			// The alignment-level id is set only for a named alignment whose hashed id is not
			// already in the database. Otherwise the alignment keeps the id it already has.
			if (!string.IsNullOrEmpty(alignment.Name))
			{
				string globalId = ZenviNia.Ifc.ParserIfc.HashGlobalID(Name + StringTable.DecodeString(21141));
				if (database[globalId] == null)
					alignment.GlobalId = globalId;
			}
			List<ZenviNia.Ifc.IfcReferent> referents = new List<ZenviNia.Ifc.IfcReferent>();
			// A start station within tolerance of zero gets no referent. A non-zero one gets a
			// station referent at distance 0 along the horizontal curve.
			if (Math.Abs(StartStation) > options.Tolerance)
			{
				ZenviNia.Ifc.IfcReferent referent = new ZenviNia.Ifc.IfcReferent(database);
				referent.PredefinedType = ZenviNia.Ifc.IfcReferentTypeEnum.STATION;
				new ZenviNia.Ifc.IfcRelPositions(alignment, new ZenviNia.Ifc.IfcProduct[] { referent });
				ZenviNia.Ifc.Pset_Stationing stationing = new ZenviNia.Ifc.Pset_Stationing(referent);
				stationing.Station = StartStation;
				ZenviNia.Ifc.IfcAxis2PlacementLinear placement = new ZenviNia.Ifc.IfcAxis2PlacementLinear(new ZenviNia.Ifc.IfcPointByDistanceExpression(0, horizontalCurve));
				referent.ObjectPlacement = new ZenviNia.Ifc.IfcLinearPlacement(alignment.ObjectPlacement, placement);
				referents.Add(referent);
			}
			foreach (Station stationEquation in Stations)
			{
				ZenviNia.Ifc.IfcReferent referent = new ZenviNia.Ifc.IfcReferent(database);
				referent.PredefinedType = ZenviNia.Ifc.IfcReferentTypeEnum.STATION;
				new ZenviNia.Ifc.IfcRelPositions(alignment, new ZenviNia.Ifc.IfcProduct[] { referent });
				ZenviNia.Ifc.Pset_Stationing stationing = new ZenviNia.Ifc.Pset_Stationing(referent);
				// IncomingStation comes from Elevation when it is set, otherwise from Length. The
				// referent is placed at Length minus StartStation along the curve; for example,
				// Length 1250 with StartStation 1000 places it 250 along.
				stationing.Station = stationEquation.Start;
				if (!double.IsNaN(stationEquation.Elevation))
					stationing.IncomingStation = stationEquation.Elevation;
				else
					stationing.IncomingStation = stationEquation.Length;
				ZenviNia.Ifc.IfcAxis2PlacementLinear placement = new ZenviNia.Ifc.IfcAxis2PlacementLinear(new ZenviNia.Ifc.IfcPointByDistanceExpression(stationEquation.Length - StartStation, horizontalCurve));
				referent.ObjectPlacement = new ZenviNia.Ifc.IfcLinearPlacement(alignment.ObjectPlacement, placement);
				referents.Add(referent);
			}
			// All referents are nested under the alignment in one relationship, in creation order.
			if (referents.Count > 0)
				new ZenviNia.Ifc.IfcRelNests(alignment, referents);
			// Code and Label become identifier properties. The property set is created only when
			// at least one of them is non-empty.
			List<ZenviNia.Ifc.IfcPropertySingleValue> properties = new List<ZenviNia.Ifc.IfcPropertySingleValue>();
			if (!string.IsNullOrEmpty(this.Code))
				properties.Add(new ZenviNia.Ifc.IfcPropertySingleValue(database, StringTable.DecodeString(21048), new ZenviNia.Ifc.IfcIdentifier(Code)));
			if (!string.IsNullOrEmpty(this.Label))
				properties.Add(new ZenviNia.Ifc.IfcPropertySingleValue(database, StringTable.DecodeString(21006), new ZenviNia.Ifc.IfcIdentifier(Label)));
			if (properties.Count > 0)
				new ZenviNia.Ifc.IfcPropertySet(alignment, StringTable.DecodeString(21010), properties);
		}
		if (alignment == null)
			return null;
		// The cross-section surface needs exactly one profile, cross profiles, exactly one
		// gradient curve and a container.
		if (VerticalLayouts.Count == 1 && CrossProfiles != null && gradientCurves != null && gradientCurves.Count == 1 && container != null)
		{
			ZenviNia.Ifc.IfcGradientCurve gradientCurve = gradientCurves[0];
			List<ZenviNia.Ifc.IfcPointByDistanceExpression> positions = new List<ZenviNia.Ifc.IfcPointByDistanceExpression>();
			List<ZenviNia.Ifc.IfcProfileDef> profiles = new List<ZenviNia.Ifc.IfcProfileDef>();
			foreach (ProfileAlignment profileAlignment in CrossProfiles.ProfileAlignments)
			{
				// Only the first segment of each profile alignment is used. Entries without
				// segments are skipped, which keeps positions and profiles paired index by index.
				if (profileAlignment.ProfileSegments.Count != 0)
				{
					ProfileSegment profileSegment = profileAlignment.ProfileSegments[0];
					ZenviNia.Ifc.IfcOpenCrossProfileDef crossProfile = null;
					ZenviNia.Ifc.IfcPointByDistanceExpression position = null;
					profileSegment.BuildCrossProfile(gradientCurve, profileAlignment.Length, options, cache, out crossProfile, out position);
					profiles.Add(crossProfile);
					positions.Add(position);
				}
			}
			if (profiles.Count > 0)
			{
				ZenviNia.Ifc.IfcSectionedSurface surface = null;
				// Before RC4 the sections are positioned by distance expressions. From RC4 each
				// position is wrapped in a linear placement whose axis is Z.
				if (database.Release < ZenviNia.Ifc.ReleaseVersion.IFC4X3_RC4)
					surface = new ZenviNia.Ifc.IfcSectionedSurface(gradientCurve, positions, profiles, true);
				else
					surface = new ZenviNia.Ifc.IfcSectionedSurface(gradientCurve, positions.Select(x => new ZenviNia.Ifc.IfcAxis2PlacementLinear(x) { Axis = database.Factory.ZAxis }), profiles, true);
				ZenviNia.Ifc.IfcProductDefinitionShape shape = new ZenviNia.Ifc.IfcProductDefinitionShape(new ZenviNia.Ifc.IfcShapeRepresentation(surface));
				// The swept surface becomes a geographic element in the container, sharing the
				// alignment's placement.
				new ZenviNia.Ifc.IfcGeographicElement(container, alignment.ObjectPlacement, shape);
			}
		}
		return alignment;
	}
    /// <summary>
    /// Fills one vertical layout nested in the given alignment and returns the gradient curves
    /// computed against the shared horizontal curve. offset.Z shifts elevations to match the XY
    /// offset. The layout's name and description are set only after the geometry is computed.
    /// </summary>
    private List<ZenviNia.Ifc.IfcGradientCurve> BuildVerticalAlignment(ZenviNia.Ifc.IfcAlignment alignment, VerticalAlignment vertical, ZenviNia.Ifc.IfcCompositeCurve horizontalCurve, Vector3d offset, double tolerance)
    {
      if (string.IsNullOrEmpty(alignment.Name))
        alignment.Name = vertical.Description;
      List<ZenviNia.Ifc.IfcAlignmentVerticalSegment> segments = vertical.CreateVerticalSegments(horizontalCurve, StartStation, offset.Z, tolerance);
      ZenviNia.Ifc.IfcAlignmentVertical alignmentVertical = new ZenviNia.Ifc.IfcAlignmentVertical(alignment);
      foreach (ZenviNia.Ifc.IfcAlignmentVerticalSegment segment in segments)
        new ZenviNia.Ifc.IfcAlignmentSegment(alignmentVertical, segment);
      List<ZenviNia.Ifc.IfcGradientCurve> gradientCurves = alignmentVertical.ComputeVerticalGeometry(alignment, horizontalCurve);
      alignmentVertical.Name = vertical.Description;
      alignmentVertical.Description = vertical.Name;
      return gradientCurves;
    }

    #endregion Methods

    #region Fields

    /// <summary>
    /// Filled by Parse. HorizontalAlignment, CrossProfiles and Exporter stay null when their
    /// elements are absent.
    /// </summary>
    internal Alignment2 HorizontalAlignment;
    internal AlignmentProfile CrossProfiles;
    internal List<Station> GenericItems = new List<Station>();
    internal List<Profile> VerticalLayouts = new List<Profile>();
    internal List<Station> Stations = new List<Station>();
    internal CantProfile Exporter;

    /// <summary>
    /// A static value, initialized once per type and shared by every instance through Prefix.
    /// </summary>
    internal static string DefaultElementName = StringTable.DecodeString(18117);

    #endregion Fields
  }
