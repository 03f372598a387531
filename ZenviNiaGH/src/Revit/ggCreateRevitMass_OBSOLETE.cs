/*
 * Older form of the mass component that builds the same IfcBuildingElementProxyType with
 * ElementType "Conceptual Mass" from a geometry list. It has no Options input and always converts
 * the geometry with default options made from the database tolerance. Its hidden exposure keeps it
 * off the toolbar, and its own ComponentGuid keeps Grasshopper from confusing it with
 * ggCreateRevitMass despite the shared names. Input indices from Material onward are one lower
 * than in that component. Any path that ends without a type sets the output to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
	public class ggCreateRevitMass_OBSOLETE : ggCreateRevitElementGeneric
	{
		public ggCreateRevitMass_OBSOLETE() : base(PriorityAR + AssemblyInfoZenviNia.ggiVersion, "Create Mass", "ggRvtProxy", "Create Generic Mass for Revit", ggHMGlobal.CategoryRvt, SubCategoryRAC)	{ }
		public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Because of the "Mass" default, the name check below fails only when an empty value
			// is wired in.
			int p0 = pManager.AddTextParameter("Type", "T", "Type Name of Generic Model", GH_ParamAccess.item, "Mass");
			int p1 = pManager.AddGeometryParameter("Geometry", "G", "Geometry representation of Mass", GH_ParamAccess.list);
			int p2 = pManager.AddGenericParameter("Material", "M", "Material of Mass", GH_ParamAccess.item);
			int p3 = pManager.AddTextParameter("Description", "D", "Description of Mass", GH_ParamAccess.item, "");
			int p4 = pManager.AddTextParameter("Tag", "T", "Tag of Generic Model", GH_ParamAccess.item);
			int p5 = pManager.AddGenericParameter("Properties", "P", "Properties for Generic Model", GH_ParamAccess.list);
			int p6 = pManager.AddGenericParameter("Attributes", "A", "Attributes for Generic Model", GH_ParamAccess.item);
			// Only Type and Geometry are required.
			pManager[p2].Optional = pManager[p3].Optional = pManager[p4].Optional = pManager[p5].Optional = pManager[p6].Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("Mass", "M", "Generic Model element for Revit, send to a Bake component to create in the Revit Model", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			try
			{
			base.SolveInstance(DA);
				string name = "";
				if(DA.GetData(0, ref name) && !string.IsNullOrEmpty(name))
				{
					GH_TypeAttributes owner = null;
					// Attributes sit at index 6 here because there is no Options input.
					DA.GetData(6, ref owner);
					List<IGH_GeometricGoo> geometry = new List<IGH_GeometricGoo>();
					if(DA.GetDataList(1, geometry))
					{
						GH_RvtMaterial mat = null;
						IfcMaterial material = null;
						// A material value that is not an IfcMaterial leaves material null.
						if (DA.GetData(2, ref mat))
							material = mat.Value as IfcMaterial;
						string description = "", tag = "";
						DA.GetData(3, ref description);
						DA.GetData(4, ref tag);
						
						List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
						List<IfcPropertySetDefinition> propertySets = new List<IfcPropertySetDefinition>();
						List<int> entities = new List<int>();
						if(DA.GetDataList(5, parameters))
						{
							// Null items and values that are not IfcProperty are dropped; with
							// none left, no property set is made.
							List<IfcProperty> properties = parameters.Where(a => a != null).Select(a => a.Value).OfType<IfcProperty>().ToList();
							if (properties.Count > 0)
							{
								IfcPropertySet pset = new IfcPropertySet("Parameters", properties, entities);
								propertySets.Add(pset);
							}                     
						}
						try
						{
							Guid guid = getGuid("");
							// The options are always the defaults built from the database
							// tolerance, since there is no input to override them.
							IfcRepresentationItem.GeometryToIfcOptions opt = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
							// createIfcRepresentationMap takes guid by ref, so the type gets whatever guid
							// makeShape leaves in it.
							IfcRepresentationMap representationMap = ggCreateRevitArchGenericModel.createIfcRepresentationMap(geometry, ref guid, opt, entities, mGeneratedObjects);

							// The type is USERDEFINED and carries the input name; its step id
							// joins those from the property set and the representation map.
							IfcBuildingElementProxyType typeMass = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, IfcBuildingElementProxyTypeEnum.USERDEFINED);
							entities.Add(typeMass.StepId);			
							typeMass.Guid = guid;
							typeMass.Tag = tag;
							typeMass.Description = description;
							typeMass.ElementType = "Conceptual Mass";
							typeMass.SetMaterial(material);
							typeMass.RepresentationMaps.Add(representationMap);
							typeMass.HasPropertySets.AddRange(propertySets);

							// setData runs before the attributes are applied, so applyAttributes
							// works on the type after its ids have been handed over.
							setData(belvaFenPriority.Instance.Database, entities);

							if(typeMass != null)
							{
                                if (owner != null)
                                    owner.Value.applyAttributes(typeMass);
                                DA.SetData(0, new GH_RvtTypeProduct(typeMass));
								return;
							}
						}
						catch (Exception e)
						{                           
							// After the message is reported, control falls through to the null
							// output below.
							AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
						}
					}
				}
				// This is reached on an empty name, unreadable geometry or a caught inner
				// exception.
				DA.SetData(0, null);
			}
			catch (Exception ex)
			{
				// Any outer exception clears the output and reports its message followed by the
				// stack trace.
				DA.SetData(0, null);
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error encountered while executing: " + ex.Message + ex.StackTrace);
			}
		}
		public override Guid ComponentGuid
		{
			get { return new Guid("{713E49E7-DCBD-4DDA-BEB3-30A8795948BE}"); }
		}
		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Properties.Resources.GHIFC_ElementProxy;
			}
		}	
	}
}
