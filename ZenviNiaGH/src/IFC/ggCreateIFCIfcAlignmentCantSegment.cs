/*
 * Builds an IfcAlignmentCantSegment as a Grasshopper component. SolveInstance takes the database
 * from the supplied alignment entity, reads the start position, cant values, length and segment
 * type, and constructs the segment. It then hands the segment to setData and writes it to the
 * single output. SolveInstance reads inputs by the indices set by the registration order in
 * RegisterInputParams, so the two must change together. A missing required value ends the solve
 * with no output, and an exception becomes an error message.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCIfcAlignmentCantSegment : ggCreateIFCElementGeneric
    {
        public ggCreateIFCIfcAlignmentCantSegment()
          : base(ggGHMenuTab.ggMenuIFC + "Alignment", "Cant Segment", "Create IfcAlignmentCantSegment", IfcKey, IfcKey + ComponentVersion) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Alignment Horizontal", "HAlign", "IFC Alignment Horizontal", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Along", "DAlong", "Distance Along offset position", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Cant Left", "CantST", "Cant of the left rail at the beginning of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "Length", "Length of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Cant Left", "CantET", "Cant of the left rail at the end of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start Cant Right", "CantRST", "Cant of the right rail at the beginning of the segment", GH_ParamAccess.item);
            pManager.AddNumberParameter("End Cant Right", "CantRET", "Cant of the right rail at the end of the segment", GH_ParamAccess.item);
            string[] s = Enum.GetNames(typeof(IfcAlignmentCantSegmentTypeEnum));
            pManager.AddIntegerParameter("Segment Type", "Type", "IfcAlignmentCantSegmentTypeEnum : " + ggGHBasic.ListPaths(s), GH_ParamAccess.item, 0);
            // Index 7 is the Segment Type input just added. Inserting or reordering inputs above
            // it shifts this index and the matching GetData indices in SolveInstance.
            ggGHBasic.AddNamedValues(pManager.Param(7) as Grasshopper.Kernel.Parameters.Param_Integer, s);
            pManager.AddTextParameter("Start Tag", "StartTag", "Start Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("End Tag", "EndTag", "End Tag", GH_ParamAccess.item, "");

            // Only the two tag inputs are optional. Their empty-string defaults are ignored in
            // SolveInstance, so a tag is set only when text is supplied.
            pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcAlignmentSegment", "Segment", "IfcAlignmentSegment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                double distAlong = 0, startCant = 0, length = 0, startRadius = 0, endCant = 0, endRadius = 0;
                GH_IFCEntity ghDbEnt = null;
                // Only the database of the incoming entity is used, both for the release check and
                // as the owner of the new segment.
                if (!DA.GetData(0,ref ghDbEnt) || !DA.GetData(1, ref distAlong) || !DA.GetData(2, ref startCant))
                    return;
                // Releases before IFC4 are rejected here, before the remaining inputs are read.
                if (ghDbEnt.Value.Database.Release < ReleaseVersion.IFC4)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Alignment Cant Segment arguemnt only supported for IFC4+");
                    return;
                }
                IfcAlignmentCantSegmentTypeEnum t = IfcAlignmentCantSegmentTypeEnum.CONSTANTCANT;
                int i = 0;
                // Without data on input 7 the type stays CONSTANTCANT. An integer outside the
                // enum's named values is cast as it is.
                if (DA.GetData(7, ref i))
                {
                    try
                    {
                        t = (IfcAlignmentCantSegmentTypeEnum)i;
                    }
                    catch { }
                }
                // Inputs 5 and 6, the right-rail cants, are read into startRadius and endRadius.
                // The constructor receives them in those positions, each after the matching left
                // cant.
                if (!DA.GetData(3, ref length) || !DA.GetData(4, ref endCant) || !DA.GetData(5, ref startRadius) || !DA.GetData(6, ref endRadius))
                    return;

                IfcAlignmentCantSegment main = new IfcAlignmentCantSegment(ghDbEnt.Value.Database, distAlong, length, startCant, startRadius, endCant, endRadius, t);
                string s = "";
                // The same string is used for both tag reads. An empty value leaves the
                // corresponding tag unset.
                if (DA.GetData(8, ref s))
                {
                    if (!string.IsNullOrEmpty(s))
                        main.StartTag = s;
                }
                if (DA.GetData(9, ref s))
                {
                    if (!string.IsNullOrEmpty(s))
                        main.EndTag = s;
                }

                setData(main);
                DA.SetData(0, new GH_IFCAlignmentCantSegment(main));
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to Create IfcAlignmentCantSegment : " + e.Message + e.StackTrace); }
        }

        /// <summary>
        /// Grasshopper identifies the component in saved definitions by this GUID, so changing it
        /// detaches existing documents from this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("b69d5b09-e732-4cc3-af2d-08edf3803654"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.veo; } }
    }
}
