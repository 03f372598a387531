/*
 * Grasshopper components that take an IFC alignment wrapper on their single input and split it
 * into parts on their outputs: predefined type, horizontal, vertical and cant sub-objects, segment
 * lists, segment fields and lengths. Each SolveInstance here follows the same path. It runs the
 * inherited solve step, reads input 0 as a typed goo, copies that goo's database into the
 * inherited mModel field, casts the wrapped value to the expected IFC class and then writes
 * outputs, leaving an output unset when its part is absent. The components chain: Alignment emits
 * horizontal goo that the Horizontal component reads, and that component emits segment goo read by
 * the Horizontal Segment component.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

using Grasshopper.Kernel;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Alignment decomposer placed in the senary (sixth) exposure section. The two _OBSOLETE
    /// classes below take the same input but are hidden from the toolbar and expose fewer outputs.
    /// </summary>
    public class prireVikAlignment : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        /// <summary>
        /// The subcategory argument joins the shared tab-name constant, " - " and a menu-name
        /// constant, so components built from the same menu name group together. Setting Hidden to
        /// true starts the component with its preview switched off.
        /// </summary>
        public prireVikAlignment() : base(norteVio._COMPONENTTITLE + "Alignment", "Alignment", "Turn Grasshopper model into an Alignment object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENT) { Hidden = true; }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Create_Beam; } }
        /// <summary>
        /// ComponentGuid is what saved Grasshopper files use to find this component again. It must
        /// stay unchanged and must differ from every other component's id, or existing definitions
        /// lose or mix up their instances. The same rule holds for every ComponentGuid in this
        /// file.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("00000000-0000-0000-0000-000000000001"); } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The input is registered as a geometry parameter, but SolveInstance asks for
            // alignment goo. When the incoming value cannot be converted, GetData returns false
            // and the component sets no outputs.
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("PredefinedType", "PDT", "Alignment.PredefinedType", GH_ParamAccess.item);
            pManager.AddGenericParameter(XMLmenus._NAME_ALIGNMENTHORIZONTAL, "AH", "Alignment.Horizontal", GH_ParamAccess.item);
            pManager.AddGenericParameter(XMLmenus._NAME_ALIGNMENTVERTICAL, "AH", "Alignment.Vertical", GH_ParamAccess.item);
            pManager.AddGenericParameter(XMLmenus._NAME_ALIGNMENTCANT, "CA", "Alignment.Cant", GH_ParamAccess.item);
            // Filled from the value returned by item.Align() whenever the cast to IfcAlignment
            // succeeds.
            pManager.AddNumberParameter("Length", "L", "Length of Alignment", GH_ParamAccess.item);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The inherited solve step runs before any input is read, and it runs even when the
            // input later turns out to be missing.
            base.SolveInstance(DA);
            GH_IFCAlignment goo = null;
            if (!DA.GetData<GH_IFCAlignment>(0, ref goo))
                return;
            // mModel is assigned before the type check below, so it is updated even when the
            // wrapped value is not an IfcAlignment and no outputs follow.
            mModel = goo.Value.mDatabase;

            IfcAlignment item = goo.Value as IfcAlignment;
            if(item != null)
            {
                DA.SetData(0, item.PredefinedType.ToString());
                // Only the first horizontal part returned by Extract is output and any further
                // ones are ignored. When Extract finds none, output 1 stays empty.
                IfcAlignmentHorizontal horiziontal = item.Extract<IfcAlignmentHorizontal>().FirstOrDefault();
                if(horiziontal != null)
                    DA.SetData(1, new GH_IFCAlignmentHorizontal(horiziontal));
                
                // Vertical and cant follow the same first-match, skip-if-absent rule. Each check
                // is independent, so a missing vertical part does not stop the cant or length
                // outputs from being written.
                IfcAlignmentVertical vertical = item.Extract<IfcAlignmentVertical>().FirstOrDefault();
                if (vertical != null) 
                   DA.SetData(2, new GH_IFCAlignmentVertical(vertical));
                IfcAlignmentCant cant = item.Extract<IfcAlignmentCant>().FirstOrDefault();
                if (cant != null)
                    DA.SetData(3, new GH_IFCAlignmentCant(cant));

                // Length is written whenever the cast succeeded, regardless of which sub-parts
                // were found above.
                DA.SetData(4, item.Align());
            }
        }

    }
    /// <summary>
    /// Hidden exposure keeps this class out of the toolbar, while its own ComponentGuid still lets
    /// saved definitions load it. It matches prireVikAlignment except that it has no Length output
    /// and uses different output names.
    /// </summary>
    public class prireVikAlignment1_OBSOLETE : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public prireVikAlignment1_OBSOLETE() : base(norteVio._COMPONENTTITLE + "Alignment1 - OBSELTE", "Alignment1", "Turn Grasshopper model into an Alignment object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENT) { Hidden = true; }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Create_Beam; } }
        public override Guid ComponentGuid { get { return new Guid("00000000-0000-0000-0000-000000000002"); } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("PredefinedType", "PDT", "Alignment.PredefinedType", GH_ParamAccess.item);
            pManager.AddGenericParameter("Horizontal", "H", "Alignment.Horizontal", GH_ParamAccess.item);
            pManager.AddGenericParameter("Vertical", "V", "Alignment.Vertical", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cant", "C", "Alignment.Cant", GH_ParamAccess.item);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAlignment goo = null;
            if (!DA.GetData<GH_IFCAlignment>(0, ref goo))
                return;
            mModel = goo.Value.mDatabase;

            IfcAlignment item = goo.Value as IfcAlignment;
            if (item != null)
            {
                DA.SetData(0, item.PredefinedType.ToString());
                IfcAlignmentHorizontal horiziontal = item.Extract<IfcAlignmentHorizontal>().FirstOrDefault();
                if(horiziontal != null)
                    DA.SetData(1, new GH_IFCAlignmentHorizontal(horiziontal));
                
                IfcAlignmentVertical vertical = item.Extract<IfcAlignmentVertical>().FirstOrDefault();
                if (vertical != null)
                   DA.SetData(2, new GH_IFCAlignmentVertical(vertical));
                IfcAlignmentCant cant = item.Extract<IfcAlignmentCant>().FirstOrDefault();
                // The cant is the last output, so returning here has the same effect as skipping
                // only the SetData call below.
                if (cant == null)
                    return;
                DA.SetData(3, new GH_IFCAlignmentCant(cant));

                
            }
        }
    }
    /// <summary>
    /// Variant that outputs the predefined type and the alignment's Axis curve as Path, instead of
    /// the horizontal, vertical and cant sub-objects.
    /// </summary>
    public class prireVikAlignment_OBSOLETE : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public prireVikAlignment_OBSOLETE() : base(norteVio._COMPONENTTITLE + "OBSOLETE - WorkInProgress Alignment", "Alignment", "Turn Grasshopper model into an Alignment object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENT) { Hidden = true; }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Create_Beam; } }
        public override Guid ComponentGuid { get { return new Guid("00000000-0000-0000-0000-000000000003"); } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("PredefinedType", "PDT", "Alignment.PredefinedType", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Path", "P", "Path of Alignment", GH_ParamAccess.item);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAlignment goo = null;
            if (!DA.GetData<GH_IFCAlignment>(0, ref goo))
                return;
            mModel = goo.Value.mDatabase;

            IfcAlignment item = goo.Value as IfcAlignment;
            if (item != null)
            {
                DA.SetData(0, item.PredefinedType.ToString());
                // The axis is turned into Grasshopper geometry by GH_IFCCurve.convert. When the
                // alignment has no axis, the Path output stays empty while PredefinedType is still
                // set.
                IfcCurve axis = item.Axis;
                if (axis != null)
                    DA.SetData(1, GH_IFCCurve.convert(axis));
            }
        }
    }

    /// <summary>
    /// Reads alignment-curve goo rather than alignment goo. It wraps the curve's 2D horizontal and
    /// vertical parts, and outputs its Tag and two lengths.
    /// </summary>
    public class prireVikAlignmentCurve : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public prireVikAlignmentCurve() : base(norteVio._COMPONENTTITLE + "AlignmentCurve", "AlignmentCurve", "Turn Grasshopper model into an AlignmentCurve object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENT) { Hidden = true; }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Create_Beam; } }
        public override Guid ComponentGuid { get { return new Guid("00000000-0000-0000-0000-000000000004"); } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Horiz", "H", "Alignment 2D Horizontal", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Vert", "V", "Alignment 2D Vertical", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Location line distance from cross section origin", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length", "L", "Alignment godesic length", GH_ParamAccess.item);
            pManager.AddNumberParameter("Length3d", "L3", "Length of the 2D curve in 3d space", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAlignmentCurve goo = null;
            if (!DA.GetData<GH_IFCAlignmentCurve>(0, ref goo))
                return;
            mModel = goo.Value.mDatabase;

            IfcAlignmentCurve item = goo.Value as IfcAlignmentCurve;
            if (item == null)
                return;
            // Horizontal is wrapped without a null check. Vertical is optional, and output 1 stays
            // empty when it is absent.
            DA.SetData(0, new GH_IFCAlignment2DHorizontal(item.Horizontal));
            if(item.Vertical != null)
                DA.SetData(1, new GH_IFCAlignment2DVertical(item.Vertical));
            DA.SetData(2, item.Tag);
            // Both lengths are requested with double.NaN as the argument. Length and Length3D are
            // set even when Vertical is null.
            DA.SetData(3, item.Length(double.NaN));
            DA.SetData(4, item.Length3D(double.NaN));

        }


    }
    /// <summary>
    /// Same decomposition as prireVikAlignmentCurve but without the two length outputs. It is
    /// hidden from the toolbar.
    /// </summary>
    public class prireVikAlignmentCurve_OBSOLETE : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public prireVikAlignmentCurve_OBSOLETE() : base(norteVio._COMPONENTTITLE + "AlignmentCurveObselete", "AlignmentCurve", "Turn Grasshopper model into an AlignmentCurve object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENT) { Hidden = true; }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Create_Beam; } }
        public override Guid ComponentGuid { get { return new Guid("00000000-0000-0000-0000-000000000005"); } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Horizontal", "H", "Alignment 2D Horizontal", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Vertical", "V", "Alignment 2D Vertical", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Location line distance from cross section origin", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAlignmentCurve goo = null;
            if (!DA.GetData<GH_IFCAlignmentCurve>(0, ref goo))
                return;
            mModel = goo.Value.mDatabase;

            IfcAlignmentCurve item = goo.Value as IfcAlignmentCurve;
            if (item == null)
                return;
            DA.SetData(0, new GH_IFCAlignment2DHorizontal(item.Horizontal));
            // Unlike prireVikAlignmentCurve, this wraps Vertical without a null check.
            DA.SetData(1, new GH_IFCAlignment2DVertical(item.Vertical));
            DA.SetData(2, item.Tag);
        }
    }
    /// <summary>
    /// Takes horizontal alignment goo, lists its segments as segment goo for the Horizontal Segment
    /// component, sums their lengths and outputs the first representation item.
    /// </summary>
    public class prireVikAlignmentHorizontal : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        public prireVikAlignmentHorizontal() : base(norteVio._COMPONENTTITLE + "Alignment Horizontal", "Horizontal", "Turn Grasshopper model into an AlignmentHorizontal object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENTHORIZONTAL) { Hidden = true; }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Create_Beam; } }
        public override Guid ComponentGuid { get { return new Guid("00000000-0000-0000-0000-000000000006"); } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Segments", "S", "List of AlignmentHorizontalSegments", GH_ParamAccess.list);
            pManager.AddNumberParameter("Length", "L", "Alignment godesic length", GH_ParamAccess.item);
            pManager.AddGenericParameter("Representation", "R", "PolyCurve", GH_ParamAccess.item);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAlignmentHorizontal goo = null;
            if (!DA.GetData<GH_IFCAlignmentHorizontal>(0, ref goo))
                return;
            mModel = goo.Value.mDatabase;

            IfcAlignmentHorizontal item = goo.Value as IfcAlignmentHorizontal;
            if (item == null)
                return;
            // The total starts at zero, so a horizontal alignment with no segments outputs an
            // empty list and a Length of 0.
            double length = 0;
            List<GH_IFCAlignmentHorizontalSegment> segments = new List<GH_IFCAlignmentHorizontalSegment>();
            foreach (IfcAlignmentHorizontalSegment seg in item.HorizontalSegments)
            {
                segments.Add(new GH_IFCAlignmentHorizontalSegment(seg));
                // Running total of SegmentLength. For example, segments of 120.0 and 35.5 give
                // 155.5. A NaN length in any segment makes the whole total NaN, and NaN is still
                // written to output 1.
                length += (seg.SegmentLength);
            }
            // The wrappers are built in the order of HorizontalSegments, so the list order follows
            // the alignment's segment order.
            DA.SetDataList(0, segments);
            DA.SetData(1, length);
            if (item.Representation != null)
            {
                // LINQ First() throws on an empty sequence. This line therefore needs at least one
                // representation, and that first representation needs at least one item. Only a
                // null first item is filtered by the check below.
                IfcRepresentationItem rep = item.Representation.Representations.First().Items.First();
                if (rep != null)
                    DA.SetData(2, GH_IFCRepresentationItem.makeGoo(rep));
            }
        }
    }
    /// <summary>
    /// Splits one horizontal segment goo into separate outputs for its tags, start placement,
    /// direction, radii, length, gravity centre line height and predefined type.
    /// </summary>
    public class prireVikAlignmentHorizontalSegment : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        public prireVikAlignmentHorizontalSegment() : base(norteVio._COMPONENTTITLE + "Alignment Horizontal Segment", "Segment", "Turn Grasshopper model into an AlignmentHorizontalSegment object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENTSEGMENT) { Hidden = true; }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.Create_Beam; } }
        public override Guid ComponentGuid { get { return new Guid("00000000-0000-0000-0000-000000000007"); } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("StartTag", "ST", "ai	Oil", GH_ParamAccess.item);
            pManager.AddTextParameter("EndTag", "ET", "ai	Oil", GH_ParamAccess.item);
            pManager.AddPointParameter("Origin", "O", "Origin AxisPlacement2D", GH_ParamAccess.item);
            pManager.AddNumberParameter("StartDirection", "SD", "Direction in Degrees", GH_ParamAccess.item);
            pManager.AddNumberParameter("StartRadius", "SR", "StartRadius", GH_ParamAccess.item);
            pManager.AddNumberParameter("EndRadius", "ER", "EndRadius", GH_ParamAccess.item);
            pManager.AddNumberParameter("SegmentLength", "S", "SegmentLenght", GH_ParamAccess.item);
            pManager.AddNumberParameter("LengthY", "LY", "LengthY", GH_ParamAccess.item);
            pManager.AddTextParameter("PredefinedType", "PDT", "PredefinedType", GH_ParamAccess.item);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCAlignmentHorizontalSegment goo = null;
            if (!DA.GetData<GH_IFCAlignmentHorizontalSegment>(0, ref goo))
                return;
            mModel = goo.Value.mDatabase;
            IfcAlignmentHorizontalSegment item = goo.Value as IfcAlignmentHorizontalSegment;
            if (item == null)
                return;
            DA.SetData(0, item.StartTag);
            DA.SetData(1, item.EndTag);

            // Origin is the location of the segment's start placement.
            DA.SetData(2, item.StartPoint.Location);
            DA.SetData(3, item.StartDirection);
            // Radii with magnitude at most 1e-5 count as absent and leave their output empty. A
            // radius of 0 is skipped. Both 250 and -250 are output because Math.Abs is taken
            // first. NaN is also skipped, since comparing NaN with > yields false.
            double limit = 0.00001;
            if (Math.Abs(item.StartRadiusOfCurvature) > limit)
                DA.SetData(4, item.StartRadiusOfCurvature);
            if (Math.Abs(item.EndRadiusOfCurvature) > limit)
                DA.SetData(5, item.EndRadiusOfCurvature);
            DA.SetData(6, item.SegmentLength);
            // LengthY is filled from GravityCenterLineHeight only when that value is a number. A
            // NaN value leaves the output empty.
            if (!double.IsNaN(item.GravityCenterLineHeight))
                DA.SetData(7, item.GravityCenterLineHeight);
            // The enum value is output as its name text through ToString.
            DA.SetData(8, item.PredefinedType.ToString());
        }
    }
}
