/*
 * Splits a 3D cartesian point list from the input into its points and its tags. As in the other
 * prireVik readers, SolveInstance does its work only after insertSucceeded passes and the base
 * SolveInstance has been called. The input is then fetched as GH_IFCCartesianPointList3D and its
 * Value is cast to the IFC entity.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikCartesianPointList3D : prireVikImportComponent
    {
        public prireVikCartesianPointList3D() : base("prireVikCartesianPointList3D", "prireVikCartesianPointList3D", "retrieve data from ifccartesianpointlist3d", "prireVik", ggLocalisation.RemoveAccents("IFCÉléments de géométrie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter("CoordinatesList", "CoordinatesList", "CoordinatesList", GH_ParamAccess.list);
            pManager.AddTextParameter("TagList", "TagList", "TagList", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCCartesianPointList3D gh = null;
            // GetData returns false when the input is empty or cannot be converted to this goo
            // type, and then both outputs stay unset.
            if (DA.GetData(0, ref gh))
            {
                IfcCartesianPointList3D cpList = (IfcCartesianPointList3D)gh.Value;
                if (cpList != null)
                {
                    DA.SetDataList(0, cpList.Points());
                    // TagList is written only when it holds at least one tag, so with zero tags
                    // output 1 is never set while the points are still written.
                    if (cpList.TagList.Count > 0)
                        DA.SetDataList(1, cpList.TagList);
                }
            }

        }
        public override Guid ComponentGuid { get { return new Guid("223cbc96-1397-45c4-ab5d-e95a378c6c8e"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vet;
    }
}
