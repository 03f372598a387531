/*
 * Builds an IfcBuildingElementProxyType with ElementType "Conceptual Mass" from a list of
 * geometry, for Revit to create as a mass. SolveInstance needs a non-empty type name and readable
 * geometry, then reads the optional conversion options, material, description, tag, parameters and
 * attributes. The geometry becomes one representation map through
 * ggCreateRevitArchGenericModel.createIfcRepresentationMap, and the type is assembled around it.
 * The collected step ids go to the inherited setData. The output wraps the type in a
 * GH_RvtTypeProduct, the kind of value ggCreateRevitAdaptiveComponent reads on its Type input.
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
	public class ggCreateRevitMass : ggCreateRevitElementGeneric
	{
		public ggCreateRevitMass() : base(PriorityAR + AssemblyInfoZenviNia.ggiVersion, "Create Mass", "ggRvtProxy", "Create Generic Mass for Revit", ggHMGlobal.CategoryRvt, SubCategoryRAC)	{ }
		public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Because of the "Mass" default, the name check below fails only when an empty value
			// is wired in.
			int p0 = pManager.AddTextParameter("Type", "T", "Type Name of Generic Model", GH_ParamAccess.item, "Mass");
			int p1 = pManager.AddGeometryParameter("Geometry", "G", "Geometry representation of Mass", GH_ParamAccess.list);
			int p2 = pManager.AddGenericParameter("Options", "O", "Options for geometry", GH_ParamAccess.item);
			int p3 = pManager.AddGenericParameter("Material", "M", "Material of Mass", GH_ParamAccess.item);
			int p4 = pManager.AddTextParameter("Description", "D", "Description of Mass", GH_ParamAccess.item, "");
			int p5 = pManager.AddTextParameter("Tag", "T", "Tag of Generic Model", GH_ParamAccess.item);
			int p6 = pManager.AddGenericParameter("Properties", "P", "Properties for Generic Model", GH_ParamAccess.list);
			int p7 = pManager.AddGenericParameter("Attributes", "A", "Attributes for Generic Model", GH_ParamAccess.item);
			// Only Type and Geometry are required.
			pManager[p2].Optional = pManager[p3].Optional = pManager[p4].Optional = pManager[p5].Optional = pManager[p6].Optional = pManager[p7].Optional = true;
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
					DA.GetData(7, ref owner);
					List<IGH_GeometricGoo> geometry = new List<IGH_GeometricGoo>();
					if(DA.GetDataList(1, geometry))
					{
						GH_RvtMaterial mat = null;
						IfcMaterial material = null;
						GH_GeometryToIfcOptions options = null;
						// The default options use the database tolerance, and a supplied Options
						// value replaces them completely.
						IfcRepresentationItem.GeometryToIfcOptions opt = new IfcRepresentationItem.GeometryToIfcOptions(belvaFenPriority.Instance.Database.Tolerance, belvaFenPriority.Instance.Database);
						if (DA.GetData(2, ref options))
							opt = options.Value;
						if (DA.GetData(3, ref mat))
							material = mat.Value as IfcMaterial;
						string description = "", tag = "";
						DA.GetData(4, ref description);
						DA.GetData(5, ref tag);
						
						List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
						List<IfcPropertySetDefinition> propertySets = new List<IfcPropertySetDefinition>();
						List<int> entities = new List<int>();
						if(DA.GetDataList(6, parameters))
						{
							// Null items and values that are not IfcProperty are dropped; with
							// none left, no property set is made.
							List<IfcProperty> properties = parameters.Where(a => a != null).Select(a => a.Value).OfType<IfcProperty>().ToList();
							if (properties.Count > 0)
							{
								IfcPropertySet pset = new IfcPropertySet("Parameters", properties, entities);
								// The set is attached to the type itself through HasPropertySets
								// below, not related to an element.
								propertySets.Add(pset);
							}                     
						}
						try
						{
							Guid guid = getGuid("");
							// createIfcRepresentationMap takes guid by ref, so the value put on the type below is
							// whatever createIfcRepresentationMap left in it.
							IfcRepresentationMap representationMap = ggCreateRevitArchGenericModel.createIfcRepresentationMap(geometry, ref guid, opt, entities, mGeneratedObjects);

							// The type is USERDEFINED and carries the input name; its step id
							// follows the ids already added by the property set and the
							// representation map.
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
							// Failures while building the representation or type are reported by
							// message only, without the stack trace added by the outer handler.
							AddRuntimeMessage(GH_RuntimeMessageLevel.Error, e.Message);
						}
					}
				}
			}
			catch (Exception ex)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error encountered while executing: " + ex.Message + ex.StackTrace);
			}
		}
		public override Guid ComponentGuid
		{
			get { return new Guid("{81CCABB1-5544-46D6-9C71-4FD2AB0B43EF}"); }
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
