/*
 * Builds an IFC document information entity from sixteen Grasshopper inputs and outputs it wrapped
 * for downstream components. The order in which inputs are registered fixes the positions
 * SolveInstance reads back, so inserting or reordering an input shifts every later index. Text
 * falls back to empty strings and dates to DateTime.MinValue when an input is absent. The
 * confidentiality and status integers reach the IFC enums by name, through two local enums. The
 * identifier and name must be read before anything is built, and any exception is shown as a
 * runtime error on the component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using GH_IO.Serialization;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDocumentInformation : ggGHComp
    {
        public ggCreateIFCDocumentInformation() : base(ggMeta.Category + DiscplineSubCategoryEnum.Context, "DOC", "Document Information",
            ggMeta.Tab, ggMeta.SubCategory + AmbitSubCategoryEnum.Core) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        /// <summary>
        /// Declaration order sets the integer each choice takes on the Confidentiality input, so
        /// PUBLIC is 0 and NOTDEFINED is 5. Member names must match IfcDocumentConfidentialityEnum,
        /// because SolveInstance converts between the two by name.
        /// </summary>
        public enum DocumentConfidentialityEnum { PUBLIC, RESTRICTED, CONFIDENTIAL, PERSONAL, USERDEFINED, NOTDEFINED };
        /// <summary>
        /// Same scheme for the Status input: DRAFT is 0 and NOTDEFINED is 4. Reordering the members
        /// changes what stored integer inputs mean.
        /// </summary>
        public enum DocumentStatusEnum { DRAFT, FINALDRAFT, FINAL, REVISION, NOTDEFINED }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The registration order below is the index order SolveInstance uses: 0 identifier
            // through 13 valid until, then 14 confidentiality and 15 status.
            int index;
            index = pManager.AddTextParameter("Identification", "ID", "Document identifier used as a key reference and part of traceability requirements. Shall be unique to ensure a non- ambiguous identification.", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "N", "Label given to the document", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description of the document", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Location", "L", "A URL used to locate the document", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Purpose", "P", "Describes the purpose for which the document is supplied.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Intended Use", "U", "Describes the intended use of the document. This may be how the document will be used or the processes where the document will feature.", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Scope", "S", "Describes the scope of the document. The scope of the document may be the context within which it is provided but with no expectation that actions are to be taken.", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Organization or Person", "OP", "Agent that takes responsibility for creation and maintenance of the document.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Authors", "A", "Individuals providing primary content for the document.", GH_ParamAccess.list);
            pManager.AddTimeParameter("Creation Date Time", "C", "Date and time that identifies when the document is initially created", GH_ParamAccess.item);
            pManager.AddTimeParameter("Last Revision Date Time", "LR", "Date and time that identifies when the document was last revised", GH_ParamAccess.item);
            pManager.AddTextParameter("Electronic Format", "EF", "Describes the electronic format of the document. This is expected to identify both the software tool that created the file (and typically an associated software version) and file protocol modifier (if applicable). Examples include Microsoft(TM) Word-0.RTF, Microsoft(TM) Excel-0.XLS, and Microsoft(TM) AutoCAD-13.DWG. The format type used is a closed enumerated list that shall be used for conformance purposes. Since vendor software change from time to time there should be a convention for creation of new formats. If the type identified by the enumeration given below does not match the import filters used by the receiving system, the identification of an appropriate conversion tax may invoke another partner that delivers the conversion necessary to use the file.", GH_ParamAccess.item, "");
            pManager.AddTimeParameter("Valid From", "VF", "Date and time that identifies when the content of the document are expected to be verified as up to date and stable in its current form.", GH_ParamAccess.item);
            pManager.AddTimeParameter("Valid Until", "U", "Date and time that identifies when the content of the document are expected to be updated.", GH_ParamAccess.item);
            // The member names are listed in the input description and attached as named values.
            // The default is the NOTDEFINED position cast to int.
            string[] names = Enum.GetNames(typeof(DocumentConfidentialityEnum));
            index = pManager.AddIntegerParameter("Confidentiality", "C", "DocumentConfidentiality: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)DocumentConfidentialityEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);
            names = Enum.GetNames(typeof(DocumentStatusEnum));
           index = pManager.AddIntegerParameter("Status", "S", "DocumentStatus: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)DocumentStatusEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);
            // Together the two loops make inputs 2 to 13 optional. Inputs 0 and 1 and the two enum
            // inputs stay required but carry defaults, so an unconnected component still runs with
            // empty text and NOTDEFINED.
            for (int a = 2; a <= 7; a++)
                pManager[a].Optional = true;

            for (int a = 8; a <= 13; a++)
                pManager[a].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Document", "SVL", "Document", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                string indentifier = "", name = "";
                string description = "", location = "", purpose = "", intendedUse = "", scope = "", revision = "", electronicFormat = "";
                IfcActorSelect owner = null;
                // These initial values are what the entity receives when an optional input
                // supplies nothing.
                GH_Time creationTime = new GH_Time(DateTime.MinValue), lastRevisionTime = new GH_Time(DateTime.MinValue), validFrom = new GH_Time(DateTime.MinValue), validUntil = new GH_Time(DateTime.MinValue);
                IfcDocumentConfidentialityEnum confidentiality = IfcDocumentConfidentialityEnum.NOTDEFINED;
                DocumentConfidentialityEnum confidentialityE = DocumentConfidentialityEnum.NOTDEFINED;
                IfcDocumentStatusEnum status = IfcDocumentStatusEnum.NOTDEFINED;
                DocumentStatusEnum statusE = DocumentStatusEnum.NOTDEFINED;

                base.SolveInstance(DA);
                // Only the identifier and name gate the build. If either cannot be read, the
                // component returns with no output, while every later read may fail without
                // stopping the solve.
                if (!DA.GetData(0, ref indentifier) ||
                    !DA.GetData(1, ref name))
                    return;
                DA.GetData(2, ref description);
                DA.GetData(3, ref location);
                DA.GetData(4, ref purpose);
                DA.GetData(5, ref intendedUse);
                DA.GetData(6, ref scope);
                GH_IFCEntity ownerGoo = null;
                // A connected entity that is not an actor select becomes a null owner rather than
                // an error.
                if (DA.GetData(7, ref ownerGoo))
                    owner = ownerGoo.Value as IfcActorSelect;
                List<GH_IFCEntity> authors = new List<GH_IFCEntity>();
                DA.GetDataList(8, authors);
                DA.GetData(9, ref creationTime);
                DA.GetData(10, ref lastRevisionTime);
                DA.GetData(11, ref electronicFormat);
                DA.GetData(12, ref validFrom);
                DA.GetData(13, ref validUntil);
                // One integer is reused for both enum inputs, and each successful read overwrites
                // it before use.
                int dummy = 0;
                if (DA.GetData(14, ref dummy))
                {
                    try
                    {
                        // The integer is cast to the local enum and its name is parsed into the
                        // IFC enum. For example, 2 gives CONFIDENTIAL and then
                        // IfcDocumentConfidentialityEnum.CONFIDENTIAL, so the two enums only need
                        // matching names, not matching values. If TryParse fails, it sets the out
                        // value to the enum's default instead of leaving NOTDEFINED.
                        confidentialityE = (DocumentConfidentialityEnum)dummy;
                        Enum.TryParse<IfcDocumentConfidentialityEnum>(confidentialityE.ToString(), out confidentiality);
                    }
                    catch (Exception) { }
                }
                if (DA.GetData(15, ref dummy))
                {
                    try
                    {
                        // Same name-based conversion for status; for example, 1 becomes
                        // FINALDRAFT, which is then parsed into IfcDocumentStatusEnum.
                        statusE = (DocumentStatusEnum)dummy;
                        Enum.TryParse<IfcDocumentStatusEnum>(statusE.ToString(), out status);
                    }
                    catch (Exception) { }
                }

                // The list stays empty here, so setData receives no step ids from this component.
                List<int> joinWith = new List<int>();
                // The identifier and name go to the constructor along with the shared database.
                // The remaining fields are set in the initializer from the values gathered above.
                IfcDocumentInformation document = new IfcDocumentInformation(belvaFenPriority.Instance.Database, indentifier, name)
                {
                    Description = description,
                    Location = location,
                    Revision = revision,
                    IntendedUse = intendedUse,
                    Purpose = purpose,
                    DocumentOwner = owner,
                    CreationTime = creationTime.Value,
                    LastRevisionTime = lastRevisionTime.Value,
                    ElectronicFormat = electronicFormat,
                    ValidFrom = validFrom.Value,
                    ValidUntil = validUntil.Value,
                    Confidentiality = confidentiality,
                    Status = status,
                    Scope = scope
                };
                // Author inputs fill Editors. Null goo and values that are not actor selects are
                // dropped by the null-conditional and OfType, so an empty author list leaves
                // Editors as the constructor made it.
                document.Editors.AddRange(authors.Select(a => a?.Value).OfType<IfcActorSelect>());
                DA.SetData(0, new GH_IFCDocumentInformation(document));
                setData(belvaFenPriority.Instance.Database, joinWith);
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ERROR \n" + e.Message + e.StackTrace); }
        }
        /// <summary>
        /// Grasshopper identifies this component type by its GUID in saved definitions, so changing
        /// it breaks existing files.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("639891d5-29f9-4dd3-a711-0aca46f9e1c6"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Icon_IFC; } }
    }
}
