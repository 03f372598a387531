/*
 * Creates an IFC roof from a host product, a required roof type, an offset, a flag, and either a
 * Brep or a closed planar curve, plus optional planes, name and description. The type is read
 * first and its database supplies the tolerance used to test curve input. The offset passes
 * unchanged and the flag is read as a plain bool. After the IfcRoof constructor runs, a Guid is
 * generated. The optional name and description are applied only when supplied. The id list then
 * goes with the shared database to setData and the roof is output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRoofStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCRoofStandardCase() : base(Constant.ksGHCategoryName + awn.uzl(248169), awn.uzl(248076), awn.uzl(248085), Constant.ksGHCategoryName2, Constant.ksGHDescriptionPrefix + awn.uzl(248119)) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(248263), awn.uzl(243797), awn.uzl(243795), GH_ParamAccess.item);
            pManager.AddGenericParameter(awn.uzl(243951), awn.uzl(243955), awn.uzl(243866), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(244581), awn.uzl(244588), awn.uzl(244586), GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter(awn.uzl(244602), awn.uzl(244489), awn.uzl(244602), GH_ParamAccess.item, false);
            pManager.AddGeometryParameter(awn.uzl(244503), awn.uzl(244518), awn.uzl(244725), GH_ParamAccess.item);
            pManager.AddPlaneParameter(awn.uzl(244638), awn.uzl(244644), awn.uzl(236722), GH_ParamAccess.list);
            pManager.AddTextParameter(awn.uzl(237396), awn.uzl(237393), awn.uzl(237396), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(237407), awn.uzl(244489), awn.uzl(237407), GH_ParamAccess.item);

            // Planes, name and description are optional. This component has no element-parameters
            // input, so naming comes from inputs 6 and 7 instead.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(awn.uzl(237318), awn.uzl(237321), awn.uzl(237318), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRoofType type = null;
            // Returning early when the type is missing means no geometry or other input is read.
            if (!DA.GetData(1, ref type))
                return;
            IfcRoofType t = type.Value as IfcRoofType;
            t.getMaterialLayerSet();
            DatabaseIfc db = t.Database;
            double dTol = db.Tolerance;
            double dTolA = db.ToleranceAngleRadians;
            double dOffset = 0;
            // The offset defaults to 0 and, unlike in the covering component, no layer thickness
            // is subtracted from it.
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
                // Planes are read before the geometry; with none connected, the list stays empty
                // and is still passed to the constructor.
                DA.GetDataList(5, pls);
                if (DA.GetData(4, ref m_brepG))
                {
                    IfcRoof roof = null;
                    Brep b = null;
                    Curve c = null;
                    if (m_brepG.CastTo<Brep>(out b))
                    {
                        // The Brep is duplicated so the constructor works on a copy rather than on
                        // the upstream geometry.
                        b = b.DuplicateBrep();
                        roof = new IfcRoof(product, (t as IfcRoofType), b, dOffset, bExtIn, pls, ccO, ids);
                    }
                    else if (m_brepG.CastTo<Curve>(out c))
                    {
                        c = c.DuplicateCurve();
                        // Closedness and planarity are checked separately so each failure raises
                        // its own error and stops output.
                        if (!c.IsClosed)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(237335));
                            return;
                        }
                        if (!c.IsPlanar(dTol))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(237365));
                            return;
                        }
                        roof = new IfcRoof(product, (t as IfcRoofType), c, dOffset, bExtIn, pls, ccO, ids);
                    }

                    if (roof != null)
                    {
                        // The Guid is generated here, after construction, rather than taken from
                        // an input.
                        roof.Guid = getGuid(string.Empty);
                        string gstrName = string.Empty, gstrDesc = string.Empty;
                        // Name and description change only when their text inputs supply a value;
                        // otherwise they are left as they are.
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
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(237523)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ifcRoof; } }
    }
}
