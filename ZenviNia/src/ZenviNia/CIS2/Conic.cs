/*
 * Holds the placement link that conic curves share, read from the input after the base arguments.
 * The link is resolved through the owning database each time it is read and is converted to an IFC
 * placement only when it is set. The plane test always succeeds and returns the placement's plane.
 */
using System.Collections.Generic;

using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//CONIC
	public abstract class conic : curve
	{
		internal int PlacementId = 0;
		internal axis2_placement Placement
		{
			get { return database[PlacementId] as axis2_placement; }
		}
		protected conic() { }
		protected conic(conic c) : base(c) { PlacementId = c.PlacementId; }
		internal override void ParseArguments(string value, ref int pos, int len)
		{
			base.ParseArguments(value, ref pos, len);
			PlacementId = STEP.ParserSTEP.StripLink(value, ref pos, len);
		}
		internal Ifc.IfcAxis2Placement ToIfcPlacement(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids)
		{
			// A PlacementId of zero or less means there is no link, and null tells the caller to
			// use its own default placement.
			if (PlacementId <= 0)
				return null;
			return Placement.convert(db, scale, ids);
		}
		internal override bool isXYPlane(out Rhino.Geometry.Plane pln, double tolerance)
		{
			pln = Placement.Plane();
			return true;
		}
	}
}
