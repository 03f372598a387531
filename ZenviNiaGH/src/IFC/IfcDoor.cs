/*
 * Defines two Grasshopper components that insert an IfcDoorStandardCase into an IfcWall, using a
 * door type and a placement plane, and output the door wrapped as a building element. Both read
 * their inputs in order and return early when a required one is missing. They then check that the
 * wall yields an orthogonal extrusion, build the door, pass the ids collected during construction
 * to setData, and emit the element. Each component keeps a list of the walls it has consumed, and
 * ClearData resets their Used flag before the next solution. The visible version takes Name and
 * Description as optional text; the hidden one copies identity and labels from an optional
 * element-params input.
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
    /// Component to create an Ifcdoor
    /// </summary>
    public class ggCreateIFCDoorStandardCase : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Every wall this component has used, so ClearData can reset its Used flag on the
        /// next solution.
        /// </summary>
        private List<GH_IFCWall> mListWalls = new List<GH_IFCWall>();
        public ggCreateIFCDoorStandardCase() : base(string.Concat(ggGHConstants.NamePrefix, "Door Standard Case"), "IfcDoor", "IfcDoor Description", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "prireVikDoorStandardCase")) { }
        /// <summary>
        /// Quarternary exposure places the component in the fourth section of its toolbar panel;
        /// the obsolete variant below is hidden so it only loads in existing definitions.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "WALL", "IfcWall Geometry", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcDoorType", "TYPE", "IfcDoorType", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Placement", "PLACE", "Placement", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Description", "Description", GH_ParamAccess.item);
            // Only Name and Description are optional; wall, type and placement are required, and
            // SolveInstance returns with no output if any of them is absent.
            pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Building Element", "ELEM", "Building Element", GH_ParamAccess.item);
        }
        /// <summary>
        /// Before new data is computed, every wall used earlier has Used cleared.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            foreach (GH_IFCWall iW in mListWalls)
                iW.Used = false;
        }

        /// <summary>
        /// Reads the wall first because its database supplies the tolerance for the extrusion
        /// check; type and placement follow, then construction and output.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCWall ghWall = null;
            if (!DA.GetData(0, ref ghWall))
                return;
            DatabaseIfc db = ghWall.Value.Database;
            double tolerance = db.Tolerance, dTol = db.ToleranceAngleRadians;
            GH_IFCDoorType ghDoorType = null;
            if (!DA.GetData(1, ref ghDoorType))
                return;
            Plane location = Plane.Unset;
            if (!DA.GetData(2, ref location))
                return;
            List<int> ids = new List<int>();
            IfcWall wall = ghWall.Value as IfcWall;
            double wallWidth = 0, wallHeight = 0, offsetFromReferenceLine = 0;
            bool success = true;
            // The wall must resolve to an orthogonal extrusion within its database tolerance; a
            // null result ends the solve with an Invalid Geometry warning and no output.
            if(wall.widthOrthogonalExtrusion(out wallWidth, out wallHeight, out offsetFromReferenceLine, out success, wall.Database.Tolerance) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Geometry");
                return;
            }
            // The wrapper's m_H and m_W are passed as the door sizes, the type value is cast to
            // IfcDoorType, and the empty ids list goes into the constructor and is later handed to
            // setData.
            IfcDoorStandardCase ifcDoor = new IfcDoorStandardCase(wall, ghDoorType.Value as IfcDoorType, ghDoorType.m_H, ghDoorType.m_W, location, ids) { Guid = getGuid("") };
            string iName = "", iDescription = "";
            // Name is assigned only when the optional input carries a value, so an unconnected
            // input leaves the door's own default.
            if (DA.GetData(3, ref iName))
                ifcDoor.Name = iName;
            if (DA.GetData(4, ref iDescription))
                ifcDoor.Description = iDescription;
            GH_IFCBuildingElement ifcElevation = new GH_IFCBuildingElement(ifcDoor);
            // The wall's flag is cleared and the wall remembered, so ClearData can clear it again
            // when the component is recomputed.
            ghWall.Used = false;
            mListWalls.Add(ghWall);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, ifcElevation);
        }
        /// <summary>
        /// Fixed identity; Grasshopper matches saved definitions to the component by this value, so
        /// changing it orphans existing instances.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{380c54c8-7b66-44af-8e88-d9c597c42dda}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgf; } }
    }
    /// <summary>
    /// Component to create an Ifcdoor
    /// </summary>
    public class ggCreateIFCDoorStandardCase_OBSOLETE : ggCreateIFCElementGeneric
    {
        private List<GH_IFCWall> mListWalls = new List<GH_IFCWall>();
        public ggCreateIFCDoorStandardCase_OBSOLETE() : base(string.Concat(ggGHConstants.NamePrefix, "Door Standard Case (Obsolete)"), "IfcDoor", "IfcDoor Description", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "prireVikDoorStandardCase")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Wall", "WALL", "IfcWall Geometry", GH_ParamAccess.item);
            // Inputs 1 and 2 share the display name IfcDoorType; index 1 (PARAMS) is read as
            // element params and index 2 (TYPE) as the door type, so indices here are shifted by
            // one from the current component.
            pManager.AddGenericParameter("IfcDoorType", "PARAMS", "IfcDoorParams", GH_ParamAccess.item);
            pManager.AddGenericParameter("IfcDoorType", "TYPE", "IfcDoorType", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Placement", "PLACE", "Placement", GH_ParamAccess.item);
            // Only the params input is optional.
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
            DatabaseIfc db = ghWall.Value.Database;
            double tolerance = db.Tolerance, dTol = db.ToleranceAngleRadians;
            // A fresh params object is created so that, when input 1 is unconnected, its value can
            // still receive a new Guid; when connected, GetData replaces it with the supplied one.
            GH_IFCElemParams ggParam = new GH_IFCElemParams();
            if (!DA.GetData(1, ref ggParam))
                ggParam.Value.Guid = getGuid("");
            GH_IFCDoorType ghDoorType = null;
            if (!DA.GetData(2, ref ghDoorType))
                return;
            Plane iPlacement = Plane.Unset;
            if (!DA.GetData(3, ref iPlacement))
                return;

            List<int> ids = new List<int>();
            IfcWall wall = ghWall.Value as IfcWall;
            double wallWidth = 0, wallHeight = 0, offsetFromReferenceLine = 0;
            bool success = true;
            if (wall.widthOrthogonalExtrusion(out wallWidth, out wallHeight, out offsetFromReferenceLine, out success, wall.Database.Tolerance) == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid Geometry");
                return;
            }
            // GlobalId, Name, Description, Tag and ObjectType all come from the params value,
            // whether supplied or freshly created.
            GH_IFCBuildingElement ifcElevation = new GH_IFCBuildingElement(
                new IfcDoorStandardCase(wall, ghDoorType.Value as IfcDoorType, ghDoorType.m_H, 
                    ghDoorType.m_W, iPlacement, ids) { GlobalId = ggParam.Value.GlobalId, Name = ggParam.Value.Name, Description = ggParam.Value.Description, Tag = ggParam.Value.Tag, ObjectType = ggParam.Value.ObjectType });
            ghWall.Used = false;
            mListWalls.Add(ghWall);
            setData(belvaFenPriority.Instance.Database, ids);
            DA.SetData(0, ifcElevation);
        }
        public override Guid ComponentGuid { get { return new Guid("{5a5a9b84-9da8-44d7-85cb-5b68beecc0dd}"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgf; } }
    }

}
