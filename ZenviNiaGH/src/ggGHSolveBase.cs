/*
 * Abstract bases that fix where each kind of ZenviNia component appears. Each passes
 * ggGHInfo.Category and a subcategory built from ggGHInfo.SubCategory, some with a suffix such as
 * " Reference" or " Structural Design". ggGHSolveBase also tracks whether a solve has been tried
 * and whether it is counted as solved.
 */
using Grasshopper.Kernel;
using System.Windows.Forms;
using ZenviNia.Ifc;
using Rhino;
using Rhino.Geometry;
#pragma warning disable CS1591

namespace ZenviNia.GH
{
    public abstract class ggGHSolveBase : ggGHComp
    {
        /// <summary>
        /// attemptSolveIfOutputStudied returns true on the first call and marks the attempt; each
        /// later call returns mSolved, which starts as true.
        /// </summary>
        internal bool mSolved = true; internal virtual bool attemptSolveIfOutputStudied() { if (mSolveAttempted) return mSolved; else { mSolveAttempted = true; return true; } } internal bool mSolveAttempted = false; public ggGHSolveBase(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory) { }
        /// <summary>
        /// mSolved is reset only when ClearData runs in the Blank phase, so after such a clear
        /// later attempts return false until mSolved is set again; mSolveAttempted is not reset
        /// here.
        /// </summary>
        public override void ClearData()
        {
            if (Phase == GH_SolutionPhase.Blank)
            {
                mSolved = false;
            }

            base.ClearData();
        }
    }
    /// <summary>
    /// Structural product and reference components derive from ggGuidCompIFC and so get its
    /// SetPoolSize, while the design, project and attribute bases below derive from ggGHComp
    /// directly.
    /// </summary>
    public abstract class ggGHCompStructureElement : ggGuidCompIFC
    {
        public ggGHCompStructureElement(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHInfo.Category, ggGHInfo.SubCategory + " Structural Products")
        {
        }
    }
    public abstract class ggGHCompReference : ggGuidCompIFC
    {
        public ggGHCompReference(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHInfo.Category, ggGHInfo.SubCategory + " Reference")
        {
        }
    }
    public abstract class ggGHCompStructureDesign : ggGHComp
    {
        public ggGHCompStructureDesign(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHInfo.Category, ggGHInfo.SubCategory + " Structural Design")
        { }
    }

    public abstract class ggGHCompProject : ggGHComp
    {
        public ggGHCompProject(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHInfo.Category, ggGHInfo.SubCategory)
        { }
    }

    public abstract class ggGHCompStructureAttributes : ggGHComp
    {
        public ggGHCompStructureAttributes(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHInfo.Category, ggGHInfo.SubCategory) { }
    }
    /// <summary>
    /// Adds no subcategory of its own: curve attribute components are filed with the other
    /// attribute components.
    /// </summary>
    public abstract class ggGHCompStructureAttributeCurve : ggGHCompStructureAttributes
    { protected ggGHCompStructureAttributeCurve(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription) { } }

    public abstract class ggGHCompStructureAttributeMaterial : ggGHComp
    {
        public ggGHCompStructureAttributeMaterial(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHInfo.Category, ggGHInfo.SubCategory)
        {
        }
    }
    public abstract class ggGHCompStructureAttributePoint : ggGHComp
    {
        public ggGHCompStructureAttributePoint(string sName, string sAbbreviation, string sDescription) : base(sName, sAbbreviation, sDescription, ggGHInfo.Category, ggGHInfo.SubCategory)
        {
        }
    }

}
