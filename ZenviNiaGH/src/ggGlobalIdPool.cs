/*
 * Sets the GlobalID pool size on every ggGuidCompIFC in the document from a single integer input.
 * It acts only when it is the sole ggGlobalIdPool in the document; otherwise it reports an error
 * and changes nothing. ClearData stores the document as pendingDocument on
 * belvaFenPriority.Instance.DocumentHandler. A solve that reads a size sets pendingDocument back
 * to null before checking for other pools or applying the size.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;

namespace ZenviNia.GH
{
    public class ggGlobalIdPool : GH_Component
    {
        /// <summary>
        /// Last size read from input 0. It is set to -1 when a second pool causes this one to be
        /// ignored.
        /// </summary>
        int mSize;
        public override Guid ComponentGuid
        {
            get { return new Guid("D4AE52DA-9CC6-4a2c-BDFC-8134BD59216E"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return ZenviNia.Properties.Resources.ggGuid;
            }
        }

        public ggGlobalIdPool()
          : base("IFC GlobalID Pool", "GlbIDPool", "Provides a method of specifying up front how many GlobalIDs to create.", "ZenviNia", "IFC Utils")
        {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary | GH_Exposure.obscure;
            }
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Size", "#", "Size of pool.  Minimum 0.", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            try
            {
                // When the size cannot be read, nothing runs and Message keeps its last value.
                if (DA.GetData<int>(0, ref mSize))
                {
                    int size = mSize;
                    // A negative size returns before any creator is touched, so their pool sizes
                    // keep their previous values.
                    if (size < 0)
                    { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Size cannot be negative.  Size set to 0"); return; }
                    belvaFenPriority.Instance.DocumentHandler.pendingDocument = null;
                    GH_Document doc = OnPingDocument();
                    // Each pool finds every other pool in this loop, so with two or more pools
                    // none of them applies its size.
                    foreach (IGH_DocumentObject ob in doc.Objects)
                    {
                        if (ob is ggGlobalIdPool && ((ggGlobalIdPool)ob).InstanceGuid != InstanceGuid)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "More than one GlobalID Pool component found so will be ignored");
                            mSize = -1;
                            return;
                        }
                    }

                    // Apply size to all creators
                    foreach (IGH_DocumentObject obj in doc.Objects)
                    {
                        if (obj is GH_Component ghc)
                        {
                            // Only ggGuidCompIFC components receive the size; all other objects
                            // are left alone.
                            if (ghc is ggGuidCompIFC id)
                                id.SetPoolSize(size);
                        }
                    }
                    Message = "Size: " + size.ToString();
                }
            }
            catch (Exception ex)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to set data in ZenviNia.GlobalIdPool, contact ZenviNia with bug report: " + ex.Message + ex.StackTrace);
            }
        }

        public override void ClearData()
        {
            base.ClearData();
            // Marks the document as pending. SolveInstance resets this to null as soon as it reads
            // a size, even if a duplicate pool then stops it.
            belvaFenPriority.Instance.DocumentHandler.pendingDocument = OnPingDocument();
        }
    }
}
