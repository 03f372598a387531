/*
 * Defines a hidden Grasshopper component that builds an IfcRoof on a host product from a roof
 * type, a thickness, a boolean flag and optional planes. The type is read first and its database
 * provides the tolerances. The host comes from input 0, and the shape comes from input 5, which is
 * tried first as a Brep and then as a curve. A curve must be closed and planar within tolerance.
 * Identity and labels come from an optional params input. Whenever the host or shape is missing,
 * or the shape casts to neither a Brep nor a curve, the component produces no output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create an IfcRoof
    /// </summary>
    public class ggCreateIFCRoofStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCRoofStandardCase_OBSOLETE() : base(string.Concat(ggGHConstants.NamePrefix, "Roof Standard Case (Obsolete)"), "IfcRoof", "IfcRoof Description", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "prireVikRoofStandardCase")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Base", "base", "Geometry", GH_ParamAccess.item);
            pManager.AddGenericParameter("Building Element Params", "PARAMS", "prireVikBuildingElementParams", GH_ParamAccess.item);
            pManager.AddGenericParameter("Roof Type", "TYPE", "IfcRoofType", GH_ParamAccess.item);
            // Defaults to 0, so an unconnected input still yields a thickness.
            pManager.AddNumberParameter("Thickness", "THICK", "Value applied only if Roof Type has no Material Layer SetUsage", GH_ParamAccess.item, 0);
            // This boolean is read into includeTriangles and passed to the IfcRoof constructor.
            pManager.AddBooleanParameter("Slab", "SLAB", "Slab", GH_ParamAccess.item, false);
            pManager.AddGeometryParameter("Openings", "OPEN", "Openings", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Planes", "PLANE", "Planes", GH_ParamAccess.list);
            // Only params (1) and planes (6) are optional; the shape input at index 5 is not.
            pManager[1].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building Element", "ELEM", "Building Element", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRoofType ghType = null;
            if (!DA.GetData(2, ref ghType))
                return;
            IfcRoofType type = ghType.Value as IfcRoofType;
            // The type's material layer set is read before its database is read, so tolerances
            // come from the type's own database.
            type.getMaterialLayerSet();
            DatabaseIfc db = type.Database;
            double dTolerance = db.Tolerance, dTolAngle = db.ToleranceAngleRadians;
            double t0 = 0;
            // The result of GetData is ignored; t0 stays 0 if no value arrives.
            DA.GetData(3, ref t0);
            GH_IFCElemParams ggParam = new GH_IFCElemParams();
            bool includeTriangles = false;
            DA.GetData(4, ref includeTriangles);
            // An unconnected params input keeps the fresh object and gives it a new Guid.
            if (!DA.GetData(1, ref ggParam))
                ggParam.Value.Guid = getGuid("");
            GH_IFCProduct ghProd = null;
            if (DA.GetData(0, ref ghProd))
            {
                List<int> ids = new List<int>();
                IfcProduct prod = ghProd.Value as IfcProduct;
                // Curve conversion options are built from the host product's database, not the
                // type's.
                IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(prod.Database);
                IGH_GeometricGoo geom = null;
                List<Plane> planes = new List<Plane>();
                // Planes is left empty when the optional input is unconnected, and is passed
                // unchanged to either constructor.
                DA.GetDataList(6, planes);
                if (DA.GetData(5, ref geom))
                {
                    Brep b;
                    // The Brep cast is tried first, so any geometry that casts to a Brep never
                    // reaches the curve branch.
                    if (((IGH_Goo)geom).CastTo(out b))
                    {
                        // The constructor receives a copy, so the geometry held by upstream
                        // components is left untouched.
                        b = b.DuplicateBrep();
                        IfcRoof s = new IfcRoof(prod, type, b, t0, includeTriangles, planes, options, ids) { GlobalId = ggParam.Value.GlobalId, Name = ggParam.Value.Name, Description = ggParam.Value.Description, ObjectType = ggParam.Value.ObjectType, Tag = ggParam.Value.Tag };
                        if (s != null)
                        {
                            GH_IFCBuildingElement ggElevation = new GH_IFCBuildingElement(s);
                            // The ids filled during construction are registered with the shared
                            // database before the element is output.
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, ggElevation);
                        }
                        // Returns after the Brep branch so the curve cast is not attempted.
                        return;
                    }
                    Curve c = null;
                    if (((IGH_Goo)geom).CastTo(out c))
                    {
                        c = c.DuplicateCurve();
                        // An open perimeter gets a warning and no output.
                        if (!c.IsClosed)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Perimeter Curve is not closed");
                            return;
                        }
                        // Planarity is tested against the type database's tolerance; a non-planar
                        // curve gets a warning and no output.
                        if (!c.IsPlanar(dTolerance))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Perimeter Curve is not planar");
                            return;
                        }
                        IfcRoof slab = new IfcRoof(prod, type, c, t0, includeTriangles, planes, options, ids) { GlobalId = ggParam.Value.GlobalId, Name = ggParam.Value.Name, Description = ggParam.Value.Description, ObjectType = ggParam.Value.ObjectType, Tag = ggParam.Value.Tag };
                        if (slab != null)
                        {
                            GH_IFCBuildingElement ggElevation = new GH_IFCBuildingElement(slab);
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, ggElevation);
                        }
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Fixed identity that Grasshopper uses to match saved definitions to this component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{5A921A79-D577-4161-B986-B2285E153C34}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdd; } }
    }
}
