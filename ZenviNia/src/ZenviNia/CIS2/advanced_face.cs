/*
 * Converts a CIS2 advanced face into an IFC advanced face, reusing the IFC object already recorded
 * in mapping, which pairs CIS2 step ids with IFC step ids.
 */
using System.Collections.Generic;
using ZenviNia.Ifc;

namespace ZenviNia.CIS2
{
	public class advanced_face : face_surface
	{
		internal advanced_face() { }
		internal advanced_face(advanced_face f) : base(f) { }
		internal override IfcFace convert(DatabaseIfc db, double scale, Dictionary<int, int> mapping)
		{
			if (mapping.ContainsKey(StepId))
				return db[mapping[StepId]] as IfcFace;
			IfcSurface surface = Surface.convert(db, scale, mapping);
			// Without a converted surface no face is made and mapping gets no entry.
			if (surface == null)
				return null;
			IfcFace result = new IfcAdvancedFace(Bounds.ConvertAll(x => x.convert(db, scale, mapping)), surface, SameSense);
			mapping.Add(StepId, result.StepId);
			return result;
		}
	}
}
