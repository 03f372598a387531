/*
 * Builds an IfcBoundingBox from a corner point and three lengths in the shared belvaFenPriority
 * database, and outputs it wrapped as a GH_IFCGeometricRepresentationItem. SolveInstance reads the
 * four inputs and rejects non-positive lengths. It then constructs the box with an ids list and
 * passes that list and the database to setData.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBoundingBox : ggGHComp
    {
        public ggCreateIFCBoundingBox() : base("ggCreateIFCBoundingBox", "IFCBoundingBox", "Inserts a simple IfcBoundingBox", "prireVik", "Curve")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Defaults to the world origin, so this input may be left unconnected.
            pManager.AddPointParameter("Origin", "Origin", "Origin of the Box", GH_ParamAccess.item, Point3d.Origin);
            // Height, Width and Depth are passed to the IfcBoundingBox constructor in this order,
            // matching X, Y and Z as the input descriptions state.
            pManager.AddNumberParameter("Height", "Height", "Length in Direction of X-Coordinate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "Width", "Length in Direction of Y-Coordinate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "Depth", "Length in Direction of Z-Coordinate", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Tabular", "Tabular", "Ifc Bounding Box", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_Point ptOrigin = new GH_Point();
            GH_Number ghHeight = null, ghWidth = null, ghDepth = null;
            // The && chain stops at the first input that yields nothing, so a missing dimension
            // leaves the output empty without any message.
            if (DA.GetData(0, ref ptOrigin) && ptOrigin.IsValid && DA.GetData(1, ref ghHeight) && DA.GetData(2, ref ghWidth) && DA.GetData(3, ref ghDepth))
            {
                // Zero counts as invalid: a 0 × 3 × 4 box stops here with an error and no output.
                if (ghHeight.Value <= 0 || ghWidth.Value <= 0 || ghDepth.Value <= 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Dimensions of bounding box must be positive");
                    return;
                }
                List<int> ids = new List<int>();
                Point3d origin = ptOrigin.Value;
                IfcBoundingBox boundingBox = new IfcBoundingBox(belvaFenPriority.Instance.Database, origin, ghHeight.Value, ghWidth.Value, ghDepth.Value, ids);
                DA.SetData(0, new GH_IFCGeometricRepresentationItem(boundingBox));
                // The same database instance the box was created in is passed along with its ids.
                setData(belvaFenPriority.Instance.Database, ids);
            }
        }

        public override Guid ComponentGuid => new Guid("5a6ea64a-9fa5-436d-984d-a2df99142a98");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vej;
    }
}
