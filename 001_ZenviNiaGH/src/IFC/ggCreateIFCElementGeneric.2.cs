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
    }
}
