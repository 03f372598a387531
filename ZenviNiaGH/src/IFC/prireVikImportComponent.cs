using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;

using ZenviNia.Ifc;
using GH_IO.Serialization;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// The French names of the import components' subcategories are shown without their accents.
    /// </summary>
    internal static class ggLocalisation
    {
        internal static string RemoveAccents(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text.Normalize(NormalizationForm.FormD))
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    sb.Append(c);
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }
    }
    /// <summary>
    /// Base for the project and context import components. SolveInstance forwards to
    /// SolveInstanceIFCImport, so each subclass that overrides SolveInstance calls
    /// base.SolveInstance first to keep that shared step.
    /// </summary>
    public abstract class prireVikImportComponent : ggGHComp
    {
        public prireVikImportComponent(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory) { }
        /// <summary>
        /// The categories and parameter descriptions of the import components read by their bare name: each
        /// stands for its own name.
        /// </summary>
        protected const string ComponentFolder = nameof(ComponentFolder);
        protected const string ExposureCategory = nameof(ExposureCategory);
        protected const string ExposureSubCategory = nameof(ExposureSubCategory);
        protected const string HasCoveringsDoc = nameof(HasCoveringsDoc);
        protected const string HasOpeningDoc = nameof(HasOpeningDoc);
        /// <summary>
        /// Whether the component was placed on the canvas: a component that exists has been inserted.
        /// </summary>
        protected bool insertSucceeded = true;
        /// <summary>
        /// The id of an import component that gives none of its own (the alignment cant).
        /// </summary>
        public override System.Guid ComponentGuid { get { return new System.Guid("1B96D82A-0E14-46D6-A98D-5F8C81996F7A"); } }
        protected override void SolveInstance(IGH_DataAccess DA){SolveInstanceIFCImport(DA);}
        /// <summary>
        /// Derives an axis curve for an element and sets plane to the world XY plane moved by the
        /// element's placement. It returns null when neither the bounded curve, the swept solid nor
        /// the reverse-engineered axis gives a curve.
        /// </summary>
        internal Rhino.Geometry.Curve GetAxisCurve(IfcElement element, ref Plane plane)
        {
            Transform transform = element.PlacementTransform();
            plane = Plane.WorldXY;
            plane.Transform(transform);
            IfcSweptAreaSolid solid = null;
            List<IfcBooleanOperand> additionalApertures = new List<IfcBooleanOperand>();
            // This call may replace plane and fill solid and additionalApertures; a null bounded
            // curve means the swept solid, if any, is used instead.
            IfcBoundedCurve bCurve = element.extractProfile(ref plane, ref solid, additionalApertures);
            Rhino.Geometry.Curve curve = null;
            if(bCurve == null)
            {
                if(solid != null)
                    curve = solid.GetCurveWorker(transform, new IfcRepresentationItem.GeometryGenerateOptions(solid.Database), null);
            }
            else
            { 
                curve = bCurve.Curve();
                // The bounded curve is in placement coordinates, so it is moved by the same
                // transform as the plane.
                curve.Transform(transform);
            }
            // 0.15 is in SI units divided by ScaleSI to reach model units; with a millimetre model
            // (ScaleSI 0.001) the threshold is 150 units.
            if(curve == null || curve.GetLength() < 0.15 / element.Database.ScaleSI)
            {
                Rhino.Geometry.Line segment = element.ReverseEngineerAxis();
                // The reverse-engineered axis replaces a too-short curve only when it is longer,
                // so a valid short curve is never swapped for a shorter line.
                if (segment.IsValid && (curve == null || segment.Length > curve.GetLength()))
                {
                    curve = new LineCurve(segment);
                    curve.Transform(transform);
                }
            }
            return curve;
        }
    }
}
