/*
 * A hidden Grasshopper component that creates an IfcProject in the shared database held by
 * belvaFenPriority.Instance and outputs it as a GH_IFCProject. SolveInstance refuses to run when
 * that database already has a context. Otherwise it reads the name and four optional text
 * attributes, then builds the project around a new IfcSite using the length unit from the document
 * settings. The new project's StepId is passed to the base class's setData, and any exception
 * becomes an error message on the component.
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using System.Drawing;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProject1_OBSOLETE : ggCreateIFCProjectAbstract
    {
        public ggCreateIFCProject1_OBSOLETE()
        {
            // Hidden turns off the preview of the component's geometry output, and the Exposure
            // override below keeps the component off the ribbon.
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int index = pManager.AddTextParameter(("Name"), ("Name"), ("Name of IfcProject"), GH_ParamAccess.item);
            int index0 = pManager.AddTextParameter(("Description"), ("Description"), ("Optional description attribute of IfcProject"), GH_ParamAccess.item);
            int index1 = pManager.AddTextParameter(("LongName"), ("LongName"), ("Optional LongName attribute of IfcProject"), GH_ParamAccess.item);
            int index2 = pManager.AddTextParameter(("Phase"), ("Phase"), ("Project phase of project"), GH_ParamAccess.item);
            int index3 = pManager.AddTextParameter(("GUID"), ("GUID"), ("Optional GUID of IfcProject, if not specified then new GUID will be created"), GH_ParamAccess.item);
            // Only Name, at index 0, is required. Description, LongName, Phase and GUID may be
            // left unconnected, and they then keep the empty strings set in SolveInstance.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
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
                // A non-null Context on the shared database blocks creation. The component then
                // only reports the W100 key as an error and outputs nothing.
                if (context != null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggGHWarn.W100");
                else
                {
                    base.SolveInstance(DA);
                    string name = null;
                    // Without a Name the method returns before anything is added to the database.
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
                    // The site gets an empty name. The project takes the site, the given name and
                    // the length unit read from the document's settings object. The initializer
                    // then sets the GUID from the GUID text, plus the three optional attributes.
                    IfcProject project = new IfcProject(new IfcSite(belvaFenPriority.Instance.Database, ""), name, ggGHSettingsDocObject.EnsureSettings(this).vBeforeSettings.myUnitsLength())
                        { Guid = getGuid(text3), Description = text, LongName = text1, Phase = text2 };
                    created.Add(project.StepId);
                    GH_IFCProject ghproject = new GH_IFCProject(project);
                    // Only the project's own StepId is recorded in created before setData receives
                    // it along with the database.
                    setData(belvaFenPriority.Instance.Database, created);
                    DA.SetData(0, ghproject);
                }
            }
            catch (Exception e)
            {
                // The error text joins the key, the exception message and the stack trace with no
                // separator between them.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggGHError.Exception" + e.Message + e.StackTrace);
            }
        }
        /// <summary>
        /// Grasshopper identifies this component type by this fixed GUID, so changing it breaks
        /// saved definitions that use the component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("595FE27C-08E8-40D1-A002-9A212DCD5DD8"); } }

        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.vff; } }
    }

}
