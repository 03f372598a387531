/*
 * Creates an IFC reinforcing bar from a list of curves and a bar property value, hosted by an IFC
 * product. The bar's diameter, cross-section area, length, role and surface all come from the
 * property. Once the bar exists, an optional shader and an optional presentation layer are
 * attached to every item of its representation. The ids collected during construction are then
 * passed to setData with the host's database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using static ZenviNia.GH.ggGHBasic;
using static ZenviNia.Ifc.DatabaseIfc;

using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCReinforcingBar : ggCreateIFCElementGeneric
    {
        public ggCreateIFCReinforcingBar()
            : base("CreateIFCReinforcingBar", "ReinforcingBar", "Test for creation of an IfcRebar", prireVikVersion.Addendum(), "111.400.140.00") { }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This is a list input, so one bar is built over all the given curves.
            pManager.AddCurveParameter("Curves", "Curves", "Curves", GH_ParamAccess.list);
            pManager.AddGenericParameter("IfcReinforcingBarPropertySS_OBSOLETE", "IfcReinforcingBarPropertySS_OBSOLETE", "IfcReinforcingBarPropertySS_OBSOLETE", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddGeometryParameter("IFCProduct", "IFCProduct", "IFCProduct", GH_ParamAccess.item);
            pManager.AddGenericParameter("Shader", "Shader", "Shader", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFCPresentationLayerAssignment", "IFCPresentationLayerAssignment", "IFCPresentationLayerAssignment", GH_ParamAccess.item);
            // Curves, property and the host product are required; name, shader and layer
            // are optional.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCReinforcingBar", "IFCReinforcingBar", "IFCReinforcingBar", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<Curve> curves = new List<Curve>();
            // The solve ends with no output if the curves, the property or the host is missing.
            if (!DA.GetDataList(0, curves))
                return;
            GH_IFCReinforcingBarProperty property = null;
            if (!DA.GetData(1, ref property))
                return;
            string name = "";
            DA.GetData(2, ref name);
            GH_IFCProduct host = null;
            if (!DA.GetData(3, ref host))
                return;
            List<int> ids = new List<int>();
            // All numeric and enum values for the bar come from the property. Only the curves,
            // host and name come from this component.
            IFCReinforcingBarProperty props = property.Value;
            // The bar is built before the layer and style are read, because they are attached to
            // its representation items, which exist only after construction.
            IfcReinforcingBar rb = new IfcReinforcingBar((IfcProduct)host.Value, props.NominalDiameter, props.CrossSectionArea, props.BarLength, curves, props.BarRole, props.BarSurface, ids) { Guid = getGuid(""), Name = name };
            GH_IFCPresentationLayerAssignment gh_layer = null;
            IfcPresentationLayerAssignment layer = null;
            if (DA.GetData(5, ref gh_layer))
                layer = gh_layer.Value as IfcPresentationLayerAssignment;
            GH_IFCStyle material = null;
            IfcStyleAssignmentSelect styler = null;
            if (DA.GetData(4, ref material))
                styler = material.IfcStyleAssignment;
            // When neither the layer nor the style is given, the walk over representation items is
            // skipped.
            if (layer != null || styler != null)
            {
                // SelectMany flattens the items of every representation, so each item gets the
                // style and layer, not only the first representation's.
                foreach (var geom in rb.Representation.Representations.SelectMany(a => a.Items))
                {
                    if (styler != null)
                        new IfcStyledItem(geom, styler);
                    if (layer != null)
                        layer.AssignedItems.Add(geom);
                }
            }
            // setData receives the host's database, not a global one.
            setData(host.Value.Database, ids);
            DA.SetData(0, new GH_IFCElement(rb));
        }

        public override Guid ComponentGuid => new Guid("5a705a75-d8fd-4195-a68d-84b0c883a190");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfh;
    }
}
