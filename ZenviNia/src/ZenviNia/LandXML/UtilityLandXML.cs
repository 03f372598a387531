/*
 * Converts a LandXML file into an IFC project. ConvertLandXML checks FileValidator, then loads the
 * XML into a LandXmlDocument whose constructor sorts top-level elements into alignments, projects,
 * point collections, pipe networks, site collections, units, metadata and a link. CreateProject
 * builds the database, project, units and site; ApplyCoordinateSystem calls BuildProducts, which
 * turns alignments, sites and pipe networks into IFC products shifted by a translation, and then
 * attaches a projected CRS from the metadata. The project's GlobalId is hashed from its name in
 * CreateProject and then replaced by a hash of the file path in ConvertLandXML.
 */
using ZenviNia.Ifc;
using Rhino;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ZenviNia.LandXML;

using Rhino.Geometry;

using System.Threading;

namespace ZenviNia.LandXML
{
    public class UtilityLandXML
    {
        /// <summary>Parses LandXML file from filePath and returns IfcProject resulting from conversion</summary>
        public static IfcProject ConvertLandXML(string filePath, ConfigLandXMLToIfc config)
        {
            string msg = "";
            // A result other than VALID stops the conversion with the validator's message.
            if (FileValidator.Validator.Validate(ref msg) != FileValidator.VALIDATE.VALID)
                throw new Exception(msg);
            List<string> addendum = new List<string>();
            LandXmlDocument file = LandXmlDocument.LoadFromFile(filePath);
            List<BaseClassIfc> ignoredProductResult2 = new List<BaseClassIfc>();
            // Products added to this list are not used further here; only the project is returned.
            IfcProject project = file.CreateProject(config, ref addendum, ignoredProductResult2);
            project.GlobalId = ParserIfc.HashGlobalID(filePath); //must use file path as can have multiple files with same project name
            return project;
        }
    }
}

internal class LandXmlDocument : LandXmlBase
{
    internal UnitSettings units = null;
    internal Metadata coordinateSystem = null;
    internal Link projectInfo = null;

    internal string FilePath = "";
    internal string DocumentTitle = "";
    internal string DocumentNotes = "";

    private List<ProjectInfo> projects = new List<ProjectInfo>();
    private List<PointCollection> pointCollections = new List<PointCollection>();
    private List<AlignmentData> alignments = new List<AlignmentData>();
    private List<PipeNetwork> pipeNetworks = new List<PipeNetwork>();
    private List<SiteCollection> siteCollections = new List<SiteCollection>();

