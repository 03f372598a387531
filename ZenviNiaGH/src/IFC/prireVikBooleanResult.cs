/*
 * Unpacks a boolean result entity from the single input into three outputs: its operator as text
 * and its two operands wrapped as geometric representation items. SolveInstance reads input only
 * after the base insertSucceeded flag is true and the base SolveInstance has run. It then fetches
 * the input as GH_IFCBooleanResult, casts its Value to the entity and writes each output by index.
 */
using System;
using System.Linq;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikBooleanResult : prireVikImportComponent
    {
        /// <summary>
        /// Hidden = true turns off the viewport preview of this component's outputs by default.
        /// </summary>
        public prireVikBooleanResult() : base("prireVikBooleanResult", "prireVikBooleanResult", "retrieve data from ifcbooleanresult", "prireVik", ggLocalisation.RemoveAccents("IFCÉléments de géométrie")) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Model", "Model", "Model", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            int idx = pManager.AddTextParameter("Operator", "Operator", "Operator", GH_ParamAccess.item);
            pManager.AddGeometryParameter("First Operand", "First Operand", "First Operand", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Second Operand", "Second Operand", "Second Operand", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // When insertSucceeded is false nothing is read or written, so every output stays
            // empty for this solve.
            if (!insertSucceeded)
                return;
            base.SolveInstance(DA);
            GH_IFCBooleanResult gh = null;
            if (DA.GetData(0, ref gh))
            {
                IfcBooleanResult br = (IfcBooleanResult)gh.Value;
                if (br != null)
                {
                    DA.SetData(0, br.Operator.ToString());
                    // The as casts turn an operand that is not an IfcGeometricRepresentationItem
                    // into null instead of throwing, and that null is what makeGoo then receives.
                    DA.SetData(1, GH_IFCGeometricRepresentationItem.makeGoo(br.FirstOperand as IfcGeometricRepresentationItem));
                    DA.SetData(2, GH_IFCGeometricRepresentationItem.makeGoo(br.SecondOperand as IfcGeometricRepresentationItem));
                }
            }

        }
        public override Guid ComponentGuid { get { return new Guid("79f110bf-96a7-451d-9c3f-e3e5b11c42b6"); } }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.vet;
    }
}
