/*
 * Places IFC geometry. One component joins representation items into a body shape representation.
 * Two others turn a representation map into a mapped item, positioned either by a Rhino plane or
 * by a ready-made transformation operator. In the plane version, the world-XY-to-plane transform
 * is handed, together with the id list, to `IfcCartesianTransformationOperator3D.construct` in
 * `belvaFenPriority.Instance.Database`. The mapped item's id is appended only after that call
 * returns. Both mapped item components finish by passing the database and the id list to
 * `setData`.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GHG = Grasshopper.GUI.Canvas;
using ZenviNia.Ifc;
using Rhino.Geometry;
using System.Linq;
#endregion Usings

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Hidden component that gathers representation items from its list input into a single body
    /// shape representation.
    /// </summary>
    public class ggCreateIFCShapeRepresentation_OBSOLETE : ggGHComp
    {
        public ggCreateIFCShapeRepresentation_OBSOLETE() : base("CreateIFCShapeRepresenation", "ShapeRep", "Create Ifc Shape Representation object\nObsolete", belvaFenPriority.Name, "OBSOLETE") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "IFC Representation", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("ShapeRepresentation", "SR", "ShapeRepresentation", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCRepresentationItem> reps = new List<GH_IFCRepresentationItem>();
            if (DA.GetDataList(0, reps))
            {
                // The first item seeds the representation through `constructBody`; `Skip(1)` then
                // appends the rest in order. Inputs A, B, C give a body built from A, with B and C
                // added to `Items`. Because of the `as` cast, a value that is not an
                // `IfcRepresentationItem` is passed on as null.
                IfcShapeRepresentation rep = IfcShapeRepresentation.constructBody(((GH_IFCRepresentationItem)reps[0]).Value as IfcRepresentationItem);
                foreach (GH_IFCRepresentationItem item in reps.Skip(1))
                    rep.Items.Add(item.Value as IfcRepresentationItem);
                GH_IFCShapeModel ghr = new GH_IFCShapeModel(rep);
                // The whole representation goes to `setData`, not a list of step ids.
                setData(rep);
                DA.SetData(0, ghr);
            }
        }
        public override Guid ComponentGuid => new Guid("e7e600b2-8c39-4220-a772-0841f0bc9fc6");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ShapeRep_27_24x24;
    }

    public class ggCreateIFCMappedItem : ggGHComp
    {
        public ggCreateIFCMappedItem() : base("CreateIFCMappedItem", "MappedItem", "Create Ifc MappedItem object", belvaFenPriority.Name, "04:Representation") { }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("MappingSource", "MS", "IFC Representation item or map to be positioned", GH_ParamAccess.item);
            // The plane defaults to world XY, which makes the plane-to-plane transform the
            // identity when nothing is wired in.
            pManager.AddPlaneParameter("Plane", "P", "Plane", GH_ParamAccess.item, Plane.WorldXY);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("MappedItem", "MI", "MappedItem", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationMap map = null;
            // Nothing is created or output unless the mapping source delivers a representation
            // map.
            if (DA.GetData(0, ref map))
            {
                // Starts from world XY, so a failed plane read keeps the identity placement.
                Plane plane = Plane.WorldXY;
                DA.GetData(1, ref plane);
                List<int> pids = new List<int>();
                plane.Origin = plane.Origin;
                // `PlaneToPlane` from world XY maps the map's local axes onto the given plane. A
                // plane with world axes and origin (10,0,0) yields a pure translation of 10 along
                // X. `construct` receives the same id list that the mapped item's id joins next.
                IfcMappedItem mi = new IfcMappedItem(map.Value as IfcRepresentationMap, IfcCartesianTransformationOperator3D.construct(belvaFenPriority.Instance.Database, Transform.PlaneToPlane(Plane.WorldXY, plane), pids));
                // The mapped item's id is appended after any ids added during operator
                // construction.
                pids.Add(mi.StepId);
                GH_IFCRepresentationItem ghRepeI = new GH_IFCRepresentationItem(mi);
                setData(belvaFenPriority.Instance.Database, pids);
                DA.SetData(0, ghRepeI);
            }
        }
        public override Guid ComponentGuid => new Guid("b5e2c910-7413-48bf-9f9e-59d83c7a58c1");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ShapeRep_27_24x24;
    }
    /// <summary>
    /// Hidden variant where the placement comes from an existing cartesian transformation operator
    /// instead of a plane.
    /// </summary>
    public class ggCreateIFCMappedItemCTO : ggGHComp
    {
        public ggCreateIFCMappedItemCTO() : base("CreateIFCMappedItemCTO", "MappedItemCTO", "Create Ifc MappedItem object", belvaFenPriority.Name, "04:Representation") { }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("MappingSource", "MS", "IFC Representation item or map to be positioned", GH_ParamAccess.item);
            pManager.AddGenericParameter("Operator", "CO", "Operator", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("MappedItem", "MI", "MappedItem", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationMap map = null;
            if (DA.GetData(0, ref map))
            {           
                GH_IFCCartesianTransformationOperator coGH = null;
                // Both the map and the operator must deliver data; a missing operator leaves the
                // output empty.
                if (DA.GetData(1, ref coGH))
                {
                    List<int> pids = new List<int>();
                    // The `as` casts yield null when the wrapped values are not an
                    // `IfcRepresentationMap` or an `IfcCartesianTransformationOperator`.
                    IfcMappedItem mi = new IfcMappedItem(map.Value as IfcRepresentationMap, coGH.Value as IfcCartesianTransformationOperator);
                    // Only the mapped item's id is recorded here, since the operator entity
                    // already exists.
                    pids.Add(mi.StepId);
                    GH_IFCRepresentationItem ghRepeI = new GH_IFCRepresentationItem(mi);
                    setData(belvaFenPriority.Instance.Database, pids);
                    DA.SetData(0, ghRepeI);
                }
            }
        }
        public override Guid ComponentGuid => new Guid("e9529972-8180-4388-8a19-fe028fe50763");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ShapeRep_27_24x24;
    }
}
