/*
 * Grasshopper component that builds an IfcPropertyTableValue in the shared belvaFenPriority
 * database and outputs it wrapped as GH_IFCSimpleProperty. The name is the only required input.
 * The description is stored as Specification. The defining values, defined values, expression, two
 * units and a curve-interpolation index are each applied only when their GetData call succeeds.
 * Unlike the other components, SolveInstance has no overall try/catch; only the enum assignment is
 * guarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPropertyTableValue : ggGHComp
    {
        public ggCreateIFCPropertyTableValue() : base(ggAssemblyInfo.NamePrefix + "Property", "CreateTableValue", "Creates an IFC property table value", ggAssemblyInfo.SubCategory, ggAssemblyInfo.HelpUrl + "/ifc-syntax-elements/ifcpropertytablevalue") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "Name", "The name of the value", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "The description of the value", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Value", "Value", "The Value component to tabulate against", GH_ParamAccess.list);
            pManager.AddGenericParameter("Value", "Value", "The Value component of the result", GH_ParamAccess.list);
            pManager.AddTextParameter("Expression", "Expr", "The list is just a sample, this is the formula.  Optional", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Unit", "Unit", "The unit to apply to the defining value", GH_ParamAccess.item);
            pManager.AddGenericParameter("Unit", "Unit", "The unit to apply to the defined value", GH_ParamAccess.item);
            // The enum's names serve two purposes. They are listed in the input's description, and
            // they are attached as named values to integer input 7, so a user can pick by name
            // while the component receives the index.
            string[] names = Enum.GetNames(typeof(Ifc.IfcCurveInterpolationEnum));
            pManager.AddIntegerParameter("CurveInterpolation", "CurveInterpolation", "CurveInterpolationEnum: " + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 0);
            ggGHBasic.AddNamedValues(pManager[7] as Param_Integer, names);
            // Inputs 1 to 6 are optional. Input 7 is left out of this list but falls back to its
            // default of 0.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Value", "IfcValue", "IFC Value", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string v;
            string name = null;
            if (DA.GetData(0, ref name))
            {
                string descr = "";
                DA.GetData(1, ref descr);
                List<GH_IFCValue> definingVals = new List<GH_IFCValue>();
                List<GH_IFCValue> definedVals = new List<GH_IFCValue>();
                // The table value is created as soon as a name arrives, before any other input is
                // read. An object is therefore made even when every optional input is missing.
                IfcPropertyTableValue ipt = new IfcPropertyTableValue(belvaFenPriority.Instance.Database, name) { Specification = descr };
                if (DA.GetDataList(2, definingVals))
                {
                    // Each wrapper contributes its IfcValue, appended in the input's order. The
                    // defined values below are handled the same way.
                    ipt.DefiningValues.AddRange(definingVals.Select(x => x.IfcValue));
                }
                if (DA.GetDataList(3, definedVals))
                {
                    ipt.DefinedValues.AddRange(definedVals.Select(x => x.IfcValue));
                }
                v = "";
                if (DA.GetData(4, ref v))
                    ipt.Expression = v;
                // One wrapper variable is read for both unit inputs: index 5 sets DefiningUnit and
                // index 6 sets DefinedUnit.
                GH_IFCUnit m = null;
                if (DA.GetData(5, ref m))
                    ipt.DefiningUnit = m.IfcUnit;
                if (DA.GetData(6, ref m))
                    ipt.DefinedUnit = m.IfcUnit;
                int index = 0;
                if(DA.GetData(7, ref index))
                {
                    // Casting an int to an enum type does not throw in C#. The empty catch ignores
                    // any exception from the assignment, so the solve still outputs the table
                    // value.
                    try { ipt.CurveInterpolation = (IfcCurveInterpolationEnum)index; } catch { }
                }
                // Here the output is set before setData is called, which is the reverse of the
                // order in the other components.
                DA.SetData(0, new GH_IFCSimpleProperty(ipt));
                setData(ipt);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("{EE0327D3-8173-4D7A-BB0F-43BB97C6FDF2}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgh; } }
    }
}
