/*
 * Folds a list of boolean operands from left to right into a chain of IFC union results, and
 * outputs only the last one. With operands A, B and C it builds union(union(A, B), C). The step id
 * of each union it creates is collected and passed, after the loop, to setData together with the
 * shared database from belvaFenPriority.Instance. A null entry stops the run, while an entry that
 * is not an IfcBooleanOperand is skipped with a warning.
 */
using System;
using System.Collections.Generic;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBooleanUnion : ggGHComp
    {
        public ggCreateIFCBooleanUnion()
          : base(ao.bla + "4.1⁞5.X", "IfcBooleanUnion", "IfcBooleanUnion", ao.bkx, ao.blc + "Geometry")
        {

        }
        public override GH_Exposure Exposure => GH_Exposure.tertiary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcBooleanOperands", "IfcBooleanOperands", "IfcBooleanOperands", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcBooleanResult", "IfcBooleanResult", "IfcBooleanResult", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCRepresentationItem> objs = new List<GH_IFCRepresentationItem>();
            bool bRetrieved = DA.GetDataList(0, objs);
            if (bRetrieved)
            {
                // A union needs a base operand and at least one more to combine with it, so fewer
                // than two inputs produce nothing.
                if (objs.Count < 2)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Insufficient inputs");
                    return;
                }
                if (objs[0] == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input cannot be Null");
                    return;
                }
                IfcBooleanOperand ifcBaseOperand = objs[0].Value as IfcBooleanOperand;
                if (ifcBaseOperand == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, objs[0].Value.ToString() + " could not be converted to IfcBooleanOperand");
                    return;
                }
                // Holds the step ids of every union created in this run, in the order they were
                // made, so that setData can record what the component generated.
                List<int> ids = new List<int>();
                IfcBooleanResult bResult = null;
                for (int i = 1; i < objs.Count; i++)
                {
                    if (objs[i] == null)
                    {
                        // Before leaving because of a null operand, the ids gathered so far are
                        // passed to ClearData.
                        ClearData(ids);
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Input cannot be Null");
                        return;
                    }
                    IfcBooleanOperand ifcOperand = objs[i].Value as IfcBooleanOperand;
                    if (ifcOperand == null)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, objs[i].Value.ToString() + " could not be converted to IfcBooleanOperand");
                        // A skipped operand leaves the chain unchanged. If every operand after the
                        // first is skipped, bResult stays null and no output is set.
                        continue;
                    }
                    bResult = new IfcBooleanResult(IfcBooleanOperator.UNION, ifcBaseOperand, ifcOperand);
                    ids.Add(bResult.StepId);
                    // The new result becomes the left operand of the next union. For operands A, B
                    // and C this gives R1 = A∪B, then R2 = R1∪C.
                    ifcBaseOperand = bResult;
                }
                if (bResult != null)
                {
                    GH_IFCBooleanResult ghBResult = new GH_IFCBooleanResult(bResult);
                    DA.SetData(0, ghBResult);
                }
                // This runs even when bResult is null, and in that case it receives an empty id
                // list.
                setData(belvaFenPriority.Instance.Database, ids);
            }
        }

        public override Guid ComponentGuid => new Guid("{1C841463-BFD8-4D7C-AB45-5DBD4F247D3C}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.gabr;

    }
}
