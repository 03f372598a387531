using System;

namespace ZenviNia.Ifc
{
	public partial class DatabaseIfc
	{
		/// <summary>
		/// What an export from Rhino layers is written with: the geometry conversion options, the
		/// number format of the export and whether proxies are hidden.
		/// </summary>
		public class ExportOptions
		{
			internal IfcRepresentationItem.GeometryToIfcOptions GeometryOptions = null;
			internal IFormatProvider mFormatProvider = null;
			/// <summary>
			/// Styles come from the object's colour, not its material, unless set.
			/// </summary>
			internal bool StyleFromMaterial = false;
			internal bool HideProxies { get; set; } = false;
			/// <summary>
			/// The types an element made from a block instance takes, by the name of the block.
			/// </summary>
			internal System.Collections.Generic.Dictionary<string, IfcTypeProduct> TypesByBlockName = new System.Collections.Generic.Dictionary<string, IfcTypeProduct>();

			public ExportOptions(IfcRepresentationItem.GeometryToIfcOptions geometryOptions, IFormatProvider formatProvider)
			{
				GeometryOptions = geometryOptions;
				mFormatProvider = formatProvider;
			}
		}
	}
}
