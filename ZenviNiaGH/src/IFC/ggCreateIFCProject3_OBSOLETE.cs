/*
 * A hidden Grasshopper component that builds an IfcProject around an existing IfcSite or
 * IfcBuilding and can attach a representation context to it. It works in this order: reject a
 * database that already has a context, read the name and four text attributes, read the spatial
 * element, then read the optional context from input 6. The IfcProject constructor is chosen by
 * whether the element is an IfcSite or an IfcBuilding. A supplied context is added to the
 * project's RepresentationContexts, and the new project's StepId is passed to setData before the
 * GH_IFCProject is output.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using System.Drawing;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProject3_OBSOLETE : ggCreateIFCProjectAbstract
    {
        public ggCreateIFCProject3_OBSOLETE()
        {
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Name defaults to an empty string, so an unwired Name still passes the GetData check
            // and yields a project with an empty name.
            int index = pManager.AddTextParameter(("Name"), ("Name"), ("Name of IfcProject"), GH_ParamAccess.item, "");
            int index0 = pManager.AddTextParameter(("Description"), ("Description"), ("Optional description attribute of IfcProject"), GH_ParamAccess.item, "");
            int index1 = pManager.AddTextParameter(("LongName"), ("LongName"), ("Optional LongName attribute of IfcProject"), GH_ParamAccess.item, "");
            int index2 = pManager.AddTextParameter(("Phase"), ("Phase"), ("Project phase of project"), GH_ParamAccess.item, "");
            int index3 = pManager.AddTextParameter(("GUID"), ("GUID"), ("Optional GUID of IfcProject, if not specified then new GUID will be created"), GH_ParamAccess.item, "");
            pManager.AddGeometryParameter(("Site"), ("Site"), ("Optional IfcSite to be contained within project. "), GH_ParamAccess.item);
            pManager.AddGenericParameter(("ContextParent"), ("ContextParent"), ("Optional IfcGeometricRepresentationContext to be used as default context"), GH_ParamAccess.item);
            // The text attributes and ContextParent are optional. Name has a default value, and
            // Site at index 5 stays required.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(("Project"), ("Project"), ("Project"), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                IfcContext context = belvaFenPriority.Instance.Database.Context;
                // A context already present on the shared database stops the solve with an error,
                // before any input is read.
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
                    // Without a site or building on input 5, the context input is never read and
                    // no output is set.
                    if (DA.GetData(5, ref spatialStructure))
                    {
                        // rep starts as an empty wrapper and is replaced by GetData when input 6
                        // has data. rc stays null when nothing is connected or when the wrapped
                        // value is not an IfcRepresentationContext.
                        GH_IFCGeometricRepresentationContext rep = new GH_IFCGeometricRepresentationContext();
                        IfcRepresentationContext rc = null;
                        if (DA.GetData<GH_IFCGeometricRepresentationContext>(6, ref rep))
                            rc = rep.Value as IfcRepresentationContext;
                        IfcProject project;
                        if (spatialStructure.Value is IfcSite)
                        {
                            project = new IfcProject(spatialStructure.Value as IfcSite, name, ggGHSettingsDocObject.EnsureSettings(this).vBeforeSettings.myUnitsLength())
                            { Guid = getGuid(text3), Description = text, LongName = text1, Phase = text2 };
                            // The context is appended to RepresentationContexts rather than
                            // assigned, so any contexts already in that collection remain.
                            if (rc != null)
                                project.RepresentationContexts.Add(rc);
                            // Only the project's StepId is handed to setData, not the IDs of the
                            // site or context it references.
                            created.Add(project.StepId);
                            GH_IFCProject ghproject = new GH_IFCProject(project);
                            setData(belvaFenPriority.Instance.Database, created);
                            DA.SetData(0, ghproject);
                        }
                        else if (spatialStructure.Value is IfcBuilding)
                        {
                            // The IfcBuilding branch repeats the IfcSite branch step for step;
                            // only the constructor overload differs, so any change must be made in
                            // both.
                            project = new IfcProject(spatialStructure.Value as IfcBuilding, name, ggGHSettingsDocObject.EnsureSettings(this).vBeforeSettings.myUnitsLength())
                            { Guid = getGuid(text3), Description = text, LongName = text1, Phase = text2 };
                            if (rc != null)
                                project.RepresentationContexts.Add(rc);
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
                // The error text is the key followed directly by the exception message and the
                // stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggGHError.Exception" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// This fixed GUID identifies the component type in saved Grasshopper definitions.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("74463CE4-BD0B-4048-BC3C-8AF3492528B8"); } }

        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }
    }

}
