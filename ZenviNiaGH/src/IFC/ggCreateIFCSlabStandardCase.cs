/*
 * Three Grasshopper components that build an IfcSlab on a host product from a slab type and an
 * outline, which is either a Brep or a closed planar curve, plus an optional list of void planes.
 * Each SolveInstance reads the type, offset, roof flag and host, then the outline, and returns
 * without output when a required value is missing. Which IfcSlab constructor is called depends on
 * whether the outline casts to a Brep or to a curve. An int list is handed to that constructor and
 * then, with the shared database, to setData before the wrapped slab goes to output 0. The two
 * hidden variants take a Parameters input for identity and metadata instead of Name and
 * Description inputs.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Visible slab component: Name and Description come from their own inputs, and the slab gets
    /// its Guid from getGuid("").
    /// </summary>
    public class ggCreateIFCSlabStandardCase : ggCreateIFCElementGeneric
    {
        public ggCreateIFCSlabStandardCase() : base("ggGH.IfcSlabStandardCase-Create", "SlabStd+", "Create Slab", CategoryName.Geometry, SubCategoryName.Element()) { }

        /// <summary>
        /// Secondary exposure places the component in the lower group of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// SolveInstance reads inputs by index, so the order of registration here must match the
        /// indices used there: 0 Host, 1 Type, 2 Offset, 3 IsRoof, 4 Outline, 5 Voids, 6 Name, 7
        /// Description.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host component defining containing storey.  Required", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "T", "Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset", "O", "Offset depth for slab", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("IsRoof", "R", "Flag to indicate if slab is Roof", GH_ParamAccess.item, false);
            pManager.AddGeometryParameter("Outline", "O", "Outline geometry.  Either a Brep, planar Brep, or planar polycurve", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Voids", "V", "Polycurve(s) with planar direction defining voids", GH_ParamAccess.list);
            pManager.AddTextParameter("Name", "N", "Optional name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Optional description", GH_ParamAccess.item);
            // Only Voids, Name and Description may be left unwired; Offset and IsRoof stay
            // required but fall back to their defaults of 0 and false.
            pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC", "I", "IfcSlab", GH_ParamAccess.item);
        }

        /// <summary>
        /// The type is read first, and a missing or unconvertible type ends the solve before the
        /// database, host or outline are touched.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSlabType typeGoo = null;
            if (!DA.GetData(1, ref typeGoo))
                return;

            // The database is taken from the shared singleton, and its tolerance is the one used
            // below to test a curve outline for planarity.
            ZenviNia.Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
            double tol = db.Tolerance;
            double angleTol = db.ToleranceAngleRadians;
            double offset = 0;
            DA.GetData(2, ref offset);
            bool isRoof = false;
            DA.GetData(3, ref isRoof);
            GH_IFCProduct host = null;
            if (!DA.GetData(0, ref host))
                return;
            // Passed to the IfcSlab constructor and then to setData along with the database, so
            // the same list links slab creation to the stored data.
            List<int> objs = new List<int>();
            ZenviNia.Ifc.IfcProduct host2 = host.Value as ZenviNia.Ifc.IfcProduct;
            // Curve conversion options are built from the host's own database, not from the
            // singleton's.
            ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions convertOptions = new ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions(host2.Database);
            List<Rhino.Geometry.Plane> voidPlanes = new List<Rhino.Geometry.Plane>();
            // Voids is optional, so this list stays empty when nothing is wired.
            DA.GetDataList<Rhino.Geometry.Plane>(5, voidPlanes);
            IGH_GeometricGoo goo = null;
            if (!DA.GetData(4, ref goo))
                return;

            ZenviNia.Ifc.IfcSlabType ifcType = (ZenviNia.Ifc.IfcSlabType)typeGoo.Value;
            ZenviNia.Ifc.IfcMaterialLayerSet matLayerSet = ifcType.MaterialLayerSet();
            // The type's material layer thickness is subtracted from the offset; for example,
            // offset 0.1 with a 0.25 thick layer set gives depth -0.15, and with no layer set the
            // depth equals the offset.
            double depth = offset - (matLayerSet == null ? 0 : matLayerSet.TotalThickness);
            ZenviNia.Ifc.IfcSlab slab = null;
            Rhino.Geometry.Brep brep = null;
            // The Brep cast is tried first, so any outline that converts to a Brep never reaches
            // the curve branch.
            if (goo.CastTo(out brep))
            {
                // The slab is built from a duplicate, so nothing done to it while the slab is
                // built reaches the upstream Brep.
                brep = brep.DuplicateBrep();
                slab = new ZenviNia.Ifc.IfcSlab((ZenviNia.Ifc.IfcProduct)host.Value, ifcType, brep, depth, isRoof, voidPlanes, convertOptions, objs) { Guid = getGuid("") };
            }
            else
            {
                Rhino.Geometry.Curve curve = null;
                if (goo.CastTo(out curve))
                {
                    curve = curve.DuplicateCurve();
                    // The curve must be closed and planar within the database tolerance; otherwise
                    // a warning is raised and nothing is output. Any closed planar curve passes,
                    // not only polycurves.
                    if (!curve.IsClosed || !curve.IsPlanar(tol))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve must be a planar polycurve");
                        return;
                    }
                    slab = new ZenviNia.Ifc.IfcSlab(host2, ifcType, curve, depth, isRoof, voidPlanes, convertOptions, objs) { Guid = getGuid("") };
                }
            }
            // The slab is still null when the outline casts to neither a Brep nor a curve; then
            // there is no output and no message.
            if (slab != null)
            {
                string name = "";
                // Name and Description replace the slab's values only when those inputs are
                // supplied.
                if (DA.GetData(6, ref name))
                    slab.Name = name;
                string desc = "";
                if (DA.GetData(7, ref desc))
                    slab.Description = desc;
                // setData gets the list of ints before the slab is written to the output.
                setData(belvaFenPriority.Instance.Database, objs);
                DA.SetData(0, new GH_IFCSlab(slab));
            }
        }
        /// <summary>
        /// Fixed identifier by which saved Grasshopper definitions find this component; changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("574f0eac-235f-45ba-9c54-88b8b44b883e");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ifcslab;
    }

    /// <summary>
    /// Hidden variant whose Guid, GlobalId, Name, Description, ObjectType and Tag all come from an
    /// optional Parameters input rather than separate inputs.
    /// </summary>
    public class ggCreateIFCSlabStandardCaseSS2_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCSlabStandardCaseSS2_OBSOLETE() : base("ggGH.IfcSlabStandardCaseSS2-Create", "SlabSSv+", "Create Slab with Simple Sketches", CategoryName.Geometry, SubCategoryName.Element()) { }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while definitions that already
        /// contain it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Indices here are shifted from the first component: 0 Host, 1 Parameters, 2 Type, 3
        /// Offset, 4 IsRoof, 5 Outline, 6 Voids.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host component defining containing storey.  Required", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "P", "Optional Parameters", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "T", "Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset", "O", "Offset depth for slab", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("IsRoof", "R", "Flag to indicate if slab is Roof", GH_ParamAccess.item, false);
            pManager.AddGeometryParameter("Outline", "O", "Outline geometry.  Either a Brep, planar Brep, or planar polycurve", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Voids", "V", "Polycurve(s) with planar direction defining voids", GH_ParamAccess.list);
            // Only Parameters and Voids may be left unwired.
            pManager[1].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC", "I", "IfcSlab", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSlabType typeGoo = null;
            if (!DA.GetData(2, ref typeGoo))
                return;

            ZenviNia.Ifc.DatabaseIfc db = belvaFenPriority.Instance.Database;
            double tol = db.Tolerance;
            double angleTol = db.ToleranceAngleRadians;
            double offset = 0;
            DA.GetData(3, ref offset);
            // A default parameter object is used when nothing is wired; in that case only its Guid
            // is set here, from getGuid(""), and its other fields keep their defaults.
            GH_IFCElemParams elemParams = new GH_IFCElemParams();
            bool isRoof = false;
            DA.GetData(4, ref isRoof);
            if (!DA.GetData(1, ref elemParams))
                elemParams.Value.Guid = getGuid("");
            GH_IFCProduct host = null;
            if (!DA.GetData(0, ref host))
                return;
            List<int> objs = new List<int>();
            ZenviNia.Ifc.IfcProduct host2 = host.Value as ZenviNia.Ifc.IfcProduct;
            ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions convertOptions = new ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions(host2.Database);
            List<Grasshopper.Kernel.Types.GH_Plane> voidPlanesGH = new List<Grasshopper.Kernel.Types.GH_Plane>();
            List<Rhino.Geometry.Plane> voidPlanes = new List<Rhino.Geometry.Plane>();
            // Void planes arrive as GH_Plane wrappers; with none wired the empty list above is
            // kept.
            if (DA.GetDataList(6, voidPlanesGH))
            {
                voidPlanes = new List<Rhino.Geometry.Plane>(voidPlanesGH.Count);
                // Each plane is rebuilt from its origin, X axis and Y axis into the Rhino plane
                // list the slab constructor takes.
                for (int i = 0; i < voidPlanesGH.Count; i++)
                    voidPlanes.Add(new Rhino.Geometry.Plane(voidPlanesGH[i].Value.Origin, voidPlanesGH[i].Value.XAxis, voidPlanesGH[i].Value.YAxis));
            }
            IGH_GeometricGoo goo = null;
            if (!DA.GetData(5, ref goo))
                return;

            ZenviNia.Ifc.IfcSlabType ifcType = (ZenviNia.Ifc.IfcSlabType)typeGoo.Value;
            ZenviNia.Ifc.IfcMaterialLayerSet matLayerSet = ifcType.MaterialLayerSet();
            // Depth follows the same rule as the visible component: offset minus the total layer
            // thickness, or the offset alone when the type has no layer set.
            double depth = offset - (matLayerSet == null ? 0 : matLayerSet.TotalThickness);
            Rhino.Geometry.Brep brep = null;
            if (goo.CastTo(out brep))
            {
                brep = brep.DuplicateBrep();
                // GlobalId, Name, Description, ObjectType and Tag are copied from the parameter
                // object into the new slab.
                ZenviNia.Ifc.IfcSlab slab = new ZenviNia.Ifc.IfcSlab((ZenviNia.Ifc.IfcProduct)host.Value, ifcType, brep, depth, isRoof, voidPlanes, convertOptions, objs) { GlobalId = elemParams.Value.GlobalId, Name = elemParams.Value.Name, Description = elemParams.Value.Description, ObjectType = elemParams.Value.ObjectType, Tag = elemParams.Value.Tag };
                if (slab != null)
                {
                    // Output happens inside each branch, so an outline that casts to neither shape
                    // leaves the output empty without a message.
                    GH_IFCSlab gh = new GH_IFCSlab(slab);
                    setData(belvaFenPriority.Instance.Database, objs);
                    DA.SetData(0, gh);
                }
            }
            else
            {
                Rhino.Geometry.Curve curve = null;
                if (goo.CastTo(out curve))
                {
                    curve = curve.DuplicateCurve();
                    // Same closed and planar test as the visible component, using the singleton
                    // database's tolerance.
                    if (!curve.IsClosed || !curve.IsPlanar(tol))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve must be a planar polycurve");
                        return;
                    }
                    ZenviNia.Ifc.IfcSlab slab = new ZenviNia.Ifc.IfcSlab(host2, ifcType, curve, depth, isRoof, voidPlanes, convertOptions, objs) { GlobalId = elemParams.Value.GlobalId, Name = elemParams.Value.Name, Description = elemParams.Value.Description, ObjectType = elemParams.Value.ObjectType, Tag = elemParams.Value.Tag };
                    if (slab != null)
                    {
                        GH_IFCSlab gh = new GH_IFCSlab(slab);
                        setData(belvaFenPriority.Instance.Database, objs);
                        DA.SetData(0, gh);
                    }
                }
            }
        }
        /// <summary>
        /// Fixed identifier by which saved definitions find this hidden component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8501f0c0-af2f-455f-9542-7eedce76dcd1");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ifcslab;
    }

    /// <summary>
    /// Hidden variant with the same inputs as the one above, differing in where the tolerance comes
    /// from and in how the offset becomes the slab depth.
    /// </summary>
    public class ggCreateIFCSlabStandardCaseSS_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCSlabStandardCaseSS_OBSOLETE() : base("ggGH.IfcSlabStandardCaseSS-Create", "SlabStdS+", "Create Slab with Simple Sketches", CategoryName.Geometry, SubCategoryName.Element()) { }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host component defining containing storey.  Required", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parameters", "P", "Optional Parameters", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type", "T", "Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset", "O", "Offset depth for slab", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("IsRoof", "R", "Flag to indicate if slab is Roof", GH_ParamAccess.item, false);
            pManager.AddGeometryParameter("Outline", "O", "Outline geometry.  Either a Brep, planar Brep, or planar polycurve", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Voids", "V", "Polycurve(s) with planar direction defining voids", GH_ParamAccess.list);
            pManager[1].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC", "I", "IfcSlab", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCSlabType typeGoo = null;
            if (!DA.GetData(2, ref typeGoo))
                return;

            // The tolerance comes from the slab type's own database, not from the shared
            // singleton.
            double tol = typeGoo.Value.Database.Tolerance;
            // Offset and roof flag are read as Grasshopper wrappers that start at 0 and false.
            Grasshopper.Kernel.Types.GH_Number zGoo = new Grasshopper.Kernel.Types.GH_Number(0);
            DA.GetData(3, ref zGoo);
            GH_IFCElemParams elemParams = new GH_IFCElemParams();
            Grasshopper.Kernel.Types.GH_Boolean isRoofGoo = new Grasshopper.Kernel.Types.GH_Boolean(false);
            DA.GetData(4, ref isRoofGoo);
            if (!DA.GetData(1, ref elemParams))
                elemParams.Value.Guid = getGuid("");
            GH_IFCProduct host = null;
            if (!DA.GetData(0, ref host))
                return;
            List<int> objs = new List<int>();
            ZenviNia.Ifc.IfcProduct host2 = host.Value as ZenviNia.Ifc.IfcProduct;
            ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions convertOptions = new ZenviNia.Ifc.IfcRepresentationItem.ConvertCurveOptions(host2.Database);
            List<Grasshopper.Kernel.Types.GH_Plane> voidPlanesGH = new List<Grasshopper.Kernel.Types.GH_Plane>();
            List<Rhino.Geometry.Plane> voidPlanes = new List<Rhino.Geometry.Plane>();
            // Void planes are converted the same way as in the previous variant: rebuilt from
            // origin, X axis and Y axis.
            if (DA.GetDataList(6, voidPlanesGH))
            {
                voidPlanes = new List<Rhino.Geometry.Plane>(voidPlanesGH.Count);
                for (int i = 0; i < voidPlanesGH.Count; i++)
                    voidPlanes.Add(new Rhino.Geometry.Plane(voidPlanesGH[i].Value.Origin, voidPlanesGH[i].Value.XAxis, voidPlanesGH[i].Value.YAxis));
            }
            IGH_GeometricGoo goo = null;
            if (!DA.GetData(5, ref goo))
                return;

            Rhino.Geometry.Brep brep = null;
            if (goo.CastTo(out brep))
            {
                // The offset goes to the constructor unchanged as the depth, with no layer
                // thickness subtracted; offset 0.2 gives depth 0.2 here, where the other
                // components would give 0.2 minus the type's total thickness.
                ZenviNia.Ifc.IfcSlab slab = new ZenviNia.Ifc.IfcSlab(host2, (ZenviNia.Ifc.IfcSlabType)typeGoo.Value, brep, zGoo.Value, isRoofGoo.Value, voidPlanes, convertOptions, objs) { GlobalId = elemParams.Value.GlobalId, Name = elemParams.Value.Name, Description = elemParams.Value.Description, ObjectType = elemParams.Value.ObjectType, Tag = elemParams.Value.Tag };
                if (slab != null)
                {
                    GH_IFCSlab gh = new GH_IFCSlab(slab);
                    setData(belvaFenPriority.Instance.Database, objs);
                    DA.SetData(0, gh);
                }
            }
            else
            {
                Rhino.Geometry.Curve curve = null;
                if (goo.CastTo(out curve))
                {
                    // Only the curve is duplicated before use; the Brep branch above passes the
                    // Brep as it was cast.
                    curve = curve.DuplicateCurve();
                    // The planarity test here uses the tolerance read from the type's database.
                    if (!curve.IsClosed || !curve.IsPlanar(tol))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Curve must be a planar polycurve");
                        return;
                    }
                    ZenviNia.Ifc.IfcSlab slab = new ZenviNia.Ifc.IfcSlab(host2, (ZenviNia.Ifc.IfcSlabType)typeGoo.Value, curve, zGoo.Value, isRoofGoo.Value, voidPlanes, convertOptions, objs) { GlobalId = elemParams.Value.GlobalId, Name = elemParams.Value.Name, Description = elemParams.Value.Description, ObjectType = elemParams.Value.ObjectType, Tag = elemParams.Value.Tag };
                    if (slab != null)
                    {
                        GH_IFCSlab gh = new GH_IFCSlab(slab);
                        setData(belvaFenPriority.Instance.Database, objs);
                        DA.SetData(0, gh);
                    }
                }
            }
        }
        /// <summary>
        /// Fixed identifier by which saved definitions find this hidden component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("c992255e-63ed-4d25-81a0-d8fdc7407ea6");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ifcslab;
    }
}
