/*
 * Assembles an IfcAlignmentVertical from a list of vertical segments. The database comes from the
 * first segment, and the alignment is created with the optional name, description, GlobalId and
 * object type. Each segment is then wrapped in an IfcAlignmentSegment nested under that alignment.
 * The step ids of the alignment and of every wrapper are gathered in creation order and handed to
 * setData together with the database. The outputs are the alignment and the list of wrappers.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create an IfcAlignmentVertical
    /// </summary>
    public class ggCreateIFCIfcAlignmentVertical : ggCreateIFCElementGeneric
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        public ggCreateIFCIfcAlignmentVertical()
          : base(ggGHMenuTab.ggMenuIFC + "Alignment", "Vertical", "Create IfcAlignmentVertical", IfcKey, IfcKey + ComponentVersion) { }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Optional Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Optional description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Id", "Id", "Optional IFC GlobalId", GH_ParamAccess.item);
            pManager.AddTextParameter("Object Type", "OType", "Optional Object Type - e.g. COURSE, CENTERLINE, MARGINLINE", GH_ParamAccess.item);
            pManager.AddGenericParameter("Vertical Segments", "Segments", "List of IFC Alignment Vertical Segments to define alignment", GH_ParamAccess.list);
            // The Segments input may be left empty, but SolveInstance then produces no output and
            // no message.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcAlignmentVertical", "Alignment", "IfcAlignmentVertical", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IfcAlignmentSegment", "Segments", "List of IfcAlignmentSegments which round and span IfcAlignmentVerticalSegments defined breaklines and point hardcoded on IfcAlignmentVertical", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);           
                List<GH_IFCAlignmentVerticalSegment> ghSegm = new List<GH_IFCAlignmentVerticalSegment>();
                // All work happens only when at least one segment arrives, since the database is
                // taken from the first item.
                if (DA.GetDataList(4, ghSegm) && ghSegm.Count > 0)
                {
                    // Only the first segment's database is checked against the release and used
                    // for the new alignment.
                    DatabaseIfc db = ghSegm.First().Value.Database;
                    if (db.Release < ReleaseVersion.IFC4)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Alignment Vertical Segment arguemnt only supported for IFC4+");
                        return;
                    }
                    // An input with no data leaves its variable as an empty string, so missing
                    // text does not stop the solve.
                    string name = "", desc = "", glid = "", ot = "";
                    DA.GetData(0, ref name);
                    DA.GetData(1, ref desc);
                    DA.GetData(2, ref glid);
                    DA.GetData(3, ref ot);
                    List<int> stepIds = new List<int>();
                    IfcAlignmentVertical main = new IfcAlignmentVertical(db) { Name = name, Description = desc, Guid = getGuid(glid), ObjectType = ot };
                    // The alignment's own id is recorded first, ahead of the wrappers, so the list
                    // follows creation order.
                    stepIds.Add(main.StepId);
                    // If building any wrapper fails, the ids collected so far still go to setData,
                    // but neither output is set.
                    try
                    {
                        List<GH_IFCLinearElement> s = new List<GH_IFCLinearElement>();
                        foreach (IfcAlignmentVerticalSegment seg in ghSegm.Select(x => x.Value as IfcAlignmentVerticalSegment))
                        {
                            // Each wrapper ties one vertical segment to main, in list order. The
                            // wrapper, not the raw segment, is what the list output carries.
                            IfcAlignmentSegment ass = new IfcAlignmentSegment(main, seg);
                            s.Add(new GH_IFCLinearElement(ass));
                            stepIds.Add(ass.StepId);
                        }
                        // Registration happens before the outputs are written.
                        setData(main.Database, stepIds);
                        DA.SetData(0, new GH_IFCAlignmentVertical(main));
                        DA.SetDataList(1, s);
                    }
                    catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message); setData(main.Database, stepIds); }
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to Create Ifc Alignment Vertical : " + e.Message + e.StackTrace); }
        }

        /// <summary>
        /// Grasshopper matches saved definitions to this component by this GUID, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("633fb257-10d0-47e0-90b4-c3993a42fc0c"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
    }
}
