/*
 * Turns one Grasshopper brep into an IFC advanced brep solid, with voids when closed shells are
 * supplied. SolveInstance first refuses a database below IFC4, then requires a valid, solid brep.
 * It copies the brep and builds conversion options from the active Rhino document's absolute
 * tolerance and the shared database from belvaFenPriority.Instance. With a void list it builds
 * IfcAdvancedBrepWithVoids, otherwise IfcAdvancedBrep. Either result is tagged with the brep's
 * reference id, added to mGeneratedObjects and output as a GH_IFCSolidModel, and setData is called
 * last.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using System.Windows.Forms;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC {
    public class ggCreateIFCAdvancedBrep : ggGHComp {
        public ggCreateIFCAdvancedBrep() : base("IFC Advanced Brep", "ifcAdvBrep", "Create IfcAdvancedBrep", ggContext.ifcPrefix, "Geometry") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override System.Drawing.Bitmap Icon { get {return Properties.Resources.vfu; } }
        public override Guid ComponentGuid { get { return new Guid("E5D02A52-214F-4F8E-81E7-FC1E1EC5F1DA"); } }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            // Input 0 takes a single brep, and input 1 (voids) is made optional so the plain
            // advanced brep path runs when it is left empty.
            int id = pManager.AddBrepParameter("Brep", "brep", "Geometry Brep can be Solid or Surface Model", GH_ParamAccess.item);
            pManager.AddGenericParameter("Voids", "Voids", "List of IFCClosedShell objects representing voids", GH_ParamAccess.list);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("prireVikAdvancedBrep", "advBrep", "prireVikAdvancedBrep", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            DatabaseIfc md = belvaFenPriority.Instance.Database;
            // A null database skips this check; only a present database whose release is before
            // IFC4 stops the solve with a warning.
            if (md != null && md.Release < ReleaseVersion.IFC4) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "This component requires IFC4 or greater");
                return;
            }
            GH_Brep ghbrep = null;
            if (DA.GetData(0, ref ghbrep)) {
                if (ghbrep == null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Brep input cannot be null");
                    return;
                }
                List<int> idOffset = new List<int>();
                if (ghbrep.Value.IsValid) {
                    if (ghbrep.Value.IsSolid == false) {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Brep must be valid and solid");
                        return;
                    }
                    // Conversion works on a duplicate, so the brep object held by the input
                    // parameter is not the one handed to the IFC constructors.
                    Brep geo = ghbrep.Value.DuplicateBrep();
                    IfcRepresentationItem.GeometryToIfcOptions opts = new IfcRepresentationItem.GeometryToIfcOptions(RhinoDoc.ActiveDoc.ModelAbsoluteTolerance, md);
                    List<GH_IFCClosedShell> outers = new List<GH_IFCClosedShell>();
                    // GetDataList returns false when the optional voids input holds nothing, which
                    // selects the plain IfcAdvancedBrep branch below.
                    if (DA.GetDataList(1, outers)) {
                        List<IfcClosedShell> shells = new List<IfcClosedShell>();
                        for (int i = 0; i < outers.Count; i++)
                            shells.Add((IfcClosedShell)outers[i].Value);
                        IfcAdvancedBrepWithVoids abox = new IfcAdvancedBrepWithVoids(md, geo, shells, opts);
                        // mRhinoId takes the brep's ReferenceID, linking the new IFC item to the
                        // Rhino object the input refers to.
                        abox.mRhinoId = ghbrep.ReferenceID;
                        mGeneratedObjects.Add(abox);
                        GH_IFCSolidModel ghSolidModel = new GH_IFCSolidModel(abox);
                        DA.SetData(0, ghSolidModel);
                    }
                    else {
                        IfcAdvancedBrep abox = new IfcAdvancedBrep(md, geo, opts);
                        abox.mRhinoId = ghbrep.ReferenceID;
                        mGeneratedObjects.Add(abox);
                        GH_IFCSolidModel ghSolidModel = new GH_IFCSolidModel(abox);
                        DA.SetData(0, ghSolidModel);
                    }
                    setData(belvaFenPriority.Instance.Database, idOffset);
                }
            }
        }
    }
}
