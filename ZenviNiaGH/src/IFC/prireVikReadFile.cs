/*
 * Grasshopper component that loads an IFC file from a path into a new DatabaseIfc, outputs its
 * context, and can extract entities by type into a data tree. All type names are resolved before
 * the file is parsed, so one unknown name stops the solve early. The loaded database is kept in
 * mModel. For a project context with the placement flag set, the root spatial element is switched
 * to local coordinates. The extracted entities are grouped into one branch per requested type, in
 * the order the types were given.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class prireVikReadFile : ggGHComp
    {
        internal bool mUpdateNow = true;
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.primary;
        public prireVikReadFile() : base("ggObsolete" + "IFCReadFile", "ReadIFC", "Read IFC File", "IFC", "File") { Hidden = true; }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Path to IFC File", Grasshopper.Kernel.GH_ParamAccess.item );
            pManager.AddBooleanParameter("AdjustPlacementsToRoot", "Ptr", "Adjust Placements To RootElement", Grasshopper.Kernel.GH_ParamAccess.item, true);
            pManager.AddTextParameter("ImportTypes", "IT", "Optional List of Types to Import", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "I", "IFC Model", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Imported", "I", "IFC Model", Grasshopper.Kernel.GH_ParamAccess.tree);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // This call comes before the path is read, so it runs even when the solve later stops
            // on a missing path or file.
            SolveInstanceIFCImport(DA);
            string path = "";
            if(!DA.GetData(0, ref path))
                return;
            if (!System.IO.File.Exists(path))
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "File not found: "+path);
                return;
            }
            List<string> types = new List<string>();
            List<Type> toImportTypes = new List<Type>();
            if (DA.GetDataList(2, types))
            {
                foreach (string typename in types)
                {
                    Type type = Ifc.BaseClassIfc.GetType(typename);
                    // A single unresolved name reports an error and ends the solve. The file is
                    // not loaded and no output is set.
                    if (type == null)
                    {
                        AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Type not found: " + typename);
                        return;
                    }
                    toImportTypes.Add(type);
                }
            }
            Ifc.DatabaseIfc database = new Ifc.DatabaseIfc(path);
            mModel = database;
            Ifc.IfcContext context = database.Context;
            Ifc.IfcProject project = context as Ifc.IfcProject;
            if (project != null)
            {
                DA.SetData(0, new GH_IFCProject(project));
                // Starts as true, matching the input's default, so the adjustment still applies if
                // GetData yields nothing.
                bool bAdjustToRootElement = true;
                DA.GetData(1, ref bAdjustToRootElement);
                if (bAdjustToRootElement)
                {
                    Ifc.IfcSpatialElement root = project.RootElement();
                    if(root != null)
                        root.EnableLocalCoordinates();
                }
            }
            else
            {
                Ifc.IfcProjectLibrary lib = context as Ifc.IfcProjectLibrary;
                // A context that is neither a project nor a project library sets the model output
                // to null.
                DA.SetData(0, lib == null ? null : new GH_IFCContext(lib));
            }
            // The tree output is set only when at least one type name was supplied and resolved.
            if(toImportTypes.Count > 0)
            {
                Grasshopper.Kernel.Data.GH_Path basePath = DA.ParameterTargetPath(0);
                Grasshopper.Kernel.Data.GH_Structure<GH_IFCEntity> ghStruct = new Grasshopper.Kernel.Data.GH_Structure<GH_IFCEntity>();
                List<List<GH_IFCEntity>> lists = new List<List<GH_IFCEntity>>();
                for (int i = 0; i < toImportTypes.Count; i++)
                    lists.Add(new List<GH_IFCEntity>());
                // Every entity in the database is tested against every requested type.
                foreach (Ifc.BaseClassIfc item in database)
                {
                    Type type = item.GetType();
                    GH_IFCEntity ghEnt = null;
                    for (int i = 0; i < toImportTypes.Count; i++)
                    {
                        Type importType = toImportTypes[i];
                        // An entity matches when it implements a requested interface, derives from
                        // a requested class, or is exactly that class. An entity matching two
                        // requested types is added to both branches.
                        if ((importType.IsInterface && importType.IsAssignableFrom(type)) || type.IsSubclassOf(importType) || type == importType)
                        {
                            // The wrapper is built at most once per entity, and the same instance
                            // is shared by every list that receives it.
                            if (ghEnt == null)
                                ghEnt = GH_IFCEntity.Convert(item);
                            lists[i].Add(ghEnt);
                        }
                    }
                }
                for (int i = 0; i < lists.Count; i++)
                {
                    // Branch i under the first output's target path holds the entities for type i.
                    // For example, with base path {0} and two types, the branches are {0;0} and
                    // {0;1}.
                    Grasshopper.Kernel.Data.GH_Path path2 = basePath.AppendElement(i);
                    ghStruct.AppendRange(lists[i], path2);
                }
                DA.SetDataTree(1, ghStruct);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("85003019-6a0c-456f-9139-b266e62259f9"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
}
