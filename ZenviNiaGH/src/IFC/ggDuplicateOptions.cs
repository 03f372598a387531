/*
 * Builds an Ifc.DuplicateOptions object from five boolean switches and a numeric tolerance, and
 * outputs it wrapped in GH_OptionsDuplicate for the duplicate components to read. Inputs are read
 * in registration order, and the first read that fails ends the solve with no output. It shares
 * its display name and nickname with the hidden ggDuplicateOptions_OBSOLETE, but it also applies a
 * representation switch.
 */
using System;
using Microsoft.VisualBasic;
using Grasshopper.Kernel;
namespace ZenviNia.GH.IFC
{
    public class ggDuplicateOptions : GH.ggGHComp
    {
        public ggDuplicateOptions() : base(ComponentInfo.NamePrefix + "DuplicateOptions", "ggDuplicateOptions", "Duplicate Options for Duplicating IFC entities", ComponentInfo.Category, ComponentInfo.SubCategoryPrefix + "Tools") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The registration order fixes the indices SolveInstance reads: 0 host, 1 downstream,
            // 2 properties, 3 associations, 4 representation, 5 tolerance, 6 optional. Reordering
            // these inputs means changing every GetData index to match.
            pManager.AddBooleanParameter(Constants.DuplicateHostName, Constants.DuplicateHostNickname, Constants.DuplicateHostDescription, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(Constants.DuplicateDownstreamName, Constants.DuplicateDownstreamNickname, Constants.DuplicateDownstreamDescription, GH_ParamAccess.item, false);
            pManager.AddBooleanParameter(Constants.DuplicatePropertiesName, Constants.DuplicatePropertiesNickname, Constants.DuplicatePropertiesDescription, GH_ParamAccess.item, true);
            pManager.AddBooleanParameter(Constants.DuplicateAssociationsName, Constants.DuplicateAssociationsNickname, Constants.DuplicateAssociationsDescription, GH_ParamAccess.item, true);
            pManager.AddBooleanParameter(Constants.DuplicateRepresentationName, Constants.DuplicateRepresentationNickname, Constants.DuplicateRepresentationDescription, GH_ParamAccess.item, true);
            // The tolerance defaults to 1e-5 and is handed unchanged to the DuplicateOptions
            // constructor.
            pManager.AddNumberParameter(Constants.DuplicateToleranceName, Constants.DuplicateDownstreamNickname, Constants.DuplicateToleranceDescription, GH_ParamAccess.item, 1e-5);
            pManager.AddBooleanParameter("Optional", "Opt", "Optional duplicate setting", GH_ParamAccess.item);
            // Index 6 is registered without a default value, so it is marked optional to let the
            // component solve while that input is unconnected.
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Constants.DuplicateName, Constants.DuplicateNickname, Constants.DuplicateDescription, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            bool bHost = false;
            bool bDownstream = false;
            bool bProperties = true, bAssociations = true, bRepresentation = true;
            // The || chain stops at the first boolean that cannot be read and returns with no
            // output set. Because the inputs have defaults, a read fails when a connected input
            // carries no usable value.
            if (!DA.GetData(0, ref bHost) || !DA.GetData(1, ref bDownstream) || !DA.GetData(2, ref bProperties) || !DA.GetData(3, ref bAssociations) || !DA.GetData(4, ref bRepresentation))
                return;
            double dTol = 1e-5;
            if (!DA.GetData(5, ref dTol))
                return;
            // The tolerance is set through the constructor, while the five flags are assigned
            // afterwards as properties.
            Ifc.DuplicateOptions opt = new Ifc.DuplicateOptions(dTol);
            opt.DuplicateHost = bHost;
            opt.DuplicateDownstream = bDownstream;
            opt.DuplicateProperties = bProperties;
            opt.DuplicateAssociations = bAssociations;
            opt.DuplicateRepresentation = bRepresentation;
            // The wrapper type is what ggDuplicateProject and prireVikDuplicate request from
            // GetData, so changing it breaks those components' option inputs.
            DA.SetData(0, new GH_OptionsDuplicate(opt));
        }

        /// <summary>
        /// Grasshopper identifies saved instances by this GUID, so it must stay fixed and different
        /// from the GUID of the obsolete variant.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("363C3012-917E-4CAA-A29E-30298007AD95"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.Duplicate_Icon; } }
    }
}
