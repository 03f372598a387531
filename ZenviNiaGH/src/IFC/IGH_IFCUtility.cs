/*
 * Grasshopper components that work on IFC entities and IFC files. Two of them read entity data:
 * one gives an entity's step class name, the other makes a list unique by name. The other four act
 * on whole models: exporting a Rhino layer to a file or to IFC objects, merging several files into
 * one, and moving a project by a point before writing it out. Each component registers its inputs
 * by index, and its SolveInstance reads those same indices, returning early with no output when a
 * required value is missing. Names, descriptions, subcategory suffixes and component GUIDs all
 * come from StringTable by number.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component that reports the step class name of one IFC entity and accepts either of the two
    /// entity wrapper types.
    /// </summary>
    public class prireVikClassName : ggGHComp
    {
        /// <summary>
        /// Setting Hidden to true turns off the component's viewport preview. The display texts
        /// come from the string table, with the shared name and subcategory prefixes put in front.
        /// </summary>
        public prireVikClassName()
          : base(ggGHStrings.NamePrefix + StringTable.Get(378931), StringTable.Get(379077), StringTable.Get(379085), 
                ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + StringTable.Get(379119))
        { Hidden = true;  }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get => Grasshopper.Kernel.GH_Exposure.senary;  }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { pManager.AddGenericParameter(StringTable.Get(379131), StringTable.Get(379020), StringTable.Get(379131), GH_ParamAccess.item); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddTextParameter(StringTable.Get(379046), StringTable.Get(374923), StringTable.Get(371460), GH_ParamAccess.item); }
        /// <summary>
        /// The input is read as plain IGH_Goo so that either wrapper can arrive through the one
        /// generic parameter. GH_IFCGEntity is tried first, then GH_IFCEntity, and the first match
        /// writes its StepClassName and returns. Any other value, such as text or a number, leaves
        /// the output empty and raises the error message.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo o = null;
            if (!DA.GetData(0, ref o))
                return;
            GH_IFCGEntity gh1 = o as GH_IFCGEntity;
            if (gh1 != null)
            { DA.SetData(0, gh1.Value.StepClassName); return; }
            GH_IFCEntity gh = o as GH_IFCEntity;
            if (gh != null)
            { DA.SetData(0, gh.Value.StepClassName); return; }
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(371482));
        }


        /// <summary>
        /// Grasshopper matches saved component instances to their type by this GUID. The string it
        /// is parsed from must therefore stay the same, or saved definitions no longer find the
        /// component.
        /// </summary>
        public override Guid ComponentGuid => new Guid(StringTable.Get(371650));
        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgg;
    }

    /// <summary>
    /// Component that reduces a list of IFC entities to at most one entity per Name.
    /// </summary>
    public class prireVikSetByName : ggGHComp
    {
        public prireVikSetByName()
          : base(ggGHStrings.NamePrefix + StringTable.Get(371697), StringTable.Get(371589), StringTable.Get(371594), 
                ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + StringTable.Get(371625))
        { Hidden = true; }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get => Grasshopper.Kernel.GH_Exposure.senary;  }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { pManager.AddGenericParameter(StringTable.Get(371632), StringTable.Get(371264), StringTable.Get(371632), GH_ParamAccess.list); }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter(StringTable.Get(371278), StringTable.Get(371360), StringTable.Get(370052), GH_ParamAccess.list); }
        /// <summary>
        /// Both wrapper types are accepted, but only when the wrapped value is a NamedObjectIfc,
        /// since Name is the key.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<IGH_Goo> entities = new List<IGH_Goo>();
            // When the list cannot be read, nothing is output and no message is added.
            if(DA.GetDataList(0, entities))
            {
                // Keyed by Name, so the first entity seen with a given name is kept and later ones
                // with that name are dropped. For example, inputs A named "Wall", B named "Slab"
                // and C named "Wall" give A and B. The original goo is stored rather than the
                // unwrapped object, so the outputs keep their wrapper type.
                Dictionary<string, object> results = new Dictionary<string, object>();
                // Set when an item is neither wrapper, or wraps something that is not a
                // NamedObjectIfc. Such items are skipped, and one error message covers all of
                // them.
                bool error = false;
                foreach(IGH_Goo goo in entities)
                {
                    GH_IFCGEntity gh1 = goo as GH_IFCGEntity;
                    if(gh1 != null)
                    {
                        ZenviNia.Ifc.NamedObjectIfc namedObject = gh1.Value as ZenviNia.Ifc.NamedObjectIfc;
                        if(namedObject == null)
                        { error = true; continue; }
                        if (!results.ContainsKey(namedObject.Name))
                            results.Add(namedObject.Name, goo);
                        continue;
                    }
                    GH_IFCEntity ifc1 = goo as GH_IFCEntity;
                    if (ifc1 != null)
                    {
                        ZenviNia.Ifc.NamedObjectIfc namedObject = ifc1.Value as ZenviNia.Ifc.NamedObjectIfc;
                        if (namedObject == null)
                        { error = true; continue; }
                        if (!results.ContainsKey(namedObject.Name))
                            results.Add(namedObject.Name, goo);
                        continue;
                    }
                    error = true;
                }
                // The collected entities are output even when error is set, so a partly unusable
                // list still yields its named entities.
                DA.SetDataList(0, results.Values.ToList());
                if(error)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(369728));
            }
        }


        public override Guid ComponentGuid => new Guid(StringTable.Get(369784));

        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgg;
    }

    /// <summary>
    /// Component that writes the IFC model held by one Rhino layer to a file.
    /// </summary>
    public class prireVikExportRhinoLayerProject : ggGHComp
    {
        public prireVikExportRhinoLayerProject()
          : base(ggGHStrings.NamePrefix + StringTable.Get(369705), StringTable.Get(369858), StringTable.Get(369867), 
                ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + StringTable.Get(369805))
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure { get => Grasshopper.Kernel.GH_Exposure.septenary; }

        /// <summary>
        /// Input indices are 0 for the layer full path, 1 for the model view as an integer, 2 for
        /// the output file name and 3 for the geometry conversion options. SolveInstance reads them
        /// by these numbers.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(StringTable.Get(369812), StringTable.Get(369822), StringTable.Get(369820), GH_ParamAccess.item);
            // Enum.GetNames returns the ModelView member names ordered by value. They extend the
            // description and become named values of the integer input, whose default of 3 is
            // later cast to ModelView.
            string[] values = Enum.GetNames(typeof(ZenviNia.Ifc.ModelView));
            pManager.AddIntegerParameter(StringTable.Get(369855), StringTable.Get(370501), StringTable.Get(370499) + ggGHBasic.ListPaths(values), GH_ParamAccess.item, 3);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, values);
            pManager.AddTextParameter(StringTable.Get(370545), StringTable.Get(370447), StringTable.Get(370448), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringTable.Get(370487), StringTable.Get(369281), StringTable.Get(369295), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter(StringTable.Get(368066), StringTable.Get(368077), StringTable.Get(368075), GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string fileName = "";
            string layerName = "";
            // The file name and the layer path are both required; if either is missing, the solve
            // stops without a message.
            if (!DA.GetData(2, ref fileName) || !DA.GetData(0, ref layerName))
                return;
            GH_GeometryToIfcOptions option = null;
            // The options are required too. A value that cannot be read as GH_GeometryToIfcOptions
            // makes GetData return false, and the solve stops.
            if (!DA.GetData(3, ref option))
                return;
            // The view input is read without a check, so if it is unread, iView keeps 0. Casting
            // an int to ModelView keeps the numeric value whether or not a member has it.
            int iView = 0;
            DA.GetData(1, ref iView);
            ZenviNia.Ifc.ModelView version = ZenviNia.Ifc.ModelView.Ifc2x3Coordination;
            try { version = (ZenviNia.Ifc.ModelView)iView; }
            catch (Exception) { }
            // Export needs an open Rhino document, because the layer is looked up in the active
            // one.
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (doc == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(368103));
                return;
            }
            // With -1 passed as the not-found value, a path that names no layer gives -1. Full
            // paths join nested layer names with "::", for example "Parent::Child".
            int iLayer = doc.Layers.FindByFullPath(layerName, -1);
            if (iLayer < 0)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(368061) + layerName); return; }
            Rhino.DocObjects.Layer layer = doc.Layers[iLayer];
            // The layer must carry a user string under a table-defined key, and its value must
            // equal a table-defined string, ignoring case. A missing or empty value is refused,
            // and the message names the layer.
            string db = layer.GetUserString(StringTable.Get(367758));
            if (string.IsNullOrEmpty(db) || string.Compare(db, StringTable.Get(367766), ignoreCase: true) != 0)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(368460) + layerName); return; }
            ZenviNia.Ifc.IfcRepresentationItem.GeometryToIfcOptions opt = option.Value;
            IFormatProvider formatProvider = GGRhinoUtil.Instance.GetFormatProvider();
            // The export settings combine the geometry conversion options with the format provider
            // supplied by GGRhinoUtil.
            ZenviNia.Ifc.DatabaseIfc.ExportOptions settings = new ZenviNia.Ifc.DatabaseIfc.ExportOptions(opt, formatProvider);
            string error = "";
            // The file name is output only when ExportModelToFile returns true. Any error text it
            // writes into error is reported whether or not the export succeeded.
            if (GGRhinoUtil.Instance.ExportModelToFile(version, fileName, layer, doc, settings, ref error))
                DA.SetData(0, fileName);
            if (!string.IsNullOrEmpty(error))
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);
        }

        public override Guid ComponentGuid => new Guid(StringTable.Get(368493));

        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgc;
    }

    /// <summary>
    /// Component that turns the blocks on a Rhino layer into IFC object definitions inside the
    /// model that a given product belongs to.
    /// </summary>
    public class prireVikExportRhinoLayer : ggGHComp
    {
        public prireVikExportRhinoLayer()
          : base(ggGHStrings.NamePrefix + StringTable.Get(329139), StringTable.Get(328805), StringTable.Get(328810), 
                ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + StringTable.Get(328751))
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get => Grasshopper.Kernel.GH_Exposure.septenary; }

        /// <summary>
        /// Input indices are 0 for the layer full path, 1 for the product, 2 for the split flag
        /// (default false) and 3 for the geometry conversion options.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(StringTable.Get(328758), StringTable.Get(328752), StringTable.Get(328766), GH_ParamAccess.item);
            pManager.AddGenericParameter(StringTable.Get(328913), StringTable.Get(328922), StringTable.Get(328920), GH_ParamAccess.item);
            pManager.AddBooleanParameter(StringTable.Get(328226), StringTable.Get(328235), StringTable.Get(328416), GH_ParamAccess.item, false);
            pManager.AddGenericParameter(StringTable.Get(328443), StringTable.Get(328323), StringTable.Get(328321), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter(StringTable.Get(328357), StringTable.Get(328380), StringTable.Get(328378), GH_ParamAccess.list); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string layerName = "";
            if (!DA.GetData(0, ref layerName))
                return;
            GH_IFCProduct gh = null;
            if (!DA.GetData(1, ref gh))
                return;
            // The product's Database is the model that receives the new entities, so the outputs
            // share a model with the input product.
            ZenviNia.Ifc.IfcProduct product = gh.Value as ZenviNia.Ifc.IfcProduct;
            ZenviNia.Ifc.DatabaseIfc model = product.Database;
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            if (doc == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(392457));
                return;
            }
            int iLayer = doc.Layers.FindByFullPath(layerName, -1);
            if (iLayer < 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(388868) + layerName);
                return;
            }
            Rhino.DocObjects.Layer layer = doc.Layers[iLayer];
            bool split = false;
            // The split flag is optional; if it is unread, false is passed on.
            DA.GetData(2, ref split);
            GH_GeometryToIfcOptions option = null;
            if (!DA.GetData(3, ref option))
                return;
            ZenviNia.Ifc.IfcRepresentationItem.GeometryToIfcOptions opt = option.Value;
            IFormatProvider formatProvider = GGRhinoUtil.Instance.GetFormatProvider();
            ZenviNia.Ifc.DatabaseIfc.ExportOptions settings = new ZenviNia.Ifc.DatabaseIfc.ExportOptions(opt, formatProvider);
            ZenviNia.Ifc.GenerationFactory factory = new ZenviNia.Ifc.GenerationFactory(false);
            string error = "";
            List<ZenviNia.Ifc.BaseClassIfc> others = new List<ZenviNia.Ifc.BaseClassIfc>();
            // ExportLayerBlocks places the layer's blocks against the world XY plane with the
            // given product and split flag. It returns the created object definitions and adds any
            // further entities it makes to others.
            List<ZenviNia.Ifc.IfcObjectDefinition> created = model.ExportLayerBlocks(product, Rhino.Geometry.Plane.WorldXY, layer, split, settings, factory, others);
            // The entities collected by the factory, and then the others list, are appended to the
            // inherited mGeneratedObjects list, so that list also receives what this solve made.
            factory.CollectEntities(mGeneratedObjects);
            mGeneratedObjects.AddRange(others);
            // A null result leaves the output empty. Otherwise each created definition is wrapped
            // by GH_IFCObjectDefinition.Convert, keeping its order.
            if (created != null)
            {
                List<GH_IFCObjectDefinition> gh1 = created.ConvertAll((ZenviNia.Ifc.IfcObjectDefinition x) => GH_IFCObjectDefinition.Convert(x));
                DA.SetDataList(0, gh1);
            }
            if (!string.IsNullOrEmpty(error))
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, error);
        }
        public override Guid ComponentGuid => new Guid(StringTable.Get(388885));

        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgc;
    }

    /// <summary>
    /// Component that merges further IFC files into a first one and writes the result to a chosen
    /// file.
    /// </summary>
    public class prireVikMergeFiles : ggGHComp
    {
        public prireVikMergeFiles()
          : base(ggGHStrings.NamePrefix + StringTable.Get(389081), StringTable.Get(388992), StringTable.Get(387432), 
                ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + StringTable.Get(386297))
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure { get => Grasshopper.Kernel.GH_Exposure.septenary; }

        /// <summary>
        /// Input indices are 0 for the first file, 1 for the list of further files, 2 for the
        /// output file and 3 for the merge nature. The merge nature is an integer, default 2, with
        /// the MergeNature member names as named values.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(StringTable.Get(386197), StringTable.Get(386206), StringTable.Get(386204), GH_ParamAccess.item);
            pManager.AddTextParameter(StringTable.Get(386218), StringTable.Get(386885), StringTable.Get(386841), GH_ParamAccess.list);
            pManager.AddTextParameter(StringTable.Get(386624), StringTable.Get(386635), StringTable.Get(383237), GH_ParamAccess.item);
            string[] values = Enum.GetNames(typeof(ZenviNia.Ifc.DatabaseIfc.MergeNature));
            pManager.AddIntegerParameter(StringTable.Get(383249), StringTable.Get(383256), StringTable.Get(383270) + ggGHBasic.ListPaths(values), GH_ParamAccess.item, 2);
            ggGHBasic.AddNamedValues(pManager[3] as Param_Integer, values);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter(StringTable.Get(383278), StringTable.Get(383295), StringTable.Get(383293), GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string fileInput1 = "";
            string fileOutput = "";
            int iMerge = 0;
            List<string> nextFiles = new List<string>();
            // The first file and the output path are required, and the first file must exist on
            // disk before the list is read.
            if (!DA.GetData(0, ref fileInput1) || !DA.GetData(2, ref fileOutput))
                return;
            if (!System.IO.File.Exists(fileInput1))
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(383433) + fileInput1); return; }
            // The list is required, and every listed file must exist. The first missing file stops
            // the solve with its path in the message, before any model is loaded.
            if (!DA.GetDataList(1, nextFiles))
                return;
            foreach (string fileNext in nextFiles)
                if (!System.IO.File.Exists(fileNext))
                { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(383433) + fileNext); return; }
            // The merge nature is optional and keeps 0 if it is unread. The cast keeps the
            // integer's value as a MergeNature.
            DA.GetData(3, ref iMerge);
            ZenviNia.Ifc.DatabaseIfc.MergeNature nature = ZenviNia.Ifc.DatabaseIfc.MergeNature.Building;
            try { nature = (ZenviNia.Ifc.DatabaseIfc.MergeNature)iMerge; }
            catch (Exception) { }
            // The first file is loaded as the base model, and MergeAdditionalModels adds the
            // listed files to it in the chosen nature.
            ZenviNia.Ifc.DatabaseIfc model = new ZenviNia.Ifc.DatabaseIfc(fileInput1);
            ZenviNia.Ifc.UtilityIFC.MergeAdditionalModels(model, nextFiles, nature);
            // The output path is set only when writing succeeds. The model is disposed afterwards
            // in both cases.
            if (model.WriteFile(fileOutput))
                DA.SetData(0, fileOutput);
            model.Dispose();
        }

        public override Guid ComponentGuid => new Guid(StringTable.Get(383483));

        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgc;
    }

    /// <summary>
    /// Component that loads an IFC file, moves its project by a point and writes the result.
    /// </summary>
    public class prireVikTranslateProject : ggGHComp
    {
        public prireVikTranslateProject()
          : base(ggGHStrings.NamePrefix + StringTable.Get(383394), StringTable.Get(383077), StringTable.Get(383082), 
                ggGHStrings.Category, ggGHStrings.SubcategoryPrefix + StringTable.Get(383202))
        { }

        public override Grasshopper.Kernel.GH_Exposure Exposure { get => Grasshopper.Kernel.GH_Exposure.septenary; }

        /// <summary>
        /// Input indices are 0 for the input file, 1 for the optional output file and 2 for the
        /// point. Only index 1 is marked optional.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(StringTable.Get(383213), StringTable.Get(383220), StringTable.Get(383218), GH_ParamAccess.item);
            pManager.AddTextParameter(StringTable.Get(383118), StringTable.Get(383150), StringTable.Get(383821), GH_ParamAccess.item);
            pManager.AddPointParameter(StringTable.Get(383842), StringTable.Get(383848), StringTable.Get(383862), GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        { pManager.AddGenericParameter(StringTable.Get(383753), StringTable.Get(383760), StringTable.Get(383774), GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string fileInput = "";
            if (!DA.GetData(0, ref fileInput))
                return;
            // Because the output name is optional, an unread value leaves fileOutput empty, and
            // that selects the parameterless write below.
            string fileOutput = "";
            DA.GetData(1, ref fileOutput);
            if (!System.IO.File.Exists(fileInput))
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, StringTable.Get(383786) + fileInput); return; }
            // The point is required. If it is missing, the solve returns before the file is
            // loaded.
            Rhino.Geometry.Point3d pt = new Rhino.Geometry.Point3d();
            if (!DA.GetData(2, ref pt))
                return;
            ZenviNia.Ifc.DatabaseIfc model = new ZenviNia.Ifc.DatabaseIfc(fileInput);
            // ggTranslate is applied to the loaded model's Project with the given point before
            // anything is written.
            model.Project.ggTranslate(pt);
            // With no output name, the parameterless WriteFile is used and model.FileName is
            // reported. Otherwise the model is written to fileOutput and that path is reported. In
            // both cases, a path is output only when writing returns true.
            if (string.IsNullOrEmpty(fileOutput))
            {
                if (model.WriteFile())
                    DA.SetData(0, model.FileName);
            }
            else if (model.WriteFile(fileOutput))
                DA.SetData(0, fileOutput);
        }
        public override Guid ComponentGuid => new Guid(StringTable.Get(383877));

        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgc;
    }
 }
