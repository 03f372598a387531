/*
 * Builds a left-nested chain of IFC boolean intersections from Operand0 and a list of further
 * operands. Each usable operand is intersected with the result so far, and that result replaces
 * the left operand. So the list [a, b] gives INTERSECTION(INTERSECTION(op0, a), b). The step ids
 * of the new results are collected and passed to setData with the shared database after the loop.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC {
    public class ggCreateIFCBooleanIntersection : ggGHComp {
        public ggCreateIFCBooleanIntersection() : base("Create IFC Boolean Int", "ifcBoolInt", "Create IfcRepresentatiomItem of BooleanIntersection", ggContext.ifcPrefix, "Geometry") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override System.Drawing.Bitmap Icon {  get { return Properties.Resources.ver; }  }

        public override Guid ComponentGuid {  get { return new Guid("{3AEB0A08-A536-4B62-9E50-9E9FBC29B590}"); }  }
        protected override void RegisterInputParams(ZenviNia.GH.ggGHComp.GH_InputParamManager pManager) {
            pManager.AddGeometryParameter("Operand0", "Operand0", "Operand0", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Operands", "Operands", "Operands", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(ZenviNia.GH.ggGHComp.GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("Boolean Intersect", "BooleanResult", "Boolean Intersect", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCGeometricRepresentationItem op0 = null;
            if (DA.GetData(0, ref op0)) {
                List<GH_IFCGeometricRepresentationItem> operands = new List<GH_IFCGeometricRepresentationItem>();
                // When no operand list is received, the solve returns here and nothing is output,
                // not even Operand0.
                bool list = DA.GetDataList(1, operands);
                if (!list)
                    return;
                // Operand0 must itself be an IfcBooleanOperand; any other item stops the solve
                // with a warning before anything is created.
                IfcBooleanOperand b4 = op0.Value as IfcBooleanOperand;
                if (b4 == null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, op0.Value.ToString() + " is not a valid input for Operand0");
                    return;
                }
                List<int> idOffset = new List<int>();
                IfcBooleanResult res = null;
                for (int i = 0; i < operands.Count; i++) {
                    // Null entries are skipped silently, and items that are not boolean operands
                    // are warned about and skipped, so the chain goes on with the remaining
                    // operands.
                    if(operands[i] != null) {
                        IfcBooleanOperand next = operands[i].Value as IfcBooleanOperand;
                        if (next == null) {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, operands[i].ToString() + " is not a valid input for Operand0");
                            continue;
                        }
                        res = new IfcBooleanResult(IfcBooleanOperator.INTERSECTION, b4, next);
                        b4 = res;
                        idOffset.Add(res.StepId);
                    }
                }
                // res is null only when no operand was usable; the output then stays unset while
                // setData still runs with the empty list.
                if (res != null) {
                    GH_IFCBooleanResult ghGB = new GH_IFCBooleanResult(res);
                    DA.SetData(0, ghGB);
                }
                setData(belvaFenPriority.Instance.Database, idOffset);
            }
        }
    }
}
