/*
 * Creates an IfcLibraryInformation in the database held by belvaFenPriority.Instance from a
 * required name, then copies each optional input onto it only when that input yields a value, so
 * unset inputs leave the entity's properties untouched. The version date text is parsed and
 * written back in STEP form, and the publisher is taken from an organization wrapper. The entity
 * goes to the output wrapped in GH_IFCLibraryInformation and to setData.
 */
using Grasshopper.Kernel;
using GH_IO.Serialization;
using System;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCLibraryInformation : ggGHComp
	{
		public ggCreateIFCLibraryInformation()
		  : base(ggGHInfo.NamePrefix + "Library Information", "LibraryInformation", "Create Library Information", CategoryName.Name(), SubCategoryName.Name()+"6")
		{
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.senary; }
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "Library name or code", GH_ParamAccess.item);
			pManager.AddTextParameter("Version", "V", "Version of library", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Publisher", "P", "Organization that published the library", GH_ParamAccess.item);
			pManager.AddTextParameter("VersionDate", "V", "Data at which this version was made publicly available", GH_ParamAccess.item);
			pManager.AddTextParameter("Location", "L", "Location of the library. Typically a web destination", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Description", "D", "Description of the library e.g. the contents, purpose", GH_ParamAccess.item, "");
			// Only the name at index 0 is required; indices 1 to 5 may be left unconnected.
			pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("LibraryInformation", "IfcLibraryInformation",  "LibraryInformation", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
            // Errors from any step, including parsing the date, become an error runtime message
            // with the stack trace.
            try
            {
                base.SolveInstance(DA);
                string nm = "", ver = "", loc = "", desc = "", dt = "";
                // Without a name, no entity is created and the output stays empty.
                if (DA.GetData(0, ref nm))
                {
                    IfcLibraryInformation lib = new  IfcLibraryInformation(belvaFenPriority.Instance.Database, nm);
                    if (DA.GetData(1, ref ver))
                        lib.Version = ver;
                    GH_IFCOrganization goOrg = null;
                    // Because of the null-conditional and the as-cast, a wrapper whose value is
                    // not an IfcOrganization sets Publisher to null instead of throwing.
                    if (DA.GetData(2, ref goOrg))
                        lib.Publisher = goOrg?.Value as IfcOrganization;
                    if (DA.GetData(3, ref dt))
                    {
                        // A result equal to DateTime.MinValue is not stored, so text that
                        // ParseSTEP maps to that value leaves VersionDate unset; any other result
                        // is rewritten by FormatSTEP before it is assigned.
                        DateTime dtVersionDate = IfcDateTime.ParseSTEP(dt);
                        if (dtVersionDate != DateTime.MinValue)
                            lib.VersionDate = IfcDateTime.FormatSTEP(dtVersionDate);
                    }
                    if (DA.GetData(4, ref loc))
                        lib.Location = loc;
                    if (DA.GetData(5, ref desc))
                        lib.Description = desc;
                    DA.SetData(0, new GH_IFCLibraryInformation(lib));
                    setData(lib);
                }
            }
            catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Processing failed due to following error(s): " + e.Message + e.StackTrace); }
        }

		public override Guid ComponentGuid
		{
			get { return new Guid("{33481180-D5B5-4F32-87B5-F5F56FB3BBCE}"); }
		}
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return (Properties.Resources.IFC);
			}
		}
	}
}
