/*
 * Expands an IFC geometric set into a flat list of wrapped elements. Each element gets a point,
 * curve or surface wrapper according to its runtime type. Elements of any other type become null
 * entries, so position i in the output always matches element i of the set. The list is written
 * even when the input is missing, in which case it is empty.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikGeometricSet : prireVikImportComponent
    {
        public prireVikGeometricSet() : base("gg-IFCGeometricSet", "Geometric Set", "Imports Ifc Geometric Set", ExposureCategory, ExposureSubCategory)
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Geometric Set", "Geometric Set", "Geometric Set", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // List access lets the output carry one item per set element.
            pManager.AddGeometryParameter("Geometric Set", "Geometric Set", "Geometric Set", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCGeometricSet goo = null;
            // The list is created before the input check so that SetDataList at the end always has
            // a list to write.
            List<GH_IFCRepresentationItem> result = new List<GH_IFCRepresentationItem>();
            if (DA.GetData(0, ref goo))
            {
                IfcGeometricSet igs = (IfcGeometricSet)goo.Value;
                if (igs != null)
                {
                    foreach(IfcGeometricSetSelect igss in igs.Elements)
                    {
                        // The tests run in the order point, curve, surface, and the first match
                        // decides the wrapper.
                        if (igss is IfcPoint p)
                            result.Add(new GH_IFCPoint(p));
                        else if (igss is IfcCurve c)
                            result.Add(new GH_IFCCurve(c));
                        else if (igss is IfcSurface s)
                            result.Add(new GH_IFCSurface(s));
                        else
                            result.Add(null);
                    }
                }
            }
            // This runs on every solve, including when GetData failed, and then writes an empty
            // list.
            DA.SetDataList(0, result);
        }

        public override Guid ComponentGuid { get { return new Guid("{8f6b2da9-33d3-4791-aa4b-018c1f9f3361}"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.ifc_mappeditem;
    }
}
