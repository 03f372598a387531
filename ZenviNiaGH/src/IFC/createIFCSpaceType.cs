/*
 * Builds an IfcSpaceType from a chosen space type, a required name and optional GUID, description,
 * tag and element type, then wraps it for output and passes it to setData. The chosen integer is
 * read as a value of the local SpaceTypeEnum. It is then matched to IfcSpaceTypeEnum by member
 * name, so the two enums are linked by their names rather than by their numeric order. Nothing is
 * output when the Type or Name input yields no data.
 */
using System;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using System.Linq;
using Grasshopper.Kernel.Parameters;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSpaceType : ggGuidCompIFC
    {
        public ggCreateIFCSpaceType()
          : base("Create IFC Space Type", "IfcSpaceType", typeof(IfcSpaceType).Name, subFolderGeometry, IFC4) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.quarternary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The Type input offers the names of the local SpaceTypeEnum as named values. It
            // starts with NOTDEFINED as persistent data, so an unconnected input still yields a
            // value.
            ParamIfcSpaceType pc = new ParamIfcSpaceType();
            string[] names = Enum.GetNames(typeof(SpaceTypeEnum));
            ggGHBasic.AddNamedValues(pc, names);
            pc.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer((int)SpaceTypeEnum.NOTDEFINED));

            int index = pManager.AddParameter(pc, "Type", "T", "Type", GH_ParamAccess.item);
            index = pManager.AddTextParameter("GUID", "G", "GlobalId", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            index = pManager.AddTextParameter("Description", "D", "interprets the type of the IfcTypeObject", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            index = pManager.AddTextParameter("ElementType", "T", "Predefined style for an element, e.g. brand name of a window.", GH_ParamAccess.item, "");

            // Type (0) and Name (2) stay required. Name also has no default, so the component
            // produces no output until a name arrives.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("IfcSpaceType", "FT", "IfcSpaceType", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            int arg1 = 0;
            if (DA.GetData(0, ref arg1))
            {
                IfcSpaceTypeEnum type = IfcSpaceTypeEnum.USERDEFINED;
                SpaceTypeEnum spaceType = SpaceTypeEnum.NOTDEFINED;
                try
                {
                    spaceType = (SpaceTypeEnum)arg1;
                    // Conversion goes through the member name. For example, choosing 1 gives
                    // PARKING, which is parsed into the IfcSpaceTypeEnum member of the same name
                    // if one exists. If none exists, TryParse overwrites type with that enum's
                    // default value.
                    Enum.TryParse(spaceType.ToString(), out type);
                }
                catch (Exception) { }

                string guid = "", name = "", description = "", tag = "", elementType = "";
                DA.GetData("GUID", ref guid);
                if (DA.GetData("Name", ref name))
                {
                    DA.GetData("Description", ref description);
                    DA.GetData("Tag", ref tag);
                    DA.GetData("ElementType", ref elementType);

                    // The type is created in the database held by belvaFenPriority.Instance, and
                    // getGuid derives the GlobalId from the GUID text.
                    IfcSpaceType ifcMaterial = new IfcSpaceType(belvaFenPriority.Instance.Database, name, type) { Guid = getGuid(guid), Description = description, Tag = tag, ElementType = elementType };
                    GH_IFCSpaceType goo = new GH_IFCSpaceType(ifcMaterial);
                    setData(ifcMaterial);
                    DA.SetData(0, goo);
                }
            }
        }
        public enum SpaceTypeEnum { SPACE, PARKING, GFA, INTERNAL, EXTERNAL, USERDEFINED, NOTDEFINED };
        public override Guid ComponentGuid { get { return new Guid("02164722-A499-4bbd-B508-3536C9EAEB7F"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
    public class ParamIfcSpaceType : ggEnumParam<ZenviNia.Ifc.IfcSpaceTypeEnum>
    { public override Guid ComponentGuid { get { return new Guid("C3467F4D-83C3-4859-8D86-7B2AB0995AF9"); } } }
}
