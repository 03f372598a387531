/*
 * Builds a column from a column type and an axis line and sends it to the output as a wrapped
 * Revit element. SolveInstance runs the base solve and reads the inputs by index. It then
 * constructs the column in the uppermost building of the project held by
 * belvaFenPriority.Instance.Database and attaches any supplied properties as a property set. One
 * ids list is handed to the column and property set constructors and then to setData once both
 * exist. When Host attributes are connected, they are applied to the column after the output is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitColumnSS1_OBSOLETE : IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitColumnSS1_OBSOLETE() : base(ggGH.GROUPRHINO + GH_IFCStructure.GROUPSTRUREDIT, "Create Column", "Create Column", GH_RvtElementType.TopMemberVertical.GetDescription(), "Create Column by specifying Anchor and Top points") { }
        /// <summary>
        /// Hidden exposure keeps this component off the Grasshopper toolbar.
        /// </summary>
        public override Grasshopper.Kernel.GH_Exposure Exposure => Grasshopper.Kernel.GH_Exposure.hidden;
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Column Type", "T", "Column Type", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddLineParameter("Axis", "L", "Axis, always vertical in rvt, when flipped part below Anchor point is ignored", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddVectorParameter("Reference direction", "R", "Reference direction (optional) which defines the Width direction of the section profile and perpendicular plane to the allowed Angle", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Angle", "A", "Horizontal orientation angle in degrees about the Reference Direction", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Properties", "P", "Properties", Grasshopper.Kernel.GH_ParamAccess.list);
            pManager.AddGenericParameter("Host?", "?", "Host²", Grasshopper.Kernel.GH_ParamAccess.item);

            // Indices 1, 3, 4, 5 and 6 are Name, Reference direction, Angle, Properties and Host;
            // only Column Type and Axis must be supplied.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Column", "c", "Column", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string name = "";
                // Name is optional with an empty default, so a missing name gives an empty Tag
                // rather than a failure.
                DA.GetData(1, ref name);
                GH_RvtColumnType type = null;
                if (DA.GetData(0, ref type))
                {
                    GH_ElementAttributes attr = null;
                    // Host is optional; attr stays null when nothing is connected, which later
                    // skips applyAttributes.
                    DA.GetData(6, ref attr);
                    Rhino.Geometry.Line axis = Rhino.Geometry.Line.Unset;
                    if (DA.GetData(2, ref axis))
                    {
                        // Starting from Vector3d.Unset means an unconnected Reference direction
                        // reaches the IfcColumn constructor as Unset rather than as a zero vector.
                        Grasshopper.Kernel.Types.GH_Vector dir = new Grasshopper.Kernel.Types.GH_Vector(Rhino.Geometry.Vector3d.Unset);
                        DA.GetData(3, ref dir);
                        List<int> ids = new List<int>();
                        // The column uses the DEFAULT cardinal point and is given the shared ids
                        // list; its Guid comes from getGuid called with an empty string and its
                        // Tag is the Name input.
                        IfcColumn col = new IfcColumn(belvaFenPriority.Instance.Database.Project.UppermostBuilding(), type.Value as IfcColumnType, axis, dir.Value, IfcCardinalPointReference.DEFAULT, null, ids){ Guid = getGuid(""), Tag = name };
                        if (col != null)
                        {
                            GH_RvtElement element = new GH_RvtElement(col);
                            List<GH_RvtParameter> properties = new List<GH_RvtParameter>();
                            if (DA.GetDataList(5, properties))
                            {
                                // Null items are dropped first, then the as cast turns values that
                                // are not IfcProperty into null and OfType removes them, so three
                                // inputs of which one is null and one holds another type yield a
                                // single property.
                                List<IfcProperty> lstProps = properties.Where(a => (a != null)).Select(a => a.Value as IfcProperty).OfType<IfcProperty>().ToList();
                                // A set is created only when at least one property survives; it is
                                // named MODEL.TEKLA_ATTRIBUTES, gets the same ids list and is
                                // related to the column.
                                if (lstProps.Count > 0)
                                    new IfcPropertySet(MODEL.TEKLA_ATTRIBUTES, lstProps, ids).RelateObjectDefinition(col);
                            }
                            // setData runs after the optional property set, so everything given
                            // the ids list in this solve is included.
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
                // Any exception clears the output and reports the message together with its stack
                // trace as an error on the component.
                DA.SetData(0, null);
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// This Guid identifies the component in saved definitions, so changing it stops existing
        /// files from finding it.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("b5c55918-5083-467d-bf2a-335bc8ce2ee3"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vge;
    }
}
