/*
 * Creates an IfcExternalReferenceRelationship that links one external reference to a list of
 * resources, gives it a name and description, outputs it wrapped as a GH_IFCEntity and passes it
 * to setData. The relationship is made only when both the external reference and the resource list
 * are read; otherwise the output stays empty.
 */
using Grasshopper.Kernel;
using GH_IO.Serialization;
using System;
using System.Collections.Generic;

using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class ggCreateIFCExternalReferenceRelationship : ggGHComp
	{
		public ggCreateIFCExternalReferenceRelationship()
		  : base(ggGHInfo.NamePrefix + "External Reference Relationship", "ExternalReferenceRelationship", "Create IFC External Reference Relationship", CategoryName.Name(), SubCategoryName.Name()+"6")
		{
		}

		public override GH_Exposure Exposure
		{
			get { return GH_Exposure.senary; }
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddTextParameter("Name", "N", "Resource Name", GH_ParamAccess.item, "");
			pManager.AddTextParameter("Description", "D", "Resource Description", GH_ParamAccess.item, "");
			pManager.AddGenericParameter("ExternalReference", "E", "Pre-defined External Reference", GH_ParamAccess.item);
			pManager.AddGenericParameter("ResourceReference", "R", "Resources with external reference", GH_ParamAccess.list);
			// Name and description are optional with empty defaults; the external reference and
			// the resource list are required.
			pManager[0].Optional = pManager[1].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("File", "F", "File", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// An exception at any step is reported as an error runtime message with its stack
			// trace.
			try
			{
				base.SolveInstance(DA);
				string name = "", desc = "";
				GH_IFCExternalReference goER = null;
				DA.GetData(0, ref name);
				DA.GetData(1, ref desc);
				if (DA.GetData(2, ref goER))
				{
					List<IGH_IFCResourceObjectSelect> goResources = new List<IGH_IFCResourceObjectSelect>();
					// GetDataList fills goResources in place; a false return skips creation and
					// leaves the output unset.
					if (DA.GetDataList(3, goResources))
					{
						// ConvertAll unwraps each input into its ResourceObject, so the list
						// passed on holds the underlying objects in input order; no database is
						// passed to this constructor, unlike the other creators.
						IfcExternalReferenceRelationship rel = new IfcExternalReferenceRelationship(goER.Value as IfcExternalReference, goResources.ConvertAll(x => x.ResourceObject)) { Name = name, Description = desc };
						DA.SetData(0, new GH_IFCEntity(rel));
						setData(rel);
					}
				}
			}
			catch (Exception e) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Processing failed due to following error(s): " + e.Message + e.StackTrace); }
		}

		public override Guid ComponentGuid
		{
			get { return new Guid("{2D26FAD5-F0D1-465B-ABAC-ED1FDC382FD1}"); }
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
