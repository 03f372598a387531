using System;
using System.Collections.Generic;

using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace ZenviNia.Ifc
{
	public abstract partial class BaseClassIfc
	{
		/// <summary>
		/// Draws the entity again in the active document: a product is baked on the current layer,
		/// placed by its placement. With replace, the document object already standing for it (found
		/// by its GlobalId) is deleted first.
		/// </summary>
		internal void DrawGeometry(bool replace)
		{
			IfcProduct product = this as IfcProduct;
			RhinoDoc doc = RhinoDoc.ActiveDoc;
			if (product == null || doc == null)
				return;
			if (replace)
			{
				RhinoObject existing = IfcElement.FindRhinoObject(doc, product.GlobalId);
				if (existing != null)
					doc.Objects.Delete(existing, true);
			}
			IfcObjectDefinition.RhinoFactory factory = new IfcObjectDefinition.RhinoFactory(doc, doc.Layers.CurrentLayer);
			IfcObjectDefinition.RhinoGenerateOptions options = new IfcObjectDefinition.RhinoGenerateOptions(new IfcRepresentationItem.GeometryGenerateOptions(mDatabase));
			double scale = ZenviNia.SolviFen.GGRhino.mScaleToCAD * mDatabase.ScaleSI;
			int count = 0;
			product.BakeGeometry(factory, doc.Layers.CurrentLayer, new IfcProduct.TransformAndScale(Transform.Identity, scale, doc.CreateDefaultAttributes()), options, ref count);
		}
	}
}
