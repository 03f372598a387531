/*
 * Builds an IFC slab from a slab type and either a Brep or a closed planar curve, then outputs it
 * wrapped as GH_RvtSlab. SolveInstance reads the type first and clears the output if there is
 * none. It places the slab in the uppermost building of the project held by
 * belvaFenPriority.Instance.Database. The list named added gathers step ids: the slab constructor
 * receives it, and the optional property set's id is appended. After the parameters and attributes
 * are attached, the list is handed to setData with that same database, and any exception clears
 * the output and reports an error.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using System;
using System.Collections.Generic;
using System.Drawing;
using GH_IO.Serialization;
using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
    using UI = RevitLabels;
    public class ggCreateRevitFloor : ggCreateRevitElementGeneric
    {
        public ggCreateRevitFloor()
            : base(UI.Revit.BuildingBlocks.CreateFloor, UI.Revit.BuildingBlocks.CreateFloorCommand, UI.Revit.BuildingBlocks.CreateFloorDescription, UI.ggTabRevit.BuildingBlocksCategory, UI.ggTabRevit.CreatePanel)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// SolveInstance reads inputs by position: 0 type, 1 geometry, 2 tag, 3 parameter list, 4
        /// previous node. Reordering these registrations breaks those reads.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(UI.Revit.BuildingBlocks.Type, null, UI.Revit.BuildingBlocks.RevitSlabTypeDescription, GH_ParamAccess.item);
            pManager.AddGeometryParameter(UI.Path, UI.Path, "Brep or Closed PlanarCurve as Outer Boundary of Floor", GH_ParamAccess.item);
            pManager.AddTextParameter(UI.Tag, UI.Tag, UI.TagDescription, GH_ParamAccess.item, "");
            pManager.AddGenericParameter(UI.Parameter, UI.Parameters, UI.Parameter2Description, GH_ParamAccess.list);
            pManager.AddGenericParameter(UI.Optional.PreviousNode, UI.Optional.PreviousNode, UI.Optional.PreviousNodeDescription, GH_ParamAccess.item);
            // Only tag, parameters and previous node are optional, so type and path stay required.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(UI.Brep, UI.Brep, "Resultant RevitFloor", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_RvtSlabType gh_type = null;
                // Without a slab type there is nothing to build, so the output is cleared and
                // nothing is written to the database.
                if (!DA.GetData(0, ref gh_type))
                {
                    DA.SetData(0, null);
                    return;
                }
                string tag = "";
                DA.GetData(2, ref tag);
                List<int> added = new List<int>();
                // The same database instance is passed to setData later, so the slab and its
                // related entities end up in one place.
                IfcBuilding b = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                GH_ElementAttributes ghAtt = null;
                // The previous-node input is optional, so ghAtt stays null when it is not
                // connected and no attributes are applied.
                DA.GetData(4, ref ghAtt);
                IGH_GeometricGoo geo = null;
                if (DA.GetData(1, ref geo))
                {
                    // A hard cast is used, so a wrapped value that is not an IfcSlabType throws
                    // and ends in the catch block.
                    IfcSlabType type = (IfcSlabType)gh_type.Value;
                    IfcMaterialLayerSet mls = type.MaterialSelect as IfcMaterialLayerSet;
                    // The offset is the negated layer-set thickness: if getThickness returns 0.3,
                    // dZ is -0.3. A type whose material is not a layer set gets 0.
                    double dZ = (mls == null ? 0 : -1 * mls.getThickness());
                    IfcRepresentationItem.ConvertCurveOptions opts = new IfcRepresentationItem.ConvertCurveOptions(b.Database);
                    Brep brep = null;
                    // The Brep cast is tried before the curve cast, so geometry that converts to
                    // both takes this path.
                    if (geo.CastTo<Brep>(out brep))
                    {
                        // DuplicateBrep gives the slab its own copy, so the upstream Grasshopper
                        // geometry is not changed.
                        brep = brep.DuplicateBrep();
                        // Tag falls back to "" when input 2 is empty.
                        IfcSlab e = new IfcSlab(b, type, brep, dZ, true, null, opts, added) { Guid = getGuid(""), Tag = tag };
                        if (e != null)
                        {
                            GH_RvtSlab gh = new GH_RvtSlab(e);
                            DA.SetData(0, gh);
                            List<GH_RvtParameter> pms = new List<GH_RvtParameter>();
                            // GetDataList returns false when nothing is connected, and then no
                            // property set is created.
                            if (DA.GetDataList(3, pms))
                            {
                                // Each value is converted with as, so a parameter whose value is
                                // not an IfcProperty becomes a null entry.
                                IfcPropertySet ps = new IfcPropertySet("Attributes", pms.ConvertAll(a => a.Value as IfcProperty));
                                // The set's id is added so that setData includes it together with
                                // the ids the slab constructor collected.
                                added.Add(ps.StepId);
                                ps.RelateObjectDefinition(e);
                            }
                            if (ghAtt != null)
                                ghAtt.Value.applyAttributes(e);
                            setData(belvaFenPriority.Instance.Database, added);
                        }
                        return;
                    }
                    Curve crv = null;
                    if (geo.CastTo<Curve>(out crv))
                    {
                        crv = crv.DuplicateCurve();
                        Plane plane = Plane.Unset;
                        // The curve must be closed and lie in a plane within the database
                        // tolerance. Otherwise an error is raised and the slab is not built.
                        if (!crv.IsClosed || !crv.TryGetPlane(out plane, b.Database.Tolerance))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, UI.Revit.Doors.NonPlanarError);
                            return;
                        }
                        IfcSlab e = new IfcSlab(b, type, crv, dZ, true, null, opts, added) { Guid = getGuid(""), Tag = tag };
                        if (e != null)
                        {
                            GH_RvtSlab gh = new GH_RvtSlab(e);
                            List<GH_RvtParameter> pms = new List<GH_RvtParameter>();
                            if (DA.GetDataList(3, pms))
                            {
                                IfcPropertySet ps = new IfcPropertySet("Attributes", pms.ConvertAll(a => a.Value as IfcProperty));
                                added.Add(ps.StepId);
                                ps.RelateObjectDefinition(e);
                            }
                            if (ghAtt != null)
                                ghAtt.Value.applyAttributes(e);
                            setData(belvaFenPriority.Instance.Database, added);
                            // In the curve path the output is set after the database has received
                            // the new ids.
                            DA.SetData(0, gh);
                            return;
                        }
                    }
                }
                // Reached when the geometry input is empty or is neither a Brep nor a Curve.
                DA.SetData(0, null);
            }
            catch (Exception e)
            {
                DA.SetData(0, null);
                // The message and stack trace are joined with no separator between them.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error solving instance:" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies this component by this id in saved definitions, so changing it
        /// orphans existing instances.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{b8a218e1-7bfc-4253-bc1d-8cb44380a532}"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.RevitFloor; } }
    }
}
