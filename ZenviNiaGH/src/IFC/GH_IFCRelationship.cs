/*
 * Wraps IFC relationships as Grasshopper goo built on GH_IFCRoot. translate gives IfcRelAssociates
 * objects their own wrapper, and every other relationship, or a null argument, gets the general
 * GH_IFCRelationship.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
	public class GH_IFCRelationship : GH_IFCRoot
    {
        public GH_IFCRelationship() : base() { }
		internal GH_IFCRelationship(IfcRelationship a) : base(a) { }
		internal GH_IFCRelationship(GH_IFCRelationship a) : this((IfcRelationship)a.Value) { }
		internal static GH_IFCRelationship translate(IfcRelationship a)
		{
			switch (a)
			{
				case IfcRelAssociates b:
					return new GH_IFCRelAssociates(b);
				default:
					return new GH_IFCRelationship(a);
			}
		}
	}

	public class GH_IFCRelAssociates : GH_IFCRelationship
    {
        public GH_IFCRelAssociates() : base() { }
		internal GH_IFCRelAssociates(IfcRelAssociates a) : base(a) { }
		internal GH_IFCRelAssociates(GH_IFCRelAssociates a) : this((IfcRelAssociates)a.Value) { }
	}
}
