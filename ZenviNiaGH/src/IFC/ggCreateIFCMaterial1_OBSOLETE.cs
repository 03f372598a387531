/*
 * An older, hidden variant of the material component that takes only a name. It builds an
 * IfcMaterial in the database reached through belvaFenPriority.Instance and passes the list filled
 * by the constructor, with that same database, to setData. It outputs the material as
 * GH_IFCMaterial. Without a name the solve returns with no output; exceptions become error
 * messages on the component.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCMaterial1_OBSOLETE : ggGHComp
    {
        public ggCreateIFCMaterial1_OBSOLETE() : base(Strings.General_Category, Strings.IFCMaterial_Name, Strings.ggCreateIFCMaterial_Obsolete, Strings.IFC_Tab, Strings.OBSOLETE_Category_Alt) { }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while it still loads in definitions
        /// that already contain it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Strings.IFCMaterial_Name, Strings.IFCMaterial_Name, Strings.IFCMaterial_NameDescription, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.IFC_FileOptions_Name, Strings.IFCMaterial_Name, Strings.IFCMaterial_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                // A missing name ends the solve before any entity is created, so nothing reaches
                // the database or setData.
                if (!DA.GetData(0, ref name))
                    return;
                List<int> indexPropInfo = new List<int>();
                GH_IFCMaterial matGoo = new GH_IFCMaterial(new IfcMaterial(belvaFenPriority.Instance.Database, name, indexPropInfo));
                setData(belvaFenPriority.Instance.Database, indexPropInfo);
                DA.SetData(0, matGoo);
            }
            catch (Exception err)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.RuntimeErrorGeometryProcessing + err.Message + err.StackTrace);
            }
        }

        /// <summary>
        /// The GUID is kept fixed so saved definitions that reference this older component still
        /// resolve to it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{1DF12DB2-036F-4CAE-B1AC-775D0F3C61C1}"); }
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
