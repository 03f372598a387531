/*
 * Creates an IfcBuiltSystem within a spatial element and can group object definitions under it.
 * The inputs declared in RegisterInputParams are read back by index in SolveInstance. The system
 * is built from the name, predefined type, GUID, description and long name, has its object type
 * set if given, and is sent to the output and to setData. Only after that are any supplied items
 * linked to it through an IfcRelAssignsToGroup. Any exception during the solve is caught and shown
 * as a component error with its message and stack trace.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBuiltSystem : ggGuidCompIFC
    {
        public ggCreateIFCBuiltSystem()
          : base(ggGHConstants.NamePrefix + "Create IFCBuiltSystem", "BuiltSystem", ggGHConstants.Category, ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + "Classification")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;
        /// <summary>
        /// Index layout: 0 spatial element, 1 predefined type, 2 GUID, 3 name, 4 description, 5
        /// long name, 6 tag, 7 object type, 8 items.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSpatialElement", "IfcSpatialElement", "IfcSpatialElement", GH_ParamAccess.item);

            Type type = typeof(IfcBuiltSystemTypeEnum);
            string[] names = Enum.GetNames(type);
            // Defaults to 0, so the input normally has a value; the named values attached at index
            // 1 follow the enum names.
            pManager.AddIntegerParameter("PredefinedType", "Pre", "PredefinedType : " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, names);

            pManager.AddTextParameter("GUID", "GUID", "GUID", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("LongName", "LName", "LongName", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("ObjectType", "Type", "ObjectType", GH_ParamAccess.item);

            pManager.AddGenericParameter("IfcObjectDefinition", "Item", "IfcObjectDefinition(s) (single or list) to assign to the Group (optional).", GH_ParamAccess.list);
            IGH_Param param_String6 = pManager[2];
            IGH_Param param_String7 = pManager[3];
            IGH_Param param_String8 = pManager[4];
            IGH_Param param_String9 = pManager[5];
            IGH_Param param_String10 = pManager[6];
            // Every input after the predefined type is optional; only the spatial element and the
            // type are required.
            pManager[7].Optional = pManager[8].Optional = true;
            param_String10.Optional = param_String9.Optional = param_String8.Optional = param_String7.Optional = param_String6.Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcSystem", "IfcSystem", "IfcSystem", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string o = "";
                string LongName = "";
                string ObjectType = "";
                string Description = "";
                string GUID = "";
                // These optional text reads happen before the required inputs are checked, and
                // each variable keeps its initial value when a read yields nothing.
                DA.GetData(3, ref o);
                DA.GetData(4, ref Description);
                DA.GetData(5, ref LongName);
                DA.GetData(2, ref GUID);

                GH_IFCSpatialElement value = null;
                if (!DA.GetData(0, ref value))
                    return;

                IfcBuiltSystemTypeEnum eType = IfcBuiltSystemTypeEnum.NOTDEFINED;
                int eEnum = 0;
                // A missing required input ends the solve without an output or message.
                if (!DA.GetData(1, ref eEnum))
                    return;
                try { eType = (IfcBuiltSystemTypeEnum)eEnum; } catch (Exception ) { }

                // ObjectType is still its initial value here; the object-type input is applied
                // just below.
                IfcBuiltSystem g = new IfcBuiltSystem((IfcSpatialElement)value.Value, o, eType) { Guid = getGuid(GUID), Description = Description, ObjectType = ObjectType, LongName = LongName };
                // o is reused: the name has already gone to the constructor, so overwriting it
                // with the object type leaves the name untouched.
                if (DA.GetData(7, ref o))
                    g.ObjectType = o;

                // The output is set before group assignment, so an error while assigning items is
                // reported by the catch after the system has already been output.
                DA.SetData(0, new GH_IFCSystem(g));
                setData(g);

                List<GH_IFCObjectDefinition> items = new List<GH_IFCObjectDefinition>();
                // Items are converted with as IfcObjectDefinition, and the group relationship is
                // created only when at least one item arrives.
                if (DA.GetDataList(8, items) && items.Count > 0)
                    new IfcRelAssignsToGroup(items.Select(a => a.Value as IfcObjectDefinition), (IfcGroup)g);
            }
            catch (Exception exception5)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.ErrorPrefix + exception5.Message + exception5.StackTrace);
            }
        }

        public override Guid ComponentGuid => new Guid(ggComponentGuids.BuiltSystem());
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vff;
    }
}
