using System.Collections.Generic;
using System.Linq;

using Rhino.DocObjects;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	public partial class DatabaseIfc
	{
		internal IfcContext mContext = null;
		internal bool mIsUpdating = false, mHasParameterOperations = false;
		/// <summary>
		/// The project (or project library) of the model.
		/// </summary>
		public IfcContext Context { get { return mContext; } }
		public IfcProject Project { get { return mContext as IfcProject; } set { mContext = value; } }
		/// <summary>
		/// True while entities are changed in bulk, when the back-links of relationships are not kept
		/// up by their handlers.
		/// </summary>
		internal bool IsUpdating() { return mIsUpdating; }
		internal bool HasParameterOperations() { return mHasParameterOperations; }

		/// <summary>
		/// The geometry of the Rhino object as representation items, in the coordinates of plane:
		/// a block instance as the objects of its definition placed by the instance. Styled, each
		/// item takes the style of its object and joins the layer assignment of its layer.
		/// </summary>
		internal List<IfcRepresentationItem> add(RhinoObject rhinoObject, Plane plane, IfcRepresentationItem.GeometryToIfcOptions options, bool styled, GenerationFactory factory)
		{
			List<IfcRepresentationItem> result = new List<IfcRepresentationItem>();
			addItems(rhinoObject, Transform.ChangeBasis(Plane.WorldXY, plane), options, styled, factory, result);
			return result;
		}
		private void addItems(RhinoObject rhinoObject, Transform transform, IfcRepresentationItem.GeometryToIfcOptions options, bool styled, GenerationFactory factory, List<IfcRepresentationItem> items)
		{
			InstanceObject instance = rhinoObject as InstanceObject;
			if (instance != null)
			{
				foreach (RhinoObject o in instance.InstanceDefinition.GetObjects())
					addItems(o, transform * instance.InstanceXform, options, styled, factory, items);
				return;
			}
			if (rhinoObject.Geometry == null)
				return;
			GeometryBase geometry = rhinoObject.Geometry.Duplicate();
			geometry.Transform(transform);
			ObjectAttributes attributes = rhinoObject.Attributes;
			IfcStyleAssignmentSelect style = styled ? factory.GetStyleAssignment(this, rhinoObject, attributes, rhinoObject.Document) : null;
			IfcRepresentationItem item = IfcGeometricRepresentationItem.ConvertStyledGeometry(this, geometry, options, style, System.Guid.Empty, new List<int>(), null, factory);
			if (item == null)
				return;
			if (styled)
			{
				IfcPresentationLayerAssignment layerAssignment = factory.GetLayerAssignment(this, rhinoObject.Document.Layers[attributes.LayerIndex]);
				if (layerAssignment != null)
					layerAssignment.AssignedItems.Add(item);
			}
			items.Add(item);
		}
	}
}
