/*
 * Attaches mechanical properties to an IFC material by calling its SetMechanical with dynamic
 * viscosity, Young's modulus, shear modulus, Poisson's ratio and thermal expansion coefficient. A
 * zero shear modulus is replaced by one derived from Young's modulus and Poisson's ratio.
 * SetMechanical receives a list rel, which is then handed with the shared database to the
 * inherited setData. The entity SetMechanical returns goes to the output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Display;
using Grasshopper;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterialMechanicalProperties : ggGHComp
    {
        public ggCreateIFCMaterialMechanicalProperties()
          : base("Create Mechanical Properties", "MechProp", "Create a IIfcMaterialMechanicalProperties to host material properties", ggCPython.SUBCATMATERIAL, ggCPython.CATEGORY + " Material")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCMaterial", "M", "IFCMaterial to apply IFCMaterialConstituent", GH_ParamAccess.item);
            pManager.AddNumberParameter("Dynamic Viscosity", "PAS", "Dynamic viscosity of material (N.s/m2). Blank will not add to material", GH_ParamAccess.item, 0);
            // The defaults (Young's modulus 2.05E+11, Poisson's ratio 0.3, thermal expansion
            // 1.2E-05, others 0) apply whenever an input is left unconnected.
            pManager.AddNumberParameter("Youngs Modulus", "PA", "Young’s Modulus of material (N/m2). Blank will not add to material", GH_ParamAccess.item, 2.05E+11);
            pManager.AddNumberParameter("Shear Modulus", "kNm", "Shear Modulus of material (N/m2)", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Poissons Ratio", "-", "Poisson’s Ratio of material (dimensionless)", GH_ParamAccess.item, 0.3);
            pManager.AddNumberParameter("Thermal Expansion Coefficient", "C-1", "Thermal expansion coefficient of material (strain/degC)", GH_ParamAccess.item, 1.2E-05);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCPropertySet", "P", "IFCPropertySet", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_IFCMaterial material = null;
                if (!DA.GetData(0, ref material))
                    return;
                GH_Number dynV = null, youngsM = null, shearM = null, possionsR = null, thermalE = null;
                // All five reads are chained with &&, so one failing read skips the rest and gives
                // no output. The defaults normally keep every read succeeding.
                if (DA.GetData(1, ref dynV) && DA.GetData(2, ref youngsM) && DA.GetData(3, ref shearM) && DA.GetData(4, ref possionsR) && DA.GetData(5, ref thermalE))
                {
                    List<int> rel = new List<int>();
                    // A shear modulus of 0 means derive it as E / (2(1 + ν)). With the defaults
                    // that is 2.05E+11 / (2 × 1.3) ≈ 7.88E+10 N/m2; any non-zero input is used as
                    // given.
                    double shearMod = (shearM.Value == 0 ? youngsM.Value / (2 * (1 + possionsR.Value)) : shearM.Value);
                    // The input is cast to IfcMaterial before SetMechanical is called. rel is
                    // passed in and afterwards given to setData.
                    BaseClassIfc ifcMaterial = (material.Value as IfcMaterial).SetMechanical(dynV.Value, youngsM.Value, shearMod, possionsR.Value, thermalE.Value, 0, rel);
                    setData(belvaFenPriority.Instance.Database, rel);
                    DA.SetData(0, new GH_IFCEntity(ifcMaterial));
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported as an error showing its message and stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CRITICAL ERROR: " + ex.Message + ex.StackTrace);
            }
        }
        public override System.Guid ComponentGuid { get { return new Guid("F612AC15-E416-47D4-9A5D-AE2FCC903811"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfc; } }
    }
}
