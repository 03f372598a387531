using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden, obsolete reader of an IFC file. It also outputs materials, declared types and
    /// presentation layers.
    /// </summary>
    public class prireVikReadFileSS3_OBSOLETE : ggGHComp
    {
        internal bool mUpdateNow = true;
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        public prireVikReadFileSS3_OBSOLETE() : base("ggObsolete" + "IFCReadFileSS", "ReadFileSS", "Read IFC File with SS parser", "IFC", "File") { Hidden = true; }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "P", "Path to IFC File", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddBooleanParameter("Update", "U", "Update Now", Grasshopper.Kernel.GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("ContextParser", "SS", "Context Parser", Grasshopper.Kernel.GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "I", "IFC Model", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Materials", "M", "Materials", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddGenericParameter("PredefinedTypes", "P", "Predefined Element Types", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddGenericParameter("PresentationLayers", "P", "Presentation Layers", Grasshopper.Kernel.GH_ParamAccess.list);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string path = "";
            if (!DA.GetData(0, ref path))
                return;
            if (!System.IO.File.Exists(path))
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Path to IFC File not found: " + path);
                return;
            }
            // When the Update input has no data, the value from the previous solve is kept.
            DA.GetData(1, ref mUpdateNow);
            ZenviNia.Ifc.DatabaseIfc dBase = null;
            if (mUpdateNow)
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(path);
                List<string> lines = new List<string>();
                string line = sr.ReadLine();
                // New lines are numbered after the shared database's last key, so merged entries
                // keep distinct ids.
                int linecounter = belvaFenPriority.Instance.Database.LastKey() + 1;
                while (line != null)
                {
                    // Empty lines are skipped without being trimmed or parsed.
                    if (string.IsNullOrEmpty(line))
                        line = sr.ReadLine();
                    else
                    {
                        line = line.Trim();
                        // #SCHEMA blocks are read until a closing ")" and then thrown away.
                        if (line.StartsWith("#SCHEMA"))
                        {
                            while (!line.EndsWith(")"))
                            {
                                string moreLine = sr.ReadLine();
                                if (moreLine == null)
                                    break;
                                line = line + moreLine.TrimEnd();
                            }
                            line = sr.ReadLine();
                            continue;
                        }
                        // #ASSIGN statements are read through their ";" and then thrown away.
                        if (line.StartsWith("#ASSIGN"))
                        {
                            while (!line.EndsWith(";"))
                            {
                                string moreLine = sr.ReadLine();
                                if (moreLine == null)
                                    break;
                                line = line + moreLine.TrimEnd();
                            }
                            line = sr.ReadLine();
                            continue;
                        }
                        // Joins lines into one statement ending in ";". At end of file it stops,
                        // leaving the statement incomplete.
                        while (!line.EndsWith(";"))
                        {
                            string moreLine = sr.ReadLine();
                            if (moreLine == null)
                                break;
                            line = line + moreLine.Trim();
                        }
                        line = ZenviNia.STEP.ParserSTEP.OffsetIndices(line, linecounter);
                        lines.Add(line);
                        int myId = ZenviNia.STEP.StepLineIndex.Parse(line);
                        if (myId > 0)
                            setData(belvaFenPriority.Instance.Database, myId);
                        line = sr.ReadLine();
                    }
                }
                sr.Close();
                belvaFenPriority.Instance.Database.ReadSTEP(string.Join("\n", lines));
                dBase = belvaFenPriority.Instance.Database;
            }
            else
                dBase = new ZenviNia.Ifc.DatabaseIfc(path);

            mModel = dBase;
            ZenviNia.Ifc.IfcContext myModel = dBase.Context;
            ZenviNia.Ifc.IfcProject myProject = myModel as ZenviNia.Ifc.IfcProject;
            if (myProject != null)
            {
                DA.SetData(0, new GH_IFCProject(myProject));
                bool bAdjustToRootElement = true;
                // Input 2 is registered as "ContextParser", but here its value decides whether
                // placements are adjusted to the root element.
                DA.GetData(2, ref bAdjustToRootElement);
                if (bAdjustToRootElement)
                {
                    Ifc.IfcSpatialElement root = myProject.RootElement();
                    if (root != null)
                        root.EnableLocalCoordinates();
                }
            }
            else
            {
                ZenviNia.Ifc.IfcProjectLibrary myLibrary = myModel as ZenviNia.Ifc.IfcProjectLibrary;
                DA.SetData(0, myLibrary == null ? null : new GH_IFCContext(myLibrary));
            }
            List<GH_IFCMaterial> ifcMaterials = new List<GH_IFCMaterial>();
            List<GH_IFCPresentationLayerAssignment> presentationLayer = new List<GH_IFCPresentationLayerAssignment>();
            if (myModel != null)
            {
                // One pass collects materials and layer assignments. An item that is a material is
                // not tested as a layer.
                foreach (var item in myModel.mDatabase)
                {
                    ZenviNia.Ifc.IfcMaterial material = item as ZenviNia.Ifc.IfcMaterial;
                    if (material != null)
                        ifcMaterials.Add(new GH_IFCMaterial(material));
                    else
                    {
                        ZenviNia.Ifc.IfcPresentationLayerAssignment layer = item as ZenviNia.Ifc.IfcPresentationLayerAssignment;
                        if (layer != null)
                            presentationLayer.Add(new GH_IFCPresentationLayerAssignment(layer));
                    }
                }
            }
            DA.SetDataList(1, ifcMaterials);
            if (dBase.Context != null)
                DA.SetDataList(2, dBase.Context.DeclaredTypes().ConvertAll(x => GH_IFCTypeObject.Convert(x)));
            DA.SetDataList(3, presentationLayer);
        }
        public override Guid ComponentGuid { get { return new Guid("fbac6e54-73ba-4440-8ef5-c07c66ae2814"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgc; } }
    }
}
