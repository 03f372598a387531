/*
 * Extends placement with links to an axis and a reference direction, both looked up in database.
 * It turns them into an IFC axis-2 placement or a Rhino plane. convert and ConvertAxis2Placement3D
 * share mapping, so each CIS2 placement yields one IFC object however many times it is converted.
 */
using System.Collections.Generic;
using ZenviNia.Ifc;
using ZenviNia.STEP;
using Rhino.Geometry;

namespace ZenviNia.CIS2
{
	public class axis2_placement_3d : placement, axis2_placement
	{
		internal int axisLink;
		internal int refDirectionLink;
		internal direction Axis
		{
			get { return database[axisLink] as direction; }
		}
		internal direction RefDirection
		{
			get { return database[refDirectionLink] as direction; }
		}
		internal axis2_placement_3d(axis2_placement_3d p) : base(p)
		{
			axisLink = p.axisLink;
			refDirectionLink = p.refDirectionLink;
		}
		internal axis2_placement_3d() { }
		internal axis2_placement_3d(placement p) : base(p) { }
		internal override void ParseArguments(string str, ref int pos, int len)
		{
			base.ParseArguments(str, ref pos, len);
			axisLink = ParserSTEP.StripLink(str, ref pos, len);
			refDirectionLink = ParserSTEP.StripLink(str, ref pos, len);
		}
		public IfcAxis2Placement convert(DatabaseIfc db, double scale, Dictionary<int, int> mapping)
		{
			return ConvertAxis2Placement3D(db, scale, mapping);
		}
		internal IfcAxis2Placement3D ConvertAxis2Placement3D(DatabaseIfc db, double scale, Dictionary<int, int> mapping)
		{
			if (mapping.ContainsKey(StepId))
				return db[mapping[StepId]] as IfcAxis2Placement3D;
			// Each link of 0 or less becomes a null direction in IFC.
			IfcAxis2Placement3D result = new IfcAxis2Placement3D(Location.ToIfcCartesianPoint(db, scale, mapping), axisLink > 0 ? Axis.ToIfcDirection(db, mapping) : null, refDirectionLink > 0 ? RefDirection.ToIfcDirection(db, mapping) : null);
			mapping.Add(StepId, result.StepId);
			return result;
		}
		/// <summary>
		/// A link of 0 falls back to the Z axis for the axis and the X axis for the reference
		/// direction. The plane's second direction is axis crossed with refDirection. For example,
		/// axis 0,0,1 and refDirection 1,0,0 give 0,1,0.
		/// </summary>
		public Plane Plane()
		{
			Point3d origin = GetLocationPoint();
			Vector3d axis = axisLink == 0 ? Vector3d.ZAxis : (database[axisLink] as direction).ToVector3d();
			Vector3d refDirection = refDirectionLink == 0 ? Vector3d.XAxis : (database[refDirectionLink] as direction).ToVector3d();
			return new Plane(origin, refDirection, Vector3d.CrossProduct(axis, refDirection));
		}
	}
}
