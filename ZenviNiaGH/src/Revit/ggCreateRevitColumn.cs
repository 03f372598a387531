/*
 * Builds a single column instance from a column type, an axis line, an optional rotation vector
 * and a justification index, then outputs it wrapped as a Revit element. Once the required type
 * and axis are read, the justification index is mapped to a cardinal point and the column is
 * constructed in the uppermost building of the shared database. Optional instance parameters are
 * grouped into a property set related to the column. Step ids gathered in one list during
 * construction are handed to setData with the database before the element is output.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;
using System;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Linq;
using ZenviNia.Structure;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitColumn : ZenviNia.GH.IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitColumn() : base("Create Revit Column", "CreateRevitColumn", "Create Revit Column (Instance)", ggRevit.TabComp, RevitToolson.Bit + "ObjectsStructural" + RevitToolson.Bit2 + "RH_Structural-Columns.htm") {}
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Type", "T", "SectionType or ColumnType", GH_ParamAccess.item);
            pManager.AddTextParameter("Reference", "Ref", "Reference or alignment code", GH_ParamAccess.item, "");
            pManager.AddLineParameter("Axis Line", "L", "Axis Line", GH_ParamAccess.item);
            pManager.AddVectorParameter("Rotation", "R", "Rotation", GH_ParamAccess.item);
            string[] names = Enum.GetNames(typeof(RvtJustification));
            // The named values on this integer input come from the RvtJustification names, and its
            // default of 4 becomes cardinal point 5 after the shift in SolveInstance.
            pManager.AddIntegerParameter("Justification", "C",  "Justification - " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 4);
            ggGHBasic.AddNamedValues(Params.Input[4] as Param_Integer, names);
            pManager.AddGenericParameter("Level", "Lev", "Level to place element on", GH_ParamAccess.item);
            pManager.AddGenericParameter("Attributes (Instance)", "Par", "Element attributes", GH_ParamAccess.list);
            pManager.AddGenericParameter("TypeAttributes", "TA", "TypeAttribute data", GH_ParamAccess.item);
            // Type, axis line and justification are the required inputs, though justification has
            // a default; reference, rotation, level, instance attributes and type attributes may
            // be left empty.
            Params.Input[1].Optional = Params.Input[3].Optional = Params.Input[5].Optional = Params.Input[6].Optional = Params.Input[7].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Element", "E", "Revit Element", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {                
                base.SolveInstance(DA);

                GH_RvtColumnType ghElementType = null;
                if (!DA.GetData(0, ref ghElementType))
                    return;

                string reference = "";
                DA.GetData(1, ref reference);

                // Type attributes are optional, and when given they are applied to the column type
                // after the element is output, not to this instance.
                GH_TypeAttributes ghAttr = null; DA.GetData(7, ref ghAttr); //not an error

                Line a = Line.Unset;
                if (!DA.GetData(2, ref a))
                    return;
                Vector3d vrot = Vector3d.Unset;
                // An empty rotation input leaves vrot as Vector3d.Unset, and that value is passed
                // as is to the column constructor.
                DA.GetData(3, ref vrot);
                IfcCardinalPointReference ipp = IfcCardinalPointReference.MID;
                int j = 5;
                // The justification input is shifted to a cardinal point: inputs 0 to 8 become 1
                // to 9, and 9 wraps to 0, so the default 4 gives 5.
                if (DA.GetData(4, ref j))
                {
                    try { ipp = (IfcCardinalPointReference)((j == 9) ? (int)0 : (j + 1)); }
                    catch (Exception) { }
                }
                // Collects the step ids of entities made by the column and property set
                // constructors, for the later setData call.
                List<int> entities = new List<int>();
                IfcColumn c = new IfcColumn(belvaFenPriority.Instance.Database.Project.UppermostBuilding(), ghElementType.Value as IfcColumnType, a, vrot, ipp, null, entities) { Guid = getGuid(), Tag = reference };
                if(c!=null)
                {
                    GH_RvtElement ghColumn = new GH_RvtElement(c);
                    List<GH_RvtParameter> parameters = new List<GH_RvtParameter>();
                    if (DA.GetDataList(6, parameters))
                    {
                        // Null items are dropped and only values that are IfcProperty are kept, so
                        // other wrapped data in the list is ignored without a message; if none
                        // remain, no property set is made.
                        List<IfcProperty> liProp = parameters.Where(x=>x!=null).Select(x => x.Value).OfType<IfcProperty>().ToList();
                        if (liProp.Count > 0)
                            new IfcPropertySet("Instance Parameters", liProp, entities).RelateObjectDefinition(c);
                    }
                    setData(belvaFenPriority.Instance.Database, entities);

                    DA.SetData(0, ghColumn);

                    if (ghAttr != null)
                        ghAttr.Value.applyAttributes(ghElementType.Value as IfcColumnType);

                    return;
                }
                DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                // Any failure leaves the output empty and reports the exception message and stack
                // trace as an error on the component.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in ggCreateRevitColumn.SolveInstance: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("67D126C6-4435-4A78-8563-4815DA2C8FFD"); } }
        protected override Bitmap Icon { get { return Properties.Resources.RevitColumnMat16; } }

    }
}
