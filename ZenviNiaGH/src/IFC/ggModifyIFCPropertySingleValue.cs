/*
 * Hidden Grasshopper component that edits an existing IFC single-value property. It takes the
 * property from input 0, and for each optional input that delivers data it overwrites the matching
 * field: name, specification, nominal value or unit. No new property object is constructed; the
 * changes are written to the object taken from the input wrapper's Value, which is then wrapped
 * again and output. Exceptions are reported as error messages on the component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;

namespace ZenviNia.GH.IFC
{
    public class ggModifyIFCPropertySingleValue : ggGHComp
    {
        public ggModifyIFCPropertySingleValue() : base(Environment.trj, Environment.trk, Environment.tsd, Environment.EmeraldsPropertySet, Environment.ttf) { }
        /// <summary>
        /// GH_Exposure.hidden keeps the component out of the toolbar panels.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Environment.tts, Environment.ttt, Environment.tts, GH_ParamAccess.item);
            pManager.AddTextParameter(Environment.ttr, Environment.tuf, Environment.tue, GH_ParamAccess.item);
            pManager.AddTextParameter(Environment.tur, Environment.taq, Environment.tap, GH_ParamAccess.item);
            pManager.AddGenericParameter(Environment.tsj, Environment.tsk, Environment.tsk, GH_ParamAccess.item);
            pManager.AddGenericParameter(Environment.trh, Environment.trv, Environment.trv, GH_ParamAccess.item);
            // Only the property (0) is required; every field input is optional, and an unconnected
            // one leaves its field as it was.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Environment.tqo, Environment.tps, Environment.tpr, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCPropertySingleValue prop = null;
                if (!DA.GetData(0, ref prop))
                    return;
                IfcPropertySingleValue psv = prop.Value as IfcPropertySingleValue;
                string m = "", sp = "";
                if (DA.GetData(1, ref m))
                    psv.mName = m;
                if (DA.GetData(2, ref sp))
                    psv.Specification = sp;
                IGH_Goo val = null;
                // Unlike the create component, this branch does not parse the value from text:
                // only measure and simple-value wrappers change NominalValue, and any other data
                // type is ignored.
                if (DA.GetData(3, ref val))
                {
                    GH_IFCMeasureValue ifcMeasureValue = val as GH_IFCMeasureValue;
                    if (ifcMeasureValue != null)
                    {
                        IfcMeasureValue measure = ifcMeasureValue.Value;
                        psv.NominalValue = measure;
                    }
                    else
                    {
                        GH_IFCSimpleValue ifcSimpleValue = val as GH_IFCSimpleValue;
                        if (ifcSimpleValue != null)
                        {
                           psv.NominalValue = ifcSimpleValue.Value;
                        }
                    }
                }
                GH_IFCNamedUnit unit = null;
                // The unit input is read as a named-unit wrapper, and the as-cast assigns null to
                // Unit if the wrapped unit is not an IfcNamedUnit.
                if (DA.GetData(4, ref unit))
                    psv.Unit = unit.Value as IfcNamedUnit;
                DA.SetData(0, new GH_IFCPropertySingleValue(psv));
            }
            catch (Exception Exc)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Environment.tps + Exc.Message + Exc.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(Environment.c_Mpsv); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
