/*
 * Grasshopper component that builds an IFC list-value property from a name, an optional
 * specification, a list of wrapped values and an optional unit. SolveInstance unwraps each
 * GH_IFCValue to its IfcValue and creates the property in the database held by
 * belvaFenPriority.Instance. It passes the property to setData and to the output, and only then
 * attaches the unit. Any exception is reported as an error message on the component instead of
 * propagating to Grasshopper.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertyListValue : ggGHComp
    {
        public ggCreateIFCPropertyListValue() : base(Environment.jjl, Environment.jjn, Environment.jbt, Environment.EmeraldsPropertySet, Environment.fgs) { }
        public override GH_Exposure Exposure { get { return Environment.tom; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Environment.fgu, Environment.fgt, Environment.fgr, GH_ParamAccess.item);
            pManager.AddTextParameter(Environment.fmz, Environment.fmu, Environment.fmt, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Environment.fbc, Environment.fbb, Environment.fca, GH_ParamAccess.list);
            pManager.AddGenericParameter(Environment.fcc, Environment.fcb, Environment.fba, GH_ParamAccess.item);
            pManager[1].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Environment.fgp, Environment.fgo, Environment.fgn, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "", specification = "";
                if (!DA.GetData(0, ref name)) return;
                DA.GetData(1, ref specification);
                List<GH_IFCValue> iValues = new List<GH_IFCValue>();
                // If the value list cannot be read, the method stops before any property is
                // created or output.
                if (!DA.GetDataList(2, iValues))
                    return;
                IfcPropertyListValue plv = new IfcPropertyListValue(belvaFenPriority.Instance.Database, name, iValues.ConvertAll(t => t.IfcValue)) { Specification = specification };
                setData(plv);
                DA.SetData(0, new GH_IFCPropertyListValue(plv));
                // The output is already set at this point, so a missing unit only ends the method
                // early; the property still goes out, just without a unit.
                GH_IFCUnit unit = null;
                if (!DA.GetData(3, ref unit))
                    return;
                plv.Unit = unit.IfcUnit;
                return;
            }
            catch (Exception Exc)
            {
                // The error text combines a prefix string with the exception message and stack
                // trace, so the full call path shows in the component's runtime message.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Environment.gep + Exc.Message + Exc.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(Environment.c_Icplv); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
