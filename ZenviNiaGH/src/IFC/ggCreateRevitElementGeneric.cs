using Grasshopper.GUI;
using Grasshopper.Kernel;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using System;
using System.Windows.Forms;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden component that passes its constructor arguments to ggGuidCompIFC and solves only
    /// through the base class.
    /// </summary>
    public class ggCreateRevitElementGeneric : ggGuidCompIFC
    {
        public ggCreateRevitElementGeneric(string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : base(sName, sAbbreviation, sDescription, sCategory, sSubCategory) { }
        /// <summary>
        /// The priority prefix goes before the component's name, so the Revit components sort by it.
        /// </summary>
        public ggCreateRevitElementGeneric(string sPriority, string sName, string sAbbreviation, string sDescription, string sCategory, string sSubCategory) : this(sPriority + sName, sAbbreviation, sDescription, sCategory, sSubCategory) { }
        /// <summary>
        /// The priorities and categories of the Revit components read by their bare name: each stands for its
        /// own name.
        /// </summary>
        protected const string PriorityAR = nameof(PriorityAR);
        protected const string PriorityAU = nameof(PriorityAU);
        protected const string SubCategoryRAC = nameof(SubCategoryRAC);
        protected const string SubCategoryRAS = nameof(SubCategoryRAS);
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        /// <summary>
        /// Adds nothing of its own; all of its behaviour comes from ggGuidCompIFC.SolveInstance.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
        }
        /// <summary>
        /// This GUID identifies the component in saved files, so changing it stops existing
        /// definitions from loading the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("4D9A9519-555C-42E1-902D-9C30D4B458C2");
    }
}
