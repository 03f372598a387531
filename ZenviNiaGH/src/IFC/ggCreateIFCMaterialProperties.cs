/*
 * Builds a named material property set from a material definition, a name, an optional description
 * and a list of IFC properties. The release of the material definition's database picks the
 * entity: below IFC4 an IfcExtendedMaterialProperties, otherwise an IfcMaterialProperties. Either
 * result gets the description, is passed to the inherited setData and is output as a GH_IFCEntity.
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
    public class ggCreateIFCMaterialProperties : ggGHComp
    {
        public ggCreateIFCMaterialProperties()
          : base("Create Material Properties", "MatProp", "Create an IfcMaterialProperties to host material properties", ggCPython.SUBCATMATERIAL, ggCPython.CATEGORY + " Material")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary | GH_Exposure.obscure; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCMaterial", "M", "Could be either IfcMaterial or IfcMaterialLayer", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of additional properties", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Description of additional properties", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Properties", "IP", "List of properties", GH_ParamAccess.list);
            // Only the description is optional; if the name or the property list is missing, the
            // method returns without output.
            pManager[2].Optional = true;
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
                if (!DA.GetData(0, ref md))
                    return;
                string name = "", description = "";
                if (DA.GetData(1, ref name))
                {
                    // The return value is ignored, because description starts as an empty string
                    // and the input's own default is also empty.
                    DA.GetData(2, ref description);
                    List<GH_IFCProperty> lst = new List<GH_IFCProperty>();
                    // An empty or missing property list makes GetDataList return false, and
                    // nothing is created.
                    if (DA.GetDataList(3, lst))
                    {
                        // The value is read as IfcMaterialDefinition so that it feeds both
                        // branches; the input description allows IfcMaterial or IfcMaterialLayer.
                        IfcMaterialDefinition md2 = md.Value as IfcMaterialDefinition;
                        // This release comparison selects the entity type. Both branches convert
                        // the property wrappers with as casts, in input order.
                        if (md2.Database.Release < ReleaseVersion.IFC4)
                        {
                            IfcExtendedMaterialProperties ep = new IfcExtendedMaterialProperties(name, lst.ConvertAll(x => x.Value as IfcProperty), md2);
                            ep.Description = description;
                            setData(ep);
                            DA.SetData(0, new GH_IFCEntity(ep));
                        }
                        else
                        {
                            IfcMaterialProperties ep = new IfcMaterialProperties(name, lst.ConvertAll(x => x.Value as IfcProperty), md2);
                            ep.Description = description;
                            setData(ep);
                            DA.SetData(0, new GH_IFCEntity(ep));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures show up on the component as an error carrying the message and stack
                // trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "CRITICAL ERROR: " + ex.Message + ex.StackTrace);
            }
        }
        public override System.Guid ComponentGuid { get { return new Guid("467697BF-1432-49B9-9FDC-979F6849B736"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vfc; } }
    }
}
