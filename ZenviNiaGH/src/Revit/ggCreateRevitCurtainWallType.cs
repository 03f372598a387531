/*
 * Two Grasshopper components build an IFC wall type with a material layer set, register it in the
 * shared belvaFenPriority database and return it wrapped as a GH_RvtWallType. The visible
 * component takes one ordered layer list. The hidden one assembles the set from separate exterior,
 * core and interior lists and marks the core layers. Both follow the same path: read the name,
 * gather the layers, create the IfcWallType, declare it in the database context, then add
 * Pset_WallCommon, apply any type attributes and add an optional Revit property set. Finally both
 * hand the collected step ids to setData before setting the output.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Single-list wall type component; the layers go into the material layer set in the order they
    /// arrive on the input list.
    /// </summary>
    public class ggCreateRevitWallType : ggGuidCompIFC
    {
        public ggCreateRevitWallType() : base(CategoryName.Name(), SubCategoryName.Cat8() + "." + SubCategoryName.Revit() + "." + SubCategoryName.Element()
            , "W.Type (G)", "WTG", "Create IFC CurtainWall Type with Revit " + GH_IFC_Commands.ggLabel("Type") + " attributes from a list of " + GH_IFC_Commands.ggLabel(GH_IFC_Commands.MaterialLayerIfc) + " that it composes.") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material Layers", "Mat.Layers", "List of " + GH_IFC_Commands.ggLabel(GH_IFC_Commands.MaterialLayerIfc), GH_ParamAccess.list);
            pManager.AddBooleanParameter("Is External", "Ext?", "Is External\n[True]: if Exterior; [False]: otherwise", GH_ParamAccess.item, true);
            pManager.AddTextParameter("Tag","Tag","Tag", GH_ParamAccess.item, "");
            pManager.AddGenericParameter(GH_RvtParameter.Name, GH_RvtParameter.NickName, "List of Parameter associated with TypeAttributres", GH_ParamAccess.list);
            pManager.AddGenericParameter(GH_TypeAttributes.Name, GH_TypeAttributes.NickName, "Optional " + GH_TypeAttributes.Description, GH_ParamAccess.item);
            // Inputs 4 and 5 (Parameters, Type Attributes) and 2 and 3 (Is External, Tag) are
            // optional, with Is External falling back to true and Tag to an empty string; only
            // Name and Material Layers must be supplied.
            pManager[4].Optional = pManager[5].Optional = true;
            pManager[2].Optional= pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "GH" + GH_IFC_Commands.ggLabel(GH_IFC_Commands.RevitWallTypeIfc), "Revit WallType with IFCWallType attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_RvtMaterialLayer> list = new List<GH_RvtMaterialLayer>();
            try
            {
                string name = "";
                // Without a name nothing is output and no message is added; only an empty layer
                // list reports an error.
                if (DA.GetData(0, ref name))
                {
                    DA.GetDataList(1, list);
                    if (list.Count > 0)
                    {
                        bool iExterior = true;
                        List<int> stepIds = new List<int>();   
                        // Is External is applied below as the type's Pset_WallCommon, written
                        // only when false, as true is treated as the default.
                        DA.GetData(2, ref iExterior);
                        string tag = "";
                        DA.GetData(3, ref tag);
                        // Each layer's Value is cast to IfcMaterialLayer and the set keeps the
                        // input order; the set and the type share the same name, and the
                        // predefined type is always NOTDEFINED.
                        IfcWallType type = new IfcWallType(name, new IfcMaterialLayerSet(list.ConvertAll(m => m.Value as IfcMaterialLayer).ToList(), name), IfcWallTypeEnum.NOTDEFINED) { Guid = getGuid(""), Tag = tag };
                        // The type is declared in the context of the same singleton database that
                        // setData later receives together with the step ids.
                        belvaFenPriority.Instance.Database.Context.AddDeclared(type);
                        // Collected step ids start with the layer set, then the type; later steps
                        // append the Pset_WallCommon and Revit property set ids in the order those
                        // are created.
                        stepIds.Add(type.MaterialSelect.StepId);
                        stepIds.Add(type.StepId);
                        if (!iExterior)
                            stepIds.Add(new Pset_WallCommon(type) { IsExternal = false }.StepId);

                        GH_TypeAttributes attributes = null;
                        // Attributes are optional; when the input is empty the reference stays
                        // null and nothing is applied.
                        DA.GetData(5, ref attributes);
                        // applyAttributes runs after Pset_WallCommon is attached and before the
                        // Revit property set is added.
                        if(attributes != null)
                            attributes.Value.applyAttributes(type);

                        GH_RvtWallType ghtype = new GH_RvtWallType(type);

                        List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                        // GetDataList returns false when the optional Parameters input has no
                        // data, so no Revit property set is created in that case.
                        if (DA.GetDataList(4, parameters))
                        {
                            // Each parameter's Value is cast to IfcProperty, and all of them are
                            // grouped under the property set name taken from GH_ParameterUtil.
                            IfcPropertySet ps = new IfcPropertySet((DocumentObjects.GH_ParameterUtil.RevitPropertySetName), parameters.ConvertAll(m => m.Value as IfcProperty));
                            stepIds.Add(ps.StepId);
                            type.HasPropertySets.Add(ps);
                        }
                        // setData runs only after every entity above exists, so it receives the
                        // full list of step ids.
                        setData(belvaFenPriority.Instance.Database, stepIds);
                        DA.SetData(0, ghtype);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List with Material Layer required");
                }
            }
            catch (Exception ex)
            {
                // On any exception the output is cleared, and the message carries both the
                // exception text and the stack trace.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in CreateRevitCurtainWallType: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("ae6c982e-5432-4a95-8305-42877143237b"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.FVG_iReplace;

    }
    /// <summary>
    /// Hidden component that assembles one layer set from three lists; every input except Name is
    /// optional, but at least one of the three lists must hold a layer or an error is reported.
    /// </summary>
    public class ggCreateRevitWallTypeSS_OBSOLETE : ggGuidCompIFC
    {
        public ggCreateRevitWallTypeSS_OBSOLETE() : base(CategoryName.Name(), SubCategoryName.Cat8() + "." + SubCategoryName.Revit() + "." + SubCategoryName.Element()
            , "W.Type (SS)", "WTSS", "Create IFC Wall Type with Revit " + GH_IFC_Commands.ggLabel("Type") + " attributes from lists of exterior, core and interior " + GH_IFC_Commands.ggLabel(GH_IFC_Commands.MaterialLayerIfc) + ".") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Exterior Layers", "Ext.Layers", "List of exterior " + GH_IFC_Commands.ggLabel(GH_IFC_Commands.MaterialLayerIfc), GH_ParamAccess.list);
            pManager.AddGenericParameter("Core Layers", "Core.Layers", "List of core " + GH_IFC_Commands.ggLabel(GH_IFC_Commands.MaterialLayerIfc), GH_ParamAccess.list);
            pManager.AddGenericParameter("Interior Layers", "Int.Layers", "List of interior " + GH_IFC_Commands.ggLabel(GH_IFC_Commands.MaterialLayerIfc), GH_ParamAccess.list);
            pManager.AddBooleanParameter("Is External", "Ext?", "Is External\n[True]: if Exterior; [False]: otherwise", GH_ParamAccess.item, true);
            pManager.AddTextParameter("Tag", "Tag", "Tag", GH_ParamAccess.item, "");
            pManager.AddGenericParameter(GH_RvtParameter.Name, GH_RvtParameter.NickName, "List of Parameter associated with TypeAttributes", GH_ParamAccess.list);
            pManager.AddGenericParameter(GH_TypeAttributes.Name, GH_TypeAttributes.NickName, "Optional " + GH_TypeAttributes.Description, GH_ParamAccess.item);
            pManager[6].Optional = pManager[7].Optional = true;
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Result", "GH" + GH_IFC_Commands.ggLabel(GH_IFC_Commands.RevitWallTypeIfc), "Revit WallType with IFCWallType attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_RvtMaterialLayer> exterior = new List<GH_RvtMaterialLayer>();
            List<GH_RvtMaterialLayer> core = new List<GH_RvtMaterialLayer>();
            List<GH_RvtMaterialLayer> interior = new List<GH_RvtMaterialLayer>();
            try
            {
                string name = "";
                string tag = "";
                if (DA.GetData(0, ref name))
                {
                    GH_TypeAttributes attributes = null;
                    // Type attributes are read before the layer check but applied only once the
                    // type exists.
                    DA.GetData(7, ref attributes);
                    DA.GetDataList(1, exterior);
                    DA.GetDataList(2, core);
                    DA.GetDataList(3, interior);
                    if (exterior.Count > 0 || core.Count > 0 || interior.Count > 0)
                    {
                        bool iExterior = true;
                        DA.GetData(4, ref iExterior);
                        DA.GetData(5, ref tag);

                        List<IfcMaterialLayer> layers = new List<IfcMaterialLayer>();
                        // Each list is walked from its last item back to its first, and the lists
                        // are appended interior, then core, then exterior; for interior [A, B],
                        // core [C] and exterior [D, E] the set becomes B, A, C, E, D.
                        for (int i = interior.Count - 1; i >= 0; i--)
                        {
                            IfcMaterialLayer layer = interior[i].Value as IfcMaterialLayer;
                            // An interior layer that carries a Category is replaced by a new layer
                            // copying material, thickness, name, ventilation, description and
                            // priority but not Category; a layer without one is used as given. An
                            // item whose Value is not an IfcMaterialLayer leaves layer null, so
                            // the Category read throws and the catch below reports it.
                            if (!string.IsNullOrEmpty(layer.Category))
                                layer = new IfcMaterialLayer(layer.Material, layer.mLayerThickness, layer.mName) { IsVentilated = layer.mIsVentilated, Description = layer.mDescription, Priority = layer.mPriority };
                            layers.Add(layer);
                        }
                        for (int i = core.Count - 1; i >= 0; i--)
                        {
                            IfcMaterialLayer layer = core[i].Value as IfcMaterialLayer;
                            // A core layer is reused only when its Category already equals Core,
                            // ignoring case; any other is copied first, so the Category written
                            // next changes the copy and not the input layer.
                            if (string.IsNullOrEmpty(layer.Category) || string.Compare(layer.Category, "Core", true) != 0)
                                layer = new IfcMaterialLayer(layer.Material, layer.mLayerThickness, layer.mName) { IsVentilated = layer.mIsVentilated, Description = layer.mDescription, Priority = layer.mPriority };
                            layer.Category = "Core";
                            layers.Add(layer);
                        }
                        for (int i = exterior.Count - 1; i >= 0; i--)
                        {
                            IfcMaterialLayer layer = exterior[i].Value as IfcMaterialLayer;
                            // Exterior layers follow the same rule as interior ones.
                            if (!string.IsNullOrEmpty(layer.Category))
                                layer = new IfcMaterialLayer(layer.Material, layer.mLayerThickness, layer.mName) { IsVentilated = layer.mIsVentilated, Description = layer.mDescription, Priority = layer.mPriority };
                            layers.Add(layer);
                        }

                        // Step ids begin with each layer in set order, followed by the set and
                        // type ids.
                        List<int> stepIds = layers.ConvertAll(m => m.StepId);
                        IfcWallType type = new IfcWallType(name, new IfcMaterialLayerSet(layers, name), IfcWallTypeEnum.NOTDEFINED) { Guid = getGuid(""), Tag = tag };
                        belvaFenPriority.Instance.Database.Context.AddDeclared(type);
                        stepIds.Add(type.MaterialSelect.StepId);
                        stepIds.Add(type.StepId);
                        // Is External is written only when false, as for the single-list type.
                        if (!iExterior)
                            stepIds.Add(new Pset_WallCommon(type) { IsExternal = false }.StepId);

                        if (attributes != null)
                            attributes.Value.applyAttributes(type);

                        GH_RvtWallType ghtype = new GH_RvtWallType(type);

                        List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                        // As in the single-list type, an empty Parameters input skips the Revit
                        // property set.
                        if (DA.GetDataList(6, parameters))
                        {
                            IfcPropertySet ps = new IfcPropertySet((DocumentObjects.GH_ParameterUtil.RevitPropertySetName), parameters.ConvertAll(m => m.Value as IfcProperty));
                            stepIds.Add(ps.StepId);
                            type.HasPropertySets.Add(ps);
                        }
                        setData(belvaFenPriority.Instance.Database, stepIds);
                        DA.SetData(0, ghtype);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "List with Material Layer required");
                }
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in CreateRevitWallTypeSS: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("3f1c9a52-7d4e-4b8a-9c21-5e6f0a8b7d34"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.FVG_iReplace;
    }
}
