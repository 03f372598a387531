using System;

namespace ZenviNia.Ifc
{
	public abstract partial class IfcRoot
	{
		/// <summary>
		/// What resolving a representation item for another release works with: the release the
		/// items are resolved for, the tolerances, and the options and cache of geometry generation.
		/// </summary>
		public class GeometryContext
		{
			internal ReleaseVersion Release = ReleaseVersion.IFC4;
			internal ModelView View = ModelView.Ifc4NotAssigned;
			internal IfcRepresentationItem.ToleranceSettings Settings = null;
			internal IfcRepresentationItem.GeometryGenerateOptions Options = null;
			internal IfcProduct.GeometryCache Cache = new IfcProduct.GeometryCache();

			internal GeometryContext(DatabaseIfc db, ModelView view, IfcRepresentationItem.ToleranceSettings settings)
			{
				View = view;
				Release = DatabaseIfc.translateMV(view);
				Settings = settings;
				Options = new IfcRepresentationItem.GeometryGenerateOptions(db);
			}
		}
	}
}
