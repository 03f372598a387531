/*
 * Creates an IFC roof as a slab from a slab type whose predefined type must be ROOF, using either
 * a Brep or a closed planar curve, and outputs it wrapped as GH_RvtSlab. SolveInstance reads the
 * type, tag and optional previous node, then the geometry, and rejects any other type with an
 * error. It builds the slab in the uppermost building of the project held by
 * belvaFenPriority.Instance.Database. Step ids collected in the list named added, including the
 * optional property set's, are handed to setData. Any exception clears the output and reports an
 * error.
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
    public class ggCreateRevitRoof : ggCreateRevitElementGeneric
    {
        public ggCreateRevitRoof()
            : base(UI.Revit.BuildingBlocks.CreateRoof, UI.Revit.BuildingBlocks.ggCreateRoofCommand, UI.Revit.BuildingBlocks.ggCreateRoofDescription, UI.ggTabRevit.BuildingBlocksCategory, UI.ggTabRevit.CreatePanel)
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Inputs are read by index in SolveInstance: 0 type, 1 geometry, 2 tag, 3 parameter list,
        /// 4 previous node. Their order must match these registrations.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
         pManager.AddGenericParameter(UI.Revit.BuildingBlocks.Type, null, UI.Revit.BuildingBlocks.RevitRoofTypeDescription, GH_ParamAccess.item);
         pManager.AddGeometryParameter(UI.Path, UI.Path, "Structural Component Path", GH_ParamAccess.item);
         pManager.AddTextParameter(UI.Tag, UI.Tag, UI.TagDescription, GH_ParamAccess.item, "");
         pManager.AddGenericParameter(UI.Parameter, UI.Parameters, UI.Parameter2Description, GH_ParamAccess.list);
         pManager.AddGenericParameter(UI.Optional.PreviousNode, UI.Optional.PreviousNode, UI.Optional.PreviousNodeDescription, GH_ParamAccess.item);
         // Tag, parameters and previous node may be left empty, while type and path are required.
         pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(UI.Brep, UI.Brep, "Resultant RevitRoof", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                GH_RvtSlabType gh_type = null;
                // With no type connected, the output is cleared and nothing is created.
                if (!DA.GetData(0, ref gh_type))
                {
                    DA.SetData(0, null);
                    return;
                }
                string tag = "";
                DA.GetData(2, ref tag);
                List<int> added = new List<int>();
                // The uppermost building becomes the container of the roof slab, and the same
                // database later receives the collected ids.
                IfcBuilding b = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                GH_ElementAttributes ghAtt = null;
                // When the previous node is absent, ghAtt stays null and attribute copying is
                // skipped.
                DA.GetData(4, ref ghAtt);
                IGH_GeometricGoo geo = null;
                if (DA.GetData(1, ref geo))
                {
                    // The hard cast throws for a value that is not an IfcSlabType, and the catch
                    // block reports it.
                    IfcSlabType type = (IfcSlabType)gh_type.Value;
                    // Only slab types whose predefined type is ROOF are accepted. A floor or other
                    // type stops here with an error before anything is created.
                    if(type.PredefinedType != IfcSlabTypeEnum.ROOF)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, UI.Revit.BuildingBlocks.TypeError);
                        return;
                    }
                    IfcMaterialLayerSet mls = type.MaterialSelect as IfcMaterialLayerSet;
                    // The offset is the negated layer-set thickness: if getThickness returns 0.25,
                    // dZ is -0.25. It is 0 when the type's material is not a layer set.
                    double dZ = (mls == null ? 0 : -1 * mls.getThickness());
                    IfcRepresentationItem.ConvertCurveOptions opts = new IfcRepresentationItem.ConvertCurveOptions(b.Database);
                    Brep brep = null;
                    // A Brep is tried first, so input that can be cast to both Brep and Curve is
                    // built from the Brep.
                    if (geo.CastTo<Brep>(out brep))
                    {
                        // The slab is built from a copy so the incoming geometry stays unchanged.
                        brep = brep.DuplicateBrep();
                        IfcSlab e = new IfcSlab(b, type, brep, dZ, true, null, opts, added) { Guid = getGuid(""), Tag = tag };
                        if (e != null)
                        {
                            GH_RvtSlab gh = new GH_RvtSlab(e);
                            DA.SetData(0, gh);
                            List<GH_RvtParameter> pms = new List<GH_RvtParameter>();
                            // When no parameters are connected, GetDataList returns false and no
                            // property set is made.
                            if (DA.GetDataList(3, pms))
                            {
                                // Values that are not IfcProperty become null entries through the
                                // as conversion.
                                IfcPropertySet ps = new IfcPropertySet("Attributes", pms.ConvertAll(a => a.Value as IfcProperty));
                                // This adds the set's id to the ids gathered by the slab
                                // constructor so that setData writes them together.
                                added.Add(ps.StepId);
                                ps.RelateObjectDefinition(e);
                            }
                            if (ghAtt != null)
                                ghAtt.Value.applyAttributes(e);
                            // setData runs only after the property set and attributes have been
                            // attached to the slab.
                            setData(belvaFenPriority.Instance.Database, added);
                        }
                        return;
                    }
                    Curve crv = null;
                    if (geo.CastTo<Curve>(out crv))
                    {
                        crv = crv.DuplicateCurve();
                        Plane plane = Plane.Unset;
                        // An open curve, or one that is not planar within the database tolerance,
                        // gives an error and no slab.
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
                            // Here the output is set only after setData has run.
                            DA.SetData(0, gh);
                            return;
                        }
                    }
                }
                // Reached when geometry is missing or cannot be cast to a Brep or a Curve.
                DA.SetData(0, null);
            }
            catch (Exception e)
            {
                DA.SetData(0, null);
                // The exception text and stack trace are shown as one string with no separator.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error solving instance:" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// This fixed id is how Grasshopper recognises the component in saved files, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{2263d7be-324c-4f8e-8ab3-74c5ccb1c754}"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.RevitRoof; } }
    }
}
