/*
 * Builds an IFC window type from a chosen predefined type, a representation map and some text
 * attributes, and outputs it wrapped as a window type for Grasshopper. The Type input is an
 * integer parameter whose named values come from the local enum, and the chosen name is matched to
 * the IFC window type enum. The GlobalId comes from the GUID input when it decodes to a non-empty
 * Guid. Otherwise it comes from the map's single Rhino object, or else from the base component. A
 * map and a name are needed for an output.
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
    public class ggCreateIFCWindowTypeRep : ggGuidCompIFC
    {

        /// <summary>
        /// Order sets the integer for each name, from WINDOW as 0 to NOTDEFINED as 4. Names must
        /// match IfcWindowTypeEnum members to be found.
        /// </summary>
        public enum WindowTypeEnum { WINDOW, SKYLIGHT, LIGHTDOME, USERDEFINED, NOTDEFINED }
        public ggCreateIFCWindowTypeRep() : base(egg.Insert.IFC + "WindowType", "WTR", "Create IFCWindowType", egg.Category.IFC, egg.SubCategory.Prefix + "Create") { }
        public override GH_Exposure Exposure => GH_Exposure.septenary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] elemTypes = Enum.GetNames(typeof(WindowTypeEnum));
            // The default of 0 selects WINDOW.
            pManager.AddIntegerParameter("Type", "T", "IfcWindowType" + ggGHBasic.ListPaths(elemTypes), GH_ParamAccess.item, 0);
            // The integer parameter just added is fetched back so that named values can be
            // attached to it.
            Grasshopper.Kernel.Parameters.Param_Integer pType = pManager[0] as Grasshopper.Kernel.Parameters.Param_Integer;
            ggGHBasic.AddNamedValues(pType, elemTypes);
            pManager.AddGenericParameter("Map", "M", "IfcRepresentationMap", GH_ParamAccess.item);
            pManager.AddTextParameter("GUID", "G", "IfcWindowType GlobalID, leave empty to generate", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "D", "IfcWindowType Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ElementType", "T", "IfcWindowType ElementType", GH_ParamAccess.item);
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "T", "Type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            {
                IfcWindowTypeEnum etype = IfcWindowTypeEnum.NOTDEFINED;
                int type = 0;
                // The result of this read is not checked, so solving goes on either way. If
                // nothing is read, type stays 0, which names WINDOW.
                DA.GetData(0, ref type);
                try
                {
                    WindowTypeEnum btype = (WindowTypeEnum)type;
                    // The IFC value is found by name; for example, 1 becomes SKYLIGHT and is
                    // parsed into IfcWindowTypeEnum.SKYLIGHT.
                    Enum.TryParse<IfcWindowTypeEnum>(btype.ToString(), out etype);
                }
                catch (Exception) { }
                GH_IFCRepresentationMap mapGoo = null;
                if (DA.GetData(1, ref mapGoo))
                {
                    IfcRepresentationMap map = mapGoo.Value as IfcRepresentationMap;
                    string id = "", name = "", desc = "", tag = "", typeName = "";
                    DA.GetData(2, ref id);
                    Guid guid = ParserIfc.DecodeGlobalID(id);
                    // When the decoded GUID is Guid.Empty, a map with exactly one item that
                    // carries a Rhino id reuses that id. Any other map takes its id from the base
                    // component's getGuid.
                    if (guid == Guid.Empty)
                    {
                        var repItems = map.MappedRepresentation.Items;
                        if (repItems.Count == 1 && repItems.First().mRhinoId != Guid.Empty)
                            guid = repItems.First().mRhinoId;
                        else
                            guid = getGuid("");
                    }
                    // Without a Name no window type is made and the output stays empty.
                    if (DA.GetData(3, ref name))
                    {
                        DA.GetData(4, ref desc);
                        DA.GetData(5, ref tag);
                        IfcWindowType ifcType = new IfcWindowType(belvaFenPriority.Instance.Database, name, etype) { Guid = guid, Description = desc, Tag = tag };
                        // ElementType is set whenever a value is read, even an empty text.
                        if (DA.GetData(6, ref typeName))
                            ifcType.ElementType = typeName;
                        ifcType.RepresentationMaps.Add(map);
                        setData(ifcType);
                        // The output is wrapped as GH_IFCWindowType rather than the generic type
                        // product wrapper.
                        DA.SetData(0, new GH_IFCWindowType(ifcType));
                    }
                }
            }
        }
        /// <summary>
        /// Saved definitions find this component by this id; changing it breaks them.
        /// </summary>
        public override Guid ComponentGuid => new Guid("3c69ecd7-97ad-4510-96ed-e5fc6996c188");

        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vdh;


    }
}
