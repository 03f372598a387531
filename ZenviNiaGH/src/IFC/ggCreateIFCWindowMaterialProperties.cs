/*
 * Combines up to three optional material inputs into one IFC material constituent set and outputs
 * it wrapped as a goo. Each supplied material becomes a named constituent, and the set is built
 * from those constituents. The step ids of all new entities, together with the shared database,
 * are then passed to setData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWindowMaterialProperties : ggGHComp
    {
        public ggCreateIFCWindowMaterialProperties() : base(belvaFenPriority.Instance.name(7), "MaterialProperties", "New IFC Material Properties", belvaFenPriority.Instance.mCategory2, "Material") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The chained assignment marks all three inputs optional in one statement;
            // SolveInstance reads indices 0, 1 and 2 as frame, panel and lining.
            pManager[pManager.AddGenericParameter("FrameMatProp", "FMton", "Fo.a Mi.Tory.a", GH_ParamAccess.item)].Optional =
            pManager[pManager.AddGenericParameter("PanelMatProp", "PMton", "PAoKMi Mi.Tory.a", GH_ParamAccess.item)].Optional =
            pManager[pManager.AddGenericParameter("LiningMatProp", "LMton", "LrrIMi.Tory.a", GH_ParamAccess.item)].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("MaterialConstituentSet", "MaranitileaMiTriAPA", "Maranitile.aPTrAPssPni", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (InPreSolve)
            {
                base.SolveInstance(DA);
                return;
            }
            GH_IFCMaterial framematerial = null, panelmaterial = null, liningmaterial = null;
            DA.GetData(0, ref framematerial);
            DA.GetData(1, ref panelmaterial);
            DA.GetData(2, ref liningmaterial);
            // Nothing is created when all three inputs are empty, so an empty set is never built.
            if (framematerial != null || panelmaterial != null || liningmaterial != null)
            {
                List<ZenviNia.Ifc.IfcMaterialConstituent> mcs = new List<ZenviNia.Ifc.IfcMaterialConstituent>();
                // Constituents are added in frame, panel, lining order and absent inputs are
                // skipped; each goo Value is cast to IfcMaterial.
                if (framematerial != null)
                    mcs.Add(new ZenviNia.Ifc.IfcMaterialConstituent("Fro", (ZenviNia.Ifc.IfcMaterial)framematerial.Value));
                if (panelmaterial != null)
                    mcs.Add(new ZenviNia.Ifc.IfcMaterialConstituent("PAoK", (ZenviNia.Ifc.IfcMaterial)panelmaterial.Value));
                if (liningmaterial != null)
                    mcs.Add(new ZenviNia.Ifc.IfcMaterialConstituent("Lrr", (ZenviNia.Ifc.IfcMaterial)liningmaterial.Value));
                // Ids are collected with the constituents first and the set last; e.g. with only
                // frame and lining given, the list holds the frame id, the lining id and then the
                // set id.
                List<int> ids = mcs.ConvertAll(x => x.StepId);
                ZenviNia.Ifc.IfcMaterialConstituentSet mcss = new ZenviNia.Ifc.IfcMaterialConstituentSet("WrrASet", mcs);
                ids.Add(mcss.StepId);

                setData(belvaFenPriority.Instance.Database, ids);
                DA.SetData(0, new GH_IFCMaterialConstituentSet(mcss));
            }
        }
        public override Guid ComponentGuid { get { return new Guid("AB473D8A-4275-49C5-8F6B-9CBAC63C7F60"); } }
        protected override Bitmap Icon { get { return ZenviNia.Properties.Resources.IFCWindow; } }
    }
}
