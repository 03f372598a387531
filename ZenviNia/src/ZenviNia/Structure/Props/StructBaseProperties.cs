using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using ZenviNia.Catalogue;

namespace ZenviNia.Structure.Props
{
	public enum SectionShape { I, Channel, Angle, Tee, Rectangle, RectangleHollow, Circle, CircleHollow }

	/// <summary>
	/// A catalogue section: its shape and dimensions. Depth and Width are the overall sizes (for a
	/// circle the diameter), WebThickness the web or wall, FlangeThickness the flange.
	/// </summary>
	public partial class StructBaseProperties : ICatalogueCollectionItem
	{
		public string Title = "";
		public SectionShape Shape = SectionShape.I;
		public double Depth, Width, WebThickness, FlangeThickness, FilletRadius;

		/// <summary>
		/// A section named in the catalogue, or null when the name is unknown.
		/// </summary>
		public static StructBaseProperties Parse(string str)
		{
			if (string.IsNullOrEmpty(str))
				return null;
			return StructureModel.mCatalogue.getSection(str.Trim());
		}
		/// <summary>
		/// A copy with every dimension multiplied by the factor.
		/// </summary>
		public StructBaseProperties scale(double factor)
		{
			return new StructBaseProperties() { Title = Title, Shape = Shape, Depth = Depth * factor, Width = Width * factor, WebThickness = WebThickness * factor, FlangeThickness = FlangeThickness * factor, FilletRadius = FilletRadius * factor };
		}

		internal static StructBaseProperties Parse(XmlElement element)
		{
			StructBaseProperties result = new StructBaseProperties() { Title = element.GetAttribute("Title") };
			SectionShape shape = SectionShape.I;
			if (Enum.TryParse(element.GetAttribute("Shape"), true, out shape))
				result.Shape = shape;
			result.Depth = dimension(element, "Depth");
			result.Width = dimension(element, "Width");
			result.WebThickness = dimension(element, "WebThickness");
			result.FlangeThickness = dimension(element, "FlangeThickness");
			result.FilletRadius = dimension(element, "FilletRadius");
			return result;
		}
		private static double dimension(XmlElement element, string name)
		{
			double d = 0;
			if (element.HasAttribute(name))
				double.TryParse(element.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
			return d;
		}
		internal XmlElement ToXml(XmlDocument doc)
		{
			XmlElement element = doc.CreateElement("Section");
			element.SetAttribute("Title", Title);
			element.SetAttribute("Shape", Shape.ToString());
			element.SetAttribute("Depth", Depth.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute("Width", Width.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute("WebThickness", WebThickness.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute("FlangeThickness", FlangeThickness.ToString(CultureInfo.InvariantCulture));
			element.SetAttribute("FilletRadius", FilletRadius.ToString(CultureInfo.InvariantCulture));
			return element;
		}
	}
}
