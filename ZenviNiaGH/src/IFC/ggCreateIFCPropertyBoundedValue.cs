/*
 * Grasshopper component that builds an IFC bounded-value property from a name, an optional
 * specification, an upper bound, and an optional lower bound, unit and set point. SolveInstance
 * reads each wrapped input and unwraps it to an IfcValue or unit. It then creates the property in
 * the database held by belvaFenPriority.Instance, sends it to the output wrapped, and passes it to
 * setData.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertyBoundedValue : ggGHComp
    {
        public ggCreateIFCPropertyBoundedValue() : base(Environment.ufa, Environment.ufb, Environment.ufh, Environment.EmeraldsPropertySet, Environment.ugc) { }
        public override GH_Exposure Exposure { get { return Environment.tom; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Environment.uds, Environment.cy, Environment.uds, GH_ParamAccess.item);
            pManager.AddTextParameter(Environment.cz, Environment.da, Environment.bp, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Environment.bq, Environment.bu, Environment.bq, GH_ParamAccess.item);
            pManager.AddGenericParameter(Environment.bt, Environment.w, Environment.bs, GH_ParamAccess.item);
            pManager.AddGenericParameter(Environment.x, Environment.bu, Environment.ba, GH_ParamAccess.item);
            pManager.AddGenericParameter(Environment.aaa, Environment.da, Environment.aaa, GH_ParamAccess.item);
            // Only the name (0) and the upper bound (2) are required; the specification, lower
            // bound, unit and set point may be left unconnected, and the specification then falls
            // back to the empty default registered above.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Environment.ab, Environment.at, Environment.@as, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "", specification = "";
            if (!DA.GetData(0, ref name)) return;
            DA.GetData(1, ref specification);
            // Each wrapper stays null when its input is unconnected, so the conditional unwraps
            // below turn a missing lower bound or set point into a null IfcValue instead of
            // dereferencing null.
            GH_IFCValue au = null, al = null, asp = null;
            DA.GetData(2, ref au);
            DA.GetData(3, ref al);
            DA.GetData(5, ref asp);
            IfcValue upper = au != null ? au.IfcValue : null;
            IfcValue lower = al != null ? al.IfcValue : null;
            IfcValue setpoint = asp != null ? asp.IfcValue : null;
            IfcPropertyBoundedValue pbv = new IfcPropertyBoundedValue(belvaFenPriority.Instance.Database, name){ UpperBoundValue = upper, LowerBoundValue = lower, SetPointValue = setpoint, Specification = specification};
            GH_IFCUnit unit = null;
            // The unit is applied only when input 4 supplies one; otherwise Unit is left
            // untouched.
            if(DA.GetData(4, ref unit))
                pbv.Unit = unit.IfcUnit;
            DA.SetData(0, new GH_IFCPropertyBoundedValue(pbv));

            setData(pbv);
        }
        public override Guid ComponentGuid { get { return new Guid(Environment.c_Cpbv); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
