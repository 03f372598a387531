/*
 * Converts parsed LandXML pipe networks and pipe runs into IFC. A PipeNetwork is filled by Parse,
 * and then ToIfcSystem builds one distribution system: structures become extruded chambers, pipes
 * that join two named structures become pipe segments of cached types, and segment ports are
 * linked either to a chamber or, through an octree, to ports at the same point.
 * PipeRunCollection.Parse creates its runs in document order and parses them in parallel. Each run
 * yields a Rhino polyline or an IFC curve, chosen by the database release.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZenviNia.LandXML;
using Rhino.Geometry;
using System.Xml.Schema;
using System.Linq;
using System.Reflection.Emit;
using System.Drawing;
using ZenviNia.Ifc;
using System.Threading.Tasks;
using ZenviNia.Geometry;

class PipeNetwork : LandXmlBase
{
    internal static string DefaultElementName = "PipeNetwork";
    public override string Prefix { get { return DefaultElementName; } }
    string mName = "", mDesc = "";
    internal string Name { get => mName; set => mName = value; }
    internal string Description { get => mDesc; set => mDesc = value; }
    internal pipeNetworkType PipeNetworkKind = pipeNetworkType.other;
    internal List<ProfileElement> Pipes = new List<ProfileElement>();
    internal List<ShapeDefinition> Structures = new List<ShapeDefinition>();
    internal PipeNetwork() { }
    /// <summary>
    /// Child elements named Pipes and Structs (any case) have each of their children parsed, and
    /// other children are ignored. Enum.TryParse is case-sensitive here, and on failure it writes
    /// the enum's zero value into PipeNetworkKind, replacing the initial other.
    /// </summary>
    internal static PipeNetwork Parse(XmlNode n)
    {
        PipeNetwork res = new PipeNetwork();
        foreach (XmlNode nc in n.ChildNodes)
        {
            if (string.Compare(nc.Name, "Pipes", true) == 0)
            {
                foreach (XmlNode nH in nc.ChildNodes)
                {
                    res.Pipes.Add(ProfileElement.Parse(nH));
                }
            }
            if (string.Compare(nc.Name, "Structs", true) != 0)
                continue;
            foreach (XmlNode nH in nc.ChildNodes)
            {
                res.Structures.Add(ShapeDefinition.Parse(nH));
            }
        }
        XmlAttribute part = n.Attributes["name"];
        if (part != null)
            res.Name = part.Value;
        part = n.Attributes["desc"];
        if (part != null)
            res.Description = part.Value;
        part = n.Attributes["pipeNetworkType"];
        if (part != null)
            Enum.TryParse<pipeNetworkType>(part.Value, out res.PipeNetworkKind);
        return res;
    }

    /// <summary>
    /// materials is shared with the caller: materials are reused by name, and any new ones are
    /// added to it. Every chamber and pipe segment created is appended to entities. Structures are
    /// handled first because pipes look up both structure definitions and chambers by name.
    /// </summary>
    internal IfcSystem ToIfcSystem(IfcSpatialStructureElement building, Vector3d off, Dictionary<string, IfcMaterial> materials,
        List<BaseClassIfc> entities)
    {
        DatabaseIfc db = building.Database;
        double tol = db.Tolerance;
        IfcDistributionSystemEnum distributionSystem = IfcDistributionSystemEnum.NOTDEFINED;
        // Network kinds other than storm, sanitary and water map to NOTDEFINED.
        if (PipeNetworkKind == pipeNetworkType.storm)
            distributionSystem = IfcDistributionSystemEnum.STORMWATER;
        else if (PipeNetworkKind == pipeNetworkType.sanitary)
            distributionSystem = IfcDistributionSystemEnum.SEWAGE;
        else if (PipeNetworkKind == pipeNetworkType.water)
            distributionSystem = IfcDistributionSystemEnum.WATERSUPPLY;
        IfcDistributionSystem system = new IfcDistributionSystem(building, Name, distributionSystem);

        Dictionary<string, ShapeDefinition> structures = new Dictionary<string, ShapeDefinition>();
        Dictionary<string, IfcDistributionChamberElement> chambers = new Dictionary<string, IfcDistributionChamberElement>();
        foreach (ShapeDefinition s in Structures)
        {
            // Every structure is indexed by name even when it gets no profile, so pipes can still
            // end at it; a later structure with the same name replaces an earlier one.
            structures[s.Name] = s;
            IfcProfileDef profile = null;
            if (s.boundary != null)
            {
                // A positive Extent gives a hollow rectangle, and zero or negative gives a solid
                // one. The circle branch takes Offset as the diameter, so Offset 1.2 gives radius
                // 0.6, and a positive Magnitude makes the circle hollow.
                if(s.boundary.Extent > 0)
                    profile = new IfcRectangleHollowProfileDef(db, "", s.boundary.End, s.boundary.Start, s.boundary.Extent);
                else
                    profile = new IfcRectangleProfileDef(db, "", s.boundary.End, s.boundary.Start);
            }
            else if (s.dimension != null)
            {
                if (s.dimension.Magnitude > 0)
                    profile = new IfcCircleHollowProfileDef(db, "", s.dimension.Offset / 2, s.dimension.Magnitude);
                else
                    profile = new IfcCircleProfileDef(db, "", s.dimension.Offset / 2);
            }
            if (profile != null)
            {
                // The chamber sits at the structure's plan position plus off, with its placement
                // at Height + off.Z, and is extruded by Width - Height. Example: Height 98.5 and
                // Width 101 give an extrusion of 2.5 from 98.5 + off.Z.
                IfcLocalPlacement localPlacement = new IfcLocalPlacement(building.ObjectPlacement,
                    new IfcAxis2Placement3D(new IfcCartesianPoint(db, s.Info.ToPoint3d().X + off.X, s.Info.ToPoint3d().Y + off.Y, s.Height + off.Z)));
                IfcProductDefinitionShape pds = IfcProductDefinitionShape.FromSolid(new IfcExtrudedAreaSolid(profile, s.Width - s.Height), new List<int>());
                IfcDistributionChamberElement ifcChamber = new IfcDistributionChamberElement(building, localPlacement, pds, system)
                {
                    Name = s.Name,
                    Description = s.Label
                };
                chambers[s.Name] = ifcChamber;
                entities.Add(ifcChamber);
                foreach (PropertySetNode gps in s.openings)
                {
                    IfcPropertySet ps = gps.ToIfcPropertySet(db);
                    if (ps != null)
                        ps.RelateObjectDefinition(ifcChamber);
                }
            }
        }

        Dictionary<string, IfcPipeSegmentType> mapTypes = new Dictionary<string, IfcPipeSegmentType>();
        Dictionary<int, IfcDistributionPort> mapPorts = new Dictionary<int, IfcDistributionPort>();
        NodeOctree octree = new NodeOctree(db.Tolerance);
        foreach (ProfileElement p in Pipes)
        {
            ShapeDefinition s0 = null, s1 = null;
            // A pipe is exported only when both Code and Label name known structures. Code gives
            // the start structure and Label gives the end.
            if (structures.TryGetValue(p.Code, out s0) && structures.TryGetValue(p.Label, out s1))
            {
                IfcPipeSegmentType pipeType = null;

                Vector3d adjust = Vector3d.Zero;
                if (p.Geometry is Tangent circ)
                {
                    string material = circ.Description;
                    // Types are cached by typeName, so pipes with the same dimensions and material
                    // share one IfcPipeSegmentType. Example: Start 0.6, Finish 0.05 and material
                    // Concrete give CircularPipeSegment/0.6x0.05/Concrete, with a profile of
                    // radius 0.3 and Finish as its second value.
                    string profileName = "CircularPipeSegment" + "/" + circ.Start + "x" + circ.Finish;
                    string typeName = profileName;
                    if (!string.IsNullOrEmpty(material))
                        typeName += "/" + material;
                    if (!mapTypes.TryGetValue(typeName, out pipeType))
                    {
                        mapTypes[typeName] = pipeType = new IfcPipeSegmentType(db, typeName, IfcPipeSegmentTypeEnum.NOTDEFINED);
                        IfcMaterial ifcMat = null;
                        if (!string.IsNullOrEmpty(material) && !materials.TryGetValue(material, out ifcMat))
                        {
                            materials[material] = ifcMat = new IfcMaterial(db, material);
                        }
                        pipeType.AddMaterial(new IfcMaterialProfileSet(typeName, new IfcMaterialProfile(typeName, ifcMat,
                                new IfcCircleHollowProfileDef(db, profileName, circ.Start / 2, circ.Finish))));
                    }
                    // Raises the pipe line by Start / 2 - Finish; for 0.6 and 0.05 that is 0.25
                    // above the end points.
                    adjust = new Vector3d(0, 0, circ.Start / 2 - circ.Finish);
                }
                else if (p.Geometry is Arc2 elli)
                {
                    string material = elli.Description;
                    string profileName = "EllipticalPipeSegment/" + elli.Start + "x" + elli.Length + "x"
                        + elli.Radius + (double.IsNaN(elli.Offset) ? "" : "x" + elli.Offset);
                    string typeName = profileName;
                    if (!string.IsNullOrEmpty(material))
                        typeName += "/" + material;
                    if (!mapTypes.TryGetValue(typeName, out pipeType))
                    {
                        mapTypes[typeName] = pipeType = new IfcPipeSegmentType(db, typeName, IfcPipeSegmentTypeEnum.NOTDEFINED);
                        IfcMaterial ifcMat = null;
                        if (!string.IsNullOrEmpty(material) && !materials.TryGetValue(material, out ifcMat))
                        {
                            materials[material] = ifcMat = new IfcMaterial(db, material);
                        }
                        // The open profile runs from (-Length/2, Start) down to the axis and back
                        // up to (Length/2, Start). It has a single bottom point when Radius is
                        // below tolerance and a flat bottom from -Radius to Radius otherwise.
                        // Elliptical pipes get no vertical shift.
                        List<Tuple<double, double>> points = new List<Tuple<double, double>>();
                        points.Add(new Tuple<double, double> (-elli.Length / 2, elli.Start));
                        if (elli.Radius < tol)
                            points.Add(new Tuple<double, double>(0, 0));
                        else
                        {
                            points.Add(new Tuple<double, double>(-elli.Radius, 0));
                            points.Add(new Tuple<double, double>(elli.Radius, 0));
                        }
                        points.Add(new Tuple<double,double> (elli.Length / 2, elli.Start));
                        IfcPolyline pline = new IfcPolyline(db, points);
                        IfcArbitraryOpenProfileDef arb = new IfcArbitraryOpenProfileDef(profileName, pline);
                        pipeType.AddMaterial(new IfcMaterialProfileSet(typeName, new IfcMaterialProfile(typeName, ifcMat, arb)));
                    }
                }
                // Z defaults to off.Z and is overwritten by a matching invert entry. The invert
                // Size plus off.Z replaces Z, matching the chamber placement.
                Point3d start = new Point3d(s0.Info.ToPoint3d().X + off.X, s0.Info.ToPoint3d().Y + off.Y, off.Z);
                Point3d end = new Point3d(s1.Info.ToPoint3d().X + off.X, s1.Info.ToPoint3d().Y + off.Y, off.Z);
                ProfileEntry invStart = null;
                // Only the first entry whose Kind matches the pipe name (any case) sets the start
                // height, and invStart keeps that entry for the flow direction check below.
                foreach (ProfileEntry sInv in s0.Entries)
                {
                    if (string.Compare(sInv.Kind, p.Name, true) == 0)
                    {
                        start.Z = sInv.Size + off.Z;
                        invStart = sInv;
                        break;
                    }
                }
                foreach (ProfileEntry sInv in s1.Entries)
                {
                    if (string.Compare(sInv.Kind, p.Name, true) == 0)
                    {
                        end.Z = sInv.Size + off.Z;
                        break;
                    }
                }
                // Geometry of any other kind leaves pipeType null, so that pipe gets no segment.
                if (pipeType != null)
                {
                    IfcPipeSegment segment = new IfcPipeSegment(building, pipeType, system, new Line(start + adjust, end + adjust),
                        IfcCardinalPointReference.DEFAULT, new List<int>())
                    {
                        Name = p.Name,
                        Description = p.Note
                    };
                    entities.Add(segment);
                    IfcDistributionPort port = null;
                    // The sink port is tied to the start point. If a free port was already
                    // registered at that point, the two are connected; otherwise the port is
                    // attached to the start chamber, or registered in the octree for later pipes.
                    // Ports attached to a chamber are never registered, so each pipe at a chamber
                    // connects to the chamber and not to the other pipes.
                    TreeNode<int, PointLocation> or = octree.Find(start);
                    if (or != null)
                        port = mapPorts[or.Index];
                    // A marked start entry swaps the flow directions of both ports.
                    if (invStart != null && invStart.IsMarked)
                    {
                        segment.mSourcePort.FlowDirection = IfcFlowDirectionEnum.SINK;
                        segment.mSinkPort.FlowDirection = IfcFlowDirectionEnum.SOURCE;
                    }
                    IfcDistributionPort portSink = segment.mSinkPort;
                    // mapPorts is keyed by StepId, the same index stored in the octree, so a later
                    // octree hit resolves back to this port.
                    mapPorts[portSink.StepId] = portSink;
                    if (port != null)
                        new IfcRelConnectsPorts(portSink, port);
                    else
                    {
                        IfcDistributionChamberElement chamber = null;
                        if (chambers.TryGetValue(s0.Name, out chamber))
                            new IfcDistributionPort(chamber, portSink, new List<int>());
                        else
                            octree.Add(portSink.StepId, start);
                    }
                    port = null;
                    // Repeats the start-point steps at the end point, using the source port and
                    // the end structure's chamber.
                    or = octree.Find(end);
                    if (or != null)
                        port = mapPorts[or.Index];
                    IfcDistributionPort portSource = segment.mSourcePort;
                    mapPorts[portSource.StepId] = portSource;
                    if (port != null)
                        new IfcRelConnectsPorts(portSource, port);
                    else
                    {
                        IfcDistributionChamberElement chamber = null;
                        if (chambers.TryGetValue(s1.Name, out chamber))
                            new IfcDistributionPort(chamber, portSource, new List<int>());
                        else
                            octree.Add(portSource.StepId, end);
                    }
                    foreach (PropertySetNode gps in p.Items)
                    {
                        IfcPropertySet ps = gps.ToIfcPropertySet(db);
                        if (ps != null)
                            ps.RelateObjectDefinition(segment);
                    }
                }
            }
        }
        return system;
    }
}

class PipeRun : LandXmlBase
{
    internal static string DefaultElementName = StringTable.DecodeString(16646);
    public override string Prefix { get { return DefaultElementName; } }
    string mRunName, mRunCode;
    internal string RunName { get => mRunName; set => mRunName = value; }
    internal string RunCode { get => mRunCode; set => mRunCode = value; }
    internal PointPolyline LinearGeometry;
    internal PolylineData CurveGeometry;
    internal List<PropertySetNode> PropertySets = new List<PropertySetNode>();
    internal PipeRun() { }
    /// <summary>
    /// Each child is compared with the decoded tag names in any case. A matching geometry child
    /// replaces any earlier geometry of that kind, and each property-set child is appended.
    /// </summary>
    internal void Parse(XmlNode n)
    {
        for (int i = 0; i < n.ChildNodes.Count; i++)
        {
            XmlNode nc = n.ChildNodes[i];
            if (string.Compare(nc.Name, StringTable.DecodeString(17937), true) == 0)
                LinearGeometry = PointPolyline.Parse(nc);
            if (string.Compare(nc.Name, StringTable.DecodeString(18036), true) == 0)
                CurveGeometry = PolylineData.Parse(nc);
            else if (string.Compare(nc.Name, PropertySetNode.TagText, true) == 0)
                PropertySets.Add(PropertySetNode.Parse(nc));
        }
        XmlAttribute a = n.Attributes[StringTable.DecodeString(16837)];
        if (a != null)
            RunName = a.Value;
        a = n.Attributes[StringTable.DecodeString(16846)];
        if (a != null)
            RunCode = a.Value;
    }
    /// <summary>
    /// Curve geometry takes precedence over linear geometry; the result is null when neither was
    /// parsed.
    /// </summary>
    internal Polyline ToPolyline()
    {
        if (CurveGeometry != null)
            return CurveGeometry.ToPolyline();
        if (LinearGeometry != null)
            return LinearGeometry.ToPolyline();
        return null;
    }
    internal IfcGeometricRepresentationItem ToRepresentationItem(DatabaseIfc db)
    {
        ReleaseVersion release = db.Release;
        // Releases whose numeric value is 3 or less get plain IfcPolyline items, and later ones
        // get indexed poly curves; both paths prefer CurveGeometry.
        if ((int)release <= 3)
        {
            if (CurveGeometry != null)
                return CurveGeometry.ToIfcPolyline(db);
            if (LinearGeometry != null)
                return LinearGeometry.ToIfcPolyline(db);
            return null;
        }
        if (CurveGeometry != null)
            return CurveGeometry.ToIfcIndexedPolyCurve(db);
        if (LinearGeometry != null)
            return LinearGeometry.ToIfcIndexedPolyCurve(db);
        return null;
    }
}

class PipeRunCollection : LandXmlBase
{
    internal static string DefaultElementName = StringTable.DecodeString(17064);
    public override string Prefix { get { return DefaultElementName; } }
    internal List<PipeRun> PipeRuns = new List<PipeRun>();
    internal PipeRunCollection() { }
    /// <summary>
    /// Runs are created and added one by one, so PipeRuns keeps document order, and then each run
    /// parses only its own node in parallel.
    /// </summary>
    internal static PipeRunCollection Parse(XmlNode n, ParallelOptions parallelOptions)
    {
        PipeRunCollection res = new PipeRunCollection();
        res.PipeRuns = new List<PipeRun>(n.ChildNodes.Count);
        List<Tuple<PipeRun, XmlNode>> toParse = new List<Tuple<PipeRun, XmlNode>>();
        foreach (object o in n.ChildNodes)
        {
            XmlNode nc = o as XmlNode;
            // Only element children whose name matches the decoded run tag, in any case, become
            // runs.
            if (nc == null || string.Compare(nc.Name, StringTable.DecodeString(16707), true) != 0)
                continue;
            PipeRun run = new PipeRun();
            res.PipeRuns.Add(run);
            toParse.Add(new Tuple<PipeRun, XmlNode>(run, nc));
        }
        // Any exception from the parallel parse is caught and discarded. Every run already added
        // stays in the list whether or not its parse finished.
        try
        {
            if (toParse.Count > 0)
                Parallel.ForEach(toParse, parallelOptions, x => x.Item1.Parse(x.Item2));
        }
        catch { }
        return res;
    }
    /// <summary>
    /// Runs without geometry give null from ToPolyline and are skipped, so the result can be
    /// shorter than PipeRuns.
    /// </summary>
    internal IEnumerable<Polyline> GetPolylines()
    {
        List<Polyline> result = new List<Polyline>();
        foreach (Polyline pl in PipeRuns.Select(x => x.ToPolyline()))
        {
            if (pl == null)
                continue;
            result.Add(pl);
        }
        return result;
    }
}
