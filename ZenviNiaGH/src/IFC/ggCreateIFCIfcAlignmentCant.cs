/*
 * Grasshopper component that builds an IfcAlignmentCant from a list of cant segments and a rail
 * head distance. Each segment is wrapped in an IfcAlignmentSegment owned by the cant. The database
 * comes from the first segment and must be IFC2x4 or later. The step ids of the cant and of every
 * wrapper are collected in creation order and handed to setData. setData also runs when wrapping
 * fails, while the two outputs are set only on success.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using ZenviNia.Ifc;
using System.Drawing;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCIfcAlignmentCant : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignmentCant()
          : base("IFC Create IfcAlignmentCant", "Cant", "Create an IfcAlignmentCant object", prireVikVersion.VERSION, prireVikCategories.LINEARELEMENT)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs are read by index: 0 Name, 1 Description, 2 Guid, 3 ObjectType, 4 Segment
            // list, 5 Rail Head Distance.
            int result = pManager.AddTextParameter("Name", "N", "Element Name to assign", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Element Description", GH_ParamAccess.item, "");
            int guid = pManager.AddTextParameter("Guid", "GID", "Global Id, leave blank to create new guid", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Optional Object Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Segment", "S", "Alignment Segments", GH_ParamAccess.list);
            pManager.AddNumberParameter("Rail Head Distance", "RHD", "Distance between the rail heads in model units", GH_ParamAccess.item);
            // Only Guid and ObjectType are optional; Name, Segment and Rail Head Distance must be
            // supplied or nothing is produced.
            pManager[2].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Element", "E", "Output IFC Element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Curves", "C", "Composite curve describing element", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCAlignmentCantSegment> lstSegments = new List<GH_IFCAlignmentCantSegment>();
                // Despite its name, this holds input 5, the rail head distance, which becomes the
                // second argument of the IfcAlignmentCant constructor.
                double startDistAlong = 0;
                // All three must hold: the segment list is read, it is non-empty, and a rail head
                // distance is read. Otherwise the method ends with no warning and no output.
                if (DA.GetDataList(4, lstSegments) && lstSegments.Count > 0 && DA.GetData(5, ref startDistAlong))
                {
                    // Only the first segment's database is checked for release and used; the cant
                    // is created in it.
                    DatabaseIfc db = lstSegments.First().Value.Database;
                    if (db.Release < ReleaseVersion.IFC2x4)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Cant Alignment requires IFC4 release");
                        return;
                    }
                    string name = "";
                    string description = "";
                    string guidStr = "";
                    string objecttype = "";

                    // Unsupplied inputs leave these strings empty, and the initializer below
                    // assigns them unconditionally, unlike the IfcAlignment component, which skips
                    // missing fields.
                    DA.GetData(0, ref name);
                    DA.GetData(1, ref description);
                    DA.GetData(2, ref guidStr);
                    DA.GetData(3, ref objecttype);

                    // The list starts with the cant's StepId and gains each wrapper's StepId in
                    // turn, so for two segments setData gets [cant, wrapper 1, wrapper 2].
                    List<int> lstApplicablePriorities = new List<int>();
                    IfcAlignmentCant cant = new IfcAlignmentCant(db, startDistAlong) { Name = name, Description = description, Guid = getGuid(guidStr), ObjectType = objecttype };
                    lstApplicablePriorities.Add(cant.StepId);

                    double dTol = (Rhino.RhinoDoc.ActiveDoc == null ? Rhino.RhinoMath.ZeroTolerance : Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                    try
                    {
                        List<GH_IFCLinearElement> curves = new List<GH_IFCLinearElement>();
                        // Each segment gets its own IfcAlignmentSegment wrapper with the cant as
                        // parent; the Curves output lists these wrappers, not the input segments.
                        foreach (IfcAlignmentCantSegment segment in lstSegments.Select(x => x.Value as IfcAlignmentCantSegment))
                        {
                            IfcAlignmentSegment result = new IfcAlignmentSegment(cant, segment);
                            curves.Add(new GH_IFCLinearElement(result));
                            lstApplicablePriorities.Add(result.StepId);
                        }
                        setData(cant.Database, lstApplicablePriorities);
                        DA.SetData(0, new GH_IFCAlignmentCant(cant));
                        DA.SetDataList(1, curves);
                    }
                    catch (Exception x)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, x.Message);
                        setData(cant.Database, lstApplicablePriorities);
                    }
                }
            }
            catch (Exception e)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Exception: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("38D2FE12-C1E7-4F6F-833A-EE576C59F353"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
    }
}
