/*
 * A hidden Grasshopper component outputs the text of ggGHInfo.AssemblyDetails when its boolean
 * input is true. It derives from ggGHCompStructureAttributes, declares ggGHDeferredSolve, and
 * reports any exception during the solve as a runtime error message.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenviNia.GH
{
    public class ggModelExtract_OBSOLETE : ggGHCompStructureAttributes, ggGHDeferredSolve
    {
        public override Guid ComponentGuid { get { return new Guid("{14250FA2-5193-4B1E-89B1-880A5BAD3E9F}"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vga; } }
        public ggModelExtract_OBSOLETE()
          : base(ggGHInfo.NamePrefix + " Model Extract", "Model Extract", "AIDRaw Assembly priority file extraction.")
        {
            // Hidden turns off the component's preview display in the canvas.
            this.Hidden = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Time", "T", "Time", GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Assembly Priority", "AIDRaw assembly priority", "Assembly Priority", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Any exception is reported as an error message with its stack trace instead of
            // propagating out of the solve.
            try
            {
                bool bGet = false;
                // Output is produced only when the Time input is read and is true; false or
                // missing data leaves the output empty.
                if (!DA.GetData(0, ref bGet)) return;
                if (!bGet) return;
                DA.SetData(0, ggGHInfo.AssemblyDetails.ToString());
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception in Component:\n" + ex.Message + ex.StackTrace); }
        }
    }
}
