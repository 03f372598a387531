/*
 * Five Grasshopper components build BCF markup objects from canvas inputs: a component reference,
 * a perspective camera, an orthogonal camera, and two snapshot definitions. Each SolveInstance
 * reads its required inputs in order and returns without setting output as soon as one is missing.
 * Otherwise it builds the ZenviNia.BCF object and wraps it in a GH_ goo type so that downstream
 * components can consume it. The camera components multiply positions, view direction and height
 * by GGRhino.mScaleFromCAD before building. The snapshot components take a visualization info
 * produced by another component and attach an image path to it.
 */
using System;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;

using System.Windows.Forms;
using System.Linq;

using Grasshopper.Kernel.Undo;
using Grasshopper.Kernel.Special;

using Grasshopper.GUI;

using ZenviNia.Ifc;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
    /// <summary>
    /// Builds one BcfComponent, keyed by a style id, with an optional IFC GlobalId and originating
    /// system.
    /// </summary>
    public class ggCreateBCF_Component : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("b0c6f47c-3ff8-49b8-a2f7-189a6871e200"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
        public ggCreateBCF_Component() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "BCFComponent", "ggCreateBCFComponent", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("StyleId", "StyleId", "A name that references a visual style out of the MarkupPropertiesSet file.", GH_ParamAccess.item);
            pManager.AddTextParameter("IfcGuid", "IfcGuid[opt]", "IFC/GlobalId that identifies the component", GH_ParamAccess.item);
            pManager.AddTextParameter("OriginatingSytem", "OriginatingSytem[opt]", "The system this item originates from", GH_ParamAccess.item);
            // Marking inputs 1 and 2 optional lets the component solve when only StyleId is wired.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF Component", "BCFComponent", "ggBCFComponent", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string sid = "";
            // StyleId is the only required input; without it no output is set for this iteration.
            if (DA.GetData(0, ref sid))
            {
                string ifcguid = "";
                string os = "";
                BcfComponent component = new BcfComponent(sid);
                // Optional values are assigned only when supplied, so an unwired input leaves the
                // property as the BcfComponent constructor set it.
                if (DA.GetData(1, ref ifcguid))
                    component.ComponentId = ifcguid;
                if (DA.GetData(2, ref os))
                    component.OriginatingSystem = os;
                DA.SetData(0, new GH_BCFComponent(component));
            }
        }
    }

    /// <summary>
    /// Builds a perspective camera from a viewpoint, a target point, an up vector and a field of
    /// view.
    /// </summary>
    public class ggCreateBCF_PerspectiveCamera : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("4e343d39-57d9-42ed-9624-9527a1278fcf"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
        public ggCreateBCF_PerspectiveCamera() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "BCFPerspectiveCamera", "ggCreateBCFPerspectiveCamera", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddPointParameter("ViewPoint", "ViewPoint", "ViewPoint location in project model units", GH_ParamAccess.item);
            pManager.AddPointParameter("TargetPoint", "TargetPoint", "TargetPoint location in project model units", GH_ParamAccess.item);
            // The default up vector is world Z, so the camera stays level when nothing is wired
            // here.
            pManager.AddVectorParameter("ViewUp", "ViewUp", "ViewUp direction in project model units", GH_ParamAccess.item, new Vector3d(0,0,1));
            pManager.AddNumberParameter("Field Of View", "FoV", "Horizontal field of view in angles", GH_ParamAccess.item, 45);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF Camera", "BCFCamera", "ggBCFCamera", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d universe = Point3d.Unset;
            if (DA.GetData(0, ref universe))
            {
                Point3d target = Point3d.Unset;
                Vector3d up = new Vector3d(0, 0, 1);
                // Both calls must succeed before a camera is built, and they short-circuit: if no
                // target arrives, up is never read.
                if (DA.GetData(1, ref target) && DA.GetData(2, ref up))
                {
                    double fov = 45;
                    // The return value is ignored, so fov keeps 45 when no value arrives.
                    DA.GetData(3, ref fov);
                    // The direction is target minus viewpoint and is not normalized, so its length
                    // carries the distance. For example, viewpoint (0,0,0) and target (10,0,0)
                    // give (10,0,0) times the scale factor.
                    Vector3d dir = (target - universe) * ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
                    // The viewpoint and direction are scaled, but the up vector and the field of
                    // view are passed as given.
                    BcfPerspectiveCamera cam = new BcfPerspectiveCamera(new BcfPoint(universe * ZenviNia.SolviFen.GGRhino.mScaleFromCAD), new DoubleVector3(dir), new DoubleVector3(up), fov);
                    // The result is wrapped in GH_BCFPerspectiveCamera, while the orthogonal
                    // component below uses GH_BCFCamera.
                    DA.SetData(0, new GH_BCFPerspectiveCamera(cam));
                }
            }
        }
    }
    /// <summary>
    /// Builds an orthogonal camera; its inputs match the perspective one, except that a view height
    /// replaces the field of view.
    /// </summary>
    public class ggCreateBCF_OrthogonalCamera : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("f7b02649-cc1c-4c87-865f-92698c1d1007"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
        public ggCreateBCF_OrthogonalCamera() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "BCFOrthogonalCamera", "ggCreateBCFOrthogonalCamera", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddPointParameter("ViewPoint", "ViewPoint", "ViewPoint location in project model units", GH_ParamAccess.item);
            pManager.AddPointParameter("TargetPoint", "TargetPoint", "TargetPoint location in project model units", GH_ParamAccess.item);
            pManager.AddVectorParameter("ViewUp", "ViewUp", "ViewUp direction in project model units", GH_ParamAccess.item, new Vector3d(0, 0, 1));
            // Height has no default value and is not marked optional.
            pManager.AddNumberParameter("Height", "Height", "Vertical height of the orthogonal camera, which determines the zoom level", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF Camera", "BCFCamera", "ggBCFCamera", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d universe = Point3d.Unset;
            if (DA.GetData(0, ref universe))
            {
                Point3d target = Point3d.Unset;
                Vector3d up = new Vector3d(0, 0, 1);
                if (DA.GetData(1, ref target) && DA.GetData(2, ref up))
                {
                    // h starts at 1 and keeps that value if GetData yields nothing.
                    double h = 1;
                    DA.GetData(3, ref h);
                    Vector3d dir = (target - universe) * ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
                    // The height is scaled by the same factor as the points. A height of 20
                    // becomes 20 times mScaleFromCAD, so the zoom stays consistent with the
                    // converted coordinates.
                    OrthogonalCamera cam = new OrthogonalCamera(new BcfPoint(universe * ZenviNia.SolviFen.GGRhino.mScaleFromCAD), new DoubleVector3(dir), new DoubleVector3(up), h * ZenviNia.SolviFen.GGRhino.mScaleFromCAD);
                    DA.SetData(0, new GH_BCFCamera(cam));
                }
            }
        }
    }
    /// <summary>
    /// Defines a snapshot from an image path and a visualization info. It can also rename the
    /// snapshot, flag it for deletion, or capture the active Rhino view into it.
    /// </summary>
    public class ggCreateBCF_DefineSnapshot : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("9d37439c-e56d-4f50-bd68-5a7816a984c6"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
        public ggCreateBCF_DefineSnapshot() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "DefineSnapshot", "ggCreateBCF_DefineSnapshot", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("ImagePath", "ImagePath", "Image filename", GH_ParamAccess.item);
            pManager.AddGenericParameter("Visualization Info", "VisualizationInfo", "ggVisualizationInfo", GH_ParamAccess.item);
            pManager.AddTextParameter("Snapshot Description", "Description[opt]", "Snapshot Description", GH_ParamAccess.item);
            // Delete and Capture both default to false, so an unwired component only defines the
            // snapshot.
            pManager.AddBooleanParameter("Delete", "Delete", "Delete snapshot from the BCF markup", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Capture Active View", "Capture", "Capture the Active View", GH_ParamAccess.item, false);
            // Only the description is optional; ImagePath and Visualization Info are required.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Snapshot Info", "Snapshot", "ggSnapshot", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string imagePath = "";
            if (DA.GetData(0, ref imagePath))
            {
                GH_BCFVisualizationInfo vi = null;
                if (DA.GetData(1, ref vi))
                {
                    string desc = "";
                    // The 'as' cast hands null to the constructor if the wrapped value is not a
                    // BcfVisualizationInfo.
                    DefineSnapshot snapshot = new DefineSnapshot(vi.Value as BcfVisualizationInfo, imagePath);
                    if (DA.GetData(2, ref desc))
                        snapshot.SnapshotName = desc + (desc.ToLower().EndsWith(".png") ? "" : ".png");
                    bool capture = false;
                    bool delete = false;
                    DA.GetData(3, ref delete);
                    DA.GetData(4, ref capture);
                    // Delete is always assigned, so an unwired input explicitly sets it to false.
                    snapshot.Delete = delete;
                    // Capture runs only when requested, after the name and delete flag are set,
                    // and it targets Rhino's active document at solve time.
                    if (capture)
                        snapshot.CaptureImage(Rhino.RhinoDoc.ActiveDoc);
                    DA.SetData(0, new GH_DefineSnapshot(snapshot));
                }
            }
        }
    }
    /// <summary>
    /// Hidden variant with only the first three inputs; it has no delete or capture options.
    /// </summary>
    public class ggCreateBCF_DefineSnapshot_OBSOLETE : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("1b9dede4-919b-4719-9633-ad2cc8c13a88"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
        public ggCreateBCF_DefineSnapshot_OBSOLETE() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "DefineSnapshot", "ggCreateBCFDefineSnapshot", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
        /// <summary>
        /// The hidden exposure keeps this component off the toolbar.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter("ImagePath", "ImagePath", "Image filename", GH_ParamAccess.item);
            pManager.AddGenericParameter("Visualization Info", "VisualizationInfo", "ggVisualizationInfo", GH_ParamAccess.item);
            pManager.AddTextParameter("Snapshot Description", "Description[opt]", "Snapshot Description", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Snapshot Info", "Snapshot", "ggSnapshot", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string path = "";
            if (DA.GetData(0, ref path))
            {
                GH_BCFVisualizationInfo vi = null;
                // A missing visualization info ends the solve early without setting output.
                if (!DA.GetData(1, ref vi))
                    return;
                DefineSnapshot snapshot = new DefineSnapshot(vi.Value as BcfVisualizationInfo, path);
                string desc = "";
                // Unlike the newer component, the description is used as given, with no ".png"
                // appended.
                if (DA.GetData(2, ref desc))
                    snapshot.SnapshotName = desc;
                DA.SetData(0, new GH_DefineSnapshot(snapshot));
            }
        }
    }
}
