using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using System.Windows.Forms;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Shared base for generic IFC element components; it adds nothing beyond the ggGuidCompIFC
    /// constructor.
    /// </summary>
    public abstract class ggCreateIFCElementGeneric : ggGuidCompIFC
    {
        public ggCreateIFCElementGeneric(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory) {}
        /// <summary>
        /// The categories of the element components read by their bare name: each stands for its own name.
        /// </summary>
        protected const string careGGHL = nameof(careGGHL);
        protected const string careIFCProduct = nameof(careIFCProduct);
        protected const string IfcKey = nameof(IfcKey);
        protected const string SUBCAT_ELEM = nameof(SUBCAT_ELEM);
        /// <summary>
        /// The version a component was made for, as its numbers joined by dots.
        /// </summary>
        protected static string GetIfcVersion(int major, int minor, int addendum, int corrigendum) { return string.Join(".", major, minor, addendum, corrigendum); }
    }
}
