/*
 * Bundles a tendon's settings: a circular profile created in the target database, plus stored
 * measures, a name and a tendon type. GH_IFCTendonProperty carries the object between components
 * and accepts no casts from other types.
 */
using ZenviNia.Ifc;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class IFCTendonProperty
    {
        internal IfcCircleProfileDef crossSection;
        internal double diameter;
        internal string name = "";
        internal IfcTendonTypeEnum type;
        /// <summary>
        /// Each of these is copied straight from its constructor argument: csa, fPu, fPy, nd and m.
        /// </summary>
        internal double nominalCrossSectionArea, fPu, fPy, nominalDiameter, mass;
        public IFCTendonProperty() { }
        internal IFCTendonProperty(DatabaseIfc db, double r, double d, string n, IfcTendonTypeEnum type, double csa, double fPu, double fPy, double nd, double m, ref List<int> styles)
        {
            // r gives the profile both its name and its size: "TP" plus r as text, with radius r /
            // 2. So r = 15.2 yields "TP15.2" and radius 7.6, while d is kept separately in
            // diameter and does not affect the profile.
            crossSection = new IfcCircleProfileDef(db, "TP" + r.ToString(), r / 2, styles);
            diameter = d;
            this.name = n;
            this.type = type;
            this.fPu = fPu;
            this.fPy = fPy;
            this.nominalCrossSectionArea = csa;
            this.nominalDiameter = nd;
            this.mass = m;
        }
    }
    /// <summary>
    /// Goo wrapper that lets an IFCTendonProperty travel through Grasshopper wires.
    /// </summary>
    public class GH_IFCTendonProperty : GH_Goo<IFCTendonProperty>
    {
        public GH_IFCTendonProperty() : base() { }
        internal GH_IFCTendonProperty(GH_IFCTendonProperty a) : base(a.Value) { }
        internal GH_IFCTendonProperty(IFCTendonProperty a) : base(a) { }
        /// <summary>
        /// Refuses every cast, so no other data type converts into this wrapper.
        /// </summary>
        public override bool CastFrom(object source)
        {
            return false;
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCTendonProperty(this);
        }
        public override bool IsValid { get { return true; } }
        public override string TypeDescription { get { return "A 2D-curve with position $Position. Not yet supported."; } }
        public override string TypeName { get { return "IFCFTendonProperty"; } }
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
            return "TODO";
        }
    }
}
