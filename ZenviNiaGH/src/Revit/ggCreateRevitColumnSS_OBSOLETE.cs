/*
 * Builds a column from a column type and an axis line, in the same way as the other column
 * component. A structural usage input comes first here, so every other input index is one higher.
 * SolveInstance reads usage, host attributes and name. Only when both the type and the axis are
 * supplied does it construct the column at the MID cardinal point in the project's uppermost
 * building. Supplied properties become a PROFILE_ATTRIBUTES property set, one ids list is shared
 * by the constructors and handed to setData, and host attributes are applied after the output is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;

using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitColumnSS_OBSOLETE : IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitColumnSS_OBSOLETE() : base(ggGH.GROUPRHINO + GH_IFCStructure.GROUPSTRUREDIT, "Create Column SS", "CREATE COLUMN SS", GH_RvtElementType.TopMemberVertical.GetDescription(), "Create Column by specifying Anchor and Top points") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The enum names are used both in the description text and as named values on the
            // integer input, so a usage can be picked by name.
            string[] names = Enum.GetNames(typeof(RevitStructuralInstanceUsage));
            // The default of 7 is what the input yields when nothing is connected.
            int id = pManager.AddIntegerParameter("Structural framing usage", "U", "Specify structural framing usage: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 7);
            (pManager[id] as Grasshopper.Kernel.Parameters.Param_Integer).AddNamedValues(names);
            pManager.AddGenericParameter("Column Type", "T", "Column Type", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "");
            pManager.AddLineParameter("Axis", "L", "Axis, always vertical in rvt, when flipped part below Anchor point is ignored", GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference direction", "R", "Reference direction (optional) which defines the Width direction of the section profile and perpendicular plane to the allowed Angle", GH_ParamAccess.item);
            pManager.AddGenericParameter("Angle", "A", "Horizontal orientation angle in degrees about the Reference Direction", GH_ParamAccess.item);
            pManager.AddGenericParameter("Properties", "P", "Properties", GH_ParamAccess.list);
            pManager.AddGenericParameter("Host?", "?", "Host²", GH_ParamAccess.item); 
            
            // With usage at index 0, the optional inputs are Name, Reference direction, Angle,
            // Properties and Host at indices 2, 4, 5, 6 and 7; usage carries a default, so only
            // Column Type and Axis must be supplied.
            pManager[2].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Column", "c", "Column", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                int usage = 0;
                // The 0 stays only if GetData fails; an unconnected input returns the registered
                // default instead.
                DA.GetData(0, ref usage);
                GH_ElementAttributes attr = null;
                // Host attributes are read before the type check; attr stays null when Host is
                // unconnected.
                DA.GetData(7, ref attr);
                string name = "";
                DA.GetData(2, ref name);
                GH_RvtColumnType type = null;
                if (DA.GetData(1, ref type))
                {
                    Rhino.Geometry.Line axis = Rhino.Geometry.Line.Unset;
                    if (DA.GetData(3, ref axis))
                    {
                        // Unset is kept when Reference direction is missing, so the constructor
                        // receives Vector3d.Unset rather than a zero vector.
                        Grasshopper.Kernel.Types.GH_Vector dir = new Grasshopper.Kernel.Types.GH_Vector(Rhino.Geometry.Vector3d.Unset);
                        DA.GetData(4, ref dir);
                        List<int> ids = new List<int>();
                        // The other column component uses the DEFAULT cardinal point, while this
                        // one uses MID; the Guid comes from getGuid called with an empty string
                        // and the Tag from Name.
                        IfcColumn col = new IfcColumn(belvaFenPriority.Instance.Database.Project.UppermostBuilding(), type.Value as IfcColumnType, axis, dir.Value, 
                            IfcCardinalPointReference.MID, null, ids){ Guid = getGuid(""), Tag = name };
                        if (col != null)
                        {
                            GH_RvtElement element = new GH_RvtElement(col);
                            List<GH_RvtParameter> properties = new List<GH_RvtParameter>();
                            if (DA.GetDataList(6, properties))
                            {
                                // Nulls are removed, the as cast maps values that are not
                                // IfcProperty to null, and OfType drops those, so only real
                                // properties remain.
                                List<IfcProperty> lstProps = properties.Where(a => (a != null)).Select(a => a.Value as IfcProperty).OfType<IfcProperty>().ToList();
                                // The PROFILE_ATTRIBUTES set is built only for a non-empty list,
                                // shares the ids list and is related to the column.
                                if (lstProps.Count > 0)
                                    new IfcPropertySet(MODEL.PROFILE_ATTRIBUTES, lstProps, ids).RelateObjectDefinition(col);
                            }
                            // setData is called after the property set exists, so its ids are
                            // covered too.
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, element);
                            if (attr != null)
                                attr.Value.applyAttributes(col);
                            return;
                        }
                    }
                }
                // Reached when the column type or the axis is missing.
                DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                // Any exception clears the output and reports the message with its stack trace as
                // an error.
                DA.SetData(0, null);
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// This Guid identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e737f728-fa76-4cfc-8228-686dcab54896"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vge;
    }
}
