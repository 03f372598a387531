/*
 * Builds one IFC window lining properties object per solve from a name plus an optional guid,
 * description, sizes and offsets, and outputs it wrapped as a goo. The object is created in the
 * shared database held by belvaFenPriority.Instance. After the output is set, the same object is
 * also handed to the base setData. During the pre-solve pass the base class does the work and
 * nothing is built. Sizes are checked against the database tolerance before being stored, while
 * offsets are stored as given.
 */
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWindowLiningProperties : ggGuidCompIFC
    {
        public ggCreateIFCWindowLiningProperties() : base(belvaFenPriority.Instance.name(7), "WindowLiningProperties", "New IFC Window Lining Properties", belvaFenPriority.Instance.mCategory2, "Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        /// <summary>
        /// Registers fourteen inputs in a fixed order: guid, name, description, then four sizes
        /// (SolveInstance reads 3 to 6 as lining depth, lining thickness, transom thickness and
        /// mullion thickness) and seven offsets; inserting or reordering a parameter shifts every
        /// later index read in SolveInstance.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            Grasshopper.Kernel.IGH_Param iGuid = pManager[pManager.AddTextParameter("Guid", "Guid", "Globally unique identifier", GH_ParamAccess.item, "")];
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "Window panel internal frame");
            Grasshopper.Kernel.IGH_Param iDescription = pManager[pManager.AddTextParameter("Description", "e/d/DestAS\\GAHayScyPimMaiAOUeMteDliHDD", "MaoSitTheFAPisISEydyllN", GH_ParamAccess.item, "")];
            pManager.AddNumberParameter("Lin/LgPjAWOdRujLniEPtg", "NDVKi", "WddFZreAaLdtDptdsDepthMDiabtFee.VSmNRsFbaFMDebfSDDmDneo", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("LigDKaAaoEciThikLeambCGAknnD", "FPDpthhhh", "PAoKpkkaagLdriiimmmiThicfFmmfAffssDPMiiiDDtmSihpsG", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("TrThiiFMDD", "eePthIkkmmmmoTraFeea", "RalPrnssfTodLISUtgimAs", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("MAHCJhhlcccm", "MpeeCdsepiddKkkhmcc", "ioia yfi MAI", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("FAai/KchhmmcGGia draa odForee sRTsn ddAM", "ioia yfi mt/KhtTeansemmmotla", "ioia yfi mt/KhtTeansemmmotla", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("ScMsMcaMAI/KchhmmcGG Dora Tranooet offsetTr", "ioia yfi mt/KhtTeansemmmotla", "ioia yfi mt/KhtTeansemmmotla", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("FAi MAI/lksOcGG Dora Tranooet offMAI", "ioia yfi mt/KhtTeansemmmotla", "ioia yfi mtcOgfccKtsen af Mni", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("SMi MAI/OcGG Dora Tranooet offMAI", "ioia yfi mt/KhtTeansemmmotla", "ioia yfi mt/KhtTeansemmmotla", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("LAMMcGG Dora Tranooet offMAI", "ioia yfi mt/KhtTeansemmmotla", "ioia yfi mt/KhtTeansemmmotla", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("LAMMOMSet sntsen a TamlcGG Dora ", "ioia yfi mt/KhtTeansemmmotla", "ioia yfi mt/KhtTeansemmmotla", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("LAMMOMSet sntsen a TMAI/IFC Wdr mlcGG Dora ", "ioia yfi mt/KhtTeansemmmotla", "ioia yfi mt/KhtTeansemmmotla", GH_ParamAccess.item, 0);
            // Every input except Name (index 1) is made optional; Name relies on its default text
            // instead.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
            pManager[8].Optional = pManager[9].Optional = pManager[10].Optional = pManager[11].Optional = pManager[12].Optional = pManager[13].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("WindowLiningProps", "MCJmpQety", "Ma Cui MAISpJ and ralPssnpssMaci", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (InPreSolve)
            {
                base.SolveInstance(DA);
                return;
            }
            // name starts as null so the branch below depends on GetData filling it, while guid
            // and description fall back to empty strings.
            string guid = "", name = null, description = "";
            double liningDepth = 0, liningThickness = 0, transomThickness = 0, mullionThickness = 0, firstTransomOffset = 0, secondTransomOffset = 0, firstMullionOffset = 0, secondMullionOffset = 0, liningOffset = 0, liningToPanelOffsetX = 0, liningToPanelOffsetY = 0;
            // The guid is read even when unset, so getGuid receives an empty string in that case.
            DA.GetData(0, ref guid);
            // All construction is skipped when Name yields no value, leaving the output empty for
            // this iteration.
            if (DA.GetData(1, ref name))
            {
                ZenviNia.Ifc.DatabaseIfc m = belvaFenPriority.Instance.Database;
                // The properties object is bound to the shared database at construction, so it
                // exists there even if later inputs only raise warnings.
                ZenviNia.Ifc.IfcWindowLiningProperties ms = new ZenviNia.Ifc.IfcWindowLiningProperties(m) { Name = name, Guid = getGuid(guid) };
                if (DA.GetData(2, ref description))
                    ms.Description = description;
                // Lining depth is stored only when it is not below the database tolerance; e.g.
                // the default 0 with a positive tolerance raises a warning and leaves LiningDepth
                // unset.
                if (DA.GetData(3, ref liningDepth))
                {
                    if (liningDepth < m.Tolerance)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "OoooPthie EPIaAtrDetiftMFNliihsssn");
                    else
                        ms.LiningDepth = liningDepth;
                }
                if (DA.GetData(4, ref liningThickness))
                {
                    // The tolerance check applies only to releases earlier than IFC4; from IFC4 on
                    // any value, including zero or a negative number, is stored as given.
                    if (m.Release < ZenviNia.Ifc.ReleaseVersion.IFC4 && liningThickness < m.Tolerance)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "LoopAtDepthTolerance.AndShouldBePositive");
                    else
                        ms.LiningThickness = liningThickness;
                }
                // Transom thickness, and mullion thickness below, follow the same
                // release-dependent rule as lining thickness.
                if (DA.GetData(5, ref transomThickness))
                {
                    if (m.Release < ZenviNia.Ifc.ReleaseVersion.IFC4 && transomThickness < m.Tolerance)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Looppp.ANDTHickSpPosible");
                    else 
                        ms.TransomThickness = transomThickness;
                }
                if (DA.GetData(6, ref mullionThickness))
                {
                    if (m.Release < ZenviNia.Ifc.ReleaseVersion.IFC4 && mullionThickness < m.Tolerance)
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "LoonAAtRepthTolerance.AndShouldBePositive");
                    else
                        ms.MullionThickness = mullionThickness;
                }
                // The seven offsets are stored as given, with no tolerance or sign check, whenever
                // their input yields a value.
                if (DA.GetData(7, ref firstTransomOffset))
                    ms.FirstTransomOffset = firstTransomOffset;
                if (DA.GetData(8, ref secondTransomOffset))
                    ms.SecondTransomOffset = secondTransomOffset;
                if (DA.GetData(9, ref firstMullionOffset))
                    ms.FirstMullionOffset = firstMullionOffset;
                if (DA.GetData(10, ref secondMullionOffset))
                    ms.SecondMullionOffset = secondMullionOffset;
                if (DA.GetData(11, ref liningOffset))
                    ms.LiningOffset = liningOffset;
                if (DA.GetData(12, ref liningToPanelOffsetX)) 
                    ms.LiningToPanelOffsetX = liningToPanelOffsetX;
                if (DA.GetData(13, ref liningToPanelOffsetY))
                    ms.LiningToPanelOffsetY = liningToPanelOffsetY;
                // The output is set before setData is called, and both receive the same instance.
                DA.SetData(0, new GH_IFCWindowLiningProperties(ms));
                setData(ms);
            }
        }
        /// <summary>
        /// Grasshopper identifies this component in saved definitions by this guid, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid {get { return new Guid("1053E9D9-F2C0-429E-8DA0-B00CB993BA44");} }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.IFCWindow; } }
    }
}
