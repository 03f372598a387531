/*
 * A Grasshopper component that builds one IFC curtain wall from a host product, a curtain wall
 * type, a path curve and a height. SolveInstance reads the inputs one by one and returns with no
 * output at the first required input that is missing: host, type, height, then curve. The lay-out
 * angle and flip inputs fall back to 0 and false. The curve is copied and passed to the
 * IfcCurtainWall constructor with those values and the host database's length tolerance. The wall
 * then takes its identity fields from the element-parameter bundle, is wrapped for output, and the
 * integer list filled during construction is handed to setData.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurtainWallStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCurtainWallStandardCase() : base("Create IfcCurtainWallStandardCase", "IfcCurtainWallStandardCase", "Creates a IfcCurtainWallStandardCase entity.", ggRhinoIFCPlugin.VERSION, "Entity") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("_IfcBuildingBase", "_IfcBuildingBase", "IfcBuildingStorey to serve as host for component", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "Parameters", "IfcElementParameters to set all standard element inputs", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcCurtainWallType", "IfcCurtainWallType", "IfcCurtainWallType of curtain wall to be modeled", GH_ParamAccess.item);
            pManager.AddNumberParameter("IfcCurtainWallLayerSetOrientationAngle", "ICWLSOA", "IfcCurtainWall LayerSet Orientation angle to normal (default=0)", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("IfcCurtainWallLayerSetFlipped", "ICWLSF", "IfcCurtainWall LayerSet Flip (default=False)", GH_ParamAccess.item, false);
            pManager.AddCurveParameter("Curve", "Curve", "Curve defining path of curtain wall", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "Height", "Height of curtainwall", GH_ParamAccess.item);
            pManager.AddGeometryParameter("ExtrusionPlanes", "ExtrusionPlanes", "Planes used to define profile placement along path, if not specified will be ExtrusionDistance", GH_ParamAccess.item);
            // Only Parameters (index 1) and ExtrusionPlanes (index 7) may be left empty. For every
            // other input, a missing value makes DA.GetData return false.
            pManager[1].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcCurtainWall", "IfcCurtainWall", "IfcCurtainWall", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct itemLayer = null;
            if (!DA.GetData(0, ref itemLayer))
                return;

            IfcProduct host = itemLayer.Value as IfcProduct;
            // The host's database tolerance is passed to the constructor. The angular tolerance
            // read on the next line is not passed on.
            double num = itemLayer.Value.Database.Tolerance;
            double num2 = itemLayer.Value.Database.ToleranceAngleRadians;
            Curve o = null;
            GH_IFCCurtainWallType goop4 = null;
            if (!DA.GetData(2, ref goop4))
                return;
            // The values set here are kept when GetData finds nothing, so the angle stays 0 and
            // the flip stays false, the same as the registered defaults.
            GH_Number goop5 = new GH_Number(0);
            GH_Number goop6 = null;
            DA.GetData(3, ref goop5);
            GH_Boolean goop7 = new GH_Boolean(false);
            DA.GetData(4, ref goop7);
            if (!(DA.GetData(6, ref goop6)))
                return;
            GH_IFCElemParams goops3 = new GH_IFCElemParams();
            // The component's Guid goes into the default bundle when none is supplied; the bundle
            // gives the wall its GlobalId, Name, Description, ObjectType and Tag.
            if (!DA.GetData(1, ref goops3))
                goops3.Value.Guid = getGuid();
            if (!(DA.GetData(5, ref o)))
                return;
            // The constructor receives this list and may fill it. The same list is then given to
            // setData, so both calls must share this one instance.
            List<int> lis2 = new List<int>();
            // The curve is duplicated so that any change the constructor makes to its geometry
            // does not reach the curve object held by the upstream input.
            Curve curve = o.DuplicateCurve();
            IfcCurtainWall curtainWall = new IfcCurtainWall(host, (IfcCurtainWallType)goop4.Value, curve, goop6.Value, goop5.Value, goop7.Value, num, lis2) { GlobalId = goops3.Value.GlobalId, Name = goops3.Value.Name, Description = goops3.Value.Description, ObjectType = goops3.Value.ObjectType, Tag = goops3.Value.Tag };
            if (curtainWall == null)
                return;
            GH_IFCBuildingElement result = new GH_IFCBuildingElement(curtainWall);
            // The database passed here comes from belvaFenPriority.Instance, not from the host
            // read above.
            setData(belvaFenPriority.Instance.Database, lis2);
            DA.SetData(0, result);
        }
        public override Guid ComponentGuid { get { return new Guid("69298c12-7726-46cf-bede-c7458e1e3adb"); } }


        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.IfcCurtainWallStandardCase; } }
    }
}
