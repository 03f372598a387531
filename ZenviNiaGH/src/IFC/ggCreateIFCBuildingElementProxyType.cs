/*
 * Builds an IFC building element proxy type from a chosen predefined type, a representation map
 * and some text attributes, and outputs it wrapped for Grasshopper. The integer Type input picks a
 * name from the local enum, and that name is matched to the IFC enum. The GlobalId comes from the
 * GUID input when it decodes to a non-empty Guid. Otherwise it comes from the map's single Rhino
 * object, or else from the base component. Nothing is output unless Type, Map and Name are all
 * read.
 */
using System;
using System.Linq;
using System.Drawing;

using Grasshopper.Kernel;
using Rhino.Geometry;
using GH_IO.Serialization;
using Grasshopper.Kernel.Data;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using System.Windows.Forms;
using Rhino;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBuildingElementProxyType : ggGuidCompIFC
    {

        /// <summary>
        /// Member order sets the integer behind each name the Type input shows. Each name must
        /// match an IfcBuildingElementProxyTypeEnum member for the lookup in SolveInstance to find
        /// it.
        /// </summary>
        public enum BuildingElementProxyTypeEnum { COMPLEX, ELEMENT, PARTIAL, PROVISIONFORVOID, PROVISIONFORSPACE, USERDEFINED, NOTDEFINED }
        public ggCreateIFCBuildingElementProxyType() : base(egg.Insert.IFC + "BuildingElementProxyType", "BPTpe", "Create IFCBuildingElementProxyType", egg.Category.IFC, egg.SubCategory.Prefix + "Create") { }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            ParamIfcBuildingElementProxyType pType = new ParamIfcBuildingElementProxyType();
            string[] elemTypes = Enum.GetNames(typeof(BuildingElementProxyTypeEnum));
            ggGHBasic.AddNamedValues(pType, elemTypes);
            // The default is NOTDEFINED, stored as its integer 6, so an unconnected Type input
            // still gives a value.
            pType.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)BuildingElementProxyTypeEnum.NOTDEFINED));
            pManager.AddParameter(pType, "Type", "T", "", GH_ParamAccess.item );
            pManager.AddGenericParameter("Map", "M", "IfcRepresentationMap", GH_ParamAccess.item); 
            pManager.AddTextParameter("GUID", "G", "IfcBuildingElementProxyType GlobalID, leave empty to generate", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item );
            pManager.AddTextParameter("Description", "D", "IfcBuildingElementProxyType Description", GH_ParamAccess.item,"");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "T", "IfcBuildingElementProxyType ElementType", GH_ParamAccess.item);
            // GUID, Description, Tag and ElementType may be left out. Map and Name have no default
            // and are both needed for an output.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "T", "Type", GH_ParamAccess.item );
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            {
                IfcBuildingElementProxyTypeEnum etype = IfcBuildingElementProxyTypeEnum.NOTDEFINED;
                int type = 0;
                // Solving goes on only if a Type value is read. The integer becomes the local
                // enum, then its name, which is parsed into the IFC enum; for example, 3 gives
                // PROVISIONFORVOID.
                if (DA.GetData(0, ref type))
                {
                    try
                    {
                        BuildingElementProxyTypeEnum btype = (BuildingElementProxyTypeEnum)type;
                        Enum.TryParse<IfcBuildingElementProxyTypeEnum>(btype.ToString(), out etype);
                    }
                    catch (Exception) { }
                    GH_IFCRepresentationMap mapGoo = null;
                    if (DA.GetData(1, ref mapGoo))
                    {
                        IfcRepresentationMap map = mapGoo.Value as IfcRepresentationMap;
                        string id = "", name  = "", desc = "", tag = "", typeName = "";
                        DA.GetData(2, ref id);
                        // When the decoded GUID input is Guid.Empty, a fallback is chosen. A map
                        // holding exactly one item with a Rhino id reuses that id, tying the type
                        // to that object; any other map takes its id from the base component's
                        // getGuid.
                        Guid guid = ParserIfc.DecodeGlobalID(id);
                        if(guid == Guid.Empty)
                        {
                            var repItems = map.MappedRepresentation.Items;
                            if (repItems.Count == 1 && repItems.First().mRhinoId != Guid.Empty)
                                guid = repItems.First().mRhinoId;
                            else
                                guid = getGuid("");
                        }
                        // Without a Name no type is created and the output stays empty.
                        if (DA.GetData(3, ref name))
                        {
                            DA.GetData(4, ref desc);
                            DA.GetData(5, ref tag);
                            // The type is made in the database held by belvaFenPriority.Instance,
                            // with the GlobalId chosen above and the text attributes read so far.
                            IfcBuildingElementProxyType ifcType = new IfcBuildingElementProxyType(belvaFenPriority.Instance.Database, name, etype) { Guid = guid, Description = desc, Tag = tag};
                            // ElementType is set only for a non-empty text; otherwise it is left
                            // as the constructor made it.
                            if (DA.GetData(6, ref typeName) && !string.IsNullOrEmpty(typeName))
                                ifcType.ElementType = typeName;
                            ifcType.RepresentationMaps.Add(map);
                            // The base component receives the new type through setData before it
                            // is sent to the output.
                            setData(ifcType);
                            DA.SetData(0, new GH_IFCTypeProduct(ifcType));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Saved definitions find this component by this id, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2da71e8e-862c-4e4c-a884-bf599d0fd957");

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vgg;

    
    }
}
