/*
 * Builds an IfcGrid hosted by a spatial element from Rhino curves drawn on a plane. SolveInstance
 * reads the inputs and stops early when the host, plane, U curves or V curves are missing, or when
 * other axes come without enough names. Every curve is copied, projected onto the plane, rebased
 * between the plane and world XY, and converted to an IFC curve with the model's tolerances.
 * Unnamed U and V axes get letters and numbers. The step-id list passed through the conversions,
 * plus the axes' ids, then goes to the placement, the grid and finally setData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCGrid : ggGuidCompIFC
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;

        public ggCreateIFCGrid() : base("IfcGrid", "GRID", "Create IFC Grid", ggCommonText.prireVik, ggCommonText.ggIFCALIGN)
        { }

        /// <summary>
        /// Integer inputs map to these members by position, RECTANGULAR 0 up to NOTDEFINED 5, and
        /// the chosen member is turned into IfcGridTypeEnum by its name, so the names must match
        /// that enum.
        /// </summary>
        public enum GridTypeEnum
        {
            RECTANGULAR,
            RADIAL,
            TRIANGULAR,
            IRREGULAR,
            USERDEFINED,
            NOTDEFINED
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSpatialElement", "SPAT", "Spatial Element hosting this Grid", GH_ParamAccess.item);
            pManager.AddTextParameter("Global Id", "GUID", "Global Id of entity", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name of entity (optional)", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Description of entity (optional)", GH_ParamAccess.item, "");
            pManager.AddPlaneParameter("Plane", "PLN", "Plane to place Grid Axes in", GH_ParamAccess.item, Plane.WorldXY);
            pManager.AddCurveParameter("AxesU", "U", "Axes in U direction", GH_ParamAccess.list);            
            pManager.AddTextParameter("NameU", "NU", "Names of Grid Axes in U direction", GH_ParamAccess.list);

            pManager.AddCurveParameter("AxesV", "V", "Axes in V direction", GH_ParamAccess.list);
            pManager.AddTextParameter("NameV", "NV", "Names of Grid Axes in V direction", GH_ParamAccess.list);

            pManager.AddCurveParameter("Axes", "Axes", "Grid Axes", GH_ParamAccess.list);
            pManager.AddTextParameter("NameAxes", "NA", "Names of Grid Axes", GH_ParamAccess.list);

            // Flattening the six curve and name lists turns any tree into one list per solve, so
            // the curve at index i pairs with the name at index i.
            pManager[5].DataMapping = pManager[6].DataMapping = pManager[7].DataMapping = pManager[8].DataMapping = pManager[9].DataMapping = pManager[10].DataMapping = GH_DataMapping.Flatten;

            // The default is 5, the position of NOTDEFINED, and the description lists the member
            // names in that order.
            pManager.AddIntegerParameter("Grid Type", "TYPE", "Optional Grid Type: " + string.Join(", ", Enum.GetNames(typeof(GridTypeEnum))), GH_ParamAccess.item, (int)GridTypeEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[11] as Param_Integer, Enum.GetNames(typeof(GridTypeEnum)));
            pManager.AddTextParameter("Description", "Type", "Description of Grid Type", GH_ParamAccess.item, "");

            // Host, plane, U curves and V curves stay required; the type integer has a default, so
            // it needs no flag.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[6].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[12].Optional = true;

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
          pManager.AddGeometryParameter("IfcGrid", "GRID", "Resultant IFC Grid", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
          base.SolveInstance(DA);
          string gu = "";
          string nm = "";
          string de = "", dt = "";
          GH_IFCSpatialElement ghObj = null;
          if (!DA.GetData(0, ref ghObj)) return;
          DA.GetData(1, ref gu);
          DA.GetData(2, ref nm);
          DA.GetData(3, ref de);
          GH_Plane gha = new GH_Plane(Plane.WorldXY);
          if (!DA.GetData(4, ref gha)) return;
          List<GH_Curve> uCrvs = new List<GH_Curve>(), vCrvs = new List<GH_Curve>(), aCrvs = new List<GH_Curve>();
          if (!DA.GetDataList(5, uCrvs)) return;
          List<string> uNms = new List<string>(), vNms = new List<string>(), aNms = new List<string>();
          DA.GetDataList(6, uNms);
          if (!DA.GetDataList(7, vCrvs)) return;
          DA.GetDataList(8, vNms);
          // Names are checked only when other axes are given: fewer names than curves stops the
          // solve with a warning, which lets the later loop read aNms[i] for every curve.
          if (DA.GetDataList(9, aCrvs))
            if (!DA.GetDataList(10, aNms) || aNms.Count < aCrvs.Count)
            {
              AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Axis name lists are not present or insufficient in number");
              return;
            }
          IfcGridTypeEnum gridType = IfcGridTypeEnum.NOTDEFINED;
          GridTypeEnum gt = GridTypeEnum.NOTDEFINED;
          int g = 0;
          if (DA.GetData(11, ref g))
          {
            try
            {
              gt = (GridTypeEnum)g;
              // The integer is first cast to the local enum, then that member's name is parsed
              // into IfcGridTypeEnum.
              Enum.TryParse(gt.ToString(), out gridType);
            }
            catch (Exception) { }
          }
          DA.GetData(12, ref dt);
          List<IfcGridAxis> uAxes = new List<IfcGridAxis>(uCrvs.Count), vAxes = new List<IfcGridAxis>(vCrvs.Count), aAxes = new List<IfcGridAxis>(aCrvs.Count);
          List<int> styleIndex = new List<int>();
          char u = 'A';
          Plane pln = gha.Value;
          // tp flattens each curve onto the plane; tr then changes basis between that plane and
          // world XY, pairing curve coordinates with the placement built from the same plane
          // below.
          Transform tp = Transform.PlanarProjection(pln);
          Transform tr = Transform.ChangeBasis(Plane.WorldXY, pln);
          DatabaseIfc model = belvaFenPriority.Instance.Database;
          double tol = model.Tolerance, angleTol = model.ToleranceAngleRadians;
          IfcRepresentationItem.ConvertCurveOptions opts = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, angleTol);
          for (int i = 0; i < uCrvs.Count; i++)
          {
            // Transforms act on a duplicate so the curve held by the input is not moved.
            Curve c = uCrvs[i].Value.DuplicateCurve();
            c.Transform(tp);
            c.Transform(tr);
            // Unnamed U axes take letters that advance only when used: with two names and four
            // curves, axes three and four are A and B.
            uAxes.Add(new IfcGridAxis((i < uNms.Count ? uNms[i] : u++.ToString()), IfcBoundedCurve.convertToIFCCurve(model, c, opts, styleIndex), true));
            if (u == 'I' || u == 'O') u++;
          }
          // V axes fall back to counting numbers the same way: three names and five curves give 1
          // and 2 for the last two.
          int ii = 1;
          for (int i = 0; i < vCrvs.Count; i++)
          {
            Curve c = vCrvs[i].Value.DuplicateCurve();
            c.Transform(tp);
            c.Transform(tr);
            vAxes.Add(new IfcGridAxis((i < vNms.Count ? vNms[i] : ii++.ToString()), IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, c, opts, styleIndex), true));
          }
          for (int i = 0; i < aCrvs.Count; i++)
          {
            Curve c = aCrvs[i].Value.DuplicateCurve();
            c.Transform(tp);
            c.Transform(tr);
            aAxes.Add(new IfcGridAxis(aNms[i], IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, c, opts, styleIndex), true));
          }
          IfcSpatialElement ifcSpatial = ghObj.Value as IfcSpatialElement;
          // styleIndex has already been passed to every curve conversion; the axes' step ids join
          // it before it reaches the placement, the grid and setData.
          styleIndex.AddRange(uAxes.ConvertAll(a => a.StepId));
          styleIndex.AddRange(vAxes.ConvertAll(a => a.StepId));
          styleIndex.AddRange(aAxes.ConvertAll(a => a.StepId));
          IfcGrid grd = new IfcGrid(ifcSpatial, ifcSpatial.RelativePlacement(pln, styleIndex), uAxes, vAxes, aAxes, styleIndex)
          {
            Guid = getGuid(gu),
            Name = nm,
            Description = de,
            ObjectType = dt,
            PredefinedType = gridType
          };
          DA.SetData(0, new GH_IFCGrid(grd));
          setData(belvaFenPriority.Instance.Database, styleIndex);
        }
      public override Guid ComponentGuid { get { return new Guid("AD451F8F-CC0D-4ABA-9261-CAECFD1DCE24"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdc; } }
        protected override string HelpDescription => ggCommonText.ggHelp_description + base.HelpDescription;
    }
}
