/*
 * Creates an IFC curtain wall from a representation item, attached to a spatial structure host,
 * with an optional GlobalId, material and property sets, and outputs it. After the wall is built,
 * its StepId joins the shape's list and each supplied property set is related to it. The wall is
 * then added to the host before setData receives the list with the database.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurtainWallGeneric : ggCreateIFCElementGeneric
    {
        public ggCreateIFCCurtainWallGeneric()
          : base("prireVik.CreateIFCCurtainWallGeneric", "IfcCWallG", "Create IFC Curtain Wall with Generic Representation", prireVik._ribbon, "Element")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
		protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
            pManager.AddTextParameter("GlobalId", "G", "Global id as string guid.  If not set a new one will be generated", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Location", "L", "Location for Wall", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            pManager.AddGenericParameter("PropertySet", "PS", "Additional PropertySet on Window", GH_ParamAccess.list);
            // GlobalId, Material and PropertySet may be left empty; Representation and Location
            // are required.
            Params.GetParam(1).Optional = Params.GetParam(3).Optional = Params.GetParam(4).Optional = true;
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
                // Defaults to an empty string, so getGuid is given a value when GlobalId is unset.
                GH_String globalID = new GH_String("");
                DA.GetData(1, ref globalID);
                GH_IFCSpatialStructureElement host = null;
                if (DA.GetData(2, ref host))
                {
                    GH_IFCMaterial mat = null;
                    IfcMaterial material = null;
                    // Input 3 is the material; without it, null reaches SetMaterial.
                    if (DA.GetData(3, ref mat))
                        material = (IfcMaterial)mat.Value;

                    List<int> reps = new List<int>();
                    IfcProduct host2 = host.Value as IfcProduct;
                    // A host placement on the XY plane within tolerance gives a null placement;
                    // otherwise a local placement at point 0,0,0 in the database is created.
                    IfcObjectPlacement place2 = host2.ObjectPlacement.IsXYPlane(host2.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));

                    IfcCurtainWall cw = new IfcCurtainWall(host2, place2, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)rep.Value, reps))
                    {
                        Guid = getGuid(globalID.Value)
                    };
                    cw.SetMaterial(material);
                    if(cw != null)
                    {
                        reps.Add(cw.StepId);
                        List<GH_IFCPropertySet> psets = new List<GH_IFCPropertySet>();
                        // Each property set is cast to IfcPropertySet and linked to the wall
                        // through RelateObjectDefinition; an empty or missing list leaves the wall
                        // without extra property sets.
                        if(DA.GetDataList(4, psets))
                        {
                            for (int i = 0; i < psets.Count; i++)
                                (psets[i].Value as IfcPropertySet).RelateObjectDefinition(cw);
                        }
                    }
                    GH_IFCBuildingElement bldElem = new GH_IFCBuildingElement(cw);
                    // Registers the wall with the host before the step ids are handed to setData.
                    host.AddElement(bldElem);
                    setData(belvaFenPriority.Instance.Database, reps);
                    DA.SetData(0, bldElem);
                }
            }

        }
        public override Guid ComponentGuid => new Guid("{ace6473a-0ffd-4d31-ba69-d842913cd4e0}");
		protected override System.Drawing.Bitmap Icon => Properties.Resources.AddGHComponentBldg;
	}
}
