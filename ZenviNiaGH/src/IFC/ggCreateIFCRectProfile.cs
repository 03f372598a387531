/*
 * Builds an IFC rectangle profile definition in the shared database from a name, an AREA/CURVE
 * flag, an optional IFC 2D placement and a width with an optional height. The name and the width
 * gate everything: if either is missing, no output is set and no message is raised. The new
 * profile is output wrapped in GH_IFCProfileDef, and setData receives the database with the ids
 * collected by the constructor.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRectProfile : ggGHComp
    {
        public ggCreateIFCRectProfile() : base(ao.bla + awn.uzl(314761), awn.uzl(314815), awn.uzl(314442), ao.bkx, ao.blc + awn.uzl(314479)) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(awn.uzl(314576), awn.uzl(314612), awn.uzl(310696), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(310717), awn.uzl(310351), awn.uzl(310349), GH_ParamAccess.item, true);
            pManager.AddGeometryParameter(awn.uzl(310274), awn.uzl(310066), awn.uzl(310274), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(306843), awn.uzl(305302), awn.uzl(306843), GH_ParamAccess.item);
            pManager.AddNumberParameter(awn.uzl(305300), awn.uzl(305935), awn.uzl(305300), GH_ParamAccess.item);

            // Placement, width and height are optional on the canvas, but SolveInstance still
            // needs a width to produce anything.
            Params.Input[2].Optional = Params.Input[3].Optional = Params.Input[4].Optional = true;
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(305983), awn.uzl(306082), awn.uzl(305983), GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string sName = "";
            if (DA.GetData(0, ref sName))
            {
                bool bCreateProfileType = true;
                DA.GetData(1, ref bCreateProfileType);
                IfcAxis2Placement2D ifcP = null;
                GH_IFCAxis2Placement2D fPosition = null;
                // Position stays null unless input 2 converts to a GH_IFCAxis2Placement2D.
                if (DA.GetData(2, ref fPosition))
                    ifcP = ((IfcAxis2Placement2D)(fPosition).Value);
                double dWidth = 0;
                if (DA.GetData(3, ref dWidth))
                {
                    // Height starts as the width, so a width of 200 with no height gives a 200 by
                    // 200 square.
                    double dHeight = dWidth;
                    DA.GetData(4, ref dHeight);
                    List<int> linkedObjIds = new List<int>();
                    // The initializer sets ProfileType and Position after the constructor runs, so
                    // both replace whatever the constructor set.
                    IfcRectangleProfileDef pd = new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, sName, dWidth, dHeight, linkedObjIds) { ProfileType = (bCreateProfileType ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE), Position = ifcP };
                    DA.SetData(0, new GH_IFCProfileDef(pd));
                    base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(305755)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgj; } }
    }
}
