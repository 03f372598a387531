/*
 * Grasshopper component that runs a list of element filter delegates against one IFC product and
 * outputs the elements that pass, grouped into branches. The boolean inputs are read first and
 * mapped onto a Utilities.OptionsExtract. The filters are then read, and only after that the
 * product, so the product input is never read when no filters arrive.
 * Utilities.FilterExtractProducts does the selection and returns one group per result. Each group
 * becomes a branch of the output tree, and rejected elements go to the second output only when
 * requested.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Utilities = ZenviNia.Ifc.Utilities;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel.Special;

namespace ZenviNia.GH.IFC
{
    public class prireVikExtractElements : ggGHComp
    {
        public prireVikExtractElements()
            : base("IFCRel Extract", "Extract", "Extract contents from IFCREL", ggInfo.Project, "IFC") {
            // Grasshopper components with Hidden set start with their viewport preview switched
            // off.
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }

        #region Input and output
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Rel", "P", "IFC Rel to extract elements from", GH_ParamAccess.item);
            pManager.AddGenericParameter("Elements", "E", "Array of element filters", GH_ParamAccess.list);

            // With the default false, an element must pass every filter. With true, passing any
            // one filter is enough.
            pManager.AddBooleanParameter("Multiple Inputs", "MI", "Only has an effect when multiple filters are provided\r\nTrue  = Element passes if it passes any of the provided filters\r\nFalse = Element passes if it passes all of the provided filters", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Recurse object decomposition", "RD", "Include elements that are decomposed from input element",GH_ParamAccess.item, true);

            pManager.AddBooleanParameter("Extract elements", "EE", "Flag to determine whether to extract elements", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Return failures", "RF", "Flag to determine whether to return elements that fail the selection test", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Returned as a tree because the extractor can yield several result groups, each of
            // which gets its own branch.
            pManager.AddGeometryParameter("Objects", "O", "ggRepresentation", GH_ParamAccess.tree);
            pManager.AddGeometryParameter("Failures", "F", "ggRepresentation", GH_ParamAccess.list);
        }
        #endregion
        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            List<GH_IFCDelegate<IfcElement, bool>> functions = new List<GH_IFCDelegate<IfcElement, bool>>();
            bool multipleAcceptance = false;
            bool recurseSubObject = true;
            // GetData leaves the ref variable untouched when an input has no data, so the initial
            // values above act as the defaults.
            DA.GetData("Multiple Inputs", ref multipleAcceptance);

            DA.GetData("Recurse object decomposition", ref recurseSubObject);

            bool DoExtract = true;
            DA.GetData("Extract elements", ref DoExtract);
            bool DoFailures = false;
            DA.GetData("Return failures", ref DoFailures);
            // The list is allocated only when failures are requested. It is passed by ref to
            // Extract, and output 1 is written only if it is non-null afterwards.
            List<IfcElement> failures = DoFailures ? new List<IfcElement>() : null;
            // If no filter list can be read, both outputs stay empty and the product input is
            // skipped.
            if (DA.GetDataList(1, functions))
            {
                Utilities.OptionsExtract options = new Utilities.OptionsExtract();
                options.MultipleAcceptance = multipleAcceptance;
                options.RecurseSubSpatials = recurseSubObject;
                // The "Extract elements" input drives RecurseSubElements, while "Recurse object
                // decomposition" drives RecurseSubSpatials.
                options.RecurseSubElements = DoExtract;

                // Each wrapped delegate is re-packaged as a FilterDelegate with an empty name
                // around its raw function.
                List<Utilities.FilterDelegate<IfcElement>> LLFunctions = functions.ConvertAll(x => new Utilities.FilterDelegate<IfcElement>("", x.m_function));

                GH_IFCProduct gh_product = null;
                if (!DA.GetData(0, ref gh_product))
                    return;
                // The `as` cast yields null when the wrapped value is not an IfcProduct.
                IfcProduct product = gh_product.Value as IfcProduct;

                List<Utilities.FilteredObjects<IfcElement>> results = new Utilities.FilterExtractProducts<IfcElement>(LLFunctions, options).Extract(product, ref failures);

                // Branch paths extend the path of input 0 with the result index. For example,
                // input path {0} and three results give {0;0}, {0;1} and {0;2}.
                GH_Path path = DA.ParameterTargetPath(0);
                GH_Structure<GH_IFCElement> tree = new GH_Structure<GH_IFCElement>();
                for(int i = 0;i<results.Count;i++)
                {
                    tree.AppendRange(results[i].Objects.Select(x => GH_IFCElement.Convert(x)), path.AppendElement(i));
                }
                DA.SetDataTree(0, tree);

                if (failures != null)
                    DA.SetDataList(1, failures.Select(x => GH_IFCElement.Convert(x)));
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        public override System.Guid ComponentGuid { get { return new Guid("5a56c99c-0ed6-242d-5861-2993ea1ff2fd"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
