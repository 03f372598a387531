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
			internal IfcRepresentationItem.GeometryToIfcOptions kcr = null;
			internal IFormatProvider mFormatProvider = null;
			/// <summary>
			/// Styles come from the object's colour, not its material, unless set.
			/// </summary>
			internal bool kct = false;
			internal bool HideProxies { get; set; } = false;

			public ExportOptions(IfcRepresentationItem.GeometryToIfcOptions geometryOptions, IFormatProvider formatProvider)
			{
				kcr = geometryOptions;
				mFormatProvider = formatProvider;
			}
		}
	}
}
