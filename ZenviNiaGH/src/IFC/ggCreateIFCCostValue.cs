/*
 * Builds one IFC cost value as a Grasshopper component. Its inputs are category, condition,
 * applied value, unit basis, two dates, name, description, an arithmetic operator index and a list
 * of component cost values. Every input is marked optional, yet the solve stops early when the
 * Condition input yields no data. The value is created in the shared database and filled one
 * property at a time. Only its own step id is collected, and the wrapped result is set on the
 * output before setData records that id against the database.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCCostValue : ggGHComp
    {
        public ggCreateIFCCostValue() : base("CostValue", "CostValue", "Add IFC CostValue", belvaFenInfo.Category, belvaFenInfo.SubCategoryPriority) {}
        /// <summary>
        /// Position sets the integer code (ADD is 0 and NONE is 4, the input's default). Names are
        /// matched by text to IfcArithmeticOperatorEnum, so they must keep the library's spelling.
        /// </summary>
        public enum ArithmeticOperatorEnum { ADD, DIVIDE, MULTIPLY, SUBTRACT, NONE }
        public override GH_Exposure Exposure => GH_Exposure.quarternary;  
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("CategoryString", "C", "CategoryString", GH_ParamAccess.item);
            pManager.AddTextParameter("Condition", "C", "Optional Condition Such as workType", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("AppliedValue", "A", "AppliedValue", GH_ParamAccess.item);
            pManager.AddGenericParameter("UnitBasis", "U", "Optional UnitBasis (IfcMeasureWithUnit)", GH_ParamAccess.item);
            pManager.AddGenericParameter("ApplicableDate", "C", "ApplicableDate", GH_ParamAccess.item);
            pManager.AddGenericParameter("FixedUntilDate", "D", "FixedUntilDate", GH_ParamAccess.item);                        
            // Although labelled as basis quantity fields, inputs 6 and 7 are read into the cost
            // value's Name and Description.
            pManager.AddTextParameter("BasisQuantityName", "Q", "Optional name for basis quantity", GH_ParamAccess.item, "");
            pManager.AddTextParameter("BasisQuantityDescription", "Q", "BasisQuantityDescription", GH_ParamAccess.item, "");
            string[] enumDescs = Enum.GetNames(typeof(ArithmeticOperatorEnum));
            pManager.AddIntegerParameter("ArithmeticOperator", "O", "ArithmeticOperator" + ggGHBasic.ListPaths(enumDescs)
                , GH_ParamAccess.item, (int)ArithmeticOperatorEnum.NONE);
            // AddNamedValues reaches ArithmeticOperator as pManager[8], so it must stay the ninth
            // input.
            ggGHBasic.AddNamedValues(pManager[8] as Param_Integer, enumDescs);
            pManager.AddGenericParameter("Component", "Q", "Sub Cost Values. Either CostValue or CostItem", GH_ParamAccess.list);
            pManager.AddGenericParameter("Sub Items", "Q", "Optional sub items", GH_ParamAccess.list);
            // Every input is optional.
            pManager[0].Optional = pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcCostValue", "IfcCostValue", "IfcCostValue", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string strName = "", strDescription = "", strCategory = "", strCondition = "";
            GH_IFCAppliedValueSelect goo = null;
            GH_IFCMeasureWithUnit ghUnitBasis = null;
            // An unconnected date input leaves DateTime.MinValue here, and that value is still
            // written to the date fields below.
            GH_Time ghTimeApplicable = new GH_Time(DateTime.MinValue), ghTimeFixed = new GH_Time(DateTime.MinValue);                
            int intArithmeticOperator = 0;
            List<GH_IFCCostValue> lstGHCostValues = new List<GH_IFCCostValue>();
            DA.GetData(0, ref strCategory);
            // Returning here leaves the output unset and registers nothing with setData.
            if (!DA.GetData(1, ref strCondition))
                return;
            DA.GetData(2, ref goo);
            DA.GetData(3, ref ghUnitBasis);
            DA.GetData(4, ref ghTimeApplicable);
            DA.GetData(5, ref ghTimeFixed);
            DA.GetData(6, ref strName);
            DA.GetData(7, ref strDescription);
            ArithmeticOperatorEnum eArithmeticOperator = ArithmeticOperatorEnum.NONE;
            IfcArithmeticOperatorEnum enumArithmetic = IfcArithmeticOperatorEnum.NONE;
            // Conversion goes through the member name. For example, 1 casts to DIVIDE, which
            // parses to IfcArithmeticOperatorEnum.DIVIDE. Without data, NONE stays on both enums.
            if (DA.GetData(8, ref intArithmeticOperator))
            {
                try
                {
                    eArithmeticOperator = (ArithmeticOperatorEnum)intArithmeticOperator;                    
                    Enum.TryParse<IfcArithmeticOperatorEnum>(eArithmeticOperator.ToString(), out enumArithmetic);
                }
                catch (Exception)
                {
                }
            }
            // Only the Component list is read into lstGHCostValues, and each entry is later added
            // to Components through an as-cast to IfcAppliedValue.
            DA.GetDataList(9, lstGHCostValues);            

            List<int> sis = new List<int>();
            IfcCostValue cv = new IfcCostValue(belvaFenPriority.Instance.Database)
            {
                 Name = strName, Description = strDescription
            };
            // Only this entity's step id goes into the list. The applied value, unit basis and
            // components are referenced by the cost value but not listed.
            sis.Add(cv.StepId);
            // AppliedValue and UnitBasis are assigned only when their inputs produced data, so
            // unconnected inputs leave the entity's own values untouched.
            if (goo != null)
                cv.AppliedValue = goo.Value;
            if (ghUnitBasis !=null)
                cv.UnitBasis = ghUnitBasis.Value as IfcMeasureWithUnit;            
            // The applicable time is written both to the mApplicableDate field and through the
            // ApplicableDate property.
            cv.mApplicableDate = ghTimeApplicable.Value;
            cv.ApplicableDate = ghTimeApplicable.Value;
            cv.FixedUntilDate = ghTimeFixed.Value;
            cv.Category = strCategory;
            cv.Condition = strCondition;
            cv.ArithmeticOperator = enumArithmetic;            
            foreach (GH_IFCCostValue comp in lstGHCostValues)
                cv.Components.Add(comp.Value as IfcAppliedValue);
            DA.SetData(0, new GH_IFCCostValue(cv));
            // setData is called after the output is set and receives the database with the single
            // collected step id.
            setData(belvaFenPriority.Instance.Database, sis);
        }
        public override Guid ComponentGuid => new Guid("{914DD363-D8DE-4BDD-8917-0DAC17F9502E}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cost_value;
    }
}
