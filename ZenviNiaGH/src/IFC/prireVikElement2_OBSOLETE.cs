/*
 * A hidden Grasshopper component that takes one wrapped IFC element and spreads its attributes and
 * relationships over twenty outputs. SolveInstance runs the base solve, reads input 0 and unwraps
 * it to an IfcElement. When that element is non-null, it writes scalar attributes to outputs 0 to
 * 7 and relationship lists to outputs 8 to 19, wrapping each related entity in a Grasshopper goo
 * type. Placement, representation, material, filled void and containing structure are written only
 * when present.
 */
using System.Linq;

namespace ZenviNia.GH.IFC
{
	public class prireVikElement2_OBSOLETE : prireVikImportComponent
	{
		
		/// <summary>
		/// Hidden turns off the canvas preview, and the hidden Exposure below keeps the component
		/// off the toolbar.
		/// </summary>
		public prireVikElement2_OBSOLETE() : base("prireVikElement", "IFCElement", "IFCElement to import", "ZenviNia", "IFC IN") { this.Hidden = true; }
		public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
		protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
		{
			// The single item input is read in SolveInstance as a GH_IFCElement.
			pManager.AddGenericParameter("IFCElement", "IFCElement", "IFCElement to import", Grasshopper.Kernel.GH_ParamAccess.item);
		}

