/*
 * Grasshopper components that each take one or a few inputs and emit a single output on index 0,
 * mostly an IFC value built from the input. The integer, real, identifier, logical, label, text
 * and URI components wrap their IFC object in GH_IFCSimpleValue. The area, count, length and mass
 * components wrap theirs in GH_IFCMeasureValue, and some of them check the sign first.
 * ggTimeInSeconds builds no IFC object: it folds calendar units into a plain number of seconds.
 * Every class reports a fixed ComponentGuid, and Grasshopper relies on it to match saved
 * definitions to the component.
 */
using Grasshopper.Kernel;
using System;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Reads a Grasshopper integer and outputs it as an IfcInteger wrapped for the generic output.
    /// </summary>
    public class ggCreateIFCInteger : GH_Component
    {
        /// <summary>
        /// The name, nickname, description and category strings are passed to the GH_Component
        /// base. The tab path joins Cat2 and Cat3 with "/", and every class in the file uses the
        /// same path.
        /// </summary>
        public ggCreateIFCInteger() : base(AssemblyInfo.Comp + "IFCINTEGER", "IFCINT", "Construct an IFC Integer Value", AssemblyInfo.Cat1,  AssemblyInfo.Cat2  + "/" + AssemblyInfo.Cat3) { }
        /// <summary>
        /// senary puts these simple-value components in a different toolbar section from the
        /// measure components further down, which use quarternary. The obscure flag is combined
        /// with it in both cases.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Value", "Value", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcValue", "IfcValue", "IfcValue", GH_ParamAccess.item);
        }

        /// <summary>
        /// Runs once per item. Output 0 is set only when input 0 yields a value, so a missing or
        /// failed input leaves the output empty for that iteration.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Integer val =  null;
            if (DA.GetData<GH_Integer>(0, ref val))
            {
                IfcInteger data = new IfcInteger(val.Value);
                DA.SetData(0, new GH_IFCSimpleValue(data));
            }
        }

        /// <summary>
        /// Grasshopper uses this Guid to find the component when a saved definition is loaded, so
        /// it must stay fixed and unique.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("ef5d2b40-485b-4a98-a46f-6d5ed648e0be"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }

    /// <summary>
    /// Same pattern as the integer component, but reads a plain double and produces an IfcReal.
    /// </summary>
    public class ggCreateIFCReal : GH_Component
    {
        public ggCreateIFCReal() : base(AssemblyInfo.Comp + "IFCREAL", "IFCREAL", "Construct an IFC Real Value", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Value", "Value", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcValue", "IfcValue", "IfcValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double val = 0;
            // GetData writes into val only on success. On failure the branch is skipped, so the
            // initial 0 is never output.
            if (DA.GetData<double>(0, ref val))
            {
                IfcReal data = new IfcReal(val);
                DA.SetData(0, new GH_IFCSimpleValue(data));
            }
        }

        public override Guid ComponentGuid { get { return new Guid("3B4D81DE-85F8-46FF-AB04-A5FEF6ECBCA6"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Totals a duration given in seconds, minutes, hours, days, weeks and years, and outputs it as
    /// a plain GH_Number of seconds rather than an IFC value.
    /// </summary>
    public class ggTimeInSeconds : GH_Component
    {
        public ggTimeInSeconds() : base(AssemblyInfo.Comp + "TIMEINSECONDS", "TIMESEC", "Construct a time duration", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Seconds and Years are number inputs, so they accept fractions. Minutes, hours, days
            // and weeks are integer inputs. Each input has a default of 0, so a component left
            // unwired still produces 0.
            pManager.AddNumberParameter("Seconds", "Sec", "Seconds", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Minutes", "Min", "Minutes", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Hours", "Hr", "Hours", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Days", "Day", "Days", GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter("Weeks", "Wk", "Weeks", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Years", "Yr", "Years", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter("Value", "Time", "The equevelant total time in seconds", GH_ParamAccess.item);
        }

        /// <summary>
        /// No input has a range check, so negative parts are subtracted from the total.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number sec = null;
            GH_Integer min = null, hr = null, day = null, wk = null;
            GH_Number yr = null;
            // The && chain short-circuits: reading stops at the first input that fails, and no
            // output is set unless all six reads succeed.
            if (DA.GetData(0, ref sec) && DA.GetData(1, ref min) && DA.GetData(2, ref hr) && DA.GetData(3, ref day))
            {
                if (DA.GetData(4, ref wk))
                {
                    if (DA.GetData(5, ref yr))
                    {
                        // Horner-style nesting: days, weeks and years are summed as days, then
                        // multiplied by 24, 60 and 60. A year counts as 365 days. Because yr.Value
                        // is a double, the inner sum is computed in floating point. Example: 30 s,
                        // 2 min, 1 hr and nothing else gives 30 + 60 * (2 + 60 * 1) = 3750.
                        double s = sec.Value + 60 * (min.Value + 60 * (hr.Value + 24 * (yr.Value * 365 + wk.Value * 7 + day.Value)));
                        DA.SetData(0, new GH_Number(s));
                    }
                }
            }
        }

        public override Guid ComponentGuid { get { return new Guid("9DDC314E-2C9F-4B75-A01E-31A3A9E7252E"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Wraps a text input as an IfcIdentifier.
    /// </summary>
    public class ggCreateIFCIdentifier : GH_Component
    {
        public ggCreateIFCIdentifier() : base(AssemblyInfo.Comp + "IFCIDENTIFIER", "IFCID", "Construct an Ifc Identifier Value", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Value", "Value", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcValue", "IfcValue", "IfcValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string val = null;
            // The return value of GetData is not checked. If nothing is read, val stays null and
            // the IfcIdentifier is still built and output.
            DA.GetData(0, ref val);
            IfcIdentifier data = new IfcIdentifier(val);
            DA.SetData(0, new GH_IFCSimpleValue(data));
        }

        public override Guid ComponentGuid { get { return new Guid("8EBE121F-9129-4987-87CF-AF50777E1267"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcLogical from an integer index into IfcLogicalEnum.
    /// </summary>
    public class ggCreateIFCLogical : GH_Component
    {
        public ggCreateIFCLogical() : base(AssemblyInfo.Comp + "IFCLOGICAL", "IFCLOG", "Construct an IFC Logical Value", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // A custom parameter type is used so that named choices can be attached to the input.
            ParamIfcLogical p = new ParamIfcLogical();
            // The enum's member names, in declaration order, are passed to
            // ggGHBasic.AddNamedValues together with the parameter.
            ggGHBasic.AddNamedValues(p, Enum.GetNames(typeof(IfcLogicalEnum)));
            // Persistent data of 2 gives the input a stored default, so the component solves
            // without a wire.
            p.PersistentData.Append(new GH_Integer(2));
            pManager.AddParameter(p, "Value", "Value", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcValue", "IfcValue", "IfcValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // 2 matches the persistent default, so val holds the same value before any input is
            // read.
            int iInd = 2;
            IfcLogicalEnum val = (IfcLogicalEnum)iInd;
            // Output is produced only when an integer is read. Otherwise nothing is set, even
            // though val was already initialised.
            if (DA.GetData(0,ref iInd))
            {
                try
                {
                    // A C# cast from int to an enum does not check the range, so any integer
                    // becomes some IfcLogicalEnum value. If the try block ends early, val keeps
                    // the default that matches 2.
                    val = (IfcLogicalEnum)iInd;
                }
                catch (Exception) { }
                IfcLogical data = new IfcLogical(val);
                DA.SetData(0, new GH_IFCSimpleValue(data));
            }
        }

        public override Guid ComponentGuid { get { return new Guid("13051CA4-3F5D-4EE2-9600-7DEBE5C6647F"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Wraps a text input as an IfcLabel.
    /// </summary>
    public class ggCreateIFCLabel : GH_Component
    {
        public ggCreateIFCLabel() : base(AssemblyInfo.Comp + "IFCLABEL", "IFCLAB", "Construct an Ifc Label Value", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Value", "Value", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcValue", "IfcValue", "IfcValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string val = null;
            // As in the identifier component, a failed read leaves val null and it is passed on to
            // IfcLabel.
            DA.GetData(0, ref val);
            IfcLabel data = new IfcLabel(val);
            DA.SetData(0, new GH_IFCSimpleValue(data));
        }

        public override Guid ComponentGuid { get { return new Guid("AC3C8D76-5E2C-43AB-BE15-8151BE68C3DE"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Wraps a text input as an IfcText.
    /// </summary>
    public class ggCreateIFCText : GH_Component
    {
        public ggCreateIFCText() : base(AssemblyInfo.Comp + "IFCTEXT", "IFCTXT", "Construct an IFC Text Value", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Value", "Value", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcValue", "IfcValue", "IfcValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string val = null;
            // A failed read is not detected here, so the IfcText is built from whatever val holds,
            // which may be null.
            DA.GetData(0, ref val);
            IfcText data = new IfcText(val);
            DA.SetData(0, new GH_IFCSimpleValue(data));
        }

        public override Guid ComponentGuid { get { return new Guid("4C8822CE-959E-4934-829B-2C3B7202BB46"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Wraps a text input as an IfcURIReference. No check is made that the text is a URI.
    /// </summary>
    public class ggCreateIFCURIReference : GH_Component
    {
        public ggCreateIFCURIReference() : base(AssemblyInfo.Comp + "IFCURI", "IFCURIREF", "Construct an Ifc URI Value", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Value", "Value", "Value", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcValue", "IfcValue", "IfcValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string val = null;
            // A failed read leaves val null, and that null reaches the IfcURIReference
            // constructor.
            DA.GetData(0, ref val);
            IfcURIReference data = new IfcURIReference(val);
            DA.SetData(0, new GH_IFCSimpleValue(data));
        }

        public override Guid ComponentGuid { get { return new Guid("E4E8F107-912C-46C0-8316-B00C7C95796E"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcAreaMeasure and requires a strictly positive area.
    /// </summary>
    public class ggCreateIFCAreaMeasure : GH_Component
    {
        public ggCreateIFCAreaMeasure() : base(AssemblyInfo.Comp + "IFCAREAMEASURE", "IFCAM", "Construct an IFCAREAMEASURE", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        /// <summary>
        /// Measure components sit in the quarternary section, apart from the senary simple-value
        /// components.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Area", "Area", "Area (must be greater than 0)", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMeasureValue", "IfcMeasureValue", "IfcMeasureValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number val =  null;
            if (DA.GetData<GH_Number>(0, ref val))
            {
                // Zero and negative areas raise a warning and return before SetData, so the output
                // is empty for this item. For example, 0 is rejected but 0.001 passes.
                if (val.Value <= 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "AreaMeasure must be > 0");
                    return;
                }
                IfcAreaMeasure mu = new IfcAreaMeasure(val.Value);
                DA.SetData(0, new GH_IFCMeasureValue(mu));
            }
        }

        public override Guid ComponentGuid { get { return new Guid("506FE78F-1A00-4E05-BC35-45ECCAA2CF6B"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcCountMeasure from an input that is read as an integer.
    /// </summary>
    public class ggCreateIFCCountMeasureInteger : GH_Component
    {
        public ggCreateIFCCountMeasureInteger() : base(AssemblyInfo.Comp + "IFCCONTMI", "IFCCMI", "Construct an IFCCOUNTMEASURE", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Value", "Value", "Value (must be >= 0)", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMeasureValue", "IfcMeasureValue", "IfcMeasureValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Integer val =  null;
            // The input is registered as a number parameter but is read here as GH_Integer. The
            // branch runs only if that read succeeds.
            if (DA.GetData<GH_Integer>(0, ref val))
            {
                // Zero is accepted and negatives are rejected with a warning and no output. For
                // example, -1 is rejected and 0 is accepted.
                if (val.Value < 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CountMeasure must be >= 0");
                    return;
                }
                IfcCountMeasure mu = new IfcCountMeasure(val.Value);
                DA.SetData(0, new GH_IFCMeasureValue(mu));
            }
        }

        public override Guid ComponentGuid { get { return new Guid("E4E8479E-8C98-4AF0-BE08-F87E53D31BE0"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Produces the same IfcCountMeasure type as the integer variant, but keeps the input as a
    /// double.
    /// </summary>
    public class ggCreateIFCCountMeasureNumber : GH_Component
    {
        public ggCreateIFCCountMeasureNumber() : base(AssemblyInfo.Comp + "IFCCONTMN", "IFCCMN", "Construct an IFCCOUNTMEASURE", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Value", "Value", "Value (must be >= 0)", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMeasureValue", "IfcMeasureValue", "IfcMeasureValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number val = null;
            if (DA.GetData<GH_Number>(0, ref val))
            {
                // The range rule is the same as the integer variant: zero passes and negative
                // values return early with a warning.
                if (val.Value < 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "CountMeasure must be >= 0");
                    return;
                }
                // The double is passed straight into IfcCountMeasure, so fractional counts such as
                // 2.5 pass the check and are wrapped.
                IfcCountMeasure mu = new IfcCountMeasure(val.Value);
                DA.SetData(0, new GH_IFCMeasureValue(mu));
            }
        }

        public override Guid ComponentGuid { get { return new Guid("587002DE-FD26-47B6-9410-2CDD96CFCA31"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcLengthMeasure from a number, with no range check, so zero and negative lengths
    /// are passed through.
    /// </summary>
    public class ggCreateIFCLengthMeasure : GH_Component
    {
        public ggCreateIFCLengthMeasure() : base(AssemblyInfo.Comp + "IFCLENGTHMEASURE", "IFCLM", "Construct an IFC Length Measure", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Length", "Length", "Length", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // NaN is only the initial value. It is never output, because output happens only after
            // a successful read.
            double val = double.NaN;
            if (DA.GetData<double>(0, ref val))
            {
                // The double from the input is passed directly to IfcLengthMeasure.
                IfcLengthMeasure mu = new IfcLengthMeasure(val);
                DA.SetData(0, new GH_IFCMeasureValue(mu));
            }
        }
        /// <summary>
        /// Declared after SolveInstance here; the order of these overrides does not matter, because
        /// Grasshopper calls registration before solving.
        /// </summary>
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMeasureValue", "IfcMeasureValue", "IfcMeasureValue", GH_ParamAccess.item);
        }

        public override Guid ComponentGuid { get { return new Guid("14C1B91B-2F1E-4DFE-B11F-A20BE14041DC"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
    /// <summary>
    /// Builds an IfcMassMeasure from a number that must not be negative.
    /// </summary>
    public class ggCreateIFCMassMeasure : GH_Component
    {
        public ggCreateIFCMassMeasure() : base(AssemblyInfo.Comp + "IFCMASSMEASURE", "IFCMM", "Construct an IfcMassMeasure", AssemblyInfo.Cat1, AssemblyInfo.Cat2 + "/" + AssemblyInfo.Cat3) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Mass", "Mass", "Mass", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcMeasureValue", "IfcMeasureValue", "IfcMeasureValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Number val = null;
            if (DA.GetData<GH_Number>(0, ref val))
            {
                // The test is strictly less than zero, so a mass of 0 passes and is wrapped. Only
                // values such as -0.5 trigger the warning and return early without output.
                if (val.Value < 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "MassMeasure must be > 0");
                    return;
                }
                // The checked value is wrapped in GH_IFCMeasureValue and sent to output 0.
                IfcMassMeasure mu = new IfcMassMeasure(val.Value);
                DA.SetData(0, new GH_IFCMeasureValue(mu));
            }
        }

        public override Guid ComponentGuid { get { return new Guid("2B65B289-8B11-46B1-BC8E-1605A8C7EAB5"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
