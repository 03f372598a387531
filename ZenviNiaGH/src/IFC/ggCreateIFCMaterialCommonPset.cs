/*
 * Builds a common material property set from a material and three optional numbers (molecular
 * weight, porosity, mass density). The entity type depends on the IFC release of the database
 * reached through belvaFenPriority.Instance. For IFC2x3 it fills one IfcGeneralMaterialProperties
 * object with all three values. For other releases it creates one IfcPropertySingleValue per
 * supplied number and wraps them in an IfcMaterialProperties. The created entity is passed to the
 * inherited setData and also returned through the single output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Display;
using Grasshopper;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;
using System.Runtime.InteropServices;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterialCommonPset: ggGHComp
    {
        public ggCreateIFCMaterialCommonPset()
          : base("Create Common Material Props", "CMP", "Create common material properties", ggCPython.SUBCATMATERIAL, ggCPython.CATEGORY + " Material")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCMaterial", "M", "Material to which properties will be added", GH_ParamAccess.item);
            pManager.AddNumberParameter("Molecular Weight", "MW", "Molecular Weight [kg/mol]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Porosity", "P", "Porosity [portions of total volume]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Mass Density", "D", "Mass density [kg/m3]", GH_ParamAccess.item);
            // Only the material is required; the three numeric inputs have no defaults, so an
            // unconnected one yields no value rather than zero.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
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
                GH_IFCMaterialDefinition md = null;
                if (DA.GetData(0, ref md))
                {
                    // The release is read from the shared database instance, not from the incoming
                    // material, and it decides which entity type is produced.
                    if(belvaFenPriority.Instance.Database.mRelease == ZenviNia.Ifc.ReleaseVersion.IFC2x3)
                    {
                        // NaN marks a missing value: an unconnected input leaves its variable as
                        // it was, so NaN rather than zero reaches the IfcGeneralMaterialProperties
                        // fields.
                        double molecularWeightValue = double.NaN, porosityValue = double.NaN, massDensityValue = double.NaN;
                        DA.GetData(1, ref molecularWeightValue);
                        DA.GetData(2, ref porosityValue);
                        DA.GetData(3, ref massDensityValue);
                        IfcGeneralMaterialProperties ep = new IfcGeneralMaterialProperties(md.Value as IfcMaterial) {
                            MolecularWeight = molecularWeightValue,
                            Porosity = porosityValue,
                            MassDensity = massDensityValue };
                        GH_IFCEntity gh = new GH_IFCEntity(ep);                        
                        setData(ep);
                        DA.SetData(0, gh);
                        return;
                    }
                    // rel is passed to every property constructor below, then receives the
                    // property set's StepId before being given to setData together with the
                    // database.
                    List<int> rel = new List<int>();
                    // Reading into GH_Number instead of double lets a null reference stand for an
                    // input with no value, so only supplied values become properties.
                    GH_Number molecularWeight = null, porosity = null, massDensity = null;
                    DA.GetData(1, ref molecularWeight);
                    DA.GetData(2, ref porosity);
                    DA.GetData(3, ref massDensity);
                    List<IfcProperty> props = new List<IfcProperty>();
                    if(molecularWeight != null)
                        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MolecularWeight", new IfcMolecularWeightMeasure(molecularWeight.Value), rel));
                    if (porosity != null)
                        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Porosity", new IfcNormalisedRatioMeasure(porosity.Value), rel));
                    if (massDensity != null)
                        props.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "MassDensity", new IfcMassDensityMeasure(massDensity.Value), rel));
                    // If none of the three inputs is supplied, no entity is created and the output
                    // stays empty.
                    if (props.Count > 0)
                    {   
                        IfcMaterialProperties ep = new IfcMaterialProperties("", props, md.Value as IfcMaterialDefinition);
                        rel.Add(ep.StepId);
                        setData(belvaFenPriority.Instance.Database, rel);
                        DA.SetData(0, new GH_IFCEntity(ep));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported on the component as an error, with the message
                // followed directly by the stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CRITICAL ERROR: " + ex.Message + ex.StackTrace);
            }
        }
        public override System.Guid ComponentGuid { get { return new Guid("305968E7-3615-4213-88EF-6FC93B796F5D"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfc; } }
    }
}
