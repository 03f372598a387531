/*
 * Builds an IFC sectioned spine from a list of outline curves and outputs it wrapped for
 * Grasshopper. Each curve must be planar within the database tolerance. The step ids created
 * during construction are collected and handed to setData.
 */
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitLoft : ggGHComp
    {
        public ggCreateRevitLoft() : base(mCategory1Revit + mCategory2Solid, "LOFT", "LOFT", "ZenviNia", "IFC-Rvt") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Outlines", "O", "Outlines to loft", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation item", "GEO", "Grasshopper Geometry wrapper around IfcGeometricRepresentionItem, typically IfcExtrudedAreaSolid, IfcSweptDiskSolid or IfcAdvancedBrep ...", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<Curve> lst = new List<Curve>();
            if (DA.GetDataList(0, lst))
            {
                List<int> ids = new List<int>();
                Plane p = Plane.Unset;
                // TryGetPlane is called only as a test. The first curve that is not planar stops
                // the solve with an error, so no partial spine is produced.
                foreach (Curve s in lst)
                    if (!s.TryGetPlane(out p, belvaFenPriority.Instance.Database.Tolerance))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "All profiles must be planar");
                        return;
                    }
                // The whole curve list goes to the sectioned spine in one call, which also fills
                // ids with the step ids of the entities it creates.
                IfcSectionedSpine spine = new IfcSectionedSpine(belvaFenPriority.Instance.Database, lst, true, ids);
                // Called after construction so that ids already holds every step id from the spine
                // constructor.
                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCSectionedSpine(spine));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{F78FDC73-D9E3-4079-BE94-A7797E934274}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.IfcSolid; } }
    }
}
