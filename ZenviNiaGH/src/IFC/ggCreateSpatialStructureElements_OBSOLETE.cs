/*
 * Grasshopper components that build IFC spatial elements: one makes a building under a newly
 * created default site and project, and three make a site below a referenced project or site. Each
 * SolveInstance reads inputs by the index they were registered at. It builds the IFC object
 * against a database, copies optional inputs onto it only when data arrived, and hands step ids or
 * the object to setData. It then wraps the result in a goo for the single output. The input
 * indices used in each SolveInstance must match the order in that class's RegisterInputParams,
 * which differs between the three site variants, and any exception becomes an error message with
 * no output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Building component that never attaches to an upstream hierarchy: each solve creates its own
    /// site and project in the belvaFenPriority database and puts the building beneath them.
    /// </summary>
    public class ggCreateIFCBuildingSS_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCBuildingSS_OBSOLETE() : base(ggGH.Prefix + "Building", "Building", "Create IFCBuilding", ggGH.Category, ggGH.IfcSubCategory)
        {
            // Hidden turns off the viewport preview of the component; toolbar visibility is
            // governed separately by Exposure below.
            Hidden = true;
        }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while saved Grasshopper definitions
        /// that already contain it can still load it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "IfcBuilding Name", GH_ParamAccess.item);
            // The GUID input defaults to an empty string, so GetData at index 1 yields "" when
            // nothing is wired, and the later read cannot fail the solve.
            pManager.AddTextParameter("GUID", "GUID", "IfcBuilding GUID", GH_ParamAccess.item, "");
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building", "B", "IfcBuilding", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);

                string pName = null;
                // Name is the only required input; when it has no data the solve ends before
                // anything is added to the database.
                if (!DA.GetData(0, ref pName))
                    return;
                string strGuid = "";
                DA.GetData(1, ref strGuid);
                List<int> ids = new List<int> { };
                // Every solve adds a fresh site named "Default Site" to the shared database
                // instead of reusing one, so repeated solves keep adding sites.
                ZenviNia.Ifc.IfcSite site = new ZenviNia.Ifc.IfcSite(belvaFenPriority.Instance.Database, "Default Site");
                ids.Add(site.StepId);
                // The project is built on top of the new site and takes its length unit from the
                // settings document object obtained through EnsureSettings for this component.
                ZenviNia.Ifc.IfcProject project = new ZenviNia.Ifc.IfcProject(site, "Default IFCProject",
                    ZenviNia.GH.ggGHSettingsDocObject.EnsureSettings(this).vBeforeSettings.myUnitsLength());
                ids.Add(project.StepId);
                // The GUID text is stored in the building's Description, not in its Guid; for
                // example, an input of "abc" yields Description "abc" and leaves Guid as the
                // constructor set it.
                ZenviNia.Ifc.IfcBuilding building = new ZenviNia.Ifc.IfcBuilding(site, pName) { Description = strGuid };
                ids.Add(building.StepId);
                // The goo wrapper is what the output parameter carries; downstream components read
                // the building through its Value.
                GH_IFCBuilding sS = new GH_IFCBuilding(building);
                // ids holds step ids in creation order (site, project, building), and this list is
                // what setData receives together with the shared database.
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, sS);
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception in " + NickName + ": " + ex.Message + ex.StackTrace); }
        }


        /// <summary>
        /// The value must stay fixed so saved files resolve this component; the three site
        /// components share name and nickname and are told apart only by their distinct values.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("9c135fe3-4acf-4e74-8177-f7fa89b51052"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
    /// <summary>
    /// Current site component with twelve inputs; unlike the two variants below it adds land title
    /// number and postal address, and it overwrites the description only when that input delivers
    /// data.
    /// </summary>
    public class ggCreateIFCSite : ggGuidCompIFC
    {
        public ggCreateIFCSite() : base(ggGH.Prefix + "Site", "Site", "Create IFCSite", ggGH.Category, ggGH.IfcSubCategory)
        {
            Hidden = true;
        }
        /// <summary>
        /// Tertiary exposure places the component in the third group of its toolbar panel, unlike
        /// the hidden variants in this file.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Required reference; SolveInstance accepts it only when its Value is an IfcSite or an
            // IfcProject.
            pManager.AddGeometryParameter("Referred", "Ref", "Referent IfcProject/IfcSite", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "IfcSite GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name of the IfcSite", GH_ParamAccess.item, "Default Site");
            pManager.AddTextParameter("Description", "D", "Description of the IfcSite", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Placement", "P", "Relative Placement of IfcSite", GH_ParamAccess.item);
            // The enum names feed both the parameter description and the named values attached to
            // the integer input, so both follow the enum's declaration order.
            string[] names = Enum.GetNames(typeof(ZenviNia.Ifc.IfcElementCompositionEnum));
            // The default of 2 is cast directly to IfcElementCompositionEnum in SolveInstance, so
            // it selects whichever member has the numeric value 2.
            pManager.AddIntegerParameter("Composition", "C", "Composition Type/nComplex" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);
            // Index 5 is the Composition parameter just added; inserting an input before it would
            // shift this index and attach the names to the wrong parameter.
            ggGHBasic.AddNamedValues(pManager[5] as Grasshopper.Kernel.Parameters.Param_Integer, names);
            pManager.AddGeometryParameter("Representation", "Rep", "InnerRepresentations", GH_ParamAccess.item);
            pManager.AddNumberParameter("Latitude", "La", "TrueNorth Latitude", GH_ParamAccess.item);
            pManager.AddNumberParameter("Longitude", "Lo", "TrueNorth Longitude", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "E", "Elevation of site", GH_ParamAccess.item, 0);
            pManager.AddTextParameter("LandNumber", "C", "LandNumber of site", GH_ParamAccess.item);
            pManager.AddGenericParameter("Address", "Ad", "Address of site", GH_ParamAccess.item);

            // Only Referred (0) and Name (2) stay required; Name still has data without a wire
            // because of its "Default Site" default.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional =
                pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Site", "Site", "IfcSite", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string strGuid = "";
                string pName = null;
                string pDescription = "";
                double longitude = 0, latitude = 0, elevation = 0;
                int c = 0;
                GH_IFCObjectDefinition refObj = null;
                // Without a reference the whole body is skipped, so the output stays empty and
                // this method adds no message of its own.
                if (DA.GetData(0, ref refObj))
                {
                    DA.GetData(2, ref pName);
                    ZenviNia.Ifc.IfcSite refSite = refObj.Value as ZenviNia.Ifc.IfcSite;
                    ZenviNia.Ifc.IfcProject refProject = refObj.Value as ZenviNia.Ifc.IfcProject;
                    // An object that is neither a site nor a project stops the solve with an
                    // error; when refSite is set, the site branch below is taken.
                    if (refSite == null && refProject == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Reference Project / Site Invalid");
                        return;
                    }
                    ZenviNia.Ifc.IfcObjectPlacement placement = null;
                    GH_IFCObjectPlacement refPlacement = null;
                    bool local = false;
                    // Any wired placement marks the site as local, even if the cast on the next
                    // line yields null because the value is of another type.
                    if (DA.GetData(4, ref refPlacement))
                    {
                        local = true;
                        placement = refPlacement.Value as ZenviNia.Ifc.IfcObjectPlacement;                       
                    }
                    ZenviNia.Ifc.IfcSite site = null;
                    // Under a site the placement goes through the constructor, possibly as null;
                    // under a project it is assigned afterwards and only when non-null, leaving
                    // the constructor's own placement otherwise.
                    if (refSite != null)
                        site = new ZenviNia.Ifc.IfcSite(refSite, pName, placement, null);
                    else
                    {
                        site = new ZenviNia.Ifc.IfcSite(refProject, pName);
                        if (placement != null)
                            site.ObjectPlacement = placement;
                    }
                    DA.GetData(1, ref strGuid);
                    // getGuid receives "" when no GUID is given, and the resulting Guid is
                    // whatever getGuid produces for that text.
                    site.Guid = getGuid(strGuid);
                    // The description is written only when the input delivered data; its default
                    // "" still counts as data, so an unwired input sets an empty description.
                    if (DA.GetData(3, ref pDescription))
                        site.Description = pDescription;
                    ZenviNia.Ifc.IfcElementCompositionEnum compositionType = ZenviNia.Ifc.IfcElementCompositionEnum.ELEMENT;
                    // c starts at 0 and is overwritten by the input, which yields 2 by default
                    // when nothing is wired.
                    DA.GetData(5, ref c);
                    try
                    {
                        // A cast to an enum in C# does not check the range, so an integer such as
                        // 99 is stored in compositionType unchanged.
                        compositionType = (ZenviNia.Ifc.IfcElementCompositionEnum)c;
                    }
                    catch (Exception) { }                    
                    // Local coordinates are enabled after the placement has been attached, so the
                    // call sees the site's final placement; it runs only when the Placement input
                    // had data.
                    if (local)
                        site.EnableLocalCoordinates();
                    site.CompositionType = compositionType;
                    GH_IFCProductDefinitionShape gh = null;
                    if (DA.GetData(6, ref gh))
                        site.Representation = gh.Value as ZenviNia.Ifc.IfcProductDefinitionShape;
                    // Latitude and longitude are each wrapped from a single double; without input
                    // the properties keep the values the constructor gave them.
                    if (DA.GetData(7, ref latitude))
                        site.RefLatitude = new ZenviNia.Ifc.IfcCompoundPlaneAngleMeasure(latitude);
                    if (DA.GetData(8, ref longitude))
                        site.RefLongitude = new ZenviNia.Ifc.IfcCompoundPlaneAngleMeasure(longitude);
                    // Elevation has a default of 0, so an unwired input still writes RefElevation
                    // = 0.
                    if (DA.GetData(9, ref elevation))
                        site.RefElevation = elevation;
                    string landnum = "";
                    if (DA.GetData(10, ref landnum))
                        site.LandTitleNumber = landnum;
                    GH_IFCAddress adrGoo = null;
                    // A non-postal address raises an error, but the site is still output, just
                    // without a SiteAddress.
                    if (DA.GetData(11, ref adrGoo))
                    {
                        ZenviNia.Ifc.IfcPostalAddress iAddress = adrGoo.Value as ZenviNia.Ifc.IfcPostalAddress;
                        if (iAddress != null)
                            site.SiteAddress = iAddress;
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "IfcAddress input must be an IfcPostalAddress");
                    }
                    GH_IFCSite sS = new GH_IFCSite(site);
                    // The site's own database and step id go to setData, so the site lives in the
                    // database of its parent rather than the shared one the building component
                    // uses.
                    setData(site.Database, site.StepId);
                    DA.SetData(0, sS);
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception in " + NickName + ": " + ex.Message + ex.StackTrace); }
        }


        public override Guid ComponentGuid { get { return new Guid("f771bfd4-b2b5-400b-89e2-938a31647344"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfs; } }
    }
    /// <summary>
    /// Older site variant with ten inputs: no land number or address, Composition registered last
    /// at index 9, and the description is always written.
    /// </summary>
    public class ggCreateIFCSiteSS3_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCSiteSS3_OBSOLETE() : base(ggGH.Prefix + "Site", "Site", "Create IFCSite", ggGH.Category, ggGH.IfcSubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcProject/Site", "I", "Parent IFCProject/Site", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "IfcSite GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name of the IfcSite", GH_ParamAccess.item, "Default Site");
            pManager.AddTextParameter("Description", "D", "Description of the IfcSite", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Placement", "P", "Relative Placement of IfcSite", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representations", "Rep", "InnerRepresentations", GH_ParamAccess.item);
            pManager.AddNumberParameter("Latitude", "La", "TrueNorth Latitude", GH_ParamAccess.item);
            pManager.AddNumberParameter("Longitude", "Lo", "TrueNorth Longitude", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "E", "Elevation of site", GH_ParamAccess.item, 0);
            string[] names = Enum.GetNames(typeof(ZenviNia.Ifc.IfcElementCompositionEnum));
            pManager.AddIntegerParameter("Composition", "C", "Composition Type/nComplex" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);

            // Index 9 is the Composition parameter, which is the last one registered in this
            // variant.
            ggGHBasic.AddNamedValues(pManager[9] as Grasshopper.Kernel.Parameters.Param_Integer, names);

            // Name (2) and Composition (9) are not flagged optional; both carry defaults, so both
            // normally deliver data.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Site", "Site", "IfcSite", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string strGuid = "";
                string pName = null, pDescription = "";
                double longitude = 0, latitude = 0, elevation = 0;
                int c = 0;
                GH_IFCObjectDefinition refObj = null;
                if (DA.GetData(0, ref refObj))
                {
                    DA.GetData(1, ref strGuid);
                    DA.GetData(2, ref pName);
                    DA.GetData(3, ref pDescription);
                    ZenviNia.Ifc.IfcElementCompositionEnum compositionType = ZenviNia.Ifc.IfcElementCompositionEnum.ELEMENT;
                    // Composition is read and cast before the reference is validated; an invalid
                    // reference discards it along with everything else.
                    DA.GetData(9, ref c);
                    try
                    {
                        compositionType = (ZenviNia.Ifc.IfcElementCompositionEnum)c;
                    }
                    catch (Exception) { }

                    ZenviNia.Ifc.IfcSite refSite = refObj.Value as ZenviNia.Ifc.IfcSite;
                    ZenviNia.Ifc.IfcProject refProject = refObj.Value as ZenviNia.Ifc.IfcProject;
                    if (refSite == null && refProject == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Reference Project / Site Invalid");
                        return;
                    }
                    ZenviNia.Ifc.IfcObjectPlacement placement = null;
                    GH_IFCObjectPlacement refPlacement = null;
                    bool local = false;
                    if (DA.GetData(4, ref refPlacement))
                    {
                        local = true;
                        placement = refPlacement.Value as ZenviNia.Ifc.IfcObjectPlacement;
                    }
                    ZenviNia.Ifc.IfcSite site = null;
                    if (refSite != null)
                        site = new ZenviNia.Ifc.IfcSite(refSite, pName, placement, null);
                    else
                    {
                        site = new ZenviNia.Ifc.IfcSite(refProject, pName);
                        if (placement != null)
                            site.ObjectPlacement = placement;
                    }
                    // Here local coordinates are enabled right after construction, before Guid,
                    // Description and CompositionType are assigned.
                    if (local)
                        site.EnableLocalCoordinates();
                    site.Guid = getGuid(strGuid);
                    // The description is assigned even when it is empty, replacing whatever the
                    // constructor set.
                    site.Description = pDescription;
                    site.CompositionType = compositionType;
                    GH_IFCProductDefinitionShape repCon = null;
                    if (DA.GetData(5, ref repCon))
                        site.Representation = repCon.Value as ZenviNia.Ifc.IfcProductDefinitionShape;
                    if (DA.GetData(6, ref latitude))
                        site.RefLatitude = new ZenviNia.Ifc.IfcCompoundPlaneAngleMeasure(latitude);
                    if (DA.GetData(7, ref longitude))
                        site.RefLongitude = new ZenviNia.Ifc.IfcCompoundPlaneAngleMeasure(longitude);
                    if (DA.GetData(8, ref elevation))
                        site.RefElevation = elevation;
                    GH_IFCSite sS = new GH_IFCSite(site);
                    // As in the current site component, setData gets the database of the parent's
                    // hierarchy and the new site's step id.
                    setData(site.Database, site.StepId);
                    DA.SetData(0, sS);
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception in " + NickName + ": " + ex.Message + ex.StackTrace); }
        }

        public override Guid ComponentGuid { get { return new Guid("dfae781c-d620-4a1f-b225-31e49b1e6af3"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfs; } }
    }
    /// <summary>
    /// Oldest site variant: it has no placement input, so sites keep the placement their
    /// constructors give and local coordinates are never enabled.
    /// </summary>
    public class ggCreateIFCSiteSS1_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateIFCSiteSS1_OBSOLETE() : base(ggGH.Prefix + "Site", "Site", "Create IFCSite", ggGH.Category, ggGH.IfcSubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcProject/Site", "I", "Parent IFCProject/Site", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "IfcSite GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name of the IfcSite", GH_ParamAccess.item, "Default Site");
            pManager.AddTextParameter("Description", "D", "Description of the IfcSite", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("Representations", "Rep", "InnerRepresentations", GH_ParamAccess.item);
            pManager.AddNumberParameter("Latitude", "La", "TrueNorth Latitude", GH_ParamAccess.item);
            pManager.AddNumberParameter("Longitude", "Lo", "TrueNorth Longitude", GH_ParamAccess.item);
            pManager.AddNumberParameter("Elevation", "E", "Elevation of site", GH_ParamAccess.item, 0.0);
            string[] names = Enum.GetNames(typeof(ZenviNia.Ifc.IfcElementCompositionEnum));           
            pManager.AddIntegerParameter("Composition", "C", "Composition Type/nComplex" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 2);

            ggGHBasic.AddNamedValues(pManager[8] as Grasshopper.Kernel.Parameters.Param_Integer, names);

            // Name (2) and Composition (8) stay required but are filled by their defaults.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Site", "Site", "IfcSite", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string strGuid = "";
                string pName = null, pDescription = "";
                double longitude = 0, latitude = 0, elevation = 0;
                int c = 0;
                GH_IFCObjectDefinition refObj = null;
                if (DA.GetData(0, ref refObj))
                {
                    DA.GetData(1, ref strGuid);
                    DA.GetData(2, ref pName);
                    DA.GetData(3, ref pDescription);
                    ZenviNia.Ifc.IfcElementCompositionEnum compositionType = ZenviNia.Ifc.IfcElementCompositionEnum.ELEMENT;
                    // Composition sits at index 8 here, because this variant has no Placement
                    // input shifting it.
                    DA.GetData(8, ref c);
                    try
                    {
                        compositionType = (ZenviNia.Ifc.IfcElementCompositionEnum)c;
                    }
                    catch (Exception) { }

                    ZenviNia.Ifc.IfcSite refSite = refObj.Value as ZenviNia.Ifc.IfcSite;
                    ZenviNia.Ifc.IfcProject refProject = refObj.Value as ZenviNia.Ifc.IfcProject;
                    if (refSite == null && refProject == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Reference Project / Site Invalid");
                        return;
                    }
                    ZenviNia.Ifc.IfcSite site = null;
                    // Both constructors take only parent and name, with no placement argument.
                    if (refSite != null)
                        site = new ZenviNia.Ifc.IfcSite(refSite, pName);
                    else
                        site = new ZenviNia.Ifc.IfcSite(refProject, pName);
                    site.Guid = getGuid(strGuid);
                    site.Description = pDescription;
                    site.CompositionType = compositionType;
                    GH_IFCProductDefinitionShape repCon = null;
                    if (DA.GetData(4, ref repCon))
                        site.Representation = repCon.Value as ZenviNia.Ifc.IfcProductDefinitionShape;
                    if (DA.GetData(5, ref latitude))
                        site.RefLatitude = new ZenviNia.Ifc.IfcCompoundPlaneAngleMeasure(latitude);
                    if (DA.GetData(6, ref longitude))
                        site.RefLongitude = new ZenviNia.Ifc.IfcCompoundPlaneAngleMeasure(longitude);
                    if (DA.GetData(7, ref elevation))
                        site.RefElevation = elevation;
                    GH_IFCSite sS = new GH_IFCSite(site);
                    // This variant hands the site object itself to setData rather than a database
                    // and step id.
                    setData(site);
                    DA.SetData(0, sS);
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception in " + NickName + ": " + ex.Message + ex.StackTrace); }
        }

        public override Guid ComponentGuid { get { return new Guid("aca64a2b-27fc-477e-8c4f-1a111bc02b8c"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfs; } }
    }
}
