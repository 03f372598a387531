/*
 * Three Grasshopper components assemble the visibility and coloring parts of BCF component data.
 * ggCreateBCF_ComponentVisibility wraps a list of BcfComponent items with a default visibility
 * flag. ggCreateBCF_ComponentColoring pairs a list with a tint color. ggCreateBCF_Components
 * gathers a component list, one visibility and any colorings into one BcfComponents. Each unwraps
 * the GH_ goo inputs with 'as' casts, so an item of the wrong type becomes a null entry in the
 * resulting list. Each also warns, without failing, when more than 1000 components arrive.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using GH_IO.Serialization;

using ZenviNia.Ifc;
using ZenviNia.BCF;

namespace ZenviNia.GH.BCF
{
	/// <summary>
	/// Combines components, visibility and colorings into one BcfComponents result.
	/// </summary>
	public class ggCreateBCF_Components : ggGHComp
    {
		public override Guid ComponentGuid { get { return new Guid("7dbf325e-f387-4cff-a8ae-ec8f5c470082"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
		public ggCreateBCF_Components() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "BCFComponent", "ggCreateBCFComponents", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			int index = pManager.AddGenericParameter("BCF Component[]", "Component[]", "list of components", GH_ParamAccess.list);
			pManager.AddGenericParameter("BCF Visibility", "Visibility", "Visibility of the component(s)", GH_ParamAccess.item);
			pManager.AddGenericParameter("BCF Coloring[]", "Color [opt]", "Optional list of colorings", GH_ParamAccess.list);
			pManager.AddGenericParameter("Processor", "Processor[opt]", "Optional ggProcessor", GH_ParamAccess.item);

			// Because every input is optional, this component outputs a BcfComponents on every
			// solve, even an empty one when nothing is wired.
			pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGenericParameter("BCF Components", "Components", "ggComponents", GH_ParamAccess.item);
		}

        protected override void SolveInstance(IGH_DataAccess DA)
		{
            List<GH_BCFComponent> compnents = new List<GH_BCFComponent>();
            BcfComponents result = new BcfComponents();
            // Input components are appended in their input order. When the list holds more than
            // 1000 items, they are still added, and only the warning is raised.
            if (DA.GetDataList(0, compnents))
            {
                result.ComponentList.AddRange(compnents.Select(a => a.Value as BcfComponent));
                if (compnents.Count > 1000)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Too many simultanous components, please create BCF component in 2 or more lists and concatenate");
            }
            GH_BCFComponentVisibility hidden = null;
            // Visibility is set only when supplied; otherwise VisibilityInfo keeps its constructor
            // value.
            if (DA.GetData(1, ref hidden))
                result.VisibilityInfo = hidden.Value as BcfComponentVisibility;
            List<GH_BCFComponentsColoring> colorings = new List<GH_BCFComponentsColoring>();
            // Colorings are appended in input order; with no input, ColoringList is left as
            // constructed.
            if (DA.GetDataList(2, colorings))
                result.ColoringList.AddRange(colorings.Select(a => a.Value as BcfComponentsColoring));
            DA.SetData(0, new GH_BCFComponents(result));
		}
	}
	/// <summary>
	/// Builds a BcfComponentVisibility whose default flag applies to all components, with the
	/// listed components placed in ExceptionList.
	/// </summary>
	public class ggCreateBCF_ComponentVisibility : ggGHComp
    {
		public override Guid ComponentGuid { get { return new Guid("1a431c3e-f941-4d9e-94ae-7999b44de019"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
		public ggCreateBCF_ComponentVisibility() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "BCFComponentVis", "ggCreateBCFComponentVis", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// Default Visible starts as true, so the listed components become exceptions to a
			// visible-by-default setting unless the input says otherwise.
			pManager.AddBooleanParameter("Default Visible", "Visible", "Should the StyleId/IFC-GUID/OriginatingSystem stated in component be visibile by default", GH_ParamAccess.item, true);
			pManager.AddGenericParameter("BCF Components", "Component[]", "Optional list of components", GH_ParamAccess.list);
		}
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGenericParameter("BCF Visibility", "Visibility", "ggVisibility", GH_ParamAccess.item);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
            List<GH_BCFComponent> components = new List<GH_BCFComponent>();
            bool defaultVisible = true;
            // The component list is not optional, so with no components no output is produced.
            if (DA.GetDataList(1, components))
            {
                if (DA.GetData(0, ref defaultVisible))
                {
                    BcfComponentVisibility result = new BcfComponentVisibility();
                    result.ExceptionList.AddRange(components.Select(a => a.Value as BcfComponent));
                    result.DefaultVisibility = defaultVisible;
                    DA.SetData(0, new GH_BCFComponentVisibility(result));
                    // The warning is raised after the output is set, so more than 1000 components
                    // still produce a result.
                    if (components.Count > 1000)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "ggExperimental: Setting visibility and coloring has not been developed for > 1000 components, please check");
                }
            }
		}
	}

	/// <summary>
	/// Builds a BcfComponentsColoring that applies one tint color to every listed component.
	/// </summary>
	public class ggCreateBCF_ComponentColoring : ggGHComp
    {
		public override Guid ComponentGuid { get { return new Guid("ddbfcff0-c9bd-4b06-9da3-6ca22a95aef7"); } }
		protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.com; } }
		public ggCreateBCF_ComponentColoring() : base(Globals.ggCompTabNameBCF + ": BCF Markup", "BCFComponentColor", "ggCreateBCFComponentColor", Globals.ggCompSubCatTopic, Globals.ggCompExperimental) { }
		public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("BCF Component[]", "Component[]", "list of components", GH_ParamAccess.list);
			pManager.AddColourParameter("Color", "Color", "Color", GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("BCF Coloring", "Coloring", "ggColoring", GH_ParamAccess.item);
		}
        protected override void SolveInstance(IGH_DataAccess DA)
		{
            List<GH_BCFComponent> components = new List<GH_BCFComponent>();
            Grasshopper.Kernel.Types.GH_Colour color = null;
            // Both the component list and the color are required; if either is missing, no output
            // is set.
            if (DA.GetDataList(0, components))
            {
                if (DA.GetData(1, ref color))
                {
                    BcfComponentsColoring result = new BcfComponentsColoring();
                    result.ColoredComponents.AddRange(components.Select(a => a.Value as BcfComponent));
                    // GH_Colour.Value is a System.Drawing.Color and is stored as-is, alpha
                    // included.
                    result.TintColor = color.Value;
                    DA.SetData(0, new GH_BCFComponentsColoring(result));
                    // As in the visibility component, a list of more than 1000 components still
                    // produces output; only a warning is added.
                    if (components.Count > 1000)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "ggExperimental: Setting visibility and coloring has not been developed for > 1000 components, please check");
                }
            }
		}

	}
}
