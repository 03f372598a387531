/*
 * Builds an IfcCoveringType from a predefined-type index, a material input and naming fields, and
 * outputs it wrapped for Grasshopper. Input registration publishes the local CoveringTypeEnum
 * names as named values on the integer input. SolveInstance turns the chosen index back into a
 * name and looks up the IfcCoveringTypeEnum member with that name. The material input must be a
 * layer set or a single layer; a single layer is first wrapped into a new set. Step ids of the
 * entities created here are gathered into a list and passed with the shared database to setData
 * before the output is set.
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
    public class ggCreateIFCCoveringType : ggGuidCompIFC
    {
	    public ggCreateIFCCoveringType() : base( string.Concat(ggGHConstants.NamePrefix, "CoveringType"), "IfcCoveringType",
		    "Create IfcCoveringType", ggGHConstants.Category, string.Concat(ggGHConstants.SubCategoryPrefix, "Building")) {}

        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
       public override System.Guid ComponentGuid { get { return new System.Guid("{EDCB4FEE-B599-42BD-9437-A7A2429F3225}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.CoveringType; } }

        /// <summary>
        /// Member order sets the integer index the Type input takes: 0 is CEILING, 6 is USERDEFINED
        /// and the default 7 is NOTDEFINED, with INSULATION through WRAPPING at 8 to 11.
        /// </summary>
        public enum CoveringTypeEnum { CEILING, CLADDING, FLOORING, MOLDING, ROOFING, SKIRTINGBOARD, USERDEFINED, NOTDEFINED, INSULATION, MEMBRANE, SLEEVING, WRAPPING }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // One name array feeds both the description text and the named values, so the list the
            // user sees lines up with the index that SolveInstance casts back.
            string[] names = Enum.GetNames(typeof(CoveringTypeEnum));
            string btype = ggGHBasic.ListPaths(names);
            pManager.AddIntegerParameter("Type", "T", "Type Id:" + btype, GH_ParamAccess.item, 7);
            Param_Integer p = pManager[0] as Param_Integer;
            ggGHBasic.AddNamedValues(p, names);

            pManager.AddGenericParameter("Material", "M", "Styling Options Geometry to display IfcCovering", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "GUID", "Optional IFC Globally Unique Identifier - GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "Optional Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Optional Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "ET", "Optional ElementType", GH_ParamAccess.item);
            // Indices 2, 4, 5 and 6 are GUID, Description, Tag and ElementType; Type, Material and
            // Name stay required, though Type falls back to 7 when unconnected.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Covering", "C", "Covering", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            int iss = 0;
            if (DA.GetData(0, ref iss))
            {
                IfcCoveringTypeEnum ict = IfcCoveringTypeEnum.NOTDEFINED;
                try
                {
                    // Mapping goes by member name, not by number: index 2 becomes "FLOORING",
                    // which is then parsed into IfcCoveringTypeEnum, so the two enums need not
                    // share an order; an index outside 0 to 11 has no name and ToString yields its
                    // digits instead.
                    CoveringTypeEnum t = (CoveringTypeEnum)iss;
                    Enum.TryParse<IfcCoveringTypeEnum>(t.ToString(), out ict);
                }
                catch (Exception) { }

                List<int> entities = new List<int>();
                IGH_Goo goo = null;
                string globalId = "", Name = "", Description = "", Tag = "", elementType = "";
                // Name and Material must both arrive; if either is missing, no covering is built
                // and the output stays empty.
                if (DA.GetData(3, ref Name) && DA.GetData(1, ref goo))
                {
                    DA.GetData(4, ref Description);
                    IfcMaterialLayerSet ifcSet = null;
                    // A layer set input is used as it stands and its step id is not added, so only
                    // entities made in this call reach setData.
                    GH_IFCMaterialLayerSet set = goo as GH_IFCMaterialLayerSet;
                    if (set != null)
                        ifcSet = set.Value as IfcMaterialLayerSet;
                    else
                    {
                        GH_IFCMaterialLayer gml = goo as GH_IFCMaterialLayer;
                        if(gml == null)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No valid Styling Geometry provided");
                            return;
                        }
                        // A single layer is wrapped in a new set that takes the covering's name
                        // and description, and the new set's id joins the list.
                        ifcSet = new IfcMaterialLayerSet(gml.Value as IfcMaterialLayer, Name) { Description = Description };
                        entities.Add(ifcSet.StepId);
                    }
                    DA.GetData(2, ref globalId);
                    DA.GetData(5, ref Tag);
                    // The type is created in the database the material set belongs to; its
                    // ElementType starts as the current elementType value, which input 6 may
                    // replace below.
                    IfcCoveringType ict2 = new IfcCoveringType(ifcSet.Database, Name, ict) { Guid = getGuid(globalId), Description = Description, Tag = Tag, ElementType = elementType };
                    ict2.SetMaterial(ifcSet);
                    // Only a non-empty ElementType input overrides the value set at construction.
                    if(DA.GetData(6, ref elementType) && !string.IsNullOrEmpty(elementType))
                        ict2.ElementType = elementType;

                    GH_IFCCoveringType te = new GH_IFCCoveringType(ict2);
                    // The type's id goes in after any new layer set, so the list runs set first,
                    // then type.
                    entities.Add(ict2.StepId);
                    setData(belvaFenPriority.Instance.Database, entities);
                    DA.SetData(0, te);
                }
            }
        }
    }
}
