/*
 * Grasshopper components that rewrite BCF archives on disk. One component copies an archive to a
 * new path with a Rhino transform applied, after scaling the transform's translation part by the
 * CAD scale factor. A shared base class records every snapshot image it attaches to a markup
 * topic. The writer component uses it to capture images from the active Rhino document, write the
 * archive with them, and then take them back off the input topics. After writing, every
 * ggGuidCompBCF component in the same Grasshopper document is expired so it solves again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
    public class ggTransformBCFFile : ggGHComp
    {
        public override Guid ComponentGuid { get { return new Guid("d1ce8ffb-9a00-488d-8e43-2f29d8a91c31"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ggBCF; } }
        public ggTransformBCFFile() : base(ggGHInfo.NamePrefix + "Document", "Transforms a BCF file by transformation matrix.", "Document", ggGHInfo.Category, ggGHInfo.SubCategory) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        /// <summary>
        /// SolveInstance reads the transform at index 0, the source path at 1 and the target path
        /// at 2, so any change to this order must be made in both methods.
        /// </summary>
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTransformParameter("Transform", "T", "Transformation Matrix", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("File", "F", "Path to BCF file", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("New file", "N", "Path to new file or empty to overwrite existing file", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string f = "";
            string newFile = "";
            // Starting from Identity gives t a value before GetData runs; if the input is unset,
            // GetData returns false and the method exits before t is used.
            Rhino.Geometry.Transform t = Rhino.Geometry.Transform.Identity;
            // If any of the three inputs is missing, the solve ends here with no message and no
            // file is touched.
            if (!DA.GetData(0, ref t))
                return;
            if (!DA.GetData(1, ref f))
                return;
            if (!DA.GetData(2, ref newFile))
                return;
            try
            {
                // Only the translation column (rows 0 to 2, column 3) is multiplied by s;
                // rotation, scaling and shear entries stay as given. Example: with s = 0.001, a
                // move of (1000, 0, 0) becomes (1, 0, 0).
                double s = ZenviNia.SolviFen.GGRhino.mScaleFromCAD;
                t[0, 3] = t[0, 3] * s;
                t[1, 3] = t[1, 3] * s;
                t[2, 3] = t[2, 3] * s;
                ModelArchive.CopyWithTransform(f, newFile, t);
            }
            catch (Exception ex)
            {
                // Any exception thrown while scaling or copying is shown as an error message on
                // this component instead of propagating out of the solve.
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, ex.Message);
            }
        }
    }
    /// <summary>
    /// Adds captured images to topic objects that arrive as inputs, and remembers exactly which
    /// images it added so clearSnapShots can remove them again.
    /// </summary>
    public abstract class ggWriteBCFFileBase : ggGHComp
    {
        public ggWriteBCFFileBase() : base(ggGHInfo.NamePrefix + "Document", "File BCF", "Document", ggGHInfo.Category, ggGHInfo.SubCategory) { }
        /// <summary>
        /// Pairs each topic with the images this component appended to it; only topics that gained
        /// at least one image are listed.
        /// </summary>
        List<Tuple<BcfTopic, List<SnapShot>>> watchedSnapShots = new List<Tuple<BcfTopic, List<SnapShot>>>();
        /// <summary>
        /// Removes each recorded image from its own topic's SnapshotImages list and then empties
        /// the record, which leaves every topic with the images it had before addSnapShots. A
        /// second call does nothing, because the record is already empty.
        /// </summary>
        internal void clearSnapShots()
        {
            foreach(Tuple<BcfTopic, List<SnapShot>> tpl in watchedSnapShots)
                foreach (SnapShot ss in tpl.Item2)
                    tpl.Item1.SnapshotImages.Remove(ss);
            watchedSnapShots.Clear();
        }
        /// <summary>
        /// For each topic, captures one image per DefineSnapshot entry from the given document and
        /// appends it to SnapshotImages. A null capture is skipped, and a capture that throws is
        /// reported before the loop moves on. Example: with three entries where the second throws,
        /// the topic gains two images and the component shows one error.
        /// </summary>
        internal void addSnapShots(List<BcfMarkUp> markups, Rhino.RhinoDoc doc)
        {
            foreach(BcfMarkUp markUp in markups)
            {
                BcfTopic header = markUp.Topic;
                List < SnapShot > addedSnapShots = new List < SnapShot >();
                foreach (ZenviNia.BCF.DefineSnapshot bcf in header.Snapshots)
                {
                    try
                    {
                        SnapShot ss = bcf.CaptureImage(doc);
                        if (ss != null)
                        {
                            addedSnapShots.Add(ss);
                            header.SnapshotImages.Add(ss);
                        }
                    }
                    catch (Exception ex)
                    {
                        AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, ex.Message);
                    }
                }
                // Topics that gained no images are not recorded, so clearSnapShots skips them.
                if (addedSnapShots.Count > 0)
                    watchedSnapShots.Add(new Tuple<BcfTopic, List<SnapShot>>(header, addedSnapShots));
            }
        }
    }
    /// <summary>
    /// Writes the input markups to a BCF archive at the given path and outputs that path once the
    /// write has finished.
    /// </summary>
    public class ggWriteBCFFile : ggWriteBCFFileBase
    {
        public override Guid ComponentGuid { get { return new Guid("bf64f51f-b931-4e4c-bb97-ff90a6120d91"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ggBCF; } }
        public ggWriteBCFFile() : base() { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.secondary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("File", "F", "BCF File path", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("MarkUps", "M", "MarkUps to write to BCF File", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddGenericParameter("", "Metric", "To describe File Units: Unspecified - CAD, 1.0 - Metre", Grasshopper.Kernel.GH_ParamAccess.item);
            // Defaults to false, so this input never stops a solve; its value picks the archive
            // format version.
            pManager.AddBooleanParameter("Perspective", "P", "Viewpoint Perspective Camera", Grasshopper.Kernel.GH_ParamAccess.item, false);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) { pManager.AddTextParameter("File", "F", "File", Grasshopper.Kernel.GH_ParamAccess.item); }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string newFile = "";
            // Without a file path or a markup list, the component exits before it creates an
            // archive or captures any image.
            if (!DA.GetData(0, ref newFile))
                return;
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            List<GH_BCFMarkUp> wrappedMarkups = new List<GH_BCFMarkUp>();
            if (!DA.GetDataList(1, wrappedMarkups))
                return;
            ModelArchive bcfFile = new ModelArchive();
            bool persp = false;
            DA.GetData(3, ref persp);
            // Example: P = true writes format 3.0; P = false or unset writes 2.1.
            bcfFile.FormatVersion = persp ? 3.0 : 2.1;
            List<BcfMarkUp> markUps = new List<BcfMarkUp>();
            foreach (GH_BCFMarkUp wrapped in wrappedMarkups)
            {
                BcfMarkUp ifcMarkUp = (object)wrapped.Value as BcfMarkUp;
                markUps.Add(ifcMarkUp);
                Guid guid = ifcMarkUp.Topic.Guid;
                // Topics are keyed by their Guid. A second markup with a Guid already added stops
                // the whole solve with an error. This happens before any image is captured or any
                // file is written, so there is nothing to undo.
                if (bcfFile.Topics.ContainsKey(guid))
                {
                    AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Tyring to add two MarkUps with same Guid: " + guid.ToString());
                    return;
                }
                bcfFile.Topics[guid] = ifcMarkUp;
            }
            // Images are attached before WriteArchive so the archive includes them. clearSnapShots
            // then removes them, so the input markups do not carry them into the next solve.
            addSnapShots(markUps, doc);
            bcfFile.WriteArchive(newFile);
            DA.SetData(0, newFile);
            clearSnapShots();
            // Each ggGuidCompBCF in this Grasshopper document is expired with recompute requested,
            // so it solves again after the new file is written.
            foreach (Grasshopper.Kernel.IGH_DocumentObject obj in OnPingDocument().Objects)
            {
                ZenviNia.GH.ggGuidCompBCF comp = obj as ZenviNia.GH.ggGuidCompBCF;
                if (comp != null)
                    comp.ExpireSolution(true);
            }
        }
    }
}
