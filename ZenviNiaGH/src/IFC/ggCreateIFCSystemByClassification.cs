/*
 * Creates an IfcSystem whose concrete class is named by a classification reference's
 * Identification, then ties it to an optional host, to that classification and to extra objects.
 * The target database comes from the host, else the first extra object, else
 * belvaFenPriority.Instance.Database, and the system is built by that database's Factory. A host
 * that is a system aggregates it, and a spatial host gets a services or reference link depending
 * on the release. The classification reference is duplicated into the target database when it
 * lives elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using GH_IO.Serialization;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Display;
using Rhino.Geometry.Intersect;
using Grasshopper;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;
using ZenviNia.Ifc;
using Rhino;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSystemByClassification : ggCreateIFCElementGeneric
    {
        public ggCreateIFCSystemByClassification() : base(ggGHCategories.PREFIX + "SystemByClassification", "IfcSystemCl", "Creates a instance IfcSystem derivative", ggGHCategories.CATEGORY1, ggGHCategories.SUBCATEGORY + " Element Generic") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quinary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Assignment Object", "AO", "Geometry or IfcObjectDefinition hosting system", GH_ParamAccess.item);
            pManager.AddGenericParameter("Classification Reference", "Class", "Classification Reference defining concept", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of the IfcSystem", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Description of the IfcSystem", GH_ParamAccess.item, "");
            pManager.AddTextParameter("GUID", "GUID", "IFC GUID of IfcSystem", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("More? Objects", "More?", "Add these IfcObjectDefinitions to this System", GH_ParamAccess.list);
            // Classification (1) and Name (2) stay required, though Name has an empty default.
            pManager[0].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { pManager.AddGeometryParameter("IfcSystem", "Sys", "Created IfcSystem", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCObject ghg = null;
            DA.GetData(0, ref ghg);
            // host stays null when nothing is wired or the value is not an IfcObject, which leaves
            // database choice to the other inputs.
            IfcObject host = ghg?.Value as IfcObject;
            string name = "", desc = "", guid = "";
            GH_IFCClassificationReference refr = null;
            if (DA.GetData(1, ref refr) && refr != null)
            {
                IfcClassificationReference cr = refr.Value as IfcClassificationReference;
                // findTrace supplies the reference whose Identification names the system class. A
                // null result stops the solve with an error and no output.
                IfcClassificationReference ccr = cr.findTrace();
                if (ccr == null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Classification Reference passed was nested with no classification");
                else
                {
                    DA.GetData(2, ref name);
                    DA.GetData(3, ref desc);
                    DA.GetData(4, ref guid);
                    DatabaseIfc db = host == null ? belvaFenPriority.Instance.Database : host.Database;
                    List<GH_IFCObjectDefinition> more = new List<GH_IFCObjectDefinition>();
                    // Extra objects choose the database only when there is no host. For example,
                    // no host and two extra objects means the first object's database is used.
                    if (DA.GetDataList(5, more) && more.Count > 0 && host == null)
                        db = (more.First()).Value.Database;
                    // Construct builds an entity from the identification text. Anything that is
                    // not an IfcSystem ends the solve with an error before any name, GUID or link
                    // is set.
                    IfcSystem sys = db.Factory.Construct(ccr.Identification) as IfcSystem;
                    if (sys == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create system class: " + ccr.Identification);
                        return;
                    }
                    List<int> ids = new List<int>();
                    ids.Add(sys.StepId);
                    sys.Name = name;
                    sys.Description = desc;
                    // The GUID text goes to getGuid even when it is empty, unlike the element
                    // components, which skip empty GUIDs.
                    sys.Guid = getGuid(guid);
                    if (host as IfcSystem != null)
                        (host as IfcSystem).AddAggregated(sys);
                    else if (host as IfcSpatialElement != null)
                    {
                        // Releases before IFC4X3_RC1 link through an IfcRelServicesBuildings whose
                        // StepId is recorded in ids. Later releases call ReferenceElement on the
                        // spatial host instead.
                        if (db.Release < ReleaseVersion.IFC4X3_RC1)
                            ids.Add((new IfcRelServicesBuildings(sys, host as IfcSpatialElement)).StepId);
                        else
                            (host as IfcSpatialElement).ReferenceElement(sys);
                    }
                    // The DatabaseIds of ccr and the target are compared. When they differ, cr is
                    // copied into the target database so the association is made there.
                    if (ccr.Database.DatabaseId != db.DatabaseId)
                        cr = db.Factory.Duplicate<IfcClassificationReference>(cr);
                    cr.Associate(sys);
                    setData(db, ids);

                    DA.SetData(0, new GH_IFCSystem(sys));
                    // Extra objects are assigned after setData and after the output is set, so no
                    // relation ids from these assignments enter ids.
                    foreach (GH_IFCObjectDefinition owh in more)
                        sys.AssignObject(owh.Value as IfcObjectDefinition);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{CBE3514A-359B-4F64-A822-8B0B85251D8D}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vgb; } }
    }
}
