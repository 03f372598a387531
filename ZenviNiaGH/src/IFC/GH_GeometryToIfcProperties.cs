/*
 * Four hidden Grasshopper components, each named with the deprecated prefix, turn a fixed set of
 * inputs into one GeometryToIfcOptions object and put it, wrapped in GH_GeometryToIfcOptions, on
 * their single output. Each class registers its inputs in an order that its SolveInstance reads
 * back by position, so registration order and GetData indexes must change together. Numeric
 * fallbacks come from the shared belvaFenPriority.Instance.Database, either divided by its ScaleSI
 * or, in the oldest class, from its Tolerance and the active Rhino document. Beyond their GUIDs,
 * the variants differ in which inputs exist and which option properties they assign. Unassigned
 * properties keep whatever the options object sets itself, and nothing is emitted when the Merge
 * Co-planar Mesh boolean yields no data.
 */
using System;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
  

    /// <summary>
    /// Newest of the four variants, with thirteen inputs. Its last input, Triangulate All Faces at
    /// index 12, is read and forwarded to TriangulateAllFaces, while the three other classes fix
    /// that property to false.
    /// </summary>
    public class ggGeometryConvertOptions5_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// The name is DEPRECATED_PREFIX plus GeometryConvert, with nickname Options. The
        /// subcategory suffix "1" is shared with the versions 4 and 3 classes, while
        /// ggGeometryConvertOptions2_OBSOLETE uses "0".
        /// </summary>
        public ggGeometryConvertOptions5_OBSOLETE() : base(ggGHCategoryPriority.DEPRECATED_PREFIX + "GeometryConvert", @"Options", 
          @"GeometryConvert options when exporting IFC models.",
        ggGHCategoryPriority.ASSEMBLY_ROOT, ggGHCategoryPriority.ASSEMBLY_GENERAL + "1")
        { }
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while the GUID below still lets
        /// existing definitions that contain it load and solve.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        /// <summary>
        /// Inputs are registered in a fixed order, and SolveInstance reads them back by position 0
        /// to 12. Inserting, removing or reordering a call here shifts every later index that
        /// SolveInstance uses.
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Read into the local scaleLength and passed as the first constructor argument of the
            // options object. It has no persistent default, so when unwired the ScaleSI-derived
            // fallback is used.
            pManager.AddNumberParameter("Scale", "S", "Scale or Length or Area or Volume.\nScale matches what was defined within IFC file (defaults model units) and geometry being converted to\nLength is ratio of Scale \nArea is ratio of Length squared\nVolume is ratio of Length cubed", GH_ParamAccess.item);
            // Read into the local scaleLine, which is assigned to the Tolerance property.
            pManager.AddNumberParameter("Tolerance", "T", "The geometric tolerance to be assumed during conversion", GH_ParamAccess.item);
            // Read into the local tol, which is assigned to ShortLineLength.
            pManager.AddNumberParameter("Short Line Threshold", "L", "The threshold length below which a polyline edge in IfcPolyline should be considered duplicative of a vertex", GH_ParamAccess.item);
            // Entered in degrees and multiplied by pi/180 before it is stored as AngleTolerance.
            pManager.AddNumberParameter("Angle Tolerance", "A", "If non-zero, then planes with equal normal within the specified angle tolerance in degrees will be processed simultaneously\nWhen converting NURBS surfaces and polylines, 0 tolerance will minimize surface area error during conversion\nWhen converting meshes, 0 tolerance by default will merge co-planar faces\n", GH_ParamAccess.item);
            // No persistent default, so when unwired the value stays NaN on its way to
            // MaxArcRadius.
            pManager.AddNumberParameter("Max Arc Radius", "R", "By default, there is no limit to radius of IfcCircle (may be impractical for rendering in some applications).  Threshold for maximum radius would work only with circular plat bases (solid or hollow) of a specified depth Z (* S ^ 3)", GH_ParamAccess.item);
            // From here to index 10 the booleans carry persistent defaults, so GetData normally
            // succeeds with nothing wired. In that case the registered default reaches the
            // options, not the local initial value in SolveInstance.
            pManager.AddBooleanParameter("Merge Co-planar Mesh", "C", "By default, geometry converted from mesh will attempt to merge the mesh faces into the largest NURBS surfaces possible", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Void Detection", "V", "By default, geometry converted will attempt to detect connectivity between solids and existing voids within host elements", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Detection", "E", "By default, geometry converted will look to establish extrusions (IfcExtrudedAreaSolid) if exact solution exists to a tolerance (T). Turning off geometry detection will still attempt to solve Mapped Item or Tessellation", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Advanced Breps", "B", "By default, Advanced BReps will not be created.  IfcAdvancedBrep provides record of surface continuity seldom compliant with source geometry or continuity.  By definition, any revision to geometry or transfer to alternate applications will invalidate IfcAdvancedBrep data. Tolerance (T) must be zero; 0.00001 unit will be assumed if not so.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Generate Swept Solid", "G", "By default, Swept Solids created. SweptSolids by definition are created about a central axis which may deviate from source geometry.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Face Based", "F", "By default, Extrusion detection anticipates closed boundaries at each end of geometry (true).  If set to false, only first / last face of mesh must have a closed boundary with other faces having border edges extruded along the deetcted direction.  An extrusion will only be created in this instance if the direction vector is normal to first or last face of mesh (planar) or geometry is a surface", GH_ParamAccess.item, true);
            // Index 11 is optional and has no default, so an empty input becomes NaN for
            // TargetExtrusionDepth.
            pManager.AddNumberParameter("Target Extrusion Depth", "S", "If specified, the depth that detected extrusions are expected to have", GH_ParamAccess.item);
            // Index 12 exists only in this variant.
            pManager.AddBooleanParameter("Triangulate All Faces", "T", "If true, all faces of converted geometry will be triangulated", GH_ParamAccess.item, false);
            // Only the numeric inputs are marked optional. The booleans get data without a wire
            // from their persistent defaults.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[11].Optional = true;
        }
        /// <summary>
        /// Single generic output at index 0. It is filled by SetData at the end of SolveInstance,
        /// or left empty when the merge flag has no data.
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("GeometryToIfcOptions", "GEOC", "Specify geometry converted to upload into Ifc geometry", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Runs the base component's solve step before any input is read.
            base.SolveInstance(DA);
            // ScaleSI of the shared database sets the three fallback sizes below. A ScaleSI of
            // zero would turn all three into positive infinity.
            double scale = belvaFenPriority.Instance.Database.ScaleSI;
            // These are the fallbacks for inputs 0 to 2 when they receive no data. For example,
            // ScaleSI 0.001 gives scaleLength 0.5, scaleLine 0.01 and tol 1, and ScaleSI 1 gives
            // 0.0005, 0.00001 and 0.001.
            double scaleLength = 0.0005 / scale, scaleLine = 0.00001 / scale, tol = 0.001 / scale;
            // The default is one degree. A value wired into input 3 replaces it, in degrees as its
            // description says, and is turned into radians for the options.
            double theta = 1;
            // Stays NaN unless input 4 supplies a number.
            double maxArcRadius = double.NaN;
            // The GetData results for the optional numeric inputs are not checked, so an empty
            // input leaves the fallback set above in place.
            DA.GetData(0, ref scaleLength);
            DA.GetData(1, ref scaleLine);
            DA.GetData(2, ref tol);
            // Example: a wired 5 becomes 5 * pi / 180, about 0.0873 radians, and the default 1
            // becomes about 0.01745.
            DA.GetData(3, ref theta);
            DA.GetData(4, ref maxArcRadius);
            // These initial values matter only where GetData fails. The value of merge is then
            // never used, because the whole build is skipped. Voids, extrusions, ext, adv and
            // swept keep true, true, true, false and false when their inputs give no data.
            bool merge = true, voids = true, extrusions = true, ext = true, adv = false, swept = false;
            // GetData on index 5 gates everything that follows. When it returns false, inputs 6 to
            // 12 are not read and no options object is produced, so the output stays empty for
            // this iteration.
            if (DA.GetData(5, ref merge))
            {
                DA.GetData(6, ref voids);
                DA.GetData(7, ref extrusions);
                DA.GetData(8, ref adv);
                DA.GetData(9, ref swept);
                DA.GetData(10, ref ext);
                double depth = double.NaN;
                // Resetting on failure makes NaN the value whenever index 11 supplies nothing,
                // whatever GetData did to the variable.
                if (!DA.GetData(11, ref depth))
                    depth = double.NaN;
                bool triangulateAll = false;
                // Defaults to false locally, and the registered default of input 12 is also false.
                DA.GetData(12, ref triangulateAll);
                // The constructor takes the scale and the shared database, and the object
                // initializer then runs after it. Every property listed here replaces whatever the
                // constructor set, and the angle arrives in radians.
                Ifc.IfcRepresentationItem.GeometryToIfcOptions gto = new Ifc.IfcRepresentationItem.GeometryToIfcOptions(scaleLength, db : belvaFenPriority.Instance.Database) { Tolerance = scaleLine, ShortLineLength = tol, AngleTolerance = theta * Math.PI / 180, ExtrusionFaceBased = ext, DetectVoidingFeatures = voids, MergeMeshCoPlanarFaces = merge, DetectExtrusions = extrusions, TargetExtrusionDepth = depth, GenerateAdvancedBreps = adv, GenerateSweptSolids = swept, MaxArcRadius = maxArcRadius, TriangulateAllFaces = triangulateAll };
                // Wraps the options in GH_GeometryToIfcOptions and places it on output 0.
                DA.SetData(0, new GH_GeometryToIfcOptions(gto));
            }
        }

        /// <summary>
        /// Identifies this component in saved definitions. It differs from the GUID of
        /// ggGeometryConvertOptions4_OBSOLETE only in its last character, and changing either would
        /// stop files that use them from finding the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("445cd239-686a-471d-97b2-8634d2bed2fe"); } }
        /// <summary>
        /// All four variants return the same icon resource.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vek; } }
    } 

    /// <summary>
    /// Has the same inputs as ggGeometryConvertOptions5_OBSOLETE minus Triangulate All Faces. It
    /// has twelve inputs ending with Target Extrusion Depth at index 11, and TriangulateAllFaces is
    /// always false.
    /// </summary>
    public class ggGeometryConvertOptions4_OBSOLETE : ggGHComp
    {
        public ggGeometryConvertOptions4_OBSOLETE() : base(ggGHCategoryPriority.DEPRECATED_PREFIX + "GeometryConvert", @"Options",
          @"GeometryConvert options when exporting IFC models.",
        ggGHCategoryPriority.ASSEMBLY_ROOT, ggGHCategoryPriority.ASSEMBLY_GENERAL + "1")
        { }
        /// <summary>
        /// Hidden like the other variants, so it only appears through existing definitions.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Scale", "S", "Scale or Length or Area or Volume.\nScale matches what was defined within IFC file (defaults model units) and geometry being converted to\nLength is ratio of Scale \nArea is ratio of Length squared\nVolume is ratio of Length cubed", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance", "T", "The geometric tolerance to be assumed during conversion", GH_ParamAccess.item);
            pManager.AddNumberParameter("Short Line Threshold", "L", "The threshold length below which a polyline edge in IfcPolyline should be considered duplicative of a vertex", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angle Tolerance", "A", "If non-zero, then planes with equal normal within the specified angle tolerance in degrees will be processed simultaneously\nWhen converting NURBS surfaces and polylines, 0 tolerance will minimize surface area error during conversion\nWhen converting meshes, 0 tolerance by default will merge co-planar faces\n", GH_ParamAccess.item);
            pManager.AddNumberParameter("Max Arc Radius", "R", "By default, there is no limit to radius of IfcCircle (may be impractical for rendering in some applications).  Threshold for maximum radius would work only with circular plat bases (solid or hollow) of a specified depth Z (* S ^ 3)", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Merge Co-planar Mesh", "C", "By default, geometry converted from mesh will attempt to merge the mesh faces into the largest NURBS surfaces possible", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Void Detection", "V", "By default, geometry converted will attempt to detect connectivity between solids and existing voids within host elements", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Detection", "E", "By default, geometry converted will look to establish extrusions (IfcExtrudedAreaSolid) if exact solution exists to a tolerance (T). Turning off geometry detection will still attempt to solve Mapped Item or Tessellation", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Advanced Breps", "B", "By default, Advanced BReps will not be created.  IfcAdvancedBrep provides record of surface continuity seldom compliant with source geometry or continuity.  By definition, any revision to geometry or transfer to alternate applications will invalidate IfcAdvancedBrep data. Tolerance (T) must be zero; 0.00001 unit will be assumed if not so.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Generate Swept Solid", "G", "By default, Swept Solids created. SweptSolids by definition are created about a central axis which may deviate from source geometry.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Face Based", "F", "By default, Extrusion detection anticipates closed boundaries at each end of geometry (true).  If set to false, only first / last face of mesh must have a closed boundary with other faces having border edges extruded along the deetcted direction.  An extrusion will only be created in this instance if the direction vector is normal to first or last face of mesh (planar) or geometry is a surface", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Target Extrusion Depth", "S", "If specified, the depth that detected extrusions are expected to have", GH_ParamAccess.item);
            // Index 11 is the last input here, Target Extrusion Depth, and it is optional along
            // with the five numeric inputs.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[11].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("GeometryToIfcOptions", "GEOC", "Specify geometry converted to upload into Ifc geometry", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double scale = belvaFenPriority.Instance.Database.ScaleSI;
            // Same ScaleSI-based fallbacks as the newer variant. For example, ScaleSI 0.01 gives
            // 0.05, 0.001 and 0.1.
            double scaleLength = 0.0005 / scale, scaleLine = 0.00001 / scale, tol = 0.001 / scale;
            // Default angle of one degree, converted to radians when the options are built.
            double theta = 1;
            double maxArcRadius = double.NaN;
            DA.GetData(0, ref scaleLength);
            DA.GetData(1, ref scaleLine);
            DA.GetData(2, ref tol);
            DA.GetData(3, ref theta);
            DA.GetData(4, ref maxArcRadius);
            bool merge = true, voids = true, extrusions = true, ext = true, adv = false, swept = false;
            // Same gate as before: no data on the merge flag means no output at all.
            if (DA.GetData(5, ref merge))
            {
                DA.GetData(6, ref voids);
                DA.GetData(7, ref extrusions);
                DA.GetData(8, ref adv);
                DA.GetData(9, ref swept);
                DA.GetData(10, ref ext);
                double depth = double.NaN;
                // NaN is forced when the depth input is empty.
                if (!DA.GetData(11, ref depth))
                    depth = double.NaN;
                // The initializer matches the newer variant, except that TriangulateAllFaces is
                // fixed to false instead of being read from an input.
                Ifc.IfcRepresentationItem.GeometryToIfcOptions gto = new Ifc.IfcRepresentationItem.GeometryToIfcOptions(scaleLength, db : belvaFenPriority.Instance.Database) { Tolerance = scaleLine, ShortLineLength = tol, AngleTolerance = theta * Math.PI / 180, ExtrusionFaceBased = ext, DetectVoidingFeatures = voids, MergeMeshCoPlanarFaces = merge, DetectExtrusions = extrusions, TargetExtrusionDepth = depth, GenerateAdvancedBreps = adv, GenerateSweptSolids = swept, MaxArcRadius = maxArcRadius, TriangulateAllFaces = false };
                DA.SetData(0, new GH_GeometryToIfcOptions(gto));
            }
        }

        /// <summary>
        /// Saved definitions find this variant by this GUID, so it has to stay as it is.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("445cd239-686a-471d-97b2-8634d2bed2fd"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vek; } }
    }

    /// <summary>
    /// Has eleven inputs and no Generate Swept Solid flag. Extrusion Face Based moves to index 9,
    /// Target Extrusion Depth moves to index 10, and GenerateSweptSolids is not assigned in
    /// SolveInstance.
    /// </summary>
    public class ggGeometryConvertOptions3_OBSOLETE : ggGHComp
    {
        public ggGeometryConvertOptions3_OBSOLETE() : base(ggGHCategoryPriority.DEPRECATED_PREFIX + "GeometryConvert", @"Options",
          @"GeometryConvert options when exporting IFC models.",
        ggGHCategoryPriority.ASSEMBLY_ROOT, ggGHCategoryPriority.ASSEMBLY_GENERAL + "1")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Scale", "S", "Scale or Length or Area or Volume.\nScale matches what was defined within IFC file (defaults model units) and geometry being converted to\nLength is ratio of Scale \nArea is ratio of Length squared\nVolume is ratio of Length cubed", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance", "T", "The geometric tolerance to be assumed during conversion", GH_ParamAccess.item);
            pManager.AddNumberParameter("Short Line Threshold", "L", "The threshold length below which a polyline edge in IfcPolyline should be considered duplicative of a vertex", GH_ParamAccess.item);
            pManager.AddNumberParameter("Angle Tolerance", "A", "If non-zero, then planes with equal normal within the specified angle tolerance in degrees will be processed simultaneously\nWhen converting NURBS surfaces and polylines, 0 tolerance will minimize surface area error during conversion\nWhen converting meshes, 0 tolerance by default will merge co-planar faces\n", GH_ParamAccess.item);
            pManager.AddNumberParameter("Max Arc Radius", "R", "By default, there is no limit to radius of IfcCircle (may be impractical for rendering in some applications).  Threshold for maximum radius would work only with circular plat bases (solid or hollow) of a specified depth Z (* S ^ 3)", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Merge Co-planar Mesh", "C", "By default, geometry converted from mesh will attempt to merge the mesh faces into the largest NURBS surfaces possible", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Void Detection", "V", "By default, geometry converted will attempt to detect connectivity between solids and existing voids within host elements", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Detection", "E", "By default, geometry converted will look to establish extrusions (IfcExtrudedAreaSolid) if exact solution exists to a tolerance (T). Turning off geometry detection will still attempt to solve Mapped Item or Tessellation", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Advanced Breps", "B", "By default, Advanced BReps will not be created.  IfcAdvancedBrep provides record of surface continuity seldom compliant with source geometry or continuity.  By definition, any revision to geometry or transfer to alternate applications will invalidate IfcAdvancedBrep data. Tolerance (T) must be zero; 0.00001 unit will be assumed if not so.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Face Based", "F", "By default, Extrusion detection anticipates closed boundaries at each end of geometry (true).  If set to false, only first / last face of mesh must have a closed boundary with other faces having border edges extruded along the deetcted direction.  An extrusion will only be created in this instance if the direction vector is normal to first or last face of mesh (planar) or geometry is a surface", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Target Extrusion Depth", "S", "If specified, the depth that detected extrusions are expected to have", GH_ParamAccess.item);
            // Index 10 is the depth input in this variant, not 11.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("GeometryToIfcOptions", "GEOC", "Specify geometry converted to upload into Ifc geometry", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double scale = belvaFenPriority.Instance.Database.ScaleSI;
            double scaleLength = 0.0005 / scale, scaleLine = 0.00001 / scale, tol = 0.001 / scale;
            double theta = 1;
            double maxArcRadius = double.NaN;
            DA.GetData(0, ref scaleLength);
            DA.GetData(1, ref scaleLine);
            DA.GetData(2, ref tol);
            DA.GetData(3, ref theta);
            DA.GetData(4, ref maxArcRadius);
            // Same boolean fallbacks as the newer variants, without a swept flag.
            bool merge = true, voids = true, extrusions = true, ext = true, adv = false;
            if (DA.GetData(5, ref merge))
            {
                DA.GetData(6, ref voids);
                DA.GetData(7, ref extrusions);
                DA.GetData(8, ref adv);
                // Index 9 here is Extrusion Face Based, whereas in the two newer variants index 9
                // is the swept-solid flag. Moving read code between these classes needs the
                // indexes adjusted.
                DA.GetData(9, ref ext);
                double depth = double.NaN;
                // Depth is read from index 10 and forced to NaN when empty.
                if (!DA.GetData(10, ref depth))
                    depth = double.NaN;
                // GenerateSweptSolids is left out, so the options object keeps its own value for
                // it, and TriangulateAllFaces is fixed to false.
                Ifc.IfcRepresentationItem.GeometryToIfcOptions gto = new Ifc.IfcRepresentationItem.GeometryToIfcOptions(scaleLength, db : belvaFenPriority.Instance.Database) { Tolerance = scaleLine, ShortLineLength = tol, AngleTolerance = theta * Math.PI / 180, ExtrusionFaceBased = ext, DetectVoidingFeatures = voids, MergeMeshCoPlanarFaces = merge, DetectExtrusions = extrusions, TargetExtrusionDepth = depth, GenerateAdvancedBreps = adv, MaxArcRadius = maxArcRadius, TriangulateAllFaces = false };
                DA.SetData(0, new GH_GeometryToIfcOptions(gto));
            }
        }

        /// <summary>
        /// Saved definitions find this variant by this GUID.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("b3ef9f44-ab39-4236-add2-2b8d88de460c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vek; } }
    }

    /// <summary>
    /// Oldest variant. There is no angle read in SolveInstance, the booleans start at index 3, the
    /// arc radius is the last input, and the tolerance defaults come from the active document and
    /// the database rather than from ScaleSI.
    /// </summary>
    public class ggGeometryConvertOptions2_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// The subcategory suffix "0" sets this class apart from the three other variants, which
        /// use "1".
        /// </summary>
        public ggGeometryConvertOptions2_OBSOLETE() : base(ggGHCategoryPriority.DEPRECATED_PREFIX + "GeometryConvert", @"Options",
          @"GeometryConvert options when exporting IFC models.",
        ggGHCategoryPriority.ASSEMBLY_ROOT, ggGHCategoryPriority.ASSEMBLY_GENERAL + "0")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Defaults for inputs 1 and 2 are taken once, when the inputs are registered. They use
            // the active Rhino document's absolute tolerance, or 0.001 when ActiveDoc is null. A
            // later change of the document tolerance does not update them.
            double tol = 0.001;
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (doc != null)
                tol = doc.ModelAbsoluteTolerance;
            // Scale defaults to 0, and that 0 is passed unchanged to the options constructor.
            pManager.AddNumberParameter("Scale", "S", "Scale or Length or Area or Volume.\nScale matches what was defined within IFC file (defaults model units) and geometry being converted to\nLength is ratio of Scale \nArea is ratio of Length squared\nVolume is ratio of Length cubed", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Tolerance", "T", "The geometric tolerance to be assumed during conversion", GH_ParamAccess.item, tol);
            pManager.AddNumberParameter("Short Line Threshold", "L", "The threshold length below which a polyline edge in IfcPolyline should be considered duplicative of a vertex", GH_ParamAccess.item, tol);
            pManager.AddBooleanParameter("Merge Co-planar Mesh", "C", "By default, geometry converted from mesh will attempt to merge the mesh faces into the largest NURBS surfaces possible", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Void Detection", "V", "By default, geometry converted will attempt to detect connectivity between solids and existing voids within host elements", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Detection", "E", "By default, geometry converted will look to establish extrusions (IfcExtrudedAreaSolid) if exact solution exists to a tolerance (T).", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Advanced Breps", "B", "By default, Advanced BReps will not be created.  IfcAdvancedBrep provides record of surface continuity seldom compliant with source geometry or continuity.  By definition, any revision to geometry or transfer to alternate applications will invalidate IfcAdvancedBrep data.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Extrusion Face Based", "F", "By default, Extrusion detection anticipates closed boundaries at each end of geometry (true).  If set to false, only first / last face of mesh must have a closed boundary with other faces having border edges extruded along the deetcted direction.", GH_ParamAccess.item, true);
            // Max Arc Radius comes last, at index 8, after the five booleans at indexes 3 to 7.
            pManager.AddNumberParameter("Max Arc Radius", "R", "By default, there is no limit to radius of IfcCircle (may be impractical for rendering in some applications).  Threshold for maximum radius would work only with circular plat bases (solid or hollow) of a specified depth Z (* S ^ 3)", GH_ParamAccess.item);
            // Inputs 1 and 8 are marked optional. Input 8 is the one SolveInstance reads as the
            // maximum arc radius.
            pManager[1].Optional = pManager[8].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        { pManager.AddGenericParameter("GeometryToIfcOptions", "GEOC", "Specify geometry converted to upload into Ifc geometry", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
            // Fallbacks used only when inputs 0 to 2 give no data: scale 0, the database
            // Tolerance, and NaN for the short-line length. Inputs 0 to 2 all carry persistent
            // defaults, so these locals are normally overwritten.
            double scaleLength = 0, scaleLine = db.Tolerance, tol = double.NaN;
            DA.GetData(0, ref scaleLength);
            DA.GetData(1, ref scaleLine);
            DA.GetData(2, ref tol);
            // These initial values apply only when an input gives no data. With no swept flag
            // here, GenerateSweptSolids is also left to the options object.
            bool merge = true, voids = true, extrusions = true, ext = true, adv = false;
            // The merge flag sits at index 3 here and gates the whole build, as in the other
            // variants.
            if (DA.GetData(3, ref merge))
            {
                DA.GetData(4, ref voids);
                DA.GetData(5, ref extrusions);
                DA.GetData(6, ref adv);
                DA.GetData(7, ref ext);
                double maxArcRadius = double.NaN;
                // The radius is read inside the gated block and forced to NaN when the optional
                // input is empty.
                if (!DA.GetData(8, ref maxArcRadius))
                    maxArcRadius = double.NaN;
                // TargetExtrusionDepth and AngleTolerance are not assigned in this variant, so the
                // options object keeps its own values for them.
                Ifc.IfcRepresentationItem.GeometryToIfcOptions gto = new Ifc.IfcRepresentationItem.GeometryToIfcOptions(scaleLength, db : belvaFenPriority.Instance.Database) { Tolerance = scaleLine, ExtrusionFaceBased = ext, DetectVoidingFeatures = voids, MergeMeshCoPlanarFaces = merge, DetectExtrusions = extrusions, ShortLineLength = tol, MaxArcRadius = maxArcRadius, GenerateAdvancedBreps = adv, TriangulateAllFaces = false };
                // Same wrapping and output slot as the other three components.
                DA.SetData(0, new GH_GeometryToIfcOptions(gto));
            }
        }

        /// <summary>
        /// Saved definitions find this oldest variant by this GUID, which is unrelated to the
        /// others.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("62e17609-71bd-4103-8d4f-f6892c074c5f"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vek; } }
    }
}
