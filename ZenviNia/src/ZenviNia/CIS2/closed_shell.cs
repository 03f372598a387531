/*
 * Builds an IFC closed shell from the faces converted by the face-set base, caches the result by
 * id, and serves it through the shell interface.
 */
using System.Collections.Generic;

using STEP = ZenviNia.STEP;
using Ifc = ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	//CLOSED_SHELL
	public class closed_shell : connected_face_set, shell
	{
		internal closed_shell() { }
		internal closed_shell(closed_shell c) : base(c) { }
		internal Ifc.IfcClosedShell ToIfcClosedShell(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids)
		{
			if (ids.ContainsKey(StepId))
				return db[ids[StepId]] as Ifc.IfcClosedShell;
			// If the faces do not convert, the result is null and nothing is recorded in the id
			// map.
			if (convertFaces(db, scale, ids) == null)
				return null;
			Ifc.IfcClosedShell cs = new Ifc.IfcClosedShell(convertFaces(db, scale, ids));
			ids.Add(StepId, cs.StepId);
			return cs;
		}
		Ifc.IfcShell shell.convert(Ifc.DatabaseIfc db, double scale, Dictionary<int, int> ids) { return ToIfcClosedShell(db, scale, ids); }
	}
}
