/*
 * Wraps BCF library objects in Grasshopper goo types so they can travel along component wires. It
 * also adds a parameter that captures a perspective camera from a Rhino viewport, and a goo for
 * snapshot definitions. GH_BCFEntity holds the object and renders its XML once at construction for
 * display. It is the base for one thin subclass per BCF kind, each of which only adds constructors
 * that pass the object up. Only the perspective camera persists its data through Read and Write;
 * the base versions report success without storing anything.
 */
using System;
using ZenviNia.BCF;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.BCF
{
    /// <summary>
    /// Value is null when built with the parameterless constructor; TypeName and TypeDescription
    /// then fall back to "BCF Entity", and ToString returns an empty string.
    /// </summary>
    public class GH_BCFEntity : GH_Goo<BcfEntity>
    {
        /// <summary>
        /// Display text is cached once by the entity constructor and is not updated anywhere else
        /// in this file. It therefore does not follow later changes to Value, including a Value
        /// assigned by Read.
        /// </summary>
        private string print = "";
        public GH_BCFEntity() : base() { }
        /// <summary>
        /// Copies made here share the same entity instance; the underlying BCF
        /// object is not cloned.
        /// </summary>
        internal GH_BCFEntity(GH_BCFEntity bcfEntity) : this(bcfEntity.Value) { }
        /// <summary>
        /// Serializes the entity into a throwaway XmlDocument and keeps the element's outer XML as
        /// display text; when ToXml returns null, the keyword from getKW is used instead.
        /// </summary>
        internal GH_BCFEntity(BcfEntity bcfEntity) : base(bcfEntity)
        {
            System.Xml.XmlElement xml = bcfEntity.ToXml(new System.Xml.XmlDocument(), 3);
            if (xml == null)
                print = bcfEntity.getKW;
            else
                print = xml.OuterXml;
        }
        /// <summary>
        /// Rejects every source, so no other Grasshopper data is converted into this wrapper here.
        /// </summary>
        public override bool CastFrom(Object source)
        {
            return false;
        }
        /// <summary>
        /// MemberwiseClone makes a shallow copy: the duplicate shares Value, the cached text and,
        /// in subclasses, reference fields such as a topic's camera list or a viewpoint's snapshot.
        /// </summary>
        public override IGH_Goo Duplicate() { return (IGH_Goo)MemberwiseClone(); }

        override public bool IsValid => true;
        public override string TypeDescription => Value == null ? "BCF Entity" : Value.getKW;

        public override string TypeName => Value == null ? "BCF Entity" : Value.getKW;

        #region load-save
        /// <summary>
        /// Nothing is read here, so a wrapper restored from a document keeps whatever Value its
        /// constructor gave, which is null for the parameterless one. GH_BCFPerspectiveCamera
        /// overrides both Read and Write to store real data.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return true;
        }

        /// <summary>
        /// Writes nothing and still reports success, so saving never fails for the base entity
        /// types.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
        #endregion
        public override string ToString() { return print; }
    }
    public class GH_BCFComponent : GH_BCFEntity
    {
        public GH_BCFComponent() : base() { }
        internal GH_BCFComponent(BcfComponent a) : base(a) { }
        public GH_BCFComponent(GH_BCFComponent component) : base(component.Value) { }
    }
    public class GH_BCFComponents : GH_BCFEntity
    {
        public GH_BCFComponents() : base() { }
        internal GH_BCFComponents(ZenviNia.BCF.BcfComponents bcfEntity) : base(bcfEntity) { }
        public GH_BCFComponents(GH_BCFComponents component) : base(component.Value) { }
    }
    public class GH_BCFComponentsColoring : GH_BCFEntity
    {
        public GH_BCFComponentsColoring() : base() { }
        internal GH_BCFComponentsColoring(BcfComponentsColoring a) : base(a) { }
        public GH_BCFComponentsColoring(GH_BCFComponentsColoring coloring) : base(coloring.Value) { }
    }
    public class GH_BCFComponentVisibility : GH_BCFEntity
    {
        public GH_BCFComponentVisibility() : base() { }
        internal GH_BCFComponentVisibility(BcfComponentVisibility a) : base(a) { }
        public GH_BCFComponentVisibility(GH_BCFComponentVisibility visibility) : base(visibility.Value) { }
    }
    public class GH_BCFProjectExtension : GH_BCFEntity
    {
        public GH_BCFProjectExtension() : base() { }
        internal GH_BCFProjectExtension(BcfProjectExtension a) : base(a) { }
        public GH_BCFProjectExtension(GH_BCFProjectExtension project) : base(project.Value) { }
    }
    public class GH_BCFMarkUp : GH_BCFEntity
    {
        public GH_BCFMarkUp() : base() { }
        internal GH_BCFMarkUp(BcfMarkUp markUp) : base(markUp) { }
        public GH_BCFMarkUp(GH_BCFMarkUp markUp) : base(markUp.Value) { }
    }
    public class GH_BCFTopic : GH_BCFEntity
    {
        /// <summary>
        /// Starts empty for each newly constructed wrapper, but a Duplicate made through the
        /// inherited MemberwiseClone shares this same list object with the original.
        /// </summary>
        internal System.Collections.Generic.List<BcfVisualizationInfo> cameras = new System.Collections.Generic.List<BcfVisualizationInfo>();
        public GH_BCFTopic() : base() { }
        internal GH_BCFTopic(BcfTopic topic) : base(topic) { }
        public GH_BCFTopic(GH_BCFTopic topic) : base(topic.Value) { }
    }
    public class GH_BCFVisualizationInfo : GH_BCFEntity
    {
        public GH_BCFVisualizationInfo() : base() { }
        internal GH_BCFVisualizationInfo(BcfVisualizationInfo viewpoing) : base(viewpoing) { }
        public GH_BCFVisualizationInfo(GH_BCFVisualizationInfo info) : base(info.Value) { }
    }
    public class GH_BCFBitmap : GH_BCFEntity
    {
        public GH_BCFBitmap() : base() { }
        internal GH_BCFBitmap(BcfBitmap viewpoing) : base(viewpoing) { }
        public GH_BCFBitmap(GH_BCFBitmap bitmap) : base(bitmap.Value) { }
    }
    public class GH_BCFViewpoint : GH_BCFEntity
    {
        /// <summary>
        /// These three fields start null and are not set by any constructor here; the inherited
        /// Duplicate copies their references rather than the objects.
        /// </summary>
        internal DefineSnapshot snapshot = null;
        internal BcfVisualizationInfo camera;
        internal Snippet bimSnippet;
        public GH_BCFViewpoint() : base() { }
        internal GH_BCFViewpoint(BcfViewpoint viewpoing) : base(viewpoing) { }
        public GH_BCFViewpoint(GH_BCFViewpoint viewpoing) : base(viewpoing.Value) { }
    }
    public class GH_BCFComment : GH_BCFEntity
    {
        public GH_BCFComment() : base() { }
        internal GH_BCFComment(BcfComment comment) : base(comment) { }
        public GH_BCFComment(GH_BCFComment comment) : base(comment.Value) { }
    }
    /// <summary>
    /// TypeName is fixed to "BCF Camera" instead of the entity keyword, while TypeDescription still
    /// comes from the base class.
    /// </summary>
    public class GH_BCFCamera : GH_BCFEntity, IGH_Goo, GH_IO.GH_ISerializable
    {
        public GH_BCFCamera() : base() { }
        internal GH_BCFCamera(BcfCamera camera) : base(camera) { }
        public GH_BCFCamera(GH_BCFCamera camera) : base(camera.Value) { }
        public override string TypeName => "BCF Camera";
    }
    public class GH_BCFPerspectiveCamera : GH_BCFCamera
    {
        public GH_BCFPerspectiveCamera() : base() { }
        internal GH_BCFPerspectiveCamera(BcfPerspectiveCamera camera) : base(camera) { }
        public GH_BCFPerspectiveCamera(GH_BCFPerspectiveCamera perspectiveCamera) : base(perspectiveCamera.Value as BcfPerspectiveCamera) { }

        public override string TypeName => "BCF PerspectiveCamera";

        /// <summary>
        /// Goes through the copy constructor, so the result is a new wrapper with freshly computed
        /// display text around the same BcfPerspectiveCamera instance.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_BCFPerspectiveCamera(this); }
        
        /// <summary>
        /// Stores the position, direction and up vector as three GH_Point3D entries and the field
        /// of view as a double. Read looks up the same key strings, so renaming a key here stops
        /// saved files from loading these values.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            base.Write(writer);
            BcfPerspectiveCamera camera = Value as BcfPerspectiveCamera;
            Rhino.Geometry.Point3d p = camera.CameraViewPoint.ToPoint3d();
            writer.SetPoint3D("BCF-ViewPoint", new GH_IO.Types.GH_Point3D(p.X, p.Y, p.Z));
            Rhino.Geometry.Vector3d v = camera.CameraDirection.ToVector3d();
            Rhino.Geometry.Vector3d u = camera.CameraUpVector.ToVector3d();
            writer.SetPoint3D("BCF-Direction", new GH_IO.Types.GH_Point3D(v.X, v.Y, v.Z));
            writer.SetPoint3D("BCF-Up", new GH_IO.Types.GH_Point3D(u.X, u.Y, u.Z));
            writer.SetDouble("BCF-FieldOfView", camera.FieldOfView);
            return true;
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            base.Read(reader);
            // Each point keeps its initial value from new GH_Point3D() when its key is missing,
            // since the TryGetPoint3D results are not checked.
            GH_IO.Types.GH_Point3D viewPoint = new GH_IO.Types.GH_Point3D(), direction = new GH_IO.Types.GH_Point3D(), up = new GH_IO.Types.GH_Point3D();
            reader.TryGetPoint3D("BCF-ViewPoint", ref viewPoint);
            reader.TryGetPoint3D("BCF-Direction", ref direction);
            reader.TryGetPoint3D("BCF-Up", ref up);
            // 60 is the field of view used when the key is absent from the stored data.
            double fieldOfView = 60;
            reader.TryGetDouble("BCF-FieldOfView", ref fieldOfView);
            // Value is replaced with a newly built camera rather than updated in place, so other
            // wrappers sharing the old camera object are not affected.
            Value = new BcfPerspectiveCamera(new BcfPoint(viewPoint.x, viewPoint.y, viewPoint.z), new DoubleVector3(direction.x, direction.y, direction.z),
                    new DoubleVector3(up.x, up.y, up.z), fieldOfView);
            return true;
        }
    }
    /// <summary>
    /// A persistent parameter whose single-value prompt lets the user pick a Rhino view and stores
    /// that view's camera.
    /// </summary>
    public class ggAdoptPerspectiveCameraParam : GH_PersistentParam<GH_BCFPerspectiveCamera>
    {
        public ggAdoptPerspectiveCameraParam() : base(
          "BCF PerspectiveCamera",
          "PerspectiveCam",
          "Adopt a PerspectiveCamera from current viewer (position and directions)",
          GH.ggGHPanel.category,
          GH.ggGHPanel.subCategoryIO)
        { }

        public override Guid ComponentGuid => new Guid("ed8383e0-50b1-4404-be45-7b93d95d8682");
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BCFBIM;
        /// <summary>
        /// Returns cancel when view picking is cancelled, or when the picked view is not a
        /// perspective projection (after showing an error dialog). Otherwise the camera is built
        /// from the view's main viewport.
        /// </summary>
        protected override GH_GetterResult Prompt_Singular(ref GH_BCFPerspectiveCamera value)
        {
            Rhino.Display.RhinoView view = null;
            if (Rhino.Input.RhinoGet.GetView("Select active viewport", out view) == Rhino.Commands.Result.Cancel)
                return GH_GetterResult.cancel;
            if(view.MainViewport.IsPerspectiveProjection)
            {
                value = new GH_BCFPerspectiveCamera(new BcfPerspectiveCamera(view.MainViewport));
                return GH_GetterResult.success;
            }
            Rhino.UI.Dialogs.ShowMessage("Active viewport must be perspective", "Invalid Command", Rhino.UI.ShowMessageButton.OK, Rhino.UI.ShowMessageIcon.Error);
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Prompting for several values is not offered; every call throws.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref System.Collections.Generic.List<GH_BCFPerspectiveCamera> values)
        {
            throw new Exception("This component only supports a single value.");
        }
    }
    /// <summary>
    /// Unlike GH_BCFEntity, this goo has no parameterless constructor. Its ToString always returns
    /// a fixed label rather than any content from the snapshot.
    /// </summary>
    public class GH_DefineSnapshot : GH_Goo<ZenviNia.BCF.DefineSnapshot>
    {
        public GH_DefineSnapshot(GH_DefineSnapshot o) : base(o.Value) { }
        public GH_DefineSnapshot(ZenviNia.BCF.DefineSnapshot o) : base(o) { }
        public override bool IsValid => true;
        public override string TypeName => "BCF DefineSnapshot";
        public override string TypeDescription => "Snapshot of the 3D scene of the viewpoint in bim app.";
        public override string ToString() { return "BCF Snapshot"; }
        /// <summary>
        /// Builds a new wrapper around the same DefineSnapshot instance; the snapshot itself is not
        /// copied.
        /// </summary>
        public override IGH_Goo Duplicate() { return new GH_DefineSnapshot(this); }
    }
}
