/*
 * A hidden earlier variant of the material component with name, description and category inputs
 * but no input for choosing a database. The IfcMaterial is always created in the database reached
 * through belvaFenPriority.Instance. setData receives that database along with the list the
 * constructor fills. The name is required, while the other two fall back to empty strings. The
 * result is output as GH_IFCMaterial, and any exception is shown as an error on the component.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterial2_OBSOLETE : ggGHComp
    {
        public ggCreateIFCMaterial2_OBSOLETE() : base(Strings.General_Category, Strings.IFCMaterial_Name, Strings.ggCreateIFCMaterial_Obsolete, Strings.IFC_Tab, Strings.OBSOLETE_Category_Alt) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Strings.IFCMaterial_Name, Strings.IFCMaterial_Name, Strings.IFCMaterial_NameDescription, GH_ParamAccess.item);
            pManager.AddTextParameter(Strings.IFCDescription, Strings.IFCDescription, Strings.IFCRootDescriptionDescription, GH_ParamAccess.item, "");
            pManager.AddTextParameter(Strings.IFCMaterial_Category, Strings.IFCMaterial_Category, Strings.IFCMaterial_CategoryDescription, GH_ParamAccess.item, "");
            // Only the name blocks the solve when absent; description and category may stay
            // unconnected and then read as their empty defaults.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.IFC_FileOptions_Name, Strings.IFCMaterial_Name, Strings.IFC_FileOptions_Name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "", description = "", category = "";
                if (!DA.GetData(0, ref name))
                    return;
                DA.GetData(1, ref description);
                DA.GetData(2, ref category);
                List<int> indexPropInfo = new List<int>();
                // Description and category are set in an object initializer, so they are assigned
                // only after the constructor has run with the name and filled the list.
                GH_IFCMaterial matGoo = new GH_IFCMaterial(new IfcMaterial(belvaFenPriority.Instance.Database, name, indexPropInfo) { Description = description, Category = category });
                setData(belvaFenPriority.Instance.Database, indexPropInfo);
                DA.SetData(0, matGoo);
            }
            catch (Exception err)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.RuntimeErrorGeometryProcessing + err.Message + err.StackTrace);
            }
        }
        /// <summary>
        /// A fixed GUID lets existing definitions keep finding this hidden component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{FA64BB1E-D563-499E-BDA6-1DC19474CFFE}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ggCreateIFCMaterial;
            }
        }
    }
}
