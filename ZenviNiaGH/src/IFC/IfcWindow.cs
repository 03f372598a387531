/*
 * Defines two Grasshopper components that insert an IfcWindowStandardCase into an IfcWall from a
 * window type and a placement plane, and output it as a building element. The flow matches the
 * door components: required inputs are read in order, the wall must yield an orthogonal extrusion,
 * the window is built, its ids go to setData, and the wall is recorded for ClearData to reset its
 * Used flag. They differ in sizing. When the type wrapper's m_H is below the database tolerance
 * and the type has representation maps, both sizes are measured from the maps' combined bounding
 * box. The hidden variant takes identity and labels from an optional params input instead of Name
 * and Description text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using System.Windows.Forms;
using Rhino.UI;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Component to create an IfcWindow
    /// </summary>
    public class ggCreateIFCWindowStandardCase : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Walls used by this component, kept so ClearData can reset their Used flag.
        /// </summary>
        private List<GH_IFCWall> mListWalls = new List<GH_IFCWall>();
        public ggCreateIFCWindowStandardCase() : base(string.Concat(ggGHConstants.NamePrefix, "Window Standard Case"), "IfcWindow", "IfcWindow Description", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "prireVikWindowStandardCase")) { }
        /// <summary>
        /// Fourth toolbar section; the obsolete counterpart is hidden.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "WALL", "IfcWall Geometry", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcWindowType", "TYPE", "IfcWindowType", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Placement", "PLACE", "Placement", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            // Name and Description are optional; wall, type and placement are required.
            pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building Element", "ELEM", "Building Element", GH_ParamAccess.item);
        }
        /// <summary>
        /// Runs before each recompute and clears Used on every wall this component has recorded.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            foreach (GH_IFCWall iW in mListWalls)
                iW.Used = false;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCWall ghWall = null;
            if (!DA.GetData(0, ref ghWall))
                return;
            // The wall's database tolerance is used for the extrusion check, the size threshold
            // and the bounding box computation; wall and ghWall.Value are the same object, so
            // later reads of wall.Database give the same value.
            double tol = ghWall.Value.Database.Tolerance;
            GH_IFCWindowType ghType = null;
            if (!DA.GetData(1, ref ghType))
                return;
            Plane placement = Plane.Unset;
            if (!DA.GetData(2, ref placement))
                return;

            List<int> ids = new List<int>();
            IfcWall wall = ghWall.Value as IfcWall;
            double wallWidth = 0, wallHeight = 0, offsetFromReferenceLine = 0;
            bool success = true;
            // A null extrusion ends the solve with an Invalid Geometry warning and no output.
            if (wall.widthOrthogonalExtrusion(out wallWidth, out wallHeight, out offsetFromReferenceLine, out success, tol) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Geometry");
                return;
            }
            IfcWindowType windowType = ghType.Value as IfcWindowType;
            // wt takes m_H and ht takes m_W; these two values are passed to the constructor in
            // that order.
            double wt = ghType.m_H, ht = ghType.m_W;
            // The fallback runs only when wt is effectively zero and maps exist; with zero sizes
            // and no maps, the zeros are passed on unchanged.
            if (wt < wall.Database.Tolerance && windowType.RepresentationMaps.Count > 0)
            {
                // Starting from the empty box, each Union grows it to cover another map, so the
                // result spans all maps together.
                BoundingBox bbox = BoundingBox.Empty;
                foreach (IfcRepresentationMap map in windowType.RepresentationMaps)
                    bbox.Union(map.ComputeBoundingBox(true, tol));
                // Height is the Z extent and width the X extent: maps spanning Z 0 to 1.2 and X
                // -0.45 to 0.45 give wt 1.2 and ht 0.9.
                wt = bbox.Max.Z - bbox.Min.Z;
                ht = bbox.Max.X - bbox.Min.X;
            }
            // The Guid comes from getGuid(""), and ids is filled during construction for setData
            // below.
            IfcWindowStandardCase ifcWindow = new IfcWindowStandardCase(wall, windowType, wt, ht, placement, ids) { Guid = getGuid("") };
            string iName = "", iDescription = "";
            if (DA.GetData(3, ref iName))
                ifcWindow.Name = iName;
            if (DA.GetData(4, ref iDescription))
                ifcWindow.Description = iDescription;
            GH_IFCBuildingElement ifcElevation = new GH_IFCBuildingElement(ifcWindow);
            // setData receives the shared database from belvaFenPriority.Instance together with
            // this window's ids, before the output is set.
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, ifcElevation);
            // The wall is recorded after output so ClearData can reset its flag on the next
            // solution.
            ghWall.Used = false;
            mListWalls.Add(ghWall);
        }
        public override Guid ComponentGuid { get { return new Guid("{FCAB952F-329B-44A3-983C-66121D025CF6}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
    /// <summary>
    /// Component to create an IfcWindow
    /// </summary>
    public class ggCreateIFCWindowStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        private List<GH_IFCWall> mListWalls = new List<GH_IFCWall>();
        public ggCreateIFCWindowStandardCase_OBSOLETE() : base(string.Concat(ggGHConstants.NamePrefix, "Window Standard Case (Obsolete)"), "IfcWindow", "IfcWindow Description", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "prireVikWindowStandardCase")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "WALL", "IfcWall Geometry", GH_ParamAccess.item);
            // Inputs 1 and 2 share the display name IfcWindowType; index 1 is read as element
            // params and index 2 as the window type.
            pManager.AddGenericParameter("IfcWindowType", "PARAMS", "IfcWindowParams", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcWindowType", "TYPE", "IfcWindowType", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Placement", "PLACE", "Placement", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building Element", "ELEM", "Building Element", GH_ParamAccess.item);
        }
        public override void ClearData()
        {
            base.ClearData();
            foreach (GH_IFCWall iW in mListWalls)
                iW.Used = false;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCWall ghWall = null;
            if (!DA.GetData(0, ref ghWall))
                return;
            double tol = ghWall.Value.Database.Tolerance;
            GH_IFCElemParams ggParam = new GH_IFCElemParams();
            // An unconnected params input leaves the fresh object in place and gives it a new
            // Guid; a connected one replaces it.
            if (!DA.GetData(1, ref ggParam))
                ggParam.Value.Guid = getGuid("");
            GH_IFCWindowType ghType = null;
            if (!DA.GetData(2, ref ghType))
                return;
            Plane placement = Plane.Unset;
            if (!DA.GetData(3, ref placement))
                return;

            List<int> ids = new List<int>();
            IfcWall wall = ghWall.Value as IfcWall;
            double wallWidth = 0, wallHeight = 0, offsetFromReferenceLine = 0;
            bool success = true;
            if (wall.widthOrthogonalExtrusion(out wallWidth, out wallHeight, out offsetFromReferenceLine, out success, tol) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Geometry");
                return;
            }
            IfcWindowType windowType = ghType.Value as IfcWindowType;
            double wt = ghType.m_H, ht = ghType.m_W;
            // Same size fallback as the current component: an effectively zero m_H with
            // representation maps present switches to bounding box extents.
            if (wt < wall.Database.Tolerance && windowType.RepresentationMaps.Count > 0)
            {
                BoundingBox bbox = BoundingBox.Empty;
                foreach (IfcRepresentationMap map in windowType.RepresentationMaps)
                    bbox.Union(map.ComputeBoundingBox(true, tol));
                wt = bbox.Max.Z - bbox.Min.Z;
                ht = bbox.Max.X - bbox.Min.X;
            }
            GH_IFCBuildingElement ifcElevation = new GH_IFCBuildingElement(
                new IfcWindowStandardCase(wall, windowType, wt, ht, placement, ids) { GlobalId = ggParam.Value.GlobalId, Name = ggParam.Value.Name, Description = ggParam.Value.Description, Tag = ggParam.Value.Tag, ObjectType = ggParam.Value.ObjectType });
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, ifcElevation);
            ghWall.Used = false;
            mListWalls.Add(ghWall);
        }
        public override Guid ComponentGuid { get { return new Guid("{7678EAC5-5897-419F-A119-FBA44574B50D}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vdh; } }
    }
}
