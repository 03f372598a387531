/*
 * Bundles the settings for a reinforcing bar: a circular profile created in the target database, a
 * material, a stored number, a bar type and a surface kind. Its internal properties present these
 * in the form that IfcReinforcingBar attributes take. GH_IFCReinforcingBarProperty carries the
 * object between components and accepts no casts from other types.
 */
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Fields are set only by the internal constructor. The public one leaves crossSection null, so
    /// NominalDiameter then throws.
    /// </summary>
    public class IFCReinforcingBarProperty
    {
        internal IfcCircleProfileDef crossSection;
        internal double circumference;
        internal IfcReinforcingBarTypeEnum barRole;
        internal IfcReinforcingBarSurfaceEnum barSurface;
        internal IfcMaterial material;
        public IFCReinforcingBarProperty() { }
        internal IFCReinforcingBarProperty(DatabaseIfc db, double diameter, IfcMaterial mat, double circ, IfcReinforcingBarTypeEnum role, IfcReinforcingBarSurfaceEnum surface, List<int> styles) 
        {
            // The profile is created in db during construction, named "RBP" plus the diameter
            // text, with half the diameter as radius. For diameter 16 it is "RBP16" with radius 8,
            // and the styles list goes to the profile. double.ToString follows the current
            // culture, so fractional diameters may show a comma in the name.
            crossSection = new IfcCircleProfileDef(db, "RBP" + diameter.ToString(), diameter / 2, styles);
            material = mat;
            circumference = circ;
            barRole = role;
            barSurface = surface;
        }
        /// <summary>
        /// The bar's attributes as its IfcReinforcingBar takes them: the diameter of the profile,
        /// the cross section area (the value held as circumference), no bar length, the role of the
        /// same name as the type.
        /// </summary>
        internal double NominalDiameter { get { return crossSection.Radius * 2; } }
        internal double CrossSectionArea { get { return circumference; } }
        internal double BarLength { get { return double.NaN; } }
        /// <summary>
        /// TryParse matches the bar type's name against IfcReinforcingBarRoleEnum case-sensitively.
        /// A type name with no match there becomes USERDEFINED.
        /// </summary>
        internal IfcReinforcingBarRoleEnum BarRole { get { IfcReinforcingBarRoleEnum role; return System.Enum.TryParse(barRole.ToString(), out role) ? role : IfcReinforcingBarRoleEnum.USERDEFINED; } }
        internal IfcReinforcingBarSurfaceEnum BarSurface { get { return barSurface; } }
    }
    /// <summary>
    /// Goo wrapper that lets an IFCReinforcingBarProperty travel through Grasshopper wires.
    /// </summary>
    public class GH_IFCReinforcingBarProperty : GH_Goo<IFCReinforcingBarProperty>
    {
        public GH_IFCReinforcingBarProperty() : base() { }
        internal GH_IFCReinforcingBarProperty(GH_IFCReinforcingBarProperty a) : base(a.Value) { }
        internal GH_IFCReinforcingBarProperty(IFCReinforcingBarProperty a) : base(a) { }
        /// <summary>
        /// Refuses every cast, so no other data type converts into this wrapper.
        /// </summary>
        public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCReinforcingBarProperty(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "A 2D-curve with position $Position. Not yet supported."; } }
        public override string TypeName { get { return "IFCReinforcingBarProperty"; } }
        public override bool Read(GH_IReader reader)
        {
            return true;
        }
        public override bool Write(GH_IWriter writer)
        {
            return true;
        }

        public override string ToString()
        {
            return "A 2D-curve with position $Position. Not yet supported.";
        }
    }
}
