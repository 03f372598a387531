/*
 * Builds IFC actor and address entities as four Grasshopper components: a person, a person paired
 * with an organization, an application and a postal address. Each SolveInstance reads its inputs
 * by index, creates an Ifc entity and returns it wrapped in a GH_IFC wrapper on output 0. The
 * person and postal address components create their entities against
 * belvaFenPriority.Instance.Database. Outputs of one component can feed another: addresses and
 * roles go into a person, and a person goes into the person-and-organization component.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GH_IO.Serialization;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino;
using System.Windows.Forms;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Grasshopper component that builds an IfcPerson from optional name, title, role and address
    /// inputs, copying only the inputs that yield data.
    /// </summary>
    public class ggCreateIFCPerson : ggGHComp
    {
        public ggCreateIFCPerson() : base(ggGHConstants.NamePrefix + "Project", "Addresses", "Addresses", ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "_")    { }
        /// <summary>
        /// Secondary exposure puts the component in the second group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Identification", "I", "Identification"
                , GH_ParamAccess.item, "");
            pManager.AddTextParameter("FamilyName", "FN", "FamilyName"
                , GH_ParamAccess.item, "");
            pManager.AddTextParameter("GivenName", "GN", "GivenName"
                , GH_ParamAccess.item, "");
            pManager.AddTextParameter("MiddleName(s)", "MN", "MiddleName(s)"
                , GH_ParamAccess.list);
            pManager.AddTextParameter("PrefixTitle(s)", "PT", "PrefixTitle(s)", GH_ParamAccess.list);
            pManager.AddTextParameter("SuffixTitle(s)", "ST", "SuffixTitle(s)", GH_ParamAccess.list);
            pManager.AddGenericParameter("ActorRole(s)", "ActorRole(s)", "ActorRole(s)", GH_ParamAccess.list);
            pManager.AddGenericParameter("Address(es)", "Address(es)", "The person’s address at Schema IFC4x3", GH_ParamAccess.list);
            // All eight inputs are optional, so the component still returns a person when nothing
            // is connected.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Person", "Person", "Person", GH_ParamAccess.item);
        }
        protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // These start as empty strings and are only copied onto the person when GetData
            // succeeds.
            string id = "", familyName = "", givenName = "";
            List<string> middleNames = new List<string>(),prefixTitles = new List<string>(), suffixTitles = new List<string>();
            // The person is created inside the shared database, so every solve creates a new
            // entity there.
            IfcPerson p = new IfcPerson(belvaFenPriority.Instance.Database);
            // The text inputs have an empty-string default, so an unconnected input still yields
            // "" and the property is set to an empty string.
            if (DA.GetData(0, ref id))
                p.Identification = id;
            if (DA.GetData(1, ref familyName))
                p.FamilyName = familyName;
            if (DA.GetData(2, ref givenName))
                p.GivenName = givenName;
            // List inputs have no default, so an unconnected list makes GetDataList return false
            // and leaves the person's list as it was built.
            if (DA.GetDataList(3, middleNames))
                p.MiddleNames.AddRange(middleNames);
            if (DA.GetDataList(4, prefixTitles))
                p.PrefixTitles.AddRange(prefixTitles);
            if (DA.GetDataList(5, suffixTitles))
                p.SuffixTitles.AddRange(suffixTitles);
            List<GH_IFCActorRole> gh_roles = new List<GH_IFCActorRole>();
            // Each wrapper's Value is cast with as, so an item that holds some other kind of
            // object comes through as null.
            if (DA.GetDataList(6, gh_roles))
                p.Roles.AddRange(gh_roles.Select(a => a.Value as IfcActorRole));
            List<GH_IFCAddress> addresses = new List<GH_IFCAddress>();
            // Address inputs are expected to be the GH_IFCAddress wrappers made by the postal
            // address component.
            if (DA.GetDataList(7, addresses))
                p.Addresses.AddRange(addresses.Select(a => a.Value as IfcAddress));
            // The base component's setData receives the finished entity before it is wrapped and
            // sent to output 0.
            setData(p);
            DA.SetData(0, new GH_IFCPerson(p));
        }
        /// <summary>
        /// Grasshopper identifies the component by this Guid in saved definitions, so changing it
        /// stops existing files from finding this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e4489a7c-4263-4bb2-87f1-40200bf2cac2"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.prireVik; } }
    }


    /// <summary>
    /// Grasshopper component that pairs an existing IfcPerson with an IfcOrganization and can add
    /// actor roles to the pair.
    /// </summary>
    public class ggCreateIFCPersonAndOrganization : ggGHComp
    {
        public ggCreateIFCPersonAndOrganization() : base(ggGHConstants.NamePrefix + "Project", "Addresses", "Addresses",
            ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "_")    { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Person", "per", "The IfcPerson", GH_ParamAccess.item);
            pManager.AddGenericParameter("Organization", "org", "The IfcOrganization", GH_ParamAccess.item);
            pManager.AddGenericParameter("ActorRoles", "ar", "ActorRoles", GH_ParamAccess.list);
            // Only the roles list is optional; a person and an organization are both required.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Person", "Person", "Person", GH_ParamAccess.item);
        }
        protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCPerson gh_person = null;
            GH_IFCOrganization gh_org = null;
            List<GH_IFCActorRole> gh_roles = new List<GH_IFCActorRole>();
            // The || short-circuits, so the organization is not read when the person input fails,
            // and the method returns with no output if either input is missing.
            if (!DA.GetData(0, ref gh_person) || !DA.GetData(1, ref gh_org))
                return;
            // The pair is built from the entities the inputs already hold, so the same person and
            // organization objects end up referenced by the new entity.
            IfcPersonAndOrganization paao = new IfcPersonAndOrganization(gh_person.Value as IfcPerson, gh_org.Value as IfcOrganization);
            // Roles are added only when at least one is supplied; with none, the pair keeps
            // whatever roles its constructor gives it.
            if (DA.GetDataList(2, gh_roles))
                paao.Roles.AddRange(gh_roles.Select(a => a.Value as IfcActorRole));
            setData(paao);
            DA.SetData(0, new GH_IFCPersonAndOrganization(paao));
        }
        public override Guid ComponentGuid { get { return new Guid("d48c4932-0b5d-48b8-91bf-b9927b79d26d"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.prireVik; } }
    }
    /// <summary>
    /// Grasshopper component that builds an IfcApplication from an organization plus name,
    /// identifier and version text.
    /// </summary>
    public class ggCreateIFCApplication : ggGHComp
    {
        public ggCreateIFCApplication() : base(ggGHConstants.NamePrefix + "Project", "Addresses", "Parties",
            ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "_")  {  }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        /// <summary>
        /// None of these four inputs is marked optional, and no text input has a default value.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Organization", "org", "The Organisation", GH_ParamAccess.item);
            pManager.AddTextParameter("ApplicationFullName", "AFN", "Application name", GH_ParamAccess.item);
            pManager.AddTextParameter("ApplicationIdentifier", "AFN", "Unique Identifier", GH_ParamAccess.item);
            pManager.AddTextParameter("Version", "V", "Version", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Application", "APP", "Application", GH_ParamAccess.item);
        }
        protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCOrganization gh_org = null;
            string name = "", id = "", version = "";
            // Any missing input stops the solve before construction; the reads short-circuit, so
            // later inputs are not read after a failure.
            if (!DA.GetData(0, ref gh_org) || !DA.GetData(1, ref name) || !DA.GetData(2 , ref id) || !DA.GetData(3, ref version))
                return;
            // The entity is built by the Construct factory from the organization and the three
            // strings, rather than through a constructor taking the database.
            IfcApplication app = IfcApplication.Construct(gh_org.Value as IfcOrganization, name, id, version);
            DA.SetData(0, new GH_IFCApplication(app));
        }
        public override Guid ComponentGuid { get { return new Guid("847aae20-f827-40cc-8538-6af46f90278d"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.prireVik; } }
    }

    /// <summary>
    /// Grasshopper component that builds an IfcPostalAddress, with the address type chosen as an
    /// integer index into AddressTypeEnum.
    /// </summary>
    public class ggCreateIFCPostalAddress : ggGHComp
    {
        /// <summary>
        /// The member order sets the integer each type uses on the AddressType input: OFFICE is 0
        /// and NOTDEFINED is 5.
        /// </summary>
        public enum AddressTypeEnum { OFFICE, SITE, HOME, DISTRIBUTIONPOINT, USERDEFINED, NOTDEFINED }
        public ggCreateIFCPostalAddress() : base(ggGHConstants.NamePrefix + "Project", "APsets", "Addresses"
            , ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "_")  { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The enum names are both listed in the input description and attached as named
            // values, so the integer input shows a choice of type names.
            var spaceTypes = Enum.GetNames(typeof(AddressTypeEnum));
            // The default of 5 selects NOTDEFINED when nothing is connected.
            pManager.AddIntegerParameter("AddressType", "AT", "Address Type" + ggGHBasic.ListPaths(spaceTypes), GH_ParamAccess.item, 5);
            Param_Integer parAddressType = pManager[0] as Param_Integer;
            ggGHBasic.AddNamedValues(parAddressType, spaceTypes);
            pManager.AddTextParameter("Description", "Desc", "Description for the role this person is playing within this postal address context", GH_ParamAccess.item, "");
            pManager.AddTextParameter("UserDefinedPurpose", "UDP", "Used if AddressType is USERDEFINED", GH_ParamAccess.item, "");
            pManager.AddTextParameter("InternalLocation", "IL", "Delivery Point for a postal or courier service", GH_ParamAccess.item, "");
            pManager.AddTextParameter("AddressLine(s)", "AL", "An unstructured and formatted address editors of the address presented as a list of strings, each string represents one or more lines going from the top to the bottom. e.g (\"Unit 35 Winchester Science Park\", \"Telecommunication Department\")", GH_ParamAccess.list);
            pManager.AddTextParameter("PostalBox", "PB", "Postal Box", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Town", "Town", "Town to be included in the address", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Region", "Reg", "Region to be included in the address", GH_ParamAccess.item, "");
            pManager.AddTextParameter("PostalCode", "AT", "Code for the post office associated with the location", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Country", "Ctry", "Country associated with the address", GH_ParamAccess.item, "");
            // Input 0 is left required, but its default value of 5 still supplies a type when it
            // is unconnected.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional =true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Address", "Address", "Address", GH_ParamAccess.item);
        }
        protected override void SolveInstance(global::Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int iAddressType = 0;
            string description = "", userDefinedPurpose = "", internalLocation = "", postalBox = "", town = "", region = "", postalCode = "", country = "";
            List<string> addressLines = new List<string>();
            // NOTDEFINED is only a starting value; the purpose written to the address comes from
            // the input read below.
            AddressTypeEnum addressType = AddressTypeEnum.NOTDEFINED;
            // The release is compared by its integer value; at 12 or above the component adds a
            // warning naming the current release but still builds the address.
            if((int)belvaFenPriority.Instance.Database.Release >= 12)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Deprecation warning, this entity is replaced by IfcPostalAddressDetails at schema IFC4x3-RC2 " 
                    + belvaFenPriority.Instance.Database.Release.ToString() +" is set.");
            IfcPostalAddress address = new IfcPostalAddress(belvaFenPriority.Instance.Database);
            if (DA.GetData(0, ref iAddressType))
            {
                try
                {
                    // The type is mapped by name rather than by number: for example 0 becomes
                    // OFFICE, and the string "OFFICE" is then parsed into the address's mPurpose
                    // field.
                    addressType = (AddressTypeEnum)iAddressType;
                    // Enum.TryParse writes through out into the field directly; if the parse fails
                    // it stores the default value of that field's enum type.
                    Enum.TryParse(addressType.ToString(), out address.mPurpose);
                }
                catch (Exception)
                { }
            }
            if (DA.GetData(1, ref description))
                address.Description = description;
            if (DA.GetData(2, ref userDefinedPurpose))
                address.UserDefinedPurpose = userDefinedPurpose;
            if (DA.GetData(3, ref internalLocation))
                address.InternalLocation = internalLocation;
            // The address lines are appended in input order, one entry per string.
            if (DA.GetDataList(4, addressLines))
                address.AddressLines.AddRange(addressLines);
            if(DA.GetData(5, ref postalBox))
                address.PostalBox = postalBox;
            if (DA.GetData(6, ref town))
                address.Town = town;
            if (DA.GetData(7, ref region))
                address.Region = region;
            if (DA.GetData(8, ref postalCode))
                address.PostalCode = postalCode;
            if (DA.GetData(9, ref country))
                address.Country = country;
            // setData from the base component receives the address before it is wrapped for
            // output.
            setData(address);
            // The GH_IFCAddress wrapper is the form the person component's Address(es) input reads
            // back through its Value.
            DA.SetData(0, new GH_IFCAddress(address));
        }
        public override Guid ComponentGuid { get { return new Guid("17f85796-2dba-4bac-ab39-cd1adc201436"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.prireVik; } }
    }
}