    /// <summary>
    /// Dispatches each child of the root on its element name, compared case-insensitively;
    /// alignment and pipe network elements are wrappers whose own children are each parsed, and a
    /// later metadata, link or units element replaces an earlier one.
    /// </summary>
    internal LandXmlDocument(XmlNode node)
    {
        foreach(XmlNode child in node.ChildNodes)
        {
            string nodeName = child.Name;
            if (string.Compare(nodeName, StringTable.DecodeString(22317), true) == 0)
                foreach (XmlNode n in child.ChildNodes)
                    alignments.Add(AlignmentData.Parse(n));
            else if (string.Compare(nodeName, StringTable.DecodeString(18503), true) == 0)
                projects.Add(ProjectInfo.Parse(child));
            else if (string.Compare(nodeName, PointCollection.ElementNameString, true) == 0)
                pointCollections.Add(PointCollection.Parse(child));
            else if (string.Compare(nodeName, Metadata.ElementNameString, true) == 0)
                coordinateSystem = Metadata.Parse(child);
            else if (string.Compare(nodeName, StringTable.DecodeString(18515), true) == 0)
                foreach (XmlNode n in child.ChildNodes)
                    pipeNetworks.Add(PipeNetwork.Parse(n));
            else if (string.Compare(nodeName, StringTable.DecodeString(18524), true) == 0)
                projectInfo = Link.Parse(child);
            else if (string.Compare(nodeName, SiteCollection.SiteCollectionTag, true) == 0)
                siteCollections.Add(SiteCollection.Parse(child));
            else if (string.Compare(nodeName, UnitSettings.UnitsElementTag, true) == 0)
                units = UnitSettings.Parse(child);
        }
    }
    internal static LandXmlDocument OpenFromDialog()
    {
        OpenFileDialog dialog = new OpenFileDialog();
        dialog.Filter = "LandXML Files (*.xml)|*.xml|All Files (*.*)|*.*";
        if (!dialog.ShowOpenDialog())
            return null;
        if (string.IsNullOrEmpty(dialog.FileName))
            return null;
        return LoadFromFile(dialog.FileName);
    }
    internal static LandXmlDocument LoadFromFile(string filePath)
    {
        if (string.IsNullOrEmpty(filePath))
            return null;
        XmlDocument doc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the file are not fetched.
        doc.XmlResolver = null;
        var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // Loading and constructing run under en-us culture, so any culture-sensitive parsing done
        // while building the document uses en-us rules; the caller's culture is restored
        // afterwards.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-us");
        doc.Load(filePath);
        LandXmlDocument file = new LandXmlDocument(doc.DocumentElement);
        file.FilePath = filePath;
        System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
        return file;
    }
    /// <summary>
    /// Falls back to metres when the file has no units element.
    /// </summary>
    internal IfcUnitAssignment.Length GetLengthUnit()
    {
        if (units != null)
            return units.GetLengthUnit();
        return IfcUnitAssignment.Length.Metre;
    }
    /// <summary>Convert file to IFC and returns primary record created i.e. IfcProject</summary>
    internal IfcProject CreateProject(ConfigLandXMLToIfc config, ref List<string> result, List<BaseClassIfc> ignoredProductResult)
    {
        DatabaseIfc db = new DatabaseIfc(config.Release);
        FactoryIfc.GenerateOptions baseOptions = db.Factory.Options;
        baseOptions.GenerateOwnerHistory = false;
        IfcUnitAssignment ua = null;
        if (units != null)
            ua = units.GetUnitAssignment(db);
        string name = "LandXML-ILC-Model";
        if (!string.IsNullOrEmpty(FilePath))
            name = System.IO.Path.GetFileNameWithoutExtension(FilePath);
        IfcProject project = new IfcProject(db, name);
        // A link element overrides the file-derived name with its Source, and its Target becomes
        // the description.
        if(projectInfo != null)
        {
            project.Name = projectInfo.Source;
            project.Description = projectInfo.Target;
        }
        // Hashing the name gives the same GlobalId on each run for the same name; the site and
        // building ids are derived from it as well.
        project.GlobalId = ParserIfc.HashGlobalID(project.Name);
        project.UnitsInContext = ua == null ? new IfcUnitAssignment(db, IfcUnitAssignment.Length.Metre) : ua;
        db.Tolerance = 1e-5;
        // The site is placed at the configured base point, while BuildProducts shifts geometry by
        // the opposite offset.
        IfcLocalPlacement placement = new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(db, config.BasePoint)));
        IfcSite site = new IfcSite(project.Name, placement);
        site.GlobalId = ParserIfc.HashGlobalID(project.Name + ".Site_");
        if (config.GenerateFakeBuilding)
        {
            IfcBuilding building = new IfcBuilding(site, "FakeBuilding");
            building.Description = "The automatically generated container for Roads";
            building.GlobalId = ParserIfc.HashGlobalID(project.Name + building.Name);
        }
        project.AddAggregated(site);
        ApplyCoordinateSystem(project, site, config, ignoredProductResult, ref result);
        return project;
    }
    internal void ApplyCoordinateSystem(IfcProject project, IfcSpatialStructureElement parent, ConfigLandXMLToIfc config, List<BaseClassIfc> ignoredProductResult, ref List<string> result)
    {
        DatabaseIfc db = project.Database;
        // Products are built before any CRS is attached here, so BuildProducts cannot see the
        // operation this method adds.
        List<string> msg = BuildProducts(project, parent, config, ignoredProductResult);
        if (coordinateSystem != null)
        {
            IfcGeometricRepresentationContext mc = db.Factory.GeometricRepresentationContext(IfcGeometricRepresentationContext.GeometricContextIdentifier.Model);
            // An existing coordinate operation is kept; a new one is added only when the metadata
            // has a non-empty description, which becomes the EPSG code with zero offsets, e.g.
            // "27700" gives "EPSG:27700".
            if(mc.HasCoordinateOperation == null)
            {
                string Name = coordinateSystem.Description;
                if(!string.IsNullOrEmpty(Name))
                {
                    IfcProjectedCRS crs = new IfcProjectedCRS(db, "EPSG:" + Name);
                    new IfcRigidOperation(mc, crs, new IfcLengthMeasure(0), new IfcLengthMeasure(0), 0);
                }

            }
        }
    }
    /// <summary>Generate products in the database and returns messages relating to their generation</summary>
    internal List<string> BuildProducts(IfcProject project, IfcSpatialStructureElement parent, ConfigLandXMLToIfc config, List<BaseClassIfc> ignoredProductResult)
    {
        ZenviNia.ggBasic.printMessage("Unfortunately, beta software, so conversion is incomplete, also throw away result from IfcParser");
        DatabaseIfc db = project.Database;
        List<string> result = new List<string>();
        ConversionTolerances settings = new ConversionTolerances();
        // Converts metres to model units: with a ScaleSI of 0.001 the default 0.0005 m becomes
        // 0.5.
        settings.DeviationTolerance = config.DeviationToleranceInMetres / db.ScaleSI;
        settings.ForceCubicTransitions = config.ForceCubicHorizontalTransitions;
        IfcRepresentationItem.GeometryGenerateOptions options = new IfcRepresentationItem.GeometryGenerateOptions(db) { DeviationTolerance = settings.DeviationTolerance };
        IfcProduct.GeometryCache cache = new IfcProduct.GeometryCache();
        // The default offset moves the base point to the origin, e.g. a base of (1000, 2000, 5)
        // gives (-1000, -2000, -5).
        Vector3d translation = new Vector3d(-config.BasePoint.X, -config.BasePoint.Y, -config.BasePoint.Z);
        // Only the first geometric context is checked; a rigid operation with length-measure
        // coordinates, or a map conversion, replaces the base-point offset with its own negated
        // eastings, northings and height.
        if(project.RepresentationContexts != null)
        {
           IfcGeometricRepresentationContext gc =  project.RepresentationContexts.OfType<IfcGeometricRepresentationContext>().FirstOrDefault();
            if(gc != null && gc.HasCoordinateOperation != null)
            {
                if(gc.HasCoordinateOperation is IfcRigidOperation rigid)
                {
                    if (rigid.FirstCoordinate is IfcLengthMeasure firstMeasure && rigid.SecondCoordinate is IfcLengthMeasure secondMeasure)
                        translation = new Vector3d(-firstMeasure.Measure, -secondMeasure.Measure, -rigid.Height);
                }
                else if(gc.HasCoordinateOperation is IfcMapConversion map)
                    translation = new Vector3d(-map.Eastings, -map.Northings, -map.OrthogonalHeight);
            }
        }
        // With no active Rhino document, the default angle tolerance from ConversionTolerances
        // stays.
        RhinoDoc doc = RhinoDoc.ActiveDoc;
        if(doc != null)
            settings.AngleToleranceRadians = doc.ModelAngleToleranceRadians;
        // One resolver is shared by all sites, so their classification references land in the same
        // two classifications.
        ClassificationResolver build = new ClassificationResolver(project);
        // Ratio of the file's angle unit factor to the database's angle scale; 1 when the file has
        // no units.
        settings.AngleScale = (units == null) ? 1 : units.GetAngleFactor() / db.ScaleAngle();
        // A single dictionary is shared across all pipe networks.
        Dictionary<string, IfcMaterial> mats = new Dictionary<string, IfcMaterial>();
        foreach (AlignmentData al in alignments)
        {
            // Alignment messages accumulate in result, the list this method returns; null
            // alignments are not recorded.
            IfcAlignment ifcAl = al.BuildAlignment(project, parent, translation, settings, options, cache, ref result);
            if (ifcAl != null)
                ignoredProductResult.Add(ifcAl);
        }
        // Sites are processed when there is a parent and at least one site collection, or whenever
        // pipe networks exist, in which case sites are processed too even with a null parent.
        if ((parent != null && siteCollections.Count > 0) || pipeNetworks.Count > 0)
        {
            foreach (SiteElement site in siteCollections.SelectMany(x => x.Sites))
            {
                IfcProduct product = site.CreateProduct(parent, translation, build);
                if (product != null)
                    ignoredProductResult.Add(product);
            }
            foreach (PipeNetwork network in pipeNetworks)
                network.ToIfcSystem(parent, translation, mats, ignoredProductResult);
        }
        return result;
    }
}
