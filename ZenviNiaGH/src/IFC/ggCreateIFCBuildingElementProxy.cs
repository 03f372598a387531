/*
 * Turns a representation item, a host product, optional element data and an optional material into
 * an IFC building element proxy and outputs it. SolveInstance needs both the Location host and the
 * Representation, and outputs nothing if either is missing. The step ids of the shape and of the
 * new proxy collect in one list, which is then passed with the database to setData.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using ZenviNia.Ifc;
using System.IO;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBuildingElementProxy : ggCreateIFCElementGeneric
    {
        public ggCreateIFCBuildingElementProxy()
          : base("prireVik.CreateIFCBuildingElementProxy", "IfcBldElementP", "Create IFC Building Element Proxy", prireVik._ribbon, "Element")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
			pManager.AddGenericParameter("ElementData", "E", "Additional info for element; SHIFT to omit", GH_ParamAccess.item);	
			pManager.AddGeometryParameter("Location", "L", "Location", GH_ParamAccess.item);	
			pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);	
			// ElementData and Material are optional, so only Representation and Location have to
			// be supplied for the component to solve.
			Params.GetParam(1).Optional = Params.GetParam(3).Optional = true;			
        }
		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) 
        {
			pManager.AddGeometryParameter("BldElementP", "B", "BldElementP", GH_ParamAccess.item);
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct host = null;
            if (DA.GetData(2, ref host))
            {
                GH_IFCElemParams data = new GH_IFCElemParams();
                bool set = DA.GetData(1, ref data);
                // Without ElementData a default parameter set is used, and its Guid comes from
                // getGuid called with an empty string.
                if (!set)
                    data.Value.Guid = getGuid("");
                GH_IFCMaterial mat = null;
                GH_IFCRepresentationItem rep = null;
                IfcMaterial material = DA.GetData(3, ref mat) ? mat.Value as IfcMaterial : null;
                if (DA.GetData(0, ref rep))
                {
                    List<int> nested = new List<int>();

                    IfcProduct host2 = host.Value as IfcProduct;
                    // A host with no placement, or one on the XY plane within the database
                    // tolerance, gets a null placement. Otherwise a local placement at the origin,
                    // relative to the factory root placement, is created and shares the nested
                    // list.
                    IfcObjectPlacement place = host2.ObjectPlacement == null || host2.ObjectPlacement.IsXYPlane(host2.Database.Tolerance) ? null : new IfcLocalPlacement(belvaFenPriority.Instance.Database.Factory.RootPlacement, new IfcAxis2Placement3D(host2.Database, Point3d.Origin, nested));

                    IfcBuildingElementProxy bldProx = new IfcBuildingElementProxy(host2, place, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)rep.Value, nested))
                    {
                        GlobalId = data.Value.GlobalId,
                        Name = data.Value.Name,
                        Description = data.Value.Description,
                        ObjectType = data.Value.ObjectType,
                        Tag = data.Value.Tag
                    };
                    bldProx.SetMaterial(material);
                    // The proxy's StepId is appended after construction, so it follows the ids
                    // already in the list from the shape and placement calls.
                    nested.Add(bldProx.StepId);
                    GH_IFCBuildingElement bld = new GH_IFCBuildingElement(bldProx);
                    setData(belvaFenPriority.Instance.Database, nested);
                    DA.SetData(0, bld);
                }
            }
        }
        /// <summary>
        /// Grasshopper finds this component in saved files by this Guid, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{86aa99f2-cbbb-4016-b806-d863cd4a80e9}");
		protected override System.Drawing.Bitmap Icon => Properties.Resources.AddGHComponentBldg;
	}
}
