/*
 * Wraps an IfcBooleanResult as geometric goo that also answers as a CSG select. Its Rhino geometry
 * comes from getBrep, which asks the wrapped result for a Brep generated with options built from
 * the result's own database.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class GH_IFCBooleanResult : GH_IFCGeometricRepresentationItem, GH_IFCCsgSelect
    {
        /// <summary>
        /// Explicit interface member that gives Value as IfcCsgSelect, or null when Value is not
        /// one.
        /// </summary>
        IfcCsgSelect GH_IFCCsgSelect.IfcCsgSelect { get { return Value as IfcCsgSelect; } }
        public GH_IFCBooleanResult() : base() { }
        /// <summary>
        /// Hard cast, so a Value of another type throws InvalidCastException.
        /// </summary>
        internal GH_IFCBooleanResult(GH_IFCBooleanResult a) : this((IfcBooleanResult)a.Value) { }
        internal GH_IFCBooleanResult(IfcBooleanResult a) : base((IfcGeometricRepresentationItem)a) { }
        public override IGH_GeometricGoo DuplicateGeometry()
        {
            return new GH_IFCBooleanResult(this);
        }
        internal override Brep getBrep()
        {
            // Value is read with as, so a Value that is not an IfcBooleanResult leaves ibr null
            // and the Database access on the next line throws.
            IfcBooleanResult ibr = Value as IfcBooleanResult;
            return ibr.GetBrep(new IfcRepresentationItem.GeometryGenerateOptions(ibr.Database));
        }
        public override IGH_Goo Duplicate()
        {
            return new GH_IFCBooleanResult(this);
        }


        public override string TypeDescription { get { return Value == null ? "A 2D curve which is based on the outer curve swept along a compound curve" : Value.StepClassName; } }
        /// <summary>
        /// Both names use fixed text only while Value is null; once Value is set they report the
        /// entity's StepClassName.
        /// </summary>
        public override string TypeName { get { return Value == null ? "IfcBooleanResult" : Value.StepClassName; } }
    }
}
