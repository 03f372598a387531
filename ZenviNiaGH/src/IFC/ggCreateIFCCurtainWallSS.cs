/*
 * Creates an IFC curtain wall whose shape comes from a single representation item, placed under a
 * spatial structure host with an optional GlobalId, and outputs it. The component needs both the
 * representation and the host. The wall's StepId is appended to the shape's list, the wall is
 * added to the host, and the list then goes to setData with the database.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurtainWallSS : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCurtainWallSS()
          : base("prireVik.CreateIFCCurtainWallSS", "IfcCWallSS", "Create IFC Curtain Wall with Linear Transition Representation", prireVik._ribbon, "Element")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			// The value wired here is read in SolveInstance as a GH_IFCRepresentationItem, so it
			// has to carry an IFC representation item.
			pManager.AddGeometryParameter("TransitionCurve", "TC", "Profile on Left for Sweep", GH_ParamAccess.item);
			pManager.AddTextParameter("GlobalId", "G", "Global id as string guid.  If not set a new one will be generated", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Location", "L", "Location for Wall", GH_ParamAccess.item);
            // Only GlobalId is optional; without it a new one is generated.
            Params.GetParam(1).Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager) 
        {
			pManager.AddGeometryParameter("CurtainWall", "C", "CurtainWall", GH_ParamAccess.item);
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem rep = null;
            if (DA.GetData<GH_IFCRepresentationItem>(0, ref rep))
            {
                // Read as a plain string; it stays empty when unset and is passed directly to
                // getGuid.
                string globalID = "";
                DA.GetData(1, ref globalID);
                GH_IFCSpatialStructureElement host = null;
                if (DA.GetData(2, ref host))
                {
                    List<int> reps = new List<int>();
                    IfcProduct host2 = host.Value as IfcProduct;
                    // A host placement on the XY plane within tolerance gives a null placement;
                    // otherwise a local placement at point 0,0,0 in the database is created.
                    IfcObjectPlacement place2 = host2.ObjectPlacement.IsXYPlane(host2.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));

                    IfcCurtainWall cw = new IfcCurtainWall(host2, place2, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)rep.Value, reps))
                    {
                        Guid = getGuid(globalID)
                    };
                    reps.Add(cw.StepId);

                    GH_IFCBuildingElement bldElem = new GH_IFCBuildingElement(cw);
                    // Adds the wall to the host's elements before setData runs and before the wall
                    // is output.
                    host.AddElement(bldElem);
                    setData(belvaFenPriority.Instance.Database, reps);
                    DA.SetData(0, bldElem);
                }
            }

        }
        public override Guid ComponentGuid => new Guid("{72215f1e-6714-40e0-b3ec-e55002473132}");
		protected override System.Drawing.Bitmap Icon => Properties.Resources.AddGHComponentBldg;
	}
}
