using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component that loads an IFC file and can first move its geometry so a chosen
    /// plane becomes the new world origin. It then duplicates the project into the chosen release's
    /// model view and can write the result to disk. The duplicated project goes to the single
    /// output whether or not anything is written.
    /// </summary>
    public class prireVikChangeRelease : ggGHComp
	{
		public prireVikChangeRelease() : base("0 Release", "Release", "Release", ggHelperGH.kVersion, ggHelperGH.kTabIFC)			{}
		/// <summary>
		/// Septenary exposure puts this component in the seventh group of its tab's panel.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Input 0 is required, and SolveInstance stops with an error message when the path
			// does not exist on disk.
			pManager.AddTextParameter("File path", "Source", "Location of source file on disk", GH_ParamAccess.item);
			// The enum names feed both the description text and the named values of the integer
			// input, so a user picks a release by name while the integer behind that name is what
			// SolveInstance receives.
			string[] values = Enum.GetNames(typeof(Ifc.ReleaseVersion));
			// The default release here matches the starting value SolveInstance uses before
			// reading this input.
			pManager.AddIntegerParameter("Version", "Release", "Version Number: Options = " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, (int)Ifc.ReleaseVersion.IFC4X3_RC2);
			(pManager[1] as Param_Integer).AddNamedValues(values);
            // Tolerance has no default and is not optional, so with no tolerance SolveInstance
            // opens no database and sets no output.
            pManager.AddNumberParameter("Tolerance", "Tol", "Tolerance", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "Pln", "Plane of existing that will become the new WorldXY", GH_ParamAccess.item);
            // The remapper must carry a function from IfcElement to string, which is handed to
            // duplicate as the remap function.
            pManager.AddGenericParameter("Remapper", "Map", "Remapper..... Warning expert option, could result in invalid file", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Write", "Write", "On True then the file will be written", GH_ParamAccess.item, true);
            // Export is read only when Write is true.
            pManager.AddTextParameter("Export", "Ex", "Location to export. Blank then will overwite existing (if blank) or SaveAs dialogue open", GH_ParamAccess.item);            

            // These indices follow the order of the Add calls above, so inserting a parameter
            // shifts them and the matching GetData indices in SolveInstance.
            pManager[3].Optional = pManager[4].Optional = pManager[6].Optional = true;
		}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddGenericParameter("PRIREVIK Database", "PRIREVIK", "PRIREVIK Database", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string filePath = "";
            // Each required input is read in a nested if, so a missing value at any level ends the
            // solve with no output and no message.
            if(DA.GetData(0, ref filePath))
            {
                if (!System.IO.File.Exists(filePath))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "File not found: " + filePath);
                    return;
                }
                Ifc.ReleaseVersion version = Ifc.ReleaseVersion.IFC4X3_RC2;
                int iv = 0;
                if (DA.GetData(1, ref iv))
                {
                    // An integer with no matching enum name still becomes a ReleaseVersion value,
                    // and its ToString is just digits. For example, 999 gives "999", no prefix
                    // test below matches, and the IFC2x3 coordination view is used.
                    try { version = (Ifc.ReleaseVersion)iv; } catch (Exception) { }
                    double tolerance = 0;
                    if (DA.GetData(2, ref tolerance))
                    {
                        // The source database is disposed only after the duplicated project has
                        // been wrapped and set as output.
                        Ifc.DatabaseIfc db = new Ifc.DatabaseIfc(filePath);
                        Rhino.Geometry.Plane pln = Rhino.Geometry.Plane.Unset;
                        // With no plane connected, geometry and placement keep their original
                        // coordinates.
                        if (DA.GetData(3, ref pln))
                        {
                            Ifc.IfcSpatialElement spatial = db.Project.RootElement();
                            // The change of basis between WorldXY and the input plane is applied
                            // to every point, which re-expresses the geometry so the plane takes
                            // the role of WorldXY.
                            Ifc.IfcRepresentationItem.PointTransformer transformer = new Ifc.IfcRepresentationItem.PointTransformer(Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, pln));
                            // Only products returned by Extract from the root spatial element that
                            // have a representation are changed. Each item of each of their
                            // representations is transformed in place.
                            foreach (Ifc.IfcProduct prod in spatial.Extract<Ifc.IfcProduct>())
                                if (prod.Representation != null)
                                    foreach (Ifc.IfcRepresentationItem item in prod.Representation.Representations.SelectMany(x => x.Items))
                                        item.TransformGeometry(transformer);
                            (spatial.ObjectPlacement as Ifc.IfcLocalPlacement).RelativePlacement = new Ifc.IfcAxis2Placement3D(db, pln);
                        }

                        // The remap function stays null when no remapper is connected, so
                        // duplicate receives null, as in the obsolete component.
                        Func<Ifc.IfcElement, string> remap = null;
                        GH_IFCDelegate<Ifc.IfcElement, string> remapper = null;
                        if (DA.GetData(4, ref remapper))
                            remap = remapper.m_function;

                        // The tolerance read from input 2 is carried into duplication through
                        // DuplicateOptions.
                        Ifc.DuplicateOptions options = new Ifc.DuplicateOptions(tolerance);
                        // Releases are matched by name to their IFC4 family model view, the IFC4X4
                        // draft to the IFC4X3 one; releases outside the IFC4 family fall through
                        // to the IFC2x3 coordination view.
                        string release = version.ToString();
                        Ifc.ModelView mv = Ifc.ModelView.Ifc2x3Coordination;
                        // The IFC4X3 and IFC4X4 tests must come before the plain IFC4 test,
                        // because "IFC4" is also a prefix of those names and would otherwise catch
                        // them. For example, a name starting with "IFC4X1" fails the first two
                        // tests and stops at the third.
                        if (release.StartsWith("IFC4X3") || release.StartsWith("IFC4X4")) mv = Ifc.ModelView.Ifc4X3NotAssigned;
                        else if (release.StartsWith("IFC4X2")) mv = Ifc.ModelView.Ifc4X2NotAssigned;
                        else if (release.StartsWith("IFC4X1")) mv = Ifc.ModelView.Ifc4X1NotAssigned;
                        else if (release.StartsWith("IFC4")) mv = Ifc.ModelView.Ifc4NotAssigned;
                        // The duplicate belongs to project.Database, and that database, not the
                        // source db, is the one written below.
                        Ifc.IfcProject project = db.Project.duplicate(mv, options, remap) as Ifc.IfcProject;

                        bool write = true;
                        // When Write is false, the duplicated project is still built and sent to
                        // the output, but no file is written.
                        if (DA.GetData(5, ref write) && write)
                        {
                            string path = "";
                            // A missing or blank export path falls back to SeekSavePath. If that
                            // also returns an empty string, nothing is written, but the output is
                            // still set.
                            if (!DA.GetData(6, ref path) || string.IsNullOrEmpty(path))
                                path = Ifc.UtilityIFC.SeekSavePath();
                            if(!string.IsNullOrEmpty(path))
                                project.Database.WriteFile(path);
                        }                                
                        DA.SetData(0, new GH_IFCProject(project));
                        db.Dispose();
                    }
                }
            }
        }
		/// <summary>
		/// Saved definitions find this component by this GUID, so it has to stay unchanged.
		/// </summary>
		public override Guid ComponentGuid => new Guid("7B71F2E8-A3B9-4479-8866-AEA004A07FEB");
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }
    }
    /// <summary>
    /// Same steps as prireVikChangeRelease, but with no remapper and no Write switch. Export is input
    /// 4 here, so saved definitions keep their wiring.
    /// </summary>
    public class prireVikChangeRelease_OBSOLETE : ggGHComp
	{
		/// <summary>
		/// The name, nickname and description match the newer component.
		/// </summary>
		public prireVikChangeRelease_OBSOLETE() : base("0 Release", "Release", "Release", ggHelperGH.kVersion, ggHelperGH.kTabIFC)			{}
		/// <summary>
		/// Hidden exposure keeps the component off the toolbar while existing definitions can still
		/// load it.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("File path", "Source", "Location of source file on disk", GH_ParamAccess.item);
			string[] values = Enum.GetNames(typeof(Ifc.ReleaseVersion));
			pManager.AddIntegerParameter("Version", "Release", "Version Number: Options = " + ggGHBasic.ListPaths(values), GH_ParamAccess.item, (int)Ifc.ReleaseVersion.IFC4X3_RC2);
			(pManager[1] as Param_Integer).AddNamedValues(values);
            pManager.AddNumberParameter("Tolerance", "Tol", "Tolerance", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "Pln", "Plane of existing that will become the new WorldXY", GH_ParamAccess.item);
            pManager.AddTextParameter("Export", "Ex", "Location to export. Blank then will overwite existing (if blank) or SaveAs dialogue open", GH_ParamAccess.item);
			// Only Export is optional here, so the Plane input must be supplied for this component
			// to solve.
			pManager[4].Optional = true;
		}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddGenericParameter("PRIREVIK Database", "PRIREVIK", "PRIREVIK Database", GH_ParamAccess.item);
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string filePath = "";
            if(DA.GetData(0, ref filePath))
            {
                if (!System.IO.File.Exists(filePath))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "File not found: " + filePath);
                    return;
                }
                Ifc.ReleaseVersion version = Ifc.ReleaseVersion.IFC4X3_RC2;
                int iv = 0;
                if (DA.GetData(1, ref iv))
                {
                    try { version = (Ifc.ReleaseVersion)iv; } catch (Exception) { }
                    double tolerance = 0;
                    if (DA.GetData(2, ref tolerance))
                    {
                        Ifc.DatabaseIfc db = new Ifc.DatabaseIfc(filePath);
                        Rhino.Geometry.Plane pln = Rhino.Geometry.Plane.Unset;
                        if (DA.GetData(3, ref pln))
                        {
                            Ifc.IfcSpatialElement spatial = db.Project.RootElement();
                            Ifc.IfcRepresentationItem.PointTransformer transformer = new Ifc.IfcRepresentationItem.PointTransformer(Rhino.Geometry.Transform.ChangeBasis(Rhino.Geometry.Plane.WorldXY, pln));
                            foreach (Ifc.IfcProduct prod in spatial.Extract<Ifc.IfcProduct>())
                                if (prod.Representation != null)
                                    foreach (Ifc.IfcRepresentationItem item in prod.Representation.Representations.SelectMany(x => x.Items))
                                        item.TransformGeometry(transformer);
                            (spatial.ObjectPlacement as Ifc.IfcLocalPlacement).RelativePlacement = new Ifc.IfcAxis2Placement3D(db, pln);
                        }

                        Ifc.DuplicateOptions options = new Ifc.DuplicateOptions(tolerance);
                        string release = version.ToString();
                        Ifc.ModelView mv = Ifc.ModelView.Ifc2x3Coordination;
                        if (release.StartsWith("IFC4X3") || release.StartsWith("IFC4X4")) mv = Ifc.ModelView.Ifc4X3NotAssigned;
                        else if (release.StartsWith("IFC4X2")) mv = Ifc.ModelView.Ifc4X2NotAssigned;
                        else if (release.StartsWith("IFC4X1")) mv = Ifc.ModelView.Ifc4X1NotAssigned;
                        else if (release.StartsWith("IFC4")) mv = Ifc.ModelView.Ifc4NotAssigned;
                        // No remapper exists here, so duplicate always receives null for the remap
                        // function.
                        Ifc.IfcProject project = db.Project.duplicate(mv, options, null) as Ifc.IfcProject;

                        string path = "";
                        // A missing or blank export path falls back to SeekSavePath, and the
                        // result is passed straight to WriteFile because this component has no
                        // Write switch.
                        if (!DA.GetData(4, ref path) || string.IsNullOrEmpty(path))
                            path = Ifc.UtilityIFC.SeekSavePath();
                        project.Database.WriteFile(path);
                        DA.SetData(0, new GH_IFCProject(project));
                        db.Dispose();
                    }
                }
            }
        }
		/// <summary>
		/// This GUID must stay distinct from prireVikChangeRelease and unchanged, or saved definitions
		/// lose this component.
		/// </summary>
		public override Guid ComponentGuid => new Guid("B5F99161-FAC7-4CC9-B27B-2B28EC02F9C6");
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgc; } }
    }
    /// <summary>
    /// Grasshopper component that returns a text summary of spatial sizes for an IFC context. The
    /// summary can be limited by a filter delegate applied to spatial elements.
    /// </summary>
    public class prireVikSummarizeSize : ggGHComp
	{
		public prireVikSummarizeSize() : base("Size", "Size", "Generates statistical size information for a spatial element or its child elements", ggHelperGH.kVersion, ggHelperGH.kTabIFC)
        {
            // Hidden switches off this component's viewport preview.
            Hidden = true;
        }
		public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// The value on this input is read as a GH_IFCContext in SolveInstance.
			pManager.AddGenericParameter("Spatial", "Spatial", "Spatial Element", GH_ParamAccess.item);
			pManager.AddGenericParameter("Filter", "Filter", "Filter applied to child objects", GH_ParamAccess.item);
			(pManager[1] as Param_GenericObject).Optional = true;
		}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Size", "Size", "Statistical description of spatial contents", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCContext nn = null;
            // The context is the only required input. Without it, no output is set.
            if(DA.GetData(0, ref nn))
            {
                GH_IFCDelegate<Ifc.IfcSpatialElement, bool> ifcFilter = null;
                Func<Ifc.IfcSpatialElement, bool> filter;
                // A connected filter must wrap a function from IfcSpatialElement to bool, and that
                // function replaces the default filter.
                if(DA.GetData(1, ref ifcFilter))
                {
                    string desc = ifcFilter.Description;
                    filter = ifcFilter.m_function;               
                }
                else
                    filter = e => e.ContainsElements.Count > 0;
                // The wrapped value is cast to IfcContext, and SpatialSizeSummary builds the text
                // with the chosen filter.
                var nnn = (nn.Value as Ifc.IfcContext).SpatialSizeSummary(filter);
                DA.SetData(0, nnn);
            }
        }
		public override Guid ComponentGuid => new Guid("645D56A3-8C0E-4383-99F6-0F7009815C32");
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
    /// <summary>
    /// Grasshopper component that, for a spatial element and a list of candidate spatial elements,
    /// finds host spatial elements for products according to a delegate. It outputs the resulting
    /// spatial elements and the products for which no host was found.
    /// </summary>
    public class prireVikInsertSpatial : ggGHComp
	{
		public prireVikInsertSpatial() : base("Insert", "Insert", "Inserts elements at empty spots in spatial element", ggHelperGH.kVersion, ggHelperGH.kTabIFC)
        {
            // Hidden switches off this component's viewport preview.
            Hidden = true;
        }
		public override GH_Exposure Exposure => GH_Exposure.primary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Spatial", "Spatial", "Spatial Element", GH_ParamAccess.item);
			// Flatten mapping merges every branch into one list, so candidates from any tree path
			// are considered together.
			int n = pManager.AddGenericParameter("Elements", "Elements", "Elements that will viewed for insertion", GH_ParamAccess.list);
			pManager[n].DataMapping = GH_DataMapping.Flatten;
			// The Insert input must wrap a function from IfcProduct to
			// SpatialHostDetectRequirement, which DetectSpatialHosts uses to decide what each
			// product needs from its host.
			pManager.AddGenericParameter("Insert", "Insert", "Elements to be inserted", GH_ParamAccess.item);
			// Break defaults to false, and a true value currently only produces an error.
			pManager.AddBooleanParameter("Break", "Brk", "Break", GH_ParamAccess.item, false);
			// Tolerance is optional and falls back to the active Rhino document's absolute
			// tolerance.
			pManager.AddNumberParameter("Tolerance", "Tol", "Tolerance", GH_ParamAccess.item);
			pManager[4].Optional = true;
		}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
			pManager.AddGeometryParameter("Spatial", "Sps", "Spatial Elements with host element inserted", GH_ParamAccess.list);
			pManager.AddGeometryParameter("Error", "Err", "Inserted element that failed to detect required host element", GH_ParamAccess.list);
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSpatialElement spatialGH = null;
            if(DA.GetData(0, ref spatialGH))
            {
                List<GH_IFCSpatialElement> elementsGH = new List<GH_IFCSpatialElement>();
                if (DA.GetDataList(1, elementsGH))
                {
                    GH_IFCDelegate<Ifc.IfcProduct, Ifc.IfcSpatialElement.SpatialHostDetectRequirement> insertDelegate = null;
                    if(DA.GetData(2, ref insertDelegate))
                    {
                        bool breakicl = false;
                        DA.GetData(3, ref breakicl);
                        // With Break set to true, neither output is set.
                        if (breakicl)
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Currently not supported");
                        else
                        {
                            // Tolerance starts at the document tolerance, so an unconnected
                            // Tolerance input leaves that value in place.
                            double tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
                            if (!DA.GetData(4, ref tolerance))
                                tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
                            // The spatial input is cast to IfcSpatialElement, and that element is
                            // the one DetectSpatialHosts is called on.
                            Ifc.IfcSpatialElement spatial = spatialGH.Value as Ifc.IfcSpatialElement;
                            // DetectSpatialHosts fills this list through the ref argument with
                            // products that found no host. It ends up on output 1.
                            List<Ifc.IfcProduct> insertFailed = new List<Ifc.IfcProduct>();
                            // Each candidate is cast to IfcSpatialElement before detection. The
                            // breakicl value passed here is always false, because a true value
                            // takes the error branch above.
                            List<Ifc.IfcSpatialElement> nne = spatial.DetectSpatialHosts(elementsGH.Select(x => x.Value as Ifc.IfcSpatialElement), insertDelegate.m_function, breakicl, tolerance, ref insertFailed);
                            // Each returned spatial element is wrapped for Grasshopper before
                            // being output.
                            DA.SetDataList(0, nne.Select(x => GH_IFCSpatialElement.FromSpatialElement(x)));
                            // Each failed product is cast to BaseClassIfc so GH_IFCEntity.Convert
                            // can wrap it for output.
                            DA.SetDataList(1, insertFailed.Select(x => GH_IFCEntity.Convert((Ifc.BaseClassIfc)x)));
                        }
                    }
                }
            }
        }
		/// <summary>
		/// Saved definitions find this component by this GUID, so it has to stay unchanged.
		/// </summary>
		public override Guid ComponentGuid => new Guid("BE4F855F-62C0-45E3-986D-4B47C506AE89");
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
