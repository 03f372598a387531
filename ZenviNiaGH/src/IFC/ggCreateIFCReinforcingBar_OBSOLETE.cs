/*
 * Creates an IFC reinforcing bar from a single curve, a bar property value and a host IFC product,
 * as a hidden component. It follows the same path as the list-based reinforcing bar component. The
 * one curve is wrapped in a list, the bar is constructed with the property's values, and the
 * collected ids go to setData with the host's database. There are no shader or layer inputs.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using static ZenviNia.GH.ggGHBasic;
using static ZenviNia.Ifc.DatabaseIfc;

using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCReinforcingBar_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCReinforcingBar_OBSOLETE()
            : base("CreateIFCReinforcingBar_OBSOLETE", "ReinforcingBar_OBSOLETE", "Test for creation of an IfcRebar", prireVikVersion.Addendum(), "111.400.120.00") { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // This is an item input, so each bar comes from exactly one curve.
            pManager.AddCurveParameter("Curve", "Curve", "Curve", GH_ParamAccess.item);
            pManager.AddGenericParameter("IFCReinforcingBarPropertySS_OBSOLETE", "IFCReinforcingBarPropertySS_OBSOLETE", "IFCReinforcingBarPropertySS_OBSOLETE", GH_ParamAccess.item);
            
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            // Only the name is optional. The curve, property and host are all required.
            pManager[2].Optional = true;
            pManager.AddGeometryParameter("IFCProduct", "IFCProduct", "IFCProduct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCReinforcingBar", "IFCReinforcingBar", "IFCReinforcingBar", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Curve curve = null;
            // The solve ends with no output if the curve, the property or the host is missing. A
            // missing name leaves an empty string.
            if (!DA.GetData(0, ref curve))
                return;
            GH_IFCReinforcingBarProperty property = null;
            if (!DA.GetData(1, ref property))
                return;
            string name = "";
            DA.GetData(2, ref name);
            GH_IFCProduct host = null;
            if (!DA.GetData(3, ref host))
                return;
            // The single curve goes into a one-element list, because the bar constructor takes a
            // list of curves.
            List<Curve> curves = new List<Curve>() { curve };
            List<int> ids = new List<int>();
            IFCReinforcingBarProperty props = property.Value;
            // Diameter, cross-section area, bar length, role and surface all come from the
            // property value. The constructor adds its step ids to the list.
            GH_IFCElement rb = new GH_IFCElement(new IfcReinforcingBar((IfcProduct)host.Value, props.NominalDiameter, props.CrossSectionArea, props.BarLength, curves, props.BarRole, props.BarSurface, ids) { Guid = getGuid(""), Name = name });
            // The ids are passed with the host's database after construction, so they include
            // everything the constructor created.
            setData(host.Value.Database, ids);
            DA.SetData(0, rb);
        }

        public override Guid ComponentGuid => new Guid("48b7deae-56d5-4ece-a238-f8018d149a9e");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vfh;
    }
}
