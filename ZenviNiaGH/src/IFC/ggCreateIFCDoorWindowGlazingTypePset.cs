/*
 * Builds an IFC property set named Pset_DoorWindowGlazingType from nineteen optional Grasshopper
 * inputs covering frame, operation, lining and thermal values. RegisterInputParams declares the
 * inputs in a fixed order, and SolveInstance reads them back by position, so inserting or
 * reordering an input means renumbering the GetData calls to match. Each connected input that
 * carries a value becomes one single-value property, and unconnected inputs are skipped. All
 * properties and the set are created against the database held by belvaFenPriority.Instance and
 * share one ids list. That list is then handed to setData before the set is output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using Rhino;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component derived from ggCreateIFCElementGeneric, whose SolveInstance and
    /// setData it relies on during each solve.
    /// </summary>
    public class ggCreateIFCDoorWindowGlazingTypePset : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Name, category and help link are all composed from ComponentStrings, so editing those
        /// shared strings changes how this component is labelled and where its help points.
        /// </summary>
        public ggCreateIFCDoorWindowGlazingTypePset() : base(ComponentStrings.NamePrefix + "d9f59f0b", "ifc glazing pset", "Create IfcDoorWindowGlazingTypePSet", ComponentStrings.Category, ComponentStrings.HelpUrlPrefix + "create-glazingpset") { }
        /// <summary>
        /// Places the component in the seventh ribbon section and adds the obscure flag, which
        /// keeps it out of the default panel view.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddNumberParameter("Frame Depth", "Depth", "This attribute defines the depth of the frame that sits in the wall", GH_ParamAccess.item);

            index = pManager.AddNumberParameter("Frame Thickness", "FrameThickness", "This attribute defines the thickness of the frame. Normally this thickness is the same as the total thickness of the door or window", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Over Width", "Overwidth", "An indication of overwidth value for this window or door type when the hardware parameters are not provided", GH_ParamAccess.item);
            pManager.AddNumberParameter("Over Height", "Overheight", "An indication of overheight value for this window or door type when the hardware parameters are not provided", GH_ParamAccess.item);
            // Operation and Window Panel Position carry an empty-string default; left unconnected,
            // that empty value adds no property.
            pManager.AddTextParameter("Operation", "Operation", "The operation method of the door or window. This derived attribute is meant to provide a single parameter that will describe the operation of the door or window based on the settings of the various parameters for the window or door like hinge, hand orientation, gun and lock bar settings", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Window Panel Position", "WindowPanelPosition", "The position of the window panel. It is allowed to be one of the predefined values, hence expressed by a keyword (TOP, MIDDLE, BOTTOM, LEFT, RIGHT)", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("Frame Orientation", "FrameOrientation", "Flag that specifies whether the frame is on the deviation side of the door or window (true) or the connection side (false)", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Has Symmetrical Sash Operation", "HasSymmetricalSashOperation", "Flag that indicates if the sashes of a double sash window or double leaf door have symmetrical sash operations", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Plus Minus Operation", "PlusMinusOperation", "Flag that indicates if the sashes of a double sash window/double leaf door have symmetrical sash operation and are inverted from each other (as on Velux roof windows)", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Lining Switch On", "LiningSwitchOn", "Flag that indicates whether or not the frame lining is displayed", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lining Depth", "LiningDepth", "Depth of the frame lining", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lining Thickness", "LiningThickness", "Thickness of the window/door frame lining", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lining Over Width", "LiningOverwidth", "The amount by which the overall width of the window/door frame lining exceeds the rough opening width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lining Over Height", "LiningOverheight", "The amount by which the overall height of the window/door frame lining exceeds the rough opening height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lining Offset", "LiningOffset", "The amount by which the lining is offset to the right (or left if negative)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lining Top Offset", "LiningToPanelOffsetX", "The amount by which the window panel is offset from the liner panel in the x-Direction", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lining Bottom Offset", "LiningToPanelOffsetY", "The amount by which the window panel is offset from the liner panel in the y-Direction", GH_ParamAccess.item);
            pManager.AddNumberParameter("Symmetrical Operation", "ConstructionSymmetricalOperationAngle", "For double sash windows and double leaf doors, the angle of symmetrical operation (for example, for skylights and roof windows", GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Thermal Transmittance", "ThermalTransmittance", "The overall heat transfer coefficient of the window or door", GH_ParamAccess.item);
            // index holds the position of Thermal Transmittance, the last input (18), so this loop
            // marks inputs 0 through 18 optional; an input added after it stays required unless
            // index is taken from the new Add call.
            for (int i = 0; i <= index; i++) { pManager[i].Optional = true; }
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Item access means each solve emits at most one property set.
            pManager.AddGenericParameter("Pset(s)", "Pset(s)", "Associated Property Set(s)", GH_ParamAccess.item);
        }
        /// <summary>
        /// Reads every input, converts the supplied ones to typed IFC values and emits a single
        /// property set, or nothing when no input carries data.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Runs the base component's solve first, before any input is read here.
            base.SolveInstance(DA);
            // Every holder starts as null; GetData leaves it null when its optional input has no
            // data, and the null checks below use that to decide which properties to write.
            GH_Number _frameDepth = null;
            GH_Number _frameThickness = null, _overwidth = null, _overheight = null;
            GH_String _operation = null, _windowPanelPosition = null, _frameOrientation = null;
            GH_Boolean _hasSymm = null, _plusMinus = null, _liningSwitchOn = null, _liningDepthFlag = null;
            GH_Number _liningDepth = null, _liningThickness = null, _liningOverwidth = null, _liningOverheight = null, _liningOffset = null, _liningTopOffset = null, _liningBottomOffset = null, _symmAngle = null, _thermalTransmittance = null;
            DA.GetData(0, ref _frameDepth);
            // The positions passed to GetData must line up with the registration order above, for
            // example 4 for Operation and 5 for Window Panel Position.
            DA.GetData(1, ref _frameThickness); DA.GetData(2, ref _overwidth); DA.GetData(3, ref _overheight); DA.GetData(4, ref _operation); DA.GetData(5, ref _windowPanelPosition); DA.GetData(6, ref _frameOrientation); DA.GetData(7, ref _hasSymm); DA.GetData(8, ref _plusMinus);
            DA.GetData(9, ref _liningSwitchOn); DA.GetData(10, ref _liningDepthFlag); DA.GetData(10, ref _liningDepth); DA.GetData(11, ref _liningThickness); DA.GetData(12, ref _liningOverwidth); DA.GetData(13, ref _liningOverheight); DA.GetData(14, ref _liningOffset);
            DA.GetData(15, ref _liningTopOffset); DA.GetData(16, ref _liningBottomOffset); DA.GetData(17, ref _symmAngle);
            DA.GetData(18, ref _thermalTransmittance);
            // properties collects the single values in the order of the checks below; ids is one
            // list passed to every property constructor, to the set and to setData, so all of them
            // must be built in this single pass.
            List<IfcProperty> properties = new List<IfcProperty>();
            List<int> ids = new List<int>();
            // Sizes such as frame depth, frame thickness and overwidth use
            // IfcPositiveLengthMeasure; the number is wrapped as given, with no unit conversion or
            // sign check in this method.
            if (_frameDepth != null) properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FrameDepth", new IfcPositiveLengthMeasure(_frameDepth.Value), ids));
            if (_frameThickness != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FrameThickness", new IfcPositiveLengthMeasure(_frameThickness.Value), ids));
            if (_overwidth != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Overwidth", new IfcPositiveLengthMeasure(_overwidth.Value), ids));
            if (_overheight != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Overheight", new IfcPositiveLengthMeasure(_overheight.Value), ids));
            // Besides null, an empty string is skipped, so a connected but blank text value also
            // writes no property.
            if (_operation != null && !string.IsNullOrEmpty(_operation.Value))
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Operation", new IfcLabel(_operation.Value), ids));
            if (_windowPanelPosition != null && !string.IsNullOrEmpty(_windowPanelPosition.Value))
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "WindowPanelPosition", new IfcLabel(_windowPanelPosition.Value), ids));
            if (_frameOrientation != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "FrameOrientation", new IfcLabel(_frameOrientation.Value), ids));
            if (_hasSymm != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "HasSymmetricalSashOperation", new IfcBoolean(_hasSymm.Value), ids));
            // The property is written as PlusMinusSashOperation rather than under the input's
            // nickname PlusMinusOperation; the strings passed here, not the parameter names,
            // decide what appears in the set.
            if (_plusMinus != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "PlusMinusSashOperation", new IfcBoolean(_plusMinus.Value), ids));
            if (_liningSwitchOn != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningSwitchOn", new IfcBoolean(_liningSwitchOn.Value), ids));
            if (_liningDepthFlag != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningDepth", new IfcBoolean(_liningDepthFlag.Value), ids));
            if (_liningDepth != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningDepth", new IfcPositiveLengthMeasure(_liningDepth.Value), ids));
            if (_liningThickness != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningThickness", new IfcPositiveLengthMeasure(_liningThickness.Value), ids));
            if (_liningOverwidth != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningOverwidth", new IfcPositiveLengthMeasure(_liningOverwidth.Value), ids));
            if (_liningOverheight != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningOverheight", new IfcPositiveLengthMeasure(_liningOverheight.Value), ids));
            // Offsets use the signed IfcLengthMeasure because the Lining Offset input allows
            // negative values for a leftward offset, for example -20 meaning 20 to the left.
            if (_liningOffset != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningOffset", new IfcLengthMeasure(_liningOffset.Value), ids));
            // LiningToPanelOffsetX and LiningToPanelOffsetY are read from the inputs labelled
            // Lining Top Offset and Lining Bottom Offset, positions 15 and 16.
            if (_liningTopOffset != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningToPanelOffsetX", new IfcLengthMeasure(_liningTopOffset.Value), ids));
            if (_liningBottomOffset != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "LiningToPanelOffsetY", new IfcLengthMeasure(_liningBottomOffset.Value), ids));
            // The angle is wrapped as IfcPlaneAngleMeasure exactly as entered; nothing here
            // converts between degrees and radians.
            if (_symmAngle != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ConstructionSymmetricalOperationAngle", new IfcPlaneAngleMeasure(_symmAngle.Value), ids));
            if (_thermalTransmittance != null)
                properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "ThermalTransmittance", new IfcThermalTransmittanceMeasure(_thermalTransmittance.Value), ids));
            // When no input supplied a value the list stays empty, so no set is built, setData is
            // not called and the output is left empty for this solve.
            if (properties.Count > 0)
            {
                // Pset_DoorWindowGlazingType is the set name written to the model, and the
                // properties keep the order in which they were added above.
                GH_IFCPropertySet set = new GH_IFCPropertySet(new IfcPropertySet("Pset_DoorWindowGlazingType", properties, ids));
                // setData runs only after every property and the set have been constructed with
                // ids, so it receives the list as those constructors left it.
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, set);
            }
        }
        /// <summary>
        /// Fixed GUID by which Grasshopper matches saved definitions to this class; changing it
        /// leaves existing files unable to find their instances of this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("b2b879fd-bfa3-4f0e-92f3-1a06b0d0e322"); } }
        /// <summary>
        /// Uses the same PropertySetIcon as the shading property set component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.PropertySetIcon; } }
    }
}
