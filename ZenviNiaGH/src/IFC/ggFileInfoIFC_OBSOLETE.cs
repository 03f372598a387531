/*
 * A hidden Grasshopper component that builds a FileInfoIFC from an optional application and
 * description prefix and outputs it as GH_FileInfoIFC. A supplied IfcPersonAndOrganization is not
 * stored on the FileInfoIFC. Instead it is written into the factory of its own database, replacing
 * the factory's person and organization and the owning user of any owner history the factory
 * already added. Because there is no FILE_SCHEMA input, mUseFileSchema keeps whatever value
 * FileInfoIFC starts with.
 */
using System;

using Grasshopper.Kernel;
using System.Drawing;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggFileInfoIFC_OBSOLETE : ggGuidCompIFC
    {
        public ggFileInfoIFC_OBSOLETE() : base(pelleToInfo.VERSION + " FileInfo", "FileInfo", ("Assigns FileInfo to IFC data"), pelleToInfo.LIB_CAPTION, "Assigment")
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(("Application"), ("Application"), ("IfcApplication"), GH_ParamAccess.item);
            pManager.AddGenericParameter(("PersonAndOrganization"), ("PersonAndOrganization"), ("IfcPersonAndOrganization"), GH_ParamAccess.item);
            pManager.AddTextParameter(("DescriptionPrefix"), ("DescriptionPrefix"), ("Prefix which is added to future description attributes"), GH_ParamAccess.item);
            // All three inputs are optional. With none connected, the output is a FileInfoIFC on
            // which this component sets nothing.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(("FileInfo"), ("FileInfo"), ("FileInfo"), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                FileInfoIFC mFileInfo = new FileInfoIFC();
                GH_IFCApplication inputAPP = null;
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                if(DA.GetData(0,ref inputAPP))
                    mFileInfo.Application = inputAPP.Value as IfcApplication;
                GH_IFCPersonAndOrganization inputPao = null;
                if (DA.GetData(1, ref inputPao))
                {
                    // If the wrapped value is not an IfcPersonAndOrganization, pao is null and the
                    // following line throws into the catch.
                    IfcPersonAndOrganization pao = inputPao.Value as IfcPersonAndOrganization;
                    db = pao.Database;
                    db.Factory.mPersonAndOrganization = pao;
                    db.Factory.Person = pao.ThePerson;
                    db.Factory.Organization = pao.TheOrganization;
                    // Only an owner history the factory has already added is updated; one created
                    // later is not touched here.
                    if (db.Factory.mOwnerHistoryAdded != null)
                        db.Factory.mOwnerHistoryAdded.OwningUser = pao;
                }
                string text = "";
                if (DA.GetData(2, ref text))
                    mFileInfo.mDescriptionPrefix = text;
                DA.SetData(0, new GH_FileInfoIFC(mFileInfo));
            }
            catch (Exception e)
            {
                // This error text starts with a readable "Exception: " label, followed directly by
                // the message and stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// This fixed GUID lets Grasshopper match saved definitions to this component type.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("7DBB7831-8A7A-4C93-8737-3B66E24AC838"); } }

        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }
    }
}
