/*
 * Hidden Grasshopper component that unpacks an IFC structural analysis model. It outputs the
 * model's predefined type as text, then sorts the model's structural items into point connections,
 * curve members and surface members. Each group goes to its own list output.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    public class prireVikStructuralAnalysisModelSS : ggGHComp
    {
        public prireVikStructuralAnalysisModelSS() : base("Sub IfcStructuralAnalysisModel", "SubIfcStructuralAnalysisModel", "Element of IfcStructuralAnalysisModel", belvaFenPriority.Category, belvaFenPriority.SubCategory)
        {
            // Setting Hidden and returning GH_Exposure.hidden together keep this component out of
            // sight on the canvas and off the toolbar.
            Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is registered through the IFC product parameter. SolveInstance reads it as
            // a GH_IFCStructuralAnalysisModel.
            pManager.AddGeometryParameter(Param_IFCProduct.NAME, Param_IFCProduct.NICKNAME, Param_IFCProduct.DESCRIPTION, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            int iPredefinedType = pManager.AddTextParameter("Type", "Type", "predefined type", GH_ParamAccess.item);
            int iPoints = pManager.AddGeometryParameter("Points", "Points", "Point Connections", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Curves", "Curves", "Curve Elements", GH_ParamAccess.list);
            pManager.AddGeometryParameter("Surfaces", "Surfaces", "Surface Elements", GH_ParamAccess.list);
            pManager.AddGenericParameter(Param_IFCRelAssociates.NAME, Param_IFCRelAssociates.NICKNAME, Param_IFCRelAssociates.DESCRIPTION, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Base processing runs first, before any output of this component is set.
            base.SolveInstance(DA);
            GH_IFCStructuralAnalysisModel gh_m = null;
            // When no model arrives, nothing is set on any output.
            if (DA.GetData(0, ref gh_m))
            {
                // This is a direct cast, so a wrapped entity of another type throws
                // InvalidCastException. A null Value passes and takes the else branch.
                IfcStructuralAnalysisModel m = (IfcStructuralAnalysisModel)gh_m.Value;
                if (m != null)
                {
                    DA.SetData(0, m.PredefinedType.ToString());
                    IEnumerable<IfcStructuralItem> si = m.StructuralItems;
                    List<IfcStructuralPointConnection> pts = new List<IfcStructuralPointConnection>();
                    List<IfcStructuralSurfaceMember> srfs = new List<IfcStructuralSurfaceMember>();
                    List<IfcStructuralCurveMember> lns = new List<IfcStructuralCurveMember>();
                    // Each item goes only to the first type it matches, tested in the order point
                    // connection, curve member, surface member. An item of none of these types is
                    // left out of all three lists. For example, items of types point, surface,
                    // point give pts=2, lns=0, srfs=1.
                    foreach (IfcStructuralItem item in si)
                    {
                        IfcStructuralPointConnection pt = item as IfcStructuralPointConnection;
                        if (pt != null)
                        { pts.Add(pt); continue; }
                        IfcStructuralCurveMember lne = item as IfcStructuralCurveMember;
                        if (lne != null)
                        { lns.Add(lne); continue; }
                        IfcStructuralSurfaceMember srf = item as IfcStructuralSurfaceMember;
                        if (srf != null)
                        { srfs.Add(srf); continue; }
                    }
                    // Output indices follow the registration order: points at 1, curves at 2,
                    // surfaces at 3. This differs from the order in which the lists are declared
                    // above.
                    DA.SetDataList(1, pts.ConvertAll(l => new GH_IFCStructuralPointConnection(l)));
                    DA.SetDataList(2, lns.ConvertAll(l => new GH_IFCStructuralCurveMember(l)));
                    DA.SetDataList(3, srfs.ConvertAll(l => new GH_IFCStructuralSurfaceMember(l)));
                }
                else
                {
                    // A wrapper holding no model sets the three item outputs to null lists. The
                    // type output at 0 is not set in this branch.
                    DA.SetDataList(1, null);
                    DA.SetDataList(2, null);
                    DA.SetDataList(3, null);
                }
            }
        }
        /// <summary>
        /// This fixed GUID lets Grasshopper recognise the component when a saved definition is
        /// reopened, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("78fe8b0b-c638-4e4c-9134-ea2fec19e40d"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.structuralanalysismodelb; } }


    }
}
