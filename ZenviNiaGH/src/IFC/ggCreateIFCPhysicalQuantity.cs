/*
 * Creates a single IFC simple quantity whose concrete class is chosen from the runtime type of a
 * supplied measure value, then applies an optional description and named unit and outputs it. Name
 * and measure value are required, and the call returns with no output if either is missing. The
 * measure is tested against area, count, length, numeric, time, volume and mass types in that
 * order; the first match decides the quantity class and its Measure is passed to that class's
 * constructor. A measure of any other type produces an error message and no output.
 */
using Grasshopper;
using Grasshopper.Kernel;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPhysicalQuantity : ggGHComp
    {
        public ggCreateIFCPhysicalQuantity() : base("Create IFC PhysicalQuantity", "Create IfcPhQty", "Create IFC Quantity Alternate Element" + System.Environment.NewLine + "Combine with area, dimension or volume plus units + description to be applied to IFCElementQuantity", "prireVik", "OBSOLETE") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name of quantity", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Description of quantity", GH_ParamAccess.item,"");
            pManager.AddGenericParameter("NamedUnit", "NU", "Optional Named Unit", GH_ParamAccess.item);
            pManager.AddGenericParameter("MeasureValue", "MV", "IFCMeasureValue subtype to create quantity of appropriate type", GH_ParamAccess.item);

            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PhysicalQuantity", "PhQty", "PhysicalQuantity", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                // Every quantity built here is created in the shared database held by
                // belvaFenPriority.Instance.
                ZenviNia.Ifc.DatabaseIfc model = belvaFenPriority.Instance.Database;
                string name = "";
                if (!DA.GetData(0, ref name))
                    return;
                string description = "";
                ZenviNia.Ifc.IfcPhysicalSimpleQuantity quant = null;
                GH_IFCMeasureValue mv = null;
                if (!DA.GetData(3, ref mv))
                    return;

                ZenviNia.Ifc.IfcMeasureValue inputValue = mv.Value;
                // Each test uses as, so a type that does not match yields null and falls through
                // to the next check; for an IfcLengthMeasure of 3.5 the area and count tests fail
                // and an IfcQuantityLength with measure 3.5 is created.
                ZenviNia.Ifc.IfcAreaMeasure ifcArea = inputValue as ZenviNia.Ifc.IfcAreaMeasure;
                if (ifcArea != null)
                    quant = new ZenviNia.Ifc.IfcQuantityArea(model, name, ifcArea.Measure);
                else
                {
                    ZenviNia.Ifc.IfcCountMeasure ifcCnt = inputValue as ZenviNia.Ifc.IfcCountMeasure;
                    if (ifcCnt != null)
                        quant = new ZenviNia.Ifc.IfcQuantityCount(model, name, ifcCnt.Measure);
                    else
                    {
                        ZenviNia.Ifc.IfcLengthMeasure ifcLen = inputValue as ZenviNia.Ifc.IfcLengthMeasure;
                        if (ifcLen != null)
                            quant = new ZenviNia.Ifc.IfcQuantityLength(model, name, ifcLen.Measure);
                        else
                        {
                            ZenviNia.Ifc.IfcNumericMeasure ifcA = inputValue as ZenviNia.Ifc.IfcNumericMeasure;
                            if (ifcA != null)
                                quant = new ZenviNia.Ifc.IfcQuantityNumber(model, name, ifcA.Measure);
                            else
                            {
                                ZenviNia.Ifc.IfcTimeMeasure ifcTime = inputValue as ZenviNia.Ifc.IfcTimeMeasure;
                                if (ifcTime != null)
                                    quant = new ZenviNia.Ifc.IfcQuantityTime(model, name, ifcTime.Measure);
                                else
                                {
                                    ZenviNia.Ifc.IfcVolumeMeasure ifcVol = inputValue as ZenviNia.Ifc.IfcVolumeMeasure;
                                    if (ifcVol != null)
                                        quant = new ZenviNia.Ifc.IfcQuantityVolume(model, name, ifcVol.Measure);
                                    else
                                    {
                                        ZenviNia.Ifc.IfcMassMeasure ifcMass = inputValue as ZenviNia.Ifc.IfcMassMeasure;
                                        // A mass measure maps to IfcQuantityWeight rather than to
                                        // a class named after mass.
                                        if (ifcMass != null)
                                            quant = new ZenviNia.Ifc.IfcQuantityWeight(model, name, ifcMass.Measure);
                                        else
                                        {
                                            // Returning here leaves the output empty, so
                                            // downstream components receive nothing for this item.
                                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid MeasureValue: " + inputValue.ToString());
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Description and unit are applied only after a quantity exists; every path that
                // reaches this point has set quant.
                if(DA.GetData(1, ref description))
                    quant.Description = description;
                GH_IFCNamedUnit nu = null;
                if (DA.GetData(2, ref nu))
                    quant.Unit = nu.Value as ZenviNia.Ifc.IfcNamedUnit;
                
                DA.SetData(0, new GH_IFCPhysicalSimpleQuantity(quant));
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error: " + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("4615221F-5B2F-47F6-9BB5-8610604FAA43"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vgh; } }
    }
}
