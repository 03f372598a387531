/*
 * A hidden Grasshopper component that gathers BCF markups into a ModelArchive keyed by topic Guid,
 * writes the archive to the given base path and outputs that path. Snapshots are added from the
 * active Rhino document before writing and cleared afterwards. Then every ggGuidCompBCF in the
 * same Grasshopper document is expired.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Collections;
using Rhino.Geometry;
using Rhino.Display;
using Rhino.DocObjects;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
    public class ggWriteBCFFile_OBSOLETE : ggWriteBCFFileBase
    {
        public override Guid ComponentGuid { get { return new Guid("6f4733e7-76e0-42c7-9e5b-bfb732e09d9b"); } }
        protected override Bitmap Icon { get { return Properties.Resources.gg; } }
        public ggWriteBCFFile_OBSOLETE() { }
        /// <summary>
        /// Hidden exposure keeps it off the component panel while definitions that already contain
        /// it still load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("BasePath", "BP", "BasePath", GH_ParamAccess.item);
            pManager.AddGenericParameter("BCF Items", "BCF", "BCF MarkUp Items (Comments)", GH_ParamAccess.list);
            pManager.AddGenericParameter("BCF Viewpoints", "VP", "BCF Viewpoints (Camera views)", GH_ParamAccess.item);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("paths", "paths", "paths", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            #region Inputs
            string path = "";
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (!DA.GetData(0, ref path))
                return;
            List<GH_BCFMarkUp> itemObjs = new List<GH_BCFMarkUp>();
            // As with the base path, a failed read of the markup list ends the solve with nothing
            // written or output.
            if (!DA.GetDataList(1, itemObjs))
                return;
            ModelArchive brw = new ModelArchive();
            List<BcfMarkUp> items = new List<BcfMarkUp>();
            foreach(GH_BCFMarkUp itemObj in itemObjs)
            {
                BcfMarkUp m = itemObj.Value as BcfMarkUp;
                items.Add(m);
                Guid g = m.Topic.Guid;
                // Each topic Guid may occur once: if two markups share one, an error is raised and
                // the solve returns before anything is written.
                if (brw.Topics.ContainsKey(g))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid Viewpoint input containing duplicate viewpoints, Guid = " + g.ToString());
                    return;
                }
                else
                    brw.Topics[g] = m;
            }
            #endregion

            #region Solution
            addSnapShots(items, doc);
            brw.WriteArchive(path);
            DA.SetData(0, path);
            #endregion
            // The early returns above happen before addSnapShots, so clearing is only needed here,
            // after the archive is written.
            clearSnapShots();
            foreach(IGH_DocumentObject o in OnPingDocument().Objects)
            {
                ggGuidCompBCF go = o as ggGuidCompBCF;
                if (go != null)
                    go.ExpireSolution(true);
            }
        }
    }
}
