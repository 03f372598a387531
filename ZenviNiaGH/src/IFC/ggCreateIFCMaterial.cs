/*
 * Creates an IfcMaterial from a required name plus an optional description and category, and
 * outputs it wrapped as GH_IFCMaterial. The material goes into the database reached through
 * belvaFenPriority.Instance unless an entity arrives on the fourth input. In that case the
 * entity's database is used, so the material lands beside that entity. The list filled by the
 * IfcMaterial constructor is then handed, with that same database, to setData. Any exception is
 * reported as an error on the component.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterial : ggGHComp
    {
        public ggCreateIFCMaterial() : base(Strings.General_Category, Strings.IFCMaterial_Name, Strings.IFCMaterial_Description, Strings.IFC_Tab, Strings.Material_Category_Alt) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Strings.IFCMaterial_Name, Strings.IFCMaterial_Name, Strings.IFCMaterial_NameDescription, GH_ParamAccess.item);
            // Description and category default to empty strings, so GetData still yields a value
            // when nothing is connected and the material receives an empty string, not null.
            pManager.AddTextParameter(Strings.IFCDescription, Strings.IFCDescription, Strings.IFCRootDescriptionDescription, GH_ParamAccess.item, "");
            pManager.AddTextParameter(Strings.IFCMaterial_Category, Strings.IFCMaterial_Category, Strings.IFCMaterial_CategoryDescription, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(Strings.IFCMaterialProperties_Header, Strings.IFCMaterialProperties_Header, Strings.IFCMaterialProperties_Description, GH_ParamAccess.item);
            // Only the name is required; the other three inputs may stay unconnected without
            // blocking the solve.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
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
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                GH_IFCEntity matInfoEnt = null;
                // Example: with no entity connected, GetData returns false and db stays the shared
                // database; with an entity from another database, that database replaces it for
                // both the material and setData.
                if (DA.GetData(3, ref matInfoEnt))
                    db = matInfoEnt.Value.Database;
                GH_IFCMaterial matGoo = new GH_IFCMaterial(new IfcMaterial(db, name, indexPropInfo) { Description = description, Category = category });
                // setData gets the database the material was created in, so its index is cleared
                // from there.
                setData(db, indexPropInfo);
                DA.SetData(0, matGoo);
            }
            catch (Exception err)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.RuntimeErrorGeometryProcessing + err.Message + err.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{77F926CD-2CF5-46F7-8F08-97C670824DBF}"); }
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
