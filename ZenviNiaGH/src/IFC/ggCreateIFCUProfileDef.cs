/*
 * Grasshopper component that builds an IFC U-shape profile definition in the shared database from
 * numeric dimensions. Depth, width, web thickness and flange thickness must all be supplied, while
 * fillet radius, edge radius and slope default to 0. An optional plane is reduced to a 2D
 * placement, and the boolean picks AREA or CURVE. The ids collected while creating the placement
 * and profile go to setData with the database.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCUProfileDef : ggGHComp
    {
        public ggCreateIFCUProfileDef() : base(ao.bla + awn.uzl(322263), awn.uzl(322190), awn.uzl(322196), ao.bkx, ao.blc + awn.uzl(320805)) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.quinary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(awn.uzl(320919), awn.uzl(317612), awn.uzl(317610), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(317628), awn.uzl(318282), awn.uzl(317628), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(318307), awn.uzl(317416), awn.uzl(318307), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(317430), awn.uzl(317416), awn.uzl(317426), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(317320), awn.uzl(317331), awn.uzl(317005), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(317047), awn.uzl(317054), awn.uzl(316950), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(awn.uzl(316952), awn.uzl(316965), awn.uzl(316963), GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(awn.uzl(316985), awn.uzl(317123), awn.uzl(317121), GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter(awn.uzl(317086), awn.uzl(315606), awn.uzl(315604), GH_ParamAccess.item, true);
            pManager.AddPlaneParameter(awn.uzl(316161), awn.uzl(316177), awn.uzl(316191), GH_ParamAccess.item);
            // Name, fillet radius, edge radius, slope, type flag and plane are optional. The
            // radius and slope inputs default to 0 and the flag defaults to true.
            pManager[0].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(316369), awn.uzl(314655), awn.uzl(314662), GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // Any exception in the solve is caught below and shown as an error, followed by the
            // exception's message and stack trace.
            try
            {
                base.SolveInstance(DA);
                string sName = "";
                double dDepth = 0, dWidth = 0, dWebThickness = 0, dFlangeThickness = 0, dFilletRadius = 0, dEdgeRadius = 0, dSlope = 0;
                Grasshopper.Kernel.Types.GH_Boolean dType = new Grasshopper.Kernel.Types.GH_Boolean(true);
                List<int> linkedObjIds = new List<int>();
                // Without a name input, sName stays empty.
                DA.GetData(0, ref sName);
                // Depth gates everything, so without it nothing is output.
                if (DA.GetData(1, ref dDepth))
                {
                    DA.GetData(8, ref dType);
                    IfcAxis2Placement2D ifcP = null;
                    Grasshopper.Kernel.Types.GH_Plane fPosition = null;
                    if (DA.GetData(9, ref fPosition))
                    {
                        // Only the plane's origin X, Y and its X axis X, Y are kept. A plane at
                        // (5, 3, 10) with X axis (1, 0, 0) becomes point (5, 3) and direction (1,
                        // 0). The plane is converted before inputs 2 to 4 are checked.
                        ifcP = new IfcAxis2Placement2D(belvaFenPriority.Instance.Database, new Rhino.Geometry.Point2d(fPosition.Value.Origin.X, fPosition.Value.Origin.Y), new Rhino.Geometry.Vector2d(fPosition.Value.XAxis.X, fPosition.Value.XAxis.Y), linkedObjIds);
                    }
                    // && stops at the first missing value, so width, web thickness and flange
                    // thickness must all be present. If any one is missing, there is no output and
                    // no message.
                    if (DA.GetData(2, ref dWidth) && DA.GetData(3, ref dWebThickness) && DA.GetData(4, ref dFlangeThickness))
                    {
                        DA.GetData(5, ref dFilletRadius);
                        DA.GetData(6, ref dEdgeRadius);
                        DA.GetData(7, ref dSlope);
                        // dType.Value true gives AREA and false gives CURVE. Position is null when
                        // no plane was supplied.
                        IfcUShapeProfileDef pd = new IfcUShapeProfileDef(belvaFenPriority.Instance.Database, sName, dDepth, dWidth, dWebThickness, dFlangeThickness, dFilletRadius, dEdgeRadius, dSlope, linkedObjIds) { ProfileType = dType.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE, Position = ifcP };
                        DA.SetData(0, new GH_IFCProfileDef(pd));
                        base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                    }
                }
            }
            catch (Exception e) { AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, awn.uzl(314816) + e.Message + e.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(314846)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vee; } }
    }
}
