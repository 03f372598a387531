/*
 * Grasshopper component that loads a BCF archive from a file path. It outputs the archive's
 * markups as a list, its project header and its format version. The markups and the header are
 * wrapped in the goo types from GH_BCF.cs so that downstream deconstruct components can read them.
 */
using System;
using System.Drawing;
using System.Linq;
using ZenviNia.BCF;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using IFC = ZenviNia.Ifc;

namespace ZenviNia.GH.BCF
{
    public class ggReadBCFFile : GH.ggGHComp
    {
        public override Guid ComponentGuid => new Guid("85246caf-03de-4e68-8376-0f868db2b2c6");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.BCFBIM;

        public ggReadBCFFile()
          : base("BCF.ReadFile", "Read", "Read .bcf files.\nBCF files (BIM Collaboration Format) contain a representation of markUps - being comments, viewpoints and other metadata.\nFiles can be exported using the Save BCF button in Solibri.\nTo read associated .ifc files use IFC.ReadFile", GH.ggGHPanel.category, GH.ggGHPanel.subCategoryIO)
        { }
        public override GH_Exposure Exposure => GH_Exposure.senary;
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("BCF file path", "BCF", "BCF file path", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("BCF MarkUps", "MUS", "BCF MarkUps", GH_ParamAccess.list);
            pManager.AddGenericParameter("BCF ProjectExtension", "Prj", "BCF ProjectExtension", GH_ParamAccess.item);
            pManager.AddNumberParameter("BCF Version", "Version", "BCF Version", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string path = "";
            // Without a path, the component returns before opening any archive and leaves all
            // outputs empty.
            if (!DA.GetData(0, ref path))
                return;
            ModelArchive file = ModelArchive.ReadArchive(path);
            // Topics is read through its Values, each holding a markup, so the list order follows
            // that collection's enumeration order.
            DA.SetDataList(0, file.Topics.Values.Select(x => new GH_BCFMarkUp(x)));
            // The project output is set only when the archive has a header; the version is written
            // in either case.
            if (file.Header != null)
                DA.SetData(1, new GH_BCFProjectExtension(file.Header));
            DA.SetData(2, file.FormatVersion);
        }
    }
}
