/*
 * Creates an IfcLibraryReference in the database held by belvaFenPriority.Instance from five text
 * inputs and, when one is given, links it to a library information entity. It then outputs the
 * reference wrapped in GH_IFCLibraryReference and passes it to setData. Every input is optional,
 * so a reference is created on each solve even with nothing connected.
 */
using Grasshopper.Kernel;
using GH_IO.Serialization;
using System;

using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCLibraryReference : ggGHComp
	{
		public ggCreateIFCLibraryReference()
		  : base(ggGHInfo.NamePrefix + "Library Reference", "LibraryReference", "Create IFC Library Reference", CategoryName.Name(), SubCategoryName.Name()+"5")
		{
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.senary; }
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Location", "L", "", GH_ParamAccess.item);
			pManager.AddTextParameter("Identification", "I", "", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Name", "N", "", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Description", "D", "", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Language", "L", "", GH_ParamAccess.item, "");
			pManager.AddGenericParameter("ReferencedLibrary", "RL", "Library Information of library file", GH_ParamAccess.item);
            // Index 0 is marked optional as well, so Location may be left unconnected, unlike in
            // the document reference component.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("LibraryReference", "R", "LibraryReference", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// A failure anywhere in the solve is reported as an error runtime message with its
			// stack trace.
			try
			{
				base.SolveInstance(DA);
				// Each string starts empty and the GetData results are ignored, so any unread text
				// input leaves the matching property as an empty string.
				string loc = "", ident = "", name = "", desc = "", lang = "";
                DA.GetData(0, ref loc);
                DA.GetData(1, ref ident);
                DA.GetData(2, ref name);
                DA.GetData(3, ref desc);
                DA.GetData(4, ref lang);
                IfcLibraryReference lib = new IfcLibraryReference(belvaFenPriority.Instance.Database) { Location = loc, Identification = ident, Name = name, Description = desc, Language = lang };
                GH_IFCLibraryInformation goLI = null;
                // ReferencedLibrary is set only when input 5 yields data; a value that is not an
                // IfcLibraryInformation becomes null through the as-cast.
                if (DA.GetData(5, ref goLI))
					lib.ReferencedLibrary = goLI?.Value as IfcLibraryInformation;
				DA.SetData(0, new GH_IFCLibraryReference(lib));
				setData(lib);
			}
			catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Processing failed due to following error(s): " + e.Message + e.StackTrace); }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{7349119E-C48A-40C6-A597-13ABEA07D256}"); }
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
