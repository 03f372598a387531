/*
 * A hidden Grasshopper component that wraps an existing IfcSite or IfcBuilding in a new IfcProject
 * inside the shared database of belvaFenPriority.Instance. Every text input has a default, so Name
 * falls back to "db" and the other texts to empty strings. SolveInstance first checks that the
 * database has no context yet, then reads the texts and the spatial element from input 5. It picks
 * the IfcProject constructor by that element's runtime type, hands the new project's StepId to
 * setData and outputs the project wrapped as GH_IFCProject. Errors and exceptions go to runtime
 * messages.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using System.Drawing;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProject2_OBSOLETE : ggCreateIFCProjectAbstract
    {
        public ggCreateIFCProject2_OBSOLETE()
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Name defaults to "db", so GetData on index 0 still succeeds when nothing is wired to
            // it.
            int index = pManager.AddTextParameter(("Name"), ("Name"), ("Name of IfcProject"), GH_ParamAccess.item, "db");
            int index0 = pManager.AddTextParameter(("Description"), ("Description"), ("Optional description attribute of IfcProject"), GH_ParamAccess.item, "");
            int index1 = pManager.AddTextParameter(("LongName"), ("LongName"), ("Optional LongName attribute of IfcProject"), GH_ParamAccess.item, "");
            int index2 = pManager.AddTextParameter(("Phase"), ("Phase"), ("Project phase of project"), GH_ParamAccess.item, "");
            int index3 = pManager.AddTextParameter(("GUID"), ("GUID"), ("Optional GUID of IfcProject, if not specified then new GUID will be created"), GH_ParamAccess.item, "");
            // Site, at index 5, is not marked optional, unlike indices 1 to 4.
            pManager.AddGeometryParameter(("Site"), ("Site"), ("Optional IfcSite to be contained within project. "), GH_ParamAccess.item);
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(("Project"), ("Project"), ("IfcProject"), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                IfcContext context = belvaFenPriority.Instance.Database.Context;
                // If the shared database already has a context, the solve stops with an error
                // message and no project is created.
                if (context != null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Existing Project detected, adding a second Project to the same IFC Database is not recommended");
                else
                {
                    base.SolveInstance(DA);
                    string name = null;
                    if (!DA.GetData(0, ref name))
                        return;
                    string text = ("");
                    string text1 = ("");
                    string text2 = ("");
                    string text3 = ("");

                    DA.GetData(1, ref text);
                    DA.GetData(2, ref text1);
                    DA.GetData(3, ref text2);
                    DA.GetData(4, ref text3);
                    List<int> created = new List<int>();
                    GH_IFCSpatialStructureElement spatialStructure = null;
                    // When input 5 yields nothing, the method ends without setting an output or
                    // adding a message of its own.
                    if (DA.GetData(5, ref spatialStructure))
                    {
                        IfcProject project;
                        // IfcSite is tested before IfcBuilding, and each type selects its matching
                        // IfcProject constructor. Both branches then set the same GUID,
                        // description, long name and phase, and publish the result the same way.
                        if (spatialStructure.Value is IfcSite)
                        {
                            project = new IfcProject(spatialStructure.Value as IfcSite, name, ggGHSettingsDocObject.EnsureSettings(this).vBeforeSettings.myUnitsLength())
                            { Guid = getGuid(text3), Description = text, LongName = text1, Phase = text2 };
                            // Only the new project's StepId goes to setData, not the StepId of the
                            // site or building passed in.
                            created.Add(project.StepId);
                            GH_IFCProject ghproject = new GH_IFCProject(project);
                            setData(belvaFenPriority.Instance.Database, created);
                            DA.SetData(0, ghproject);
                        }
                        else if (spatialStructure.Value is IfcBuilding)
                        {
                            project = new IfcProject(spatialStructure.Value as IfcBuilding, name, ggGHSettingsDocObject.EnsureSettings(this).vBeforeSettings.myUnitsLength())
                            { Guid = getGuid(text3), Description = text, LongName = text1, Phase = text2 };
                            created.Add(project.StepId);
                            GH_IFCProject ghproject = new GH_IFCProject(project);
                            setData(belvaFenPriority.Instance.Database, created);
                            DA.SetData(0, ghproject);
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggGHError.E1011");
                    }
                }
            }
            catch (Exception e)
            {
                // The key, the exception message and the stack trace are concatenated without
                // separators.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggGHError.Exception" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// This fixed GUID is how Grasshopper matches saved definitions to this component type.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("4E50E70C-47F9-4A59-AEC8-9EEB09B7B255"); } }

        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }
    }

}
