/*
 * Extends placement with a link to an axis direction, read after the base fields, and converts to
 * an IFC axis-1 placement. Axis looks the link up in database on every access.
 */
using System.Collections.Generic;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public class axis1_placement : placement
	{
		internal int axisLink;
		internal direction Axis
		{
			get { return database[axisLink] as direction; }
		}
		internal axis1_placement(axis1_placement p) : base(p)
		{
			axisLink = p.axisLink;
		}
		internal axis1_placement() { }
		internal axis1_placement(placement p) : base(p) { }
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			base.ParseArguments(str, ref pos, len);
			axisLink = ParserSTEP.StripLink(str, ref pos, len);
		}
		internal IfcAxis1Placement ConvertAxis1Placement(DatabaseIfc db, double scale, Dictionary<int, int> mapping)
		{
			// A placement that was already converted returns its recorded IFC object, so a shared
			// placement becomes one IFC entity.
			if (mapping.ContainsKey(StepId))
				return db[mapping[StepId]] as IfcAxis1Placement;
			// A link of 0 or less means no axis and is passed to IFC as null.
			IfcAxis1Placement result = new IfcAxis1Placement(Location.ToIfcCartesianPoint(db, scale, mapping), axisLink > 0 ? Axis.ToIfcDirection(db, mapping) : null);
			mapping.Add(StepId, result.StepId);
			return result;
		}
	}
}
