/*
 * Grasshopper component that builds an IFC enumerated-value property from a name, an optional
 * specification and a list of wrapped values. SolveInstance unwraps every GH_IFCValue in the list
 * to its IfcValue and creates the property in the database held by belvaFenPriority.Instance. It
 * then sends the property to the output and hands it to setData.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertyEnumeratedValue : ggGHComp
    {
        public ggCreateIFCPropertyEnumeratedValue() : base(Environment.uka, Environment.uiy, Environment.ujh, Environment.EmeraldsPropertySet, Environment.ugn) { }
        public override GH_Exposure Exposure { get { return Environment.tom; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Environment.what, Environment.uiz, Environment.wht, GH_ParamAccess.item);
            pManager.AddTextParameter(Environment.uja, Environment.ujf, Environment.uje, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Environment.ujj, Environment.ujp, Environment.ujq, GH_ParamAccess.list);
            pManager.AddGenericParameter(Environment.uij, Environment.ujc, Environment.ujd, GH_ParamAccess.item);
            // The name (0) and the value list (2) are required; the specification defaults to an
            // empty string.
            pManager[1].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Environment.ujy, Environment.uio, Environment.uip, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "", specification = "";
            if (!DA.GetData(0, ref name)) return;
            DA.GetData(1, ref specification);
            List<GH_IFCValue> iValues = new List<GH_IFCValue>();
            DA.GetDataList(2, iValues);
            // ConvertAll keeps the list order, so the enumeration values appear in the same order
            // in which they arrive on input 2.
            IfcPropertyEnumeratedValue pev = new IfcPropertyEnumeratedValue(belvaFenPriority.Instance.Database, name, iValues.ConvertAll(t => t.IfcValue)) { Specification = specification };
            DA.SetData(0, new GH_IFCPropertyEnumeratedValue(pev));
            setData(pev);
        }
        public override Guid ComponentGuid { get { return new Guid(Environment.c_Icpev); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
