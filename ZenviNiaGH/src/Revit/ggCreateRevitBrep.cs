/*
 * Converts one brep into an IFC representation item. A solid brep becomes an advanced brep. Any
 * other brep becomes a surface model built from a connected face set of its faces. Either result
 * is recorded in mGeneratedObjects and output in the wrapper type that matches it.
 */
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;
using Rhino;
using Rhino.Geometry;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitBrep : ggGHComp
    {
        public ggCreateRevitBrep() : base(mCategory1Revit + mCategory2Solid, "BOUND", "BOUND", "ZenviNia", "IFC-Rvt") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter("Brep", "B", "Brep to bound", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("BoundedRepresentationItem", "GEO", "Grasshopper Geometry wrapper around IfcGeometricRepresentationItem or IfcTopologyRepresentation", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Brep brep = null;
            if (DA.GetData(0, ref brep))
            {
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                // The closed-solid test decides the IFC form, because only a solid can be written
                // as an advanced brep.
                if (brep.Value.IsSolid)
                {
                    // The solid branch takes its tolerance from the active Rhino document, while
                    // the surface branch below uses the database tolerance.
                    IfcRepresentationItem.GeometryToIfcOptions options = new IfcRepresentationItem.GeometryToIfcOptions(RhinoDoc.ActiveDoc.ModelAbsoluteTolerance, db);
                    IfcAdvancedBrep solid = new IfcAdvancedBrep(db, brep.Value, options);
                    mGeneratedObjects.Add(solid);
                    DA.SetData(0, new GH_IFCGeometricRepresentationItem(solid));
                }
                else
                {
                    // The faces are created from the brep, gathered into one connected face set,
                    // and that set is wrapped as a face-based surface model.
                    IfcFaceBasedSurfaceModel model = new IfcFaceBasedSurfaceModel(new IfcConnectedFaceSet(IfcConnectedFaceSet.CreateFacesFromBrep(db, brep.Value, new IfcRepresentationItem.GeometryToIfcOptions(db.Tolerance, db))));
                    mGeneratedObjects.Add(model);
                    DA.SetData(0, new GH_IFCFaceBasedSurfaceModel(model));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{D67A9501-9B20-49ea-81B5-F3C7F3EBAB7F}"); } }
        protected override Bitmap Icon { get { return Properties.Resources.BRevitBrep; } }
    }
}
