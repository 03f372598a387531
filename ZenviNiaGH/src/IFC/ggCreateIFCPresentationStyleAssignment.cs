/*
 * Gathers a list of presentation styles into one IFC presentation style assignment and outputs it
 * wrapped for Grasshopper. Each input's wrapped value is cast to `IfcPresentationStyleSelect`. The
 * resulting assignment is passed whole to `setData` rather than as a list of step ids.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GHG = Grasshopper.GUI.Canvas;
using ZenviNia.Ifc;
using Rhino.Geometry;
using System.Linq;
#endregion Usings

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPresentationStyleAssignment : ggGHComp
    {
        public ggCreateIFCPresentationStyleAssignment() : base("CreateIFCPresentationStyleAssignment", "PreSt", "Create Ifc PresentationStyleAssignment object", belvaFenPriority.Name, "03:Styling") { }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Styles", "S", "Styles", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("PresentationStyleAssignment", "PSt", "PresentationStyleAssignment", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_IFCPresentationStyle> ghStyles = new List<GH_IFCPresentationStyle>();
            if(DA.GetDataList(0, ghStyles))
            {
                // `Select` is deferred, so the casts run when the constructor or later code
                // enumerates the sequence. A style whose value is not an
                // `IfcPresentationStyleSelect` becomes null.
                IfcPresentationStyleAssignment psa = new IfcPresentationStyleAssignment(ghStyles.Select(a => a.Value as IfcPresentationStyleSelect));
                DA.SetData(0, new GH_IFCPresentationStyleAssignment(psa));
                // Registration happens after the output is set; nothing is created when no styles
                // are supplied.
                setData(psa);
            }
        }
        public override Guid ComponentGuid => new Guid("46e24f14-7954-4d20-bba1-0b040d6c628b");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.PresentationStyle2b_27_24x24;
    }
}
