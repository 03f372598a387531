/*
 * Grasshopper components that turn plain canvas inputs into IFC measure values: a parameter for
 * IfcLogicalEnum values, a component that builds a compound plane angle from integer parts and
 * outputs a number, and a component that wraps a boolean as an IfcBoolean. Each component reads
 * its inputs, builds one ZenviNia.Ifc object and writes it to its single output.
 */
using Grasshopper.Kernel;
using System;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper parameter that carries IfcLogicalEnum values; the typed base class does the
    /// handling, so this class only supplies the constructor and a fixed component GUID.
    /// </summary>
    public class ParamIfcLogical : ggEnumParam<IfcLogicalEnum>
    {
        public ParamIfcLogical() : base() { }
        public override Guid ComponentGuid { get { return new Guid("0FFA3122-ECF9-49B0-983C-F4F6D9EF3EE7"); } }
    }
    /// <summary>
    /// Turns integer degrees, minutes, seconds and a fraction into the single number that
    /// IfcCompoundPlaneAngleMeasure.Angle returns.
    /// </summary>
    public class ggCreateIFCCompoundPlaneAngle : ggGHComp
    {
        public ggCreateIFCCompoundPlaneAngle() : base(Lab.Prefix + "Create IFC Compound Plane Angle", "CmPlAngl", "Create an instance of IfcCompoundPlaneAngle.  Angles measured in Degrees", Lab.Category, Lab.SubCategoryPrefix + "IFC") { Hidden = true; }
        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Degrees", "Dgr", "Degrees", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Minutes", "Mnts", "Minutes", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Seconds", "Sds", "Seconds", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Fraction", "Mnts", "Fraction", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Angle", "Dgr", "Angle", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // All four parts start at zero and the GetData results are ignored, so an input
                // with no data contributes 0; for example, only Degrees = 30 connected gives the
                // angle of 30°0'0".
                int degrees = 0, minutes = 0, seconds = 0, fractions = 0;
                DA.GetData(0, ref degrees);
                DA.GetData(1, ref minutes);
                DA.GetData(2, ref seconds);
                DA.GetData(3, ref fractions);
                // The measure object is used only to compute the output number and is not kept or
                // passed on.
                DA.SetData(0, new IfcCompoundPlaneAngleMeasure(degrees, minutes, seconds, fractions).Angle());
            }
            catch (Exception ex)
            {
                // Any exception from reading inputs or building the measure becomes an error on
                // the component, with its message and stack trace, instead of reaching
                // Grasshopper.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: " + ex.Message + ex.StackTrace);
            }

        }
        public override Guid ComponentGuid { get { return new Guid("095EBEDF-C7F4-4152-B4F6-0D2B1D286A96"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfs; } }
    }

    /// <summary>
    /// Derives from GH_Component directly, so unlike the other components it makes no base
    /// SolveInstance or setData call.
    /// </summary>
    public class ggCreateIFCBoolean : GH_Component
    {
        public ggCreateIFCBoolean() : base(Lab.Prefix + "Create IfcBoolean", "Boolean", "Create an instance of IfcBoolean", Lab.Category, Lab.SubCategoryPrefix + "IFC") { }
        public override GH_Exposure Exposure => GH_Exposure.senary | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Value", "", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcBoolean", "Bln", "IfcBoolean", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.GH_Boolean bls = null;
            // Nothing is written to the output when the input has no value, so downstream
            // components see no data rather than a false value.
            if (DA.GetData(0, ref bls))
            {
                IfcBoolean ifcBoolean = new IfcBoolean(bls.Value);
                // The IfcBoolean goes out wrapped in GH_IFCSimpleValue, the same generic wrapper
                // other IFC simple values use.
                DA.SetData(0, new GH_IFCSimpleValue(ifcBoolean));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("384F4833-0BFA-4B1A-B709-A524D76F5979"); } }

        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
