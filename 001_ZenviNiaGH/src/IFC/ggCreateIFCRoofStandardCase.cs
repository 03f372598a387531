using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component that creates a roof from a Brep or from a closed planar outline curve, with
    /// optional planes, name and description.
    /// </summary>
    public class ggCreateIFCRoofStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCRoofStandardCase() : base(Constant.ksGHCategoryName + ggcs(248169), ggcs(248076), ggcs(248085), Constant.ksGHCategoryName2, Constant.ksGHDescriptionPrefix + ggcs(248119)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(ggcs(248263), ggcs(243797), ggcs(243795), GH_ParamAccess.item);
            pManager.AddGenericParameter(ggcs(243951), ggcs(243955), ggcs(243866), GH_ParamAccess.item);
            pManager.AddNumberParameter(ggcs(244581), ggcs(244588), ggcs(244586), GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter(ggcs(244602), ggcs(244489), ggcs(244602), GH_ParamAccess.item, false);
            pManager.AddGeometryParameter(ggcs(244503), ggcs(244518), ggcs(244725), GH_ParamAccess.item);
            pManager.AddPlaneParameter(ggcs(244638), ggcs(244644), ggcs(236722), GH_ParamAccess.list);
            pManager.AddTextParameter(ggcs(237396), ggcs(237393), ggcs(237396), GH_ParamAccess.item);
            pManager.AddTextParameter(ggcs(237407), ggcs(244489), ggcs(237407), GH_ParamAccess.item);

            // Planes, name and description are optional; type, offset, the flag, host and geometry
            // are required for output.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(ggcs(237318), ggcs(237321), ggcs(237318), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRoofType type = null;
            // The type is read first because the tolerances come from its database.
            if (!DA.GetData(1, ref type))
                return;
            IfcRoofType t = type.Value as IfcRoofType;
            t.getMaterialLayerSet();
            DatabaseIfc db = t.Database;
            double dTol = db.Tolerance;
            double dTolA = db.ToleranceAngleRadians;
            double dOffset = 0;
            DA.GetData(2, ref dOffset);
            bool bExtIn = false;
            DA.GetData(3, ref bExtIn);
            GH_IFCProduct ghost = null;
            if (DA.GetData(0, ref ghost))
            {
                List<int> ids = new List<int>();
                IfcProduct product = ghost.Value as IfcProduct;
                IfcRepresentationItem.ConvertCurveOptions ccO = new IfcRepresentationItem.ConvertCurveOptions(product.Database);
                IGH_GeometricGoo m_brepG = null;
                List<Plane> pls = new List<Plane>();
                // Planes are read before the geometry, and an empty list is passed on when none
                // are given.
                DA.GetDataList(5, pls);
                if (DA.GetData(4, ref m_brepG))
                {
                    IfcRoof roof = null;
                    Brep b = null;
                    Curve c = null;
                    if (m_brepG.CastTo<Brep>(out b))
                    {
                        b = b.DuplicateBrep();
                        roof = new IfcRoof(product, (t as IfcRoofType), b, dOffset, bExtIn, pls, ccO, ids);
                    }
                    else if (m_brepG.CastTo<Curve>(out c))
                    {
                        c = c.DuplicateCurve();
                        // Closedness and planarity are checked separately so each failure reports
                        // its own error message.
                        if (!c.IsClosed)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggcs(237335));
                            return;
                        }
                        // Planarity is measured against the database tolerance.
                        if (!c.IsPlanar(dTol))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ggcs(237365));
                            return;
                        }
                        roof = new IfcRoof(product, (t as IfcRoofType), c, dOffset, bExtIn, pls, ccO, ids);
                    }

                    if (roof != null)
                    {
                        // Every created roof gets a new Guid; there is no input that sets its
                        // identifier.
                        roof.Guid = getGuid(string.Empty);
                        string gstrName = string.Empty, gstrDesc = string.Empty;
                        // Name and description are overwritten only when supplied, so unwired
                        // inputs leave the constructor's values in place.
                        if (DA.GetData(6, ref gstrName))
                            roof.Name = gstrName;
                        if (DA.GetData(7, ref gstrDesc))
                            roof.Description = gstrDesc;
                        GH_IFCRoof gh_ref = new GH_IFCRoof(roof);
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, (GH_IFCRoof)gh_ref);
                    }
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(ggcs(237523)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ifcRoof; } }
    }
}
