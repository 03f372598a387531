/*
 * Wrappers for built elements. GH_IFCElement.Convert hands each IfcBuiltElement to the Convert
 * here, which picks a subtype wrapper. Each copy constructor recasts the source's value to its own
 * IFC type, so a mismatched value throws InvalidCastException.
 */
namespace ZenviNia.GH.IFC
{
    public class GH_IFCBuildingElement : GH_IFCElement
    {
        public GH_IFCBuildingElement() { }
        internal GH_IFCBuildingElement(Ifc.IfcBuiltElement a) : base(a) { }
        internal GH_IFCBuildingElement(GH_IFCBuildingElement a) : this((Ifc.IfcBuiltElement)a.Value) { }
        /// <summary>
        /// Each listed IFC type maps to its matching wrapper. Any other built element, and null,
        /// which no type pattern matches, gets the general GH_IFCBuildingElement wrapper.
        /// </summary>
        internal static GH_IFCBuildingElement Convert(Ifc.IfcBuiltElement a)
        {
            switch (a)
            {
                case Ifc.IfcBeam b: return new GH_IFCBeam(b);
                case Ifc.IfcColumn c: return new GH_IFCColumn(c);
                case Ifc.IfcDoor d: return new GH_IFCDoor(d);
                case Ifc.IfcMember e: return new GH_IFCMember(e);
                case Ifc.IfcPile f: return new GH_IFCPile(f);
                case Ifc.IfcRoof g: return new GH_IFCRoof(g);
                case Ifc.IfcSlab h: return new GH_IFCSlab(h);
                case Ifc.IfcWall i: return new GH_IFCWall(i);
                case Ifc.IfcWindow j: return new GH_IFCWindow(j);
                default: return new GH_IFCBuildingElement(a);
            }
        }
    }
    /// <summary>
    /// The beam, door and member wrappers add nothing beyond their type and constructors.
    /// </summary>
    public class GH_IFCBeam : GH_IFCBuildingElement
    {
        public GH_IFCBeam() { }
        internal GH_IFCBeam(Ifc.IfcBeam a) : base(a) { }
        internal GH_IFCBeam(GH_IFCBeam a) : this((Ifc.IfcBeam)a.Value) { }
    }
    public class GH_IFCColumn : GH_IFCBuildingElement
    {
        public GH_IFCColumn() { }
        /// <summary>
        /// Unlike the other wrappers in this file, the column constructors are public.
        /// </summary>
        public GH_IFCColumn(Ifc.IfcColumn r) : base(r) { }
        public GH_IFCColumn(GH_IFCColumn r) : this((Ifc.IfcColumn)r.Value) { }
    }

    public class GH_IFCDoor : GH_IFCBuildingElement
    {
        public GH_IFCDoor() { }
        internal GH_IFCDoor(Ifc.IfcDoor a) : base(a) { }
        internal GH_IFCDoor(GH_IFCDoor a) : this((Ifc.IfcDoor)a.Value) { }
    }

    public class GH_IFCMember : GH_IFCBuildingElement
    {
        public GH_IFCMember() { }
        internal GH_IFCMember(Ifc.IfcMember a) : base(a) { }
        internal GH_IFCMember(GH_IFCMember a) : this((Ifc.IfcMember)a.Value) { }
    }
}
