/*
 * Edits an existing IFC local placement in place and passes it on. An optional object placement
 * input replaces what the placement is placed relative to. An optional plane input replaces its
 * relative placement with a new 3D axis placement built in the same database. An input that
 * supplies nothing leaves the matching property as it was, and the same placement object, now
 * changed, is wrapped for the output.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
    {
    public class ggModifyIFCLocalPlacement : ggGHComp
        {
        public ggModifyIFCLocalPlacement() : base(string.Concat(ggGHConstants.NamePrefix, "CreateIFCLocalPlacement"), "Modifify existing or create new IFCLocalPlacement", "LocPlace", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Admin")) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
            {
            int index0 = pManager.AddGenericParameter("IFCLocalPlacement", "LocPlace", "IFCLocalPlacement to modify", GH_ParamAccess.item);
            // Inputs 1 and 2 are optional, so the component runs with only a placement; GetData
            // then returns false for them and nothing is written.
            int index = pManager.AddGenericParameter("IfcObjectPlacement", "ObjPlace", "If supplied, sets IfcLocalPlacement's placementRelTo to this", GH_ParamAccess.item);
            pManager[index].Optional = true;
            index = pManager.AddPlaneParameter("Plane", "Plane", "If supplied sets IfcLocalPlacement's relativePlacement to a new IfcAxis2Placement3D based on supplied plane", GH_ParamAccess.item);
            pManager[index].Optional = true;
            }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
            {
            pManager.AddGenericParameter("IFCLocalPlacement", "LocPlace", "IFCLocalPlacement", GH_ParamAccess.item);
            }
        protected override void SolveInstance(IGH_DataAccess DA)
            {
            base.SolveInstance(DA);
            GH_IFCLocalPlacement ghLocPlace = null;
            if (DA.GetData(0, ref ghLocPlace))
                {
                IfcLocalPlacement locPlace = ghLocPlace.Value as IfcLocalPlacement;
                GH_IFCObjectPlacement ghop = null;
                if(DA.GetData(1, ref ghop))
                    locPlace.PlacementRelTo = ghop.Value as IfcObjectPlacement;
                // Plane.Unset only fills the ref argument; it is overwritten when input 2 carries
                // a plane and is otherwise never used.
                Plane pl = Plane.Unset;
                if (DA.GetData(2, ref pl))
                    {
                    // The axis placement is created in the placement's own database, so both
                    // entities belong to the same IFC model.
                    IfcAxis2Placement3D ap = new IfcAxis2Placement3D(locPlace.Database, pl);
                    locPlace.RelativePlacement = ap;
                    // The new axis placement is also handed to the base component's setData.
                    setData(ap);
                    }
                DA.SetData(0, new GH_IFCLocalPlacement(locPlace));
                }
            }
        public override Guid ComponentGuid { get { return new Guid("7ECDC03C-0A90-4EFD-B5F6-C200BE809980"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Mesh; } }
        }
    }
