/*
 * Builds one IfcDocumentReference from text inputs on each solve and sends it both to the output,
 * wrapped in GH_IFCDocumentReference, and to setData. Location is the only required input;
 * identification, name and description default to empty strings.
 */
using Grasshopper.Kernel;
using GH_IO.Serialization;
using System;

using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCDocumentReference : ggGHComp
	{
		public ggCreateIFCDocumentReference()
		  : base(ggGHInfo.NamePrefix + "Document Reference", "DocumentReference", "Create IFC Document Reference", CategoryName.Name(), SubCategoryName.Name()+"5")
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
			pManager.AddGenericParameter("ReferencedDocument", "RD", "Set Document file within", GH_ParamAccess.item);
			// Location at index 0 stays required; the other four inputs may be left unconnected.
			pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Reference", "R", "Reference", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// Any exception, including one from the entity constructor, becomes an error runtime
			// message carrying the message and stack trace, and the solve stops at the failing
			// step.
			try
			{
				base.SolveInstance(DA);
				// Every string starts empty and the GetData results are ignored, so a text input
				// that reads nothing leaves the matching property as an empty string rather than
				// null.
				string loc = "", ident = "", name = "", desc = "";
				DA.GetData(0, ref loc);
				DA.GetData(1, ref ident);
				DA.GetData(2, ref name);
				DA.GetData(3, ref desc);
				// The entity is created in the model held by belvaFenPriority.Instance, so
				// every solve adds a new reference to that shared model.
				IfcDocumentReference doc = new IfcDocumentReference(belvaFenPriority.Instance.Database) { Location = loc, Identification = ident, Name = name, Description = desc }; 
				DA.SetData(0, new GH_IFCDocumentReference(doc));
				setData(doc);
			}
			catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Processing failed due to following error(s): " + e.Message + e.StackTrace); }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{965AA224-E40E-43F5-9217-0E59C152E6A3}"); }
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
