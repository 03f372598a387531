using System;
using System.Collections.Generic;

using ZenviNia.Ifc;

namespace ZenviNia.Structure.Props
{
	public partial class StructBaseProperties
	{
		/// <summary>
		/// The IFC profile of the section under the name, its dimensions (in metres) divided by the
		/// scale to give model units; the STEP id of the profile made is added to the ids.
		/// </summary>
		public IfcProfileDef Create(DatabaseIfc db, string name, double scale, List<int> ids)
		{
			double depth = Depth / scale, width = Width / scale, web = WebThickness / scale, flange = FlangeThickness / scale;
			IfcProfileDef profile = null;
			switch (Shape)
			{
				case SectionShape.I:
					profile = new IfcIShapeProfileDef(db, name, depth, width, web, flange, FilletRadius / scale);
					break;
				case SectionShape.Channel:
					profile = new IfcUShapeProfileDef(db, name, depth, width, web, flange);
					break;
				case SectionShape.Angle:
					profile = new IfcLShapeProfileDef(db, name, depth, width, web);
					break;
				case SectionShape.Tee:
					profile = new IfcTShapeProfileDef(db, name, depth, width, web, flange);
					break;
				case SectionShape.Rectangle:
					profile = new IfcRectangleProfileDef(db, name, width, depth);
					break;
				case SectionShape.RectangleHollow:
					profile = new IfcRectangleHollowProfileDef(db, name, width, depth, web);
					break;
				case SectionShape.Circle:
					profile = new IfcCircleProfileDef(db, name, depth / 2);
					break;
				case SectionShape.CircleHollow:
					profile = new IfcCircleHollowProfileDef(db, name, depth / 2, web);
					break;
			}
			if (profile != null)
				ids.Add(profile.StepId);
			return profile;
		}
	}
}
