/*
 * Builds an IfcCurtainWallType in the shared database from a name, optional naming fields and an
 * optional styling input. The styling input decides how the type is dressed. A representation map
 * is added to its RepresentationMaps, a material layer set becomes its material, and a single
 * material layer is first wrapped in a new layer set. Any other styling input raises an error and
 * produces nothing, while a missing styling input gives a bare type. Ids of the entities created
 * here are collected and passed to setData before the wrapped type is output.
 */
using System.Collections.Generic ;
using System ;
using System.Drawing ;
using Grasshopper.Kernel ;
using Grasshopper.Kernel.Parameters ;
using Grasshopper.Kernel.Types ;

using ZenviNia.Ifc ;
using Rhino.Geometry ;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCurtainWallType : ggGuidCompIFC
    {
	    public ggCreateIFCCurtainWallType() : base( string.Concat(ggGHConstants.NamePrefix, "CurtainWallType"), "IfcCurtainWallType",
		    "Create IfcCurtainWallType", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Building")) {}

        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary ; } }
       public override System.Guid ComponentGuid { get { return new System.Guid("{0FABB71C-D558-40D8-A314-DBE3ED736457}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.CurtainWallType; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Geometry", "G", "Styling Options Geometry to display IfcCurtainWall", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "Optional IFC Globally Unique Identifier - GUID", GH_ParamAccess.item, "") ;
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item) ;
            pManager.AddTextParameter("Description", "D", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "ET", "ElementType", GH_ParamAccess.item);
            // Only Name, at index 2, is required; leaving Geometry out takes the path that builds
            // a type with no styling.
            pManager[0].Optional = pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("CurtainWallType", "CT", "CurtainWallType", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            string globalId = "", Name = "";
            List<int> entities = new List<int>() ;
            // The GUID is read before the name check and passed to getGuid in each branch that
            // builds a type.
            DA.GetData(1, ref globalId) ;
            // Without a name nothing is built and the output stays empty.
            if (DA.GetData(2, ref Name))
            {
                string Description = "", Tag = "", elementType = "";
                DA.GetData(3, ref Description);
                DA.GetData(4, ref Tag) ;
                IfcCurtainWallTypeEnum ct = String.IsNullOrEmpty(elementType) ? IfcCurtainWallTypeEnum.NOTDEFINED : IfcCurtainWallTypeEnum.USERDEFINED;
                IfcCurtainWallType cx = null ;
                IGH_Goo goo = null;
                // The styling input is tested against three wrapper types in turn, and the first
                // match decides the branch.
                if(DA.GetData(0, ref goo))
                {
                    GH_IFCRepresentationMap ghrm = goo as GH_IFCRepresentationMap;
                    if(ghrm != null)
                    {
                        cx = new IfcCurtainWallType(belvaFenPriority.Instance.Database, Name, ct) { Guid = getGuid(globalId), Description = Description, Tag = Tag };
                        // The map is attached as it is held; nothing new is created, so no extra
                        // id joins the list.
                        cx.RepresentationMaps.Add((IfcRepresentationMap)ghrm.Value);
                    }
                    else
                    {
                        GH_IFCMaterialLayerSet ghml = goo as GH_IFCMaterialLayerSet;
                        if (ghml != null)
                        {
                            cx = new IfcCurtainWallType(belvaFenPriority.Instance.Database, Name, ct) { Guid = getGuid(globalId), Description = Description, Tag = Tag };
                            // An existing layer set is assigned as it is and, like the
                            // representation map, its id is not added to the list.
                            cx.SetMaterial(ghml.Value as IfcMaterialLayerSet);
                        }
                        else
                        {
                            GH_IFCMaterialLayer ghl = goo as GH_IFCMaterialLayer;
                            if (ghl == null)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No valid Styling Geometry provided");
                                return;
                            }

                            // A lone layer is wrapped in a new set carrying the type's name and
                            // description; the set is created before the type, so its id goes into
                            // the list first.
                            IfcMaterialLayerSet ifcSet = new IfcMaterialLayerSet(ghl.Value as IfcMaterialLayer, Name) { Description = Description };
                            entities.Add(ifcSet.StepId);
                            cx = new IfcCurtainWallType(belvaFenPriority.Instance.Database, Name, ct) { Guid = getGuid(globalId), Description = Description, Tag = Tag };
                            cx.SetMaterial(ifcSet);
                        }
                    }
                }
                else
                    cx = new IfcCurtainWallType(belvaFenPriority.Instance.Database, Name, ct) { Guid = getGuid(globalId), Description = Description, Tag = Tag};
                if (cx == null)
                    return;
                // ElementType is applied only when input 5 holds a non-empty string, after the
                // type exists in whichever branch built it.
                if(DA.GetData(5, ref elementType) && !string.IsNullOrEmpty(elementType))
                    cx.ElementType = elementType;

                // The type's id is added last, so when a layer was wrapped the list holds the new
                // set first, then the type.
                entities.Add(cx.StepId);

                GH_IFCCurtainWallType ghCurtainwallType = new GH_IFCCurtainWallType(cx);
                // setData receives the shared database together with the ids gathered in this
                // call, before the wrapped type is set on the output.
                setData(belvaFenPriority.Instance.Database, entities);
                DA.SetData(0, ghCurtainwallType);
            }
	    }
    }
}
