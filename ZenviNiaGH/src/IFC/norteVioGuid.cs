/*
 * Grasshopper components for IFC global ids. They generate and remember a list of ids, hash a name
 * into an id, convert between a Guid and IFC id text in both directions, and write a Guid onto an
 * IFC object. Only the list generator keeps state. It saves its ids in the document under its
 * instance guid, so repeated solves and reopened files give back the same ids for the same
 * positions. The generator and the name hasher check the license first; a failed check adds an
 * error message, but they still produce output.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class norteVioGuid : GH_Component
    {
        /// <summary>
        /// Ids handed out so far, in order. The list only grows and is written with the document,
        /// so index i keeps the same id across solves and reopenings.
        /// </summary>
        protected List<string> mIds = new List<string>();
        public norteVioGuid()
            : base(egg.Insert.IFC + "Guid", "IFCG", "IFC Guid", egg.Category.IFC, egg.SubCategory.Prefix + "Misc")
        {
        }
        /// <summary>
        /// Restores saved ids from text of the form "instance guid:id1:id2". They are taken only
        /// when the first part matches this component's InstanceGuid, ignoring case. Any error is
        /// swallowed, and base.Read still runs.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            try
            {
                if (reader.ChunkExists(egg.Insert.IFC))
                {
                    GH_IReader reader2 = reader.FindChunk(egg.Insert.IFC);
                    if (reader2 != null)
                    {
                        string[] items = reader2.GetString("GUIDs").Split(new char[] { ':' });
                        int n = items.Length;
                        if (string.Compare(InstanceGuid.ToString(), items[0], true) == 0)
                        {
                            for (int i = 1; i < n; i++)
                                mIds.Add(items[i]);
                        }
                    }
                }
            }
            catch(Exception) { }
            return base.Read(reader);
        }

        /// <summary>
        /// Writes the ids after the InstanceGuid, joined with ':'; for example, guid G with ids a
        /// and b gives "G:a:b". With no ids, no chunk is written, so Read finds nothing to restore.
        /// </summary>
        public override bool Write(GH_IWriter writer)
        {
            string s = "";
            for (int i = 0; i < mIds.Count; i++)
                s += ":" + mIds[i];
            if (s != "")
                writer.CreateChunk(egg.Insert.IFC).SetString("GUIDs", InstanceGuid.ToString() + s);
            return base.Write(writer);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The count defaults to 1, so an unconnected input yields a single id.
            pManager.AddIntegerParameter("Count", "N", "Number of Ids required", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Guids", "G", "Guids", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                string message = "";
                // A failed validation only adds an error message; the ids are still produced.
                var msgLvl = belvaFenPriority.Instance.Validate(ref message);
                if (msgLvl != VALIDATE.VALID)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message + "Limited to " + ggGrasshopperUtil.TRIALLIMIT.ToString() + " items in trial version");

                GH_Integer inum = null;
                if (DA.GetData(0, ref inum))
                {
                    List<GH_String> ghStrs = new List<GH_String>();
                    int inNum = inum.Value;
                    // When fewer ids are asked for than are stored, the first inNum are output and
                    // the rest are kept for later. A zero or negative count gives an empty list.
                    if (inNum < mIds.Count)
                    {
                        for (int i = 0; i < inNum; i++)
                            ghStrs.Add(new GH_String(mIds[i]));
                    }
                    else
                    {
                        foreach (string s in mIds)
                            ghStrs.Add(new GH_String(s));
                        // Missing ids are created, encoded and appended to the stored list. For
                        // example, 3 stored and a count of 5 outputs those 3 plus 2 new ones; a
                        // later count of 2 gives back the first two.
                        for (int i = mIds.Count; i < inNum; i++)
                        {
                            string id = ParserIfc.EncodeGuid(Guid.NewGuid());
                            mIds.Add(id);
                            ghStrs.Add(new GH_String(mIds[i]));
                        }
                    }
                    // Newly made ids stay only in memory until the document is written.
                    DA.SetDataList(0, ghStrs);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("62697C5A-2094-4583-B51C-F5BE59CB6F33"); } }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdu; } }

    }

    /// <summary>
    /// Turns a name into an id through ParserIfc.HashGlobalID, one name per solve.
    /// </summary>
    public class norteVioDeterministic : GH_Component
    {
        protected List<string> mIds = new List<string>();
        public norteVioDeterministic()
            : base(egg.Insert.IFC + "DeterministicID", "IFCD", "IFC Deterministic ID", egg.Category.IFC, egg.SubCategory.Prefix + "Misc")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Guids", "G", "Guids", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                string message = "";
                // As in the list generator, a failed validation only adds an error and does not
                // stop the output.
                var msgLvl = belvaFenPriority.Instance.Validate(ref message);
                if (msgLvl != VALIDATE.VALID)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, message + "Limited to " + ggGrasshopperUtil.TRIALLIMIT.ToString() + " items in trial version");

                string name = "";
                if (DA.GetData(0, ref name))
                    DA.SetData(0, ParserIfc.HashGlobalID(name));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("0607ABDE-1AA0-4968-93DC-B14BC040B114"); } }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdu; } }

    }

    /// <summary>
    /// Encodes an input Guid as IFC GlobalId text with ParserIfc.EncodeGuid.
    /// </summary>
    public class norteVioConvertGuid : GH_Component
    {
        public norteVioConvertGuid()
            : base(egg.Insert.IFC + "ConvertGuid", "IFCC", "IFC to Guid", egg.Category.IFC, egg.SubCategory.Prefix + "Misc")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Grasshopper.Kernel.Parameters.Param_Guid(), "Guid", "G", "Guid", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Id", "I", "Id", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Guid guid = null;
            if (DA.GetData(0, ref guid))
                DA.SetData(0, ParserIfc.EncodeGuid(guid.Value));
        }
        public override Guid ComponentGuid { get { return new Guid("C17363B2-5C82-4B4F-95DC-B5C5665E0448"); } }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdu; } }

    }
    /// <summary>
    /// Decodes IFC GlobalId text back into a Guid with ParserIfc.DecodeGlobalID and outputs it as a
    /// Grasshopper Guid.
    /// </summary>
    public class norteVioDecodeGlobalID : GH_Component
    {
        public norteVioDecodeGlobalID()
            : base(egg.Insert.IFC + "DecodeGlobalID", "IFCD", "IFC to Instance", egg.Category.IFC, egg.SubCategory.Prefix + "Misc")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("GUID", "G", "GUID", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Instance", "I", "Instance", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string id = "";
            if (DA.GetData(0, ref id))
            {
                DA.SetData(0, new GH_Guid(Ifc.ParserIfc.DecodeGlobalID(id)));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("D01A7E57-AC95-49D5-9484-D7D3EF9C2AAC"); } }

        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdu; } }

    }

    /// <summary>
    /// Writes a Guid onto an IFC object. It has no outputs, so its only effect is the change made
    /// to the object it reads.
    /// </summary>
    public class norteVioSetGuid : GH_Component
    {
        public norteVioSetGuid()
            : base(egg.Insert.IFC + "SetGuid", "IFCS", "Set IFC Guid", egg.Category.IFC, egg.SubCategory.Prefix + "Misc")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new Grasshopper.Kernel.Parameters.Param_Guid(), "GUID", "G", "GUID", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFC", "I", "IFC", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            {
                GH_Guid guid = null;
                // Both the Guid and the IFC object must be read before the object's Guid is
                // replaced.
                if (DA.GetData(0, ref guid))
                {
                    GH_IFCRoot ghIfc = null;
                    if (DA.GetData(1, ref ghIfc))
                    {
                        (ghIfc.Value as Ifc.IfcRoot).Guid = guid.Value;
                    }
                }

            }
        }
        public override Guid ComponentGuid { get { return new Guid("3874C724-9BEA-4F06-9CEC-B6327A38E026"); } }

        /// <summary>
        /// Hidden exposure keeps this component off the toolbar, while files that already use it
        /// still load.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdu; } }

    }
}