		/// <summary>
		/// SolveInstance addresses outputs by position, so this order must match it: for example,
		/// index 18 is ContainedInStructure and 19 is HasCoverings.
		/// </summary>
		protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddTextParameter("GlobalId", "GID", "IFC GlobalId", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddTextParameter("Name", "N", "Name", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddTextParameter("Description", "D", "Description", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddTextParameter("ObjectType", "OT", "ObjectType", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddGenericParameter("ObjectPlacement", "OP", "ObjectPlacement", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddGeometryParameter("ProductDefinitionShape", "PDS", "ProductDefinitionShape", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddTextParameter("Tag", "T", "Tag", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddGenericParameter("MaterialSelect", "MS", "MaterialSelect", Grasshopper.Kernel.GH_ParamAccess.item);
			pManager.AddGenericParameter("FillsVoids", "FVoid", "FillsVoids", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("ConnectedTo", "CTo", "ConnectedTo", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("IsInterferedByElements", "IIBE", "IsInterferedByElements", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("InterferesElements", "IE", "InterferesElements", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("HasProjections", "HPrj", "HasProjections", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("ReferencedInStructures", "RIS", "ReferencedInStructures", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("HasOpenings", "HO", "HasOpenings", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("IsConnectionRealization", "ICR", "IsConnectionRealization", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("ProvidesBoundaries", "PB", "ProvidesBoundaries", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("ConnectedFrom", "CF", "ConnectedFrom", Grasshopper.Kernel.GH_ParamAccess.list);
			// Registered with list access, yet SolveInstance fills it with one item through
			// SetData.
			pManager.AddGenericParameter("ContainedInStructure", "CIS", "ContainedInStructure", Grasshopper.Kernel.GH_ParamAccess.list);
			pManager.AddGenericParameter("HasCoverings", "HC", "HasCoverings", Grasshopper.Kernel.GH_ParamAccess.list);
		}

		protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
		{
			// The base solve runs before the input is read.
			base.SolveInstance(DA);
			GH_IFCElement iFCElement = null;
			// When GetData returns false, every output stays unset.
			if (DA.GetData(0, ref iFCElement))
			{
				// The cast requires the wrapped Value to be an IfcElement.
				ZenviNia.Ifc.IfcElement element = (ZenviNia.Ifc.IfcElement)iFCElement.Value;
				if (element != null)
				{
					DA.SetData(0, element.GlobalId);
					DA.SetData(1, element.Name);
					DA.SetData(2, element.Description);
					// Object type is read from the mObjectType field rather than a property.
					DA.SetData(3, element.mObjectType);
					ZenviNia.Ifc.IfcObjectPlacement objectPlacement = element.ObjectPlacement;
					if (objectPlacement != null)
						DA.SetData(4, new GH_IFCObjectPlacement(objectPlacement));
					ZenviNia.Ifc.IfcProductDefinitionShape representation = element.Representation;
					if (representation != null)
						DA.SetData(5, new GH_IFCProductDefinitionShape(representation));
					// Tag is wrapped in GH_String without a null check, unlike the outputs around
					// it.
					DA.SetData(6, new Grasshopper.Kernel.Types.GH_String(element.Tag));
					ZenviNia.Ifc.IfcMaterialSelect materialSelect = element.MaterialSelect;
					if (materialSelect != null)
					{
						// The material is cast to BaseClassIfc so that GH_IFCEntity.Convert can
						// choose its wrapper.
						DA.SetData(7, GH_IFCEntity.Convert(materialSelect as ZenviNia.Ifc.BaseClassIfc));
					}
					// The count is tested on mFillsVoids, but the opening is taken from the first
					// entry of FillsVoids. This output therefore holds at most one opening, even
					// when there are several void relations.
					if (element.mFillsVoids.Count > 0)
					{
						DA.SetDataList(8, new System.Collections.Generic.List<GH_IFCOpeningElement> { new GH_IFCOpeningElement(element.FillsVoids.First().RelatingOpeningElement) });
					}
					// Each connection relation is replaced by its RelatedElement.
					DA.SetDataList(9, element.ConnectedTo.ConvertAll(new System.Converter<ZenviNia.Ifc.IfcRelConnectsElements, GH_IFCElement>(a => GH_IFCElement.Convert(a.RelatedElement))));
					// Copied with ToList so that ConvertAll can be used.
					System.Collections.Generic.List<ZenviNia.Ifc.IfcRelInterferesElements> interferes = element.IsInterferedByElements.ToList();
					// A RelatedElement that is not an IfcProduct becomes null before it is passed
					// to Convert.
					DA.SetDataList(10, interferes.ConvertAll(new System.Converter<ZenviNia.Ifc.IfcRelInterferesElements, GH_IFCEntity>(a => GH_IFCEntity.Convert((ZenviNia.Ifc.BaseClassIfc)(a.RelatedElement as ZenviNia.Ifc.IfcProduct)))));
					// As for index 10, each relation's RelatedElement is the side that is output.
					DA.SetDataList(11, element.InterferesElements.ConvertAll(new System.Converter<ZenviNia.Ifc.IfcRelInterferesElements, GH_IFCEntity>(a => GH_IFCEntity.Convert((ZenviNia.Ifc.BaseClassIfc)(a.RelatedElement as ZenviNia.Ifc.IfcProduct)))));
					DA.SetDataList(12, element.HasProjections.ConvertAll(new System.Converter<ZenviNia.Ifc.IfcRelProjectsElement, GH_IFCElement>(a => new GH_IFCElement(a.RelatedFeatureElement))));
					DA.SetDataList(13, element.ReferencedInStructures.ConvertAll(new System.Converter<ZenviNia.Ifc.IfcRelReferencedInSpatialStructure, GH_IFCSpatialElement>(a => GH_IFCSpatialElement.FromSpatialElement(a.RelatingStructure))));
					// Written out of index order, as a single spatial element taken from the
					// containment relation.
					if (element.ContainedInStructure != null)
						DA.SetData(18, GH_IFCSpatialElement.FromSpatialElement(element.ContainedInStructure.RelatingStructure));
					// These Select calls yield lazy sequences that SetDataList consumes.
					DA.SetDataList(14, element.HasOpenings.Select(a => GH_IFCFeatureElementSubtraction.FromFeatureElementSubtraction(a.RelatedOpeningElement)));
					DA.SetDataList(15, element.IsConnectionRealization.Select(a => new GH_IFCRelationship(a)));
					DA.SetDataList(16, element.ProvidesBoundaries.Select(a => new GH_IFCRelSpaceBoundary(a)));
					DA.SetDataList(17, element.ConnectedFrom.Select(a => GH_IFCElement.Convert(a.RelatingElement)));
					// Flattens every covering relation's RelatedCoverings. For example, relations
					// holding 2 and 3 coverings give 5 items.
					System.Collections.Generic.List<GH_IFCBuildingElement> covered = element.HasCoverings.SelectMany(a => a.RelatedCoverings).Select(a => new GH_IFCBuildingElement(a)).ToList();
					DA.SetDataList(19, covered);
				}
			}
		}

		public override System.Guid ComponentGuid
		{
			get
			{
				// Grasshopper matches saved definitions to the component by this fixed GUID, so
				// changing it stops existing files from loading it.
				return new System.Guid("6ac78708-09ad-48b7-be12-3a35ffd178d0");
			}
		}
		protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgg; } }
	}
}
