/*
 * Grasshopper components that build IFC entities describing Revit materials, families and floor
 * types. Each SolveInstance first calls base.SolveInstance, then reads its inputs by position. The
 * components that create entities build them either in the database of an input entity or in
 * belvaFenPriority.Instance.Database. They collect the new entities or their step ids, hand them
 * to setData, and write a wrapped result to output 0. Exceptions in those components are caught,
 * output 0 is set to null, and a runtime message carrying the exception message and stack trace is
 * shown.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using GH_IO.Serialization;
using Eto.Forms;
using Eto.Drawing;
using System.Diagnostics;
using ZenviNia.GH.Revit;
using System.Security.Cryptography;
using ZenviNia.GH;


namespace ZenviNia.GH.Revit
{
    #region MATERIALS
    /// <summary>
    /// Hidden component that turns a material into one IfcMaterialLayer. The layer is tagged with a
    /// layer-function name, and for releases after IFC2x3 it also gets three boolean flags as
    /// material properties.
    /// </summary>
    public class ggCreateRevitMaterialLayer_OBSOLETE : ggGHComp
    {
        public ggCreateRevitMaterialLayer_OBSOLETE() : base(ggGHBasic.mCategory, "CreateRevitMaterialLayer", "RvtMatLayer", ggGHBasic.mSubCategoryComponents, ggGHBasic.mRevitIcons) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Material", "Material", "Revit Material", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "Thickness", "Layer Thickness", GH_ParamAccess.item);
            bool frefTemp = false;
            // The enum names appear in the input description and are attached to input 2 as named
            // values, so an integer picks a member by its value, and the default 0 picks the
            // member with value 0.
            string[] names = Enum.GetNames(typeof(RevitMaterialLayerFunction));
            pManager.AddIntegerParameter("Function", "Function", "Material Layer Function: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            (pManager[2] as Grasshopper.Kernel.Parameters.Param_Integer).AddNamedValues(names);
            pManager.AddBooleanParameter("Is Structural", "Struct", "Is Structural", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Is Statistical", "Stat", "Is Statistical", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Is Variable", "Var", "Is Variable", GH_ParamAccess.item, frefTemp);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Output", "Out", "Output", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);

                GH_RvtMaterial ghm = null;
                // Without a material, output 0 is cleared and the solve ends with no message.
                if (!DA.GetData(0, ref ghm))
                {
                    DA.SetData(0, null);
                    return;
                }
                double thickness = 0;
                // The test is strictly less-than, so a thickness equal to the model tolerance is
                // accepted. A failed read of input 1 produces the same warning and leaves output 0
                // unset.
                if (!DA.GetData(1, ref thickness) || thickness < ZenviNia.SolviFen.GGRhino.mModelTol)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Thickness must be greater than modeling tolerance");
                    return;
                }
                RevitMaterialLayerFunction functionType = RevitMaterialLayerFunction.Structure;
                int index = 0;
                if (DA.GetData(2, ref index))
                {
                    try { functionType = (RevitMaterialLayerFunction)index; } catch (Exception) { }
                }
                // Each flag keeps this initial value only if GetData does not fill it from its
                // input.
                bool isStruct = true, isStat = true, isVar = true;
                DA.GetData(3, ref isStruct);
                DA.GetData(4, ref isStat);
                DA.GetData(5, ref isVar);
                List<int> ids = new List<int>();
                // If the input value is not an IfcMaterial, layerSet is null and reading Database
                // throws, so the catch block clears the output.
                IfcMaterial layerSet = ghm.Value as IfcMaterial;
                DatabaseIfc db = layerSet.Database;
                IfcMaterialLayer layer = new IfcMaterialLayer(layerSet, thickness, "");
                // The chosen function is stored as its enum member name in Category.
                layer.Category = functionType.ToString();
                if (functionType == RevitMaterialLayerFunction.ThermalAirLayer)
                    layer.IsVentilated = IfcLogicalEnum.TRUE;
                // ids gathers the step ids of everything created in this solve, for the single
                // setData call at the end.
                ids.Add(layer.StepId);
                // Output is set before the properties are built, so an exception in the next block
                // makes the catch replace it with null.
                DA.SetData(0, new GH_RvtMaterialLayer(layer));
                if (db.Release > ReleaseVersion.IFC2x3)
                {
                    List<IfcProperty> properties = new List<IfcProperty>();
                    // The flags become single-value properties in the shared database, grouped
                    // into one IfcMaterialProperties that points at the layer.
                    properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsStruct", new IfcBoolean(isStruct), ids));
                    properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsVar", new IfcBoolean(isVar), ids));
                    properties.Add(new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "IsStatistic", new IfcBoolean(isStat), ids));
                    IfcMaterialProperties matProps = new IfcMaterialProperties("", properties, layer);
                    ids.Add(matProps.StepId);
                }

                setData(belvaFenPriority.Instance.Database, ids);
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Error in creating element: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("5387ca9d-053f-4fde-99ff-437f25dbdf41"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.u130; } }
    }
    #endregion //MATERIALS

    /// <summary>
    /// Hidden component with one generic input and a text output; its solve reads the input into
    /// gid.
    /// </summary>
    public class ggExtractId : ggGuidCompIFC
    {
        public ggExtractId() : base(ggGHBasic.mCategory, "ExtractId", "ExtractId", ggGHBasic.mSubCategoryComponents, ggGHBasic.mRevitIcons)
        {
            // Hidden turns off the preview, separately from the hidden ribbon exposure set below.
            Hidden = true;
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Element", "Element", "Element", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Text", "Text", "Text", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo gid = null;
            DA.GetData(0, ref gid);
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("59DE2EB4-97BC-45AA-9BA6-035DB748AB3F"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.u101; } }
    }

    #region REVIT_ELEMENTS
    /// <summary>
    /// Hidden component that copies the first input type under a new name and Guid. It then relates
    /// every input type to the copy through an IfcRelAssignsToProduct.
    /// </summary>
    public class ggCreateRevitFamily : ggGuidCompIFC
    {
        public ggCreateRevitFamily() : base(ggGHBasic.mCategory, "CreateRevitFamily", "CreateRevitFamily", ggGHBasic.mSubCategoryComponents, ggGHBasic.mRevitIcons + " Families") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddGenericParameter("Type(s)", "Types", "Input Types to be Duplicated", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Output", "Out", "Output", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_RvtTypeProduct> ghTypes = new List<GH_RvtTypeProduct>();
                // A failed read of the list ends silently, while an empty list raises an error.
                if (!DA.GetDataList(1, ghTypes))
                    return;
                if (ghTypes.Count == 0)
                {
AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No types input to function");
                    return;
                }
                string tag = "";
                DA.GetData(0, ref tag);
                // A missing or empty name stops the solve before anything is created.
                if (string.IsNullOrEmpty(tag))
                {
AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Enter a name for new Family");
                    return;
                }
                // The first type is the template that gets copied, and its database holds every
                // entity created here.
                IfcTypeProduct type = ghTypes[0].Value as IfcTypeProduct;
                DatabaseIfc db = type.Database;

                // The type's slot in the database is filled with a new origin point and the
                // point's own slot is emptied, so during Duplicate that id resolves to the point
                // rather than the type.
                IfcCartesianPoint origin = new IfcCartesianPoint(db, 0, 0, 0);
                int stepId = origin.StepId;
                db[type.StepId] = origin;
                db[stepId] = null;

                // The duplicate mapping's references are cleared after this copy is made.
                IfcTypeProduct newFamilyType = type.Database.Factory.Duplicate(type) as IfcTypeProduct;
                type.Database.Factory.mDuplicateMapping.ClearReferences();
                newFamilyType.Name = tag;
                // A fresh Guid gives the copy its own identity instead of sharing the template's
                // Guid.
                newFamilyType.Guid = Guid.NewGuid();
                
                // The template goes back into its own slot, so its step id again resolves to the
                // type.
                db[type.StepId] = type;
                // setData runs once for the new type and once more for the relationship.
                setData(newFamilyType);

                // All input types, the copied template among them, are assigned to the new family
                // type.
                IfcRelAssignsToProduct rel = new IfcRelAssignsToProduct(ghTypes.ConvertAll<IfcTypeProduct>(x => x.Value as IfcTypeProduct), newFamilyType);
                setData(rel);
                DA.SetData(0, new GH_RvtTypeProduct(newFamilyType));
            }
            catch (Exception ex)
            {
               DA.SetData(0, null);
AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in creating element: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("6E53849F-F5A5-4B68-BF73-18457750C7BA"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.u122; } }
    }

    /// <summary>
    /// Component that builds an IfcSlabType with the FLOOR predefined type from a list of material
    /// layers. It optionally applies type attributes and a project property set.
    /// </summary>
    public class ggCreateRevitFloorType : ggGuidCompIFC
    {
        public ggCreateRevitFloorType() : base(ggGHBasic.mCategory + " Walls", "CreateRevitFloorType", "FloorType", ggGHBasic.mSubCategoryComponents, ggGHBasic.mRevitIcons + " Walls") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int i = pManager.AddTextParameter("Name", "Name", "Floor", GH_ParamAccess.item, "Floor");
            int i1 = pManager.AddGenericParameter("Material Layers", "Layers", "List of Material Layers", GH_ParamAccess.list);
            int i2 = pManager.AddBooleanParameter("Preserve Layer Sets", "Preserve", "Preserve Functionality", GH_ParamAccess.item, true);
            pManager.AddTextParameter("Function", "Function", "Floor Function", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Parameters", "Parameters", "List of static metadata", GH_ParamAccess.list);
            pManager.AddGenericParameter("Type Parameters", "Type", "Type Parameters", GH_ParamAccess.item);
            // Inputs 2 to 5 may be left empty. The name has a default, and the layer list is
            // required.
            pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Output", "Out", "Output", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_RvtMaterialLayer> ghMaterialLayers = new List<GH_RvtMaterialLayer>();
            string name = "";
            string function = "";
            try
            {
                // A failed read of the name clears the output with no message.
                if (!DA.GetData(0, ref name))
                { DA.SetData(0, null);  return; }
                GH_TypeAttributes ifcPropertyHandle = null;
                // ifcPropertyHandle stays null when no type parameters are connected, and it is
                // only used when set.
                DA.GetData(5, ref ifcPropertyHandle);
                if (!DA.GetDataList(1, ghMaterialLayers))
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Material Layers not set correctly"); DA.SetData(0, null); return; }
                bool preserveLayers = true;
                DA.GetData(2, ref preserveLayers);
                DA.GetData(3, ref function);
                // The layer set takes the type's name and keeps the layers in input order.
                IfcMaterialLayerSet model = new IfcMaterialLayerSet(ghMaterialLayers.ConvertAll(x => x.Value as IfcMaterialLayer), name);
                
                // This warns but still goes on when the summed layer thickness is greater than
                // mScaleToCAD.
                if(model.getThickness() > ZenviNia.SolviFen.GGRhino.mScaleToCAD)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Thickness is more than 10% of Model size");
                // The Function text is stored in Tag.
                IfcSlabType slabtype = new IfcSlabType(name, model, IfcSlabTypeEnum.FLOOR) { Guid = getGuid(""), Tag = function };
                // The type is declared in the context of the shared database.
                belvaFenPriority.Instance.Database.Context.AddDeclared(slabtype);
                List<int> ids = new List<int>();
                // The step ids of the material select and the slab type come first; a property set
                // id is added later if one is made.
                ids.Add(slabtype.MaterialSelect.StepId);
                ids.Add(slabtype.StepId);
                if (ifcPropertyHandle != null)
                    ifcPropertyHandle.Value.applyAttributes(slabtype);
                GH_RvtSlabType ghFlrType = new GH_RvtSlabType(slabtype);
                List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                // Only when parameters are connected, their values are gathered into a property
                // set named Pset_ProjectSlab and added to the type's property sets.
                if (DA.GetDataList(4, parameters))
                {
                    IfcPropertySet ifcPropertySet = new IfcPropertySet("Pset_ProjectSlab", parameters.ConvertAll(x => x.Value as IfcProperty));
                    ids.Add(ifcPropertySet.StepId);
                    slabtype.HasPropertySets.Add(ifcPropertySet);
                }

                // setData receives all collected ids at once, after every optional part has been
                // added.
                setData(belvaFenPriority.Instance.Database, ids);
                
                DA.SetData(0, ghFlrType);
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in creating element: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("C184964E-1C18-4912-A85C-E508C5B93697"); }
        }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.u100; } }
    }
    #endregion


}
