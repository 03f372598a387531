/*
 * Grasshopper component that builds an IFC single-value property from a name, an optional
 * specification, one value and an optional unit. SolveInstance chooses how to turn the value into
 * an IFC value: wrapped measure values and wrapped simple values are used directly, and anything
 * else is converted to text and handed to ParserIfc.Parse. The property is created in the database
 * held by belvaFenPriority.Instance and passed to setData and the output. It is given the unit
 * afterwards if one is connected, and exceptions become error messages on the component.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertySingleValue : ggGHComp
    {
        public ggCreateIFCPropertySingleValue() : base(Environment.ufy, Environment.uck, Environment.udb, Environment.EmeraldsPropertySet, Environment.ugb) { }
        public override GH_Exposure Exposure { get { return Environment.tom; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Environment.ubp, Environment.uch, Environment.ube, GH_ParamAccess.item);
            pManager.AddTextParameter(Environment.ubb, Environment.uah, Environment.uaf, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Environment.uad, Environment.uak, Environment.uaj, GH_ParamAccess.item);
            pManager.AddGenericParameter(Environment.ubz, Environment.ucg, Environment.ucf, GH_ParamAccess.item);
            pManager[1].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Environment.ucl, Environment.ucm, Environment.udh, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "", specification = "";
                if (!DA.GetData(0, ref name)) return;
                DA.GetData(1, ref specification);
                IGH_Goo val = null;
                // The value is read as IGH_Goo so that any data type can arrive here; the type
                // tests below decide how it becomes the nominal value.
                if (!DA.GetData(2, ref val)) return;

                IfcPropertySingleValue psv = null;
                // Measure values are tested first, so a GH_IFCMeasureValue never reaches the
                // simple-value or text-parsing branches.
                GH_IFCMeasureValue ifcMeasureValue = val as GH_IFCMeasureValue;
                if (ifcMeasureValue != null)
                {
                    IfcMeasureValue measure = ifcMeasureValue.Value;
                    psv = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, name, measure) { Specification = specification };
                }
                else
                {
                    GH_IFCSimpleValue ifcSimpleValue = val as GH_IFCSimpleValue;
                    if (ifcSimpleValue != null)
                    {
                        IfcSimpleValue simple = ifcSimpleValue.Value;
                        // A simple-value wrapper holding no value produces an error and no output,
                        // rather than a property with a null nominal value.
                        if (simple == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Environment.uol);
                            return;
                        }
                        psv = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, name, simple) { Specification = specification };
                    }
                    else
                    {
                        // This is the fallback for plain Grasshopper data such as numbers or text:
                        // its string form is parsed, and a null result means it could not become
                        // an IFC value, which is reported as an error with no output.
                        IfcValue nominal = ParserIfc.Parse(val.ToString());
                        if (nominal == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Environment.uom);
                            return;
                        }
                        else
                            psv = new IfcPropertySingleValue(belvaFenPriority.Instance.Database, name, nominal) { Specification = specification };
                    }
                }
                setData(psv);
                DA.SetData(0, new GH_IFCPropertySingleValue(psv));
                GH_IFCUnit unit = null;
                // The unit is optional and is set after the output, so the method simply returns
                // when none is supplied.
                if (!DA.GetData(3, ref unit))
                    return;
                psv.Unit = unit.IfcUnit;
                return;
            }
            catch (Exception Exc)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Environment.unt + Exc.Message + Exc.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid(Environment.c_Ccpsv); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
