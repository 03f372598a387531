/*
 * Lists the faces of a wrapped IFC manifold solid brep. SolveInstance reads one input, casts its
 * value to the brep type and wraps each face of the outer shell as a face goo, keeping the shell's
 * face order. An empty face collection gives an empty output list.
 */
using Grasshopper.Kernel;
using ZenviNia.Ifc;
using System;
using System.Linq;

namespace ZenviNia.GH.IFC
{
    public class prireVikManifoldSolid : prireVikImportComponent
    {
        public prireVikManifoldSolid() : base(ao.bla + awn.uzl(168596), awn.uzl(168621), awn.uzl(168626), ao.bkx, ao.blc + awn.uzl(167255)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(167264), awn.uzl(167281), awn.uzl(167264), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(167295), awn.uzl(167289), awn.uzl(167295), GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCManifoldSolidBrep a = null;
            if (!DA.GetData(0, ref a))
                return;

            // Only the outer shell is read; nothing here looks at any other shell.
            IfcManifoldSolidBrep item = a.Value as IfcManifoldSolidBrep;
            // Select is lazy; SetDataList enumerates it, so the face wrappers are created at that
            // point.
            DA.SetDataList(0, item.Outer.CfsFaces.Select(x => new GH_IFCFace(x)));
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(167175)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vet; } }
    }
}
