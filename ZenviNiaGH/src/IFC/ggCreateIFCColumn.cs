/*
 * Creates an IFC column from a representation item, a spatial structure host, an optional GlobalId
 * and an optional column type, registers it with the host and outputs it. The type arrives as an
 * index into the local ColumnTypeEnum and is translated by name into IfcColumnTypeEnum. The step
 * ids of the shape and the column gather in one list, which is passed with the database to
 * setData.
 */
using System;
using Grasshopper.Kernel;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCColumn : ggCreateIFCElementGeneric
    {
        public ggCreateIFCColumn()
          : base("prireVik.CreateIFCColumn", "IfcCol", "Create IFC Column", prireVik._ribbon, "Element")
        {
        }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
			pManager.AddTextParameter("GlobalId", "G", "Global id as string guid.  If not set a new one will be generated", GH_ParamAccess.item);
			pManager.AddGeometryParameter("Location", "L", "Location of element", GH_ParamAccess.item);
            ParamIfcColumnType ct = new ParamIfcColumnType();
            ct.AddNamedValues(Enum.GetNames(typeof(ColumnTypeEnum)));
            pManager.AddParameter(ct, "ColumnType", "C", "ColumnType", GH_ParamAccess.item);
			// GlobalId and ColumnType are optional; Representation and Location must both be
			// present before anything is output.
			Params.GetParam(1).Optional = Params.GetParam(3).Optional = true;
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter("Column", "C", "Column", GH_ParamAccess.item);
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem rep = null;
            if (DA.GetData(0, ref rep))
            {
                // The value starts as an empty string, so getGuid still receives a value when the
                // GlobalId input is left unset.
                GH_String globalID = new GH_String("");
                DA.GetData(1, ref globalID);
                GH_IFCSpatialStructureElement host = null;
                if (DA.GetData(2, ref host))
                {
                    IfcColumnTypeEnum ct = IfcColumnTypeEnum.NOTDEFINED;
                    ColumnTypeEnum temp = ColumnTypeEnum.NOTDEFINED;
                    int i = 0;
                    // The translation goes through the enum name. For example, index 1 casts to
                    // ColumnTypeEnum.USERDEFINED, and that name is parsed to the IfcColumnTypeEnum
                    // member of the same name. With no input the type stays NOTDEFINED.
                    if (DA.GetData(3, ref i))
                    {
                        try
                        {
                            temp = (ColumnTypeEnum)i;
                            Enum.TryParse<IfcColumnTypeEnum>(temp.ToString(), out ct);
                        }
                        catch (Exception) { }
                    }

                    List<int> reps = new List<int>();
                    IfcProduct host2 = host.Value as IfcProduct;
                    // A host placement on the XY plane within the database tolerance gives a null
                    // placement; otherwise a local placement at point 0,0,0 in the database is
                    // created.
                    IfcObjectPlacement place2 = host2.ObjectPlacement.IsXYPlane(host2.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));

                    IfcColumn pc = new IfcColumn(host2, place2, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)rep.Value, reps))
                    {
                        Guid = getGuid(globalID.Value),
                        PredefinedType = ct,
                    };
                    reps.Add(pc.StepId);
                    GH_IFCBuildingElement col = new GH_IFCBuildingElement(pc);
                    setData(belvaFenPriority.Instance.Database, reps);
                    // Adds the column to the host's elements before it is output.
                    host.AddElement(col);
                    DA.SetData(0, col);
                }
            }
        }
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public override Guid ComponentGuid => new Guid("{f1ad6c26-3a5f-468d-8810-424a37cd8f33}");
		protected override System.Drawing.Bitmap Icon => Properties.Resources.AddGHComponentColumn;
        /// <summary>
        /// Member order matters, because the type input's integer is cast by position; reordering
        /// members changes which type an index selects.
        /// </summary>
        public enum ColumnTypeEnum { COLUMN, USERDEFINED, NOTDEFINED }
    }
}
