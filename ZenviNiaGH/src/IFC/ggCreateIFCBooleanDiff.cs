/*
 * Chains IFC boolean differences: Operand0 is reduced by each later operand in turn, and each new
 * result becomes the left operand of the next step. When the operand is a half-space solid and the
 * left side is a swept area solid or an earlier clipping result, the step builds an
 * IfcBooleanClippingResult. Every other pair builds a general IfcBooleanResult with DIFFERENCE.
 * The step ids of all created results are collected and passed to setData with the shared database
 * after the loop.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC {
    public class ggCreateIFCBooleanDiff : ggGHComp {
        public ggCreateIFCBooleanDiff() : base("Create IFC Boolean Diff", "ifcBoolDiff", "Create IfcRepresentatiomItem of BooleanDifference", ggContext.ifcPrefix, "Geometry") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override System.Drawing.Bitmap Icon {  get { return Properties.Resources.ver; }  }

        public override Guid ComponentGuid { get { return new Guid("{0A11D35F-C3A3-4705-B495-9E9E562C5410}"); }  }
        protected override void RegisterInputParams(ZenviNia.GH.ggGHComp.GH_InputParamManager pManager) {                                             
            int p = pManager.AddGeometryParameter("Operand0", "Operand0", "Operand0", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Operands", "Operands", "Subsequent Operands", GH_ParamAccess.list);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(ZenviNia.GH.ggGHComp.GH_OutputParamManager pManager) {
            pManager.AddGeometryParameter("Boolean Diff", "BooleanResult", "Boolean Diff", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            base.SolveInstance(DA);
            GH_IFCGeometricRepresentationItem op0 = null;
            if (DA.GetData(0, ref op0)) {
                List<GH_IFCGeometricRepresentationItem> operands = new List<GH_IFCGeometricRepresentationItem>();
                // With nothing on the optional Operands input, Operand0 is passed straight to the
                // output and no new IFC item is created.
                bool list = DA.GetDataList(1, operands);
                if (!list) {
                    DA.SetData(0, op0);
                    return;
                }
                IfcBooleanOperand b4 = op0.Value as IfcBooleanOperand;
                if (b4 == null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, op0.Value.ToString() + " is not a valid input for Operand0");
                    return;
                }
                List<int> idOffset = new List<int>();
                IfcBooleanResult res = null;
                // Example: an extrusion followed by half spaces h1, h2 and a box gives
                // clipping(extrusion, h1), then clipping(that, h2), then DIFFERENCE(that, box).
                // Null entries are skipped, and non-operands only raise a warning, so the chain
                // continues past them.
                for (int i = 0; i < operands.Count; i++) {
                    if(operands[i] != null) {
                        IfcBooleanOperand next = operands[i].Value as IfcBooleanOperand;
                        if (next == null) {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, operands[i].ToString() + " is not a valid input for Operand0");
                            continue;
                        }
                        // Clipping is chosen only for a half-space operand whose accumulated left
                        // side is a swept area solid or already a clipping result; any other left
                        // side falls back to the general difference.
                        IfcHalfSpaceSolid hs = (next) as IfcHalfSpaceSolid;
                        if (hs != null) {
                            IfcSweptAreaSolid area = (b4) as IfcSweptAreaSolid;
                            if (area != null)
                                res = new IfcBooleanClippingResult(area, hs);
                            else {
                                IfcBooleanClippingResult prev = (b4) as IfcBooleanClippingResult;
                                if (prev != null)
                                    res = new IfcBooleanClippingResult(prev, hs);
                                else
                                    res = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, b4, next);
                            }
                            
                        }
                        else
                            res = new IfcBooleanResult(IfcBooleanOperator.DIFFERENCE, b4, next);
                        // Feeding each result back as the left operand nests the operations to the
                        // left, so the order of the Operands list decides the structure.
                        b4 = res;
                        idOffset.Add(res.StepId);
                    }
                }
                // If no operand was usable, res stays null and no output is set, though setData
                // still runs with the empty id list.
                if (res != null) {
                    GH_IFCBooleanResult ghGB = new GH_IFCBooleanResult(res);
                    DA.SetData(0, ghGB);
                }
                setData(belvaFenPriority.Instance.Database, idOffset);
            }
        }
    }
}
