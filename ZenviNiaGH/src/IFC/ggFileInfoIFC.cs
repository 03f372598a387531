/*
 * A Grasshopper component that gathers file-level settings for IFC output into a FileInfoIFC and
 * outputs it wrapped in GH_FileInfoIFC. The application, description prefix and file-schema flag
 * are stored on the new FileInfoIFC. A supplied person and organization, however, is written
 * directly into the factory of the database it belongs to, which changes state outside the
 * component's output. Exceptions, including those caused by an input of the wrong type, are
 * reported as error messages.
 */
using System;

using Grasshopper.Kernel;
using System.Drawing;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggFileInfoIFC : ggGuidCompIFC
    {
        public ggFileInfoIFC() : base(pelleToInfo.VERSION + " Assigment", "Assigment", ("Assigns File attributes to IFC"), pelleToInfo.LIB_CAPTION, "Assigment")
        {
            Hidden = true;
        }

        /// <summary>
        /// Exposure.secondary places the component in the secondary ribbon section; the Hidden flag
        /// set in the constructor only turns off its preview.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(("Application"), ("Application"), ("IfcApplication"), GH_ParamAccess.item);
            pManager.AddGenericParameter(("PersonAndOrganization"), ("Owner"), ("An IfcPersonAndOrganization entity which will be used in all future uses of IfcOwnerHistory entity within file."), GH_ParamAccess.item);
            pManager.AddTextParameter(("DescriptionPrefix"), ("Prefix"), ("Prefix which is added to future description attributes"), GH_ParamAccess.item);
            pManager.AddBooleanParameter(("FILE_SCHEMA"), ("Schema"), ("Whether to include file schema in file. Typically gemetric units assignment is determined by this property."), GH_ParamAccess.item, true);
            // Application, Owner and Prefix are optional; FILE_SCHEMA always has a value because
            // it defaults to true.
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
                if (DA.GetData(0, ref inputAPP))
                    mFileInfo.Application = inputAPP.Value as IfcApplication;
                GH_IFCPersonAndOrganization inputPao = null;
                if (DA.GetData(1, ref inputPao))
                {
                    // A wrapped value of another type makes pao null, so the next line throws and
                    // the catch below reports the exception.
                    IfcPersonAndOrganization pao = inputPao.Value as IfcPersonAndOrganization;
                    // The factory that receives the owner belongs to the owner's own database,
                    // which need not be the belvaFenPriority database read above.
                    db = pao.Database;
                    db.Factory.mPersonAndOrganization = pao;
                    db.Factory.Person = pao.ThePerson;
                    db.Factory.Organization = pao.TheOrganization;
                    // An owner history the factory has already created gets its OwningUser updated
                    // as well, so it matches the new owner.
                    if (db.Factory.mOwnerHistoryAdded != null)
                        db.Factory.mOwnerHistoryAdded.OwningUser = pao;
                }
                string text = "";
                if (DA.GetData(2, ref text))
                    mFileInfo.mDescriptionPrefix = text;
                bool boolean = true;
                // The local starts as true, matching the parameter default, so mUseFileSchema is
                // set on every successful read.
                if (DA.GetData(3, ref boolean))
                    mFileInfo.mUseFileSchema = boolean;
                DA.SetData(0, new GH_FileInfoIFC(mFileInfo));
            }
            catch (Exception e)
            {
                // The key, the exception message and the stack trace are joined without
                // separators.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggGHError.Exception" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper uses this fixed GUID to recognise the component in saved definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("A616242C-9F80-4682-8034-7CE09A473D04"); } }

        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }
    }

}
