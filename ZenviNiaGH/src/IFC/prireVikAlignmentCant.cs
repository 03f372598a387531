/*
 * Hidden Grasshopper component that accepts alignment cant goo, copies its database into the
 * inherited mModel field and checks that the wrapped value is an IfcAlignmentCant.
 */
using System.Collections.Generic;

using Grasshopper.Kernel;
using GH_IO.Serialization;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Has no Icon or ComponentGuid override, so those come from prireVikImportComponent.
    /// SolveInstance reads the input but sets no output, so the Segment list always stays empty.
    /// </summary>
    public class prireVikAlignmentCant : prireVikImportComponent
    {
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public prireVikAlignmentCant() : base(norteVio._COMPONENTTITLE + "Alignment Cant", "Cant", "Turn Grasshopper model into an AlignmentCant object for import into an IFC model", norteVio._COMPONENTTABNAME, norteVio._COMPONENTTAB1NAME + " - " + XMLmenus._NAME_ALIGNMENTCANT) { Hidden = true; }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(XMLmenus._NAME_ABSTRACTBASE, XMLmenus._NAME_ABSTRACTBASE, "Participant", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Segment is registered as a number list, whereas the vertical component registers its
            // segment list as generic objects.
            int index = (int)pManager.AddParameter(new Grasshopper.Kernel.Parameters.Param_Number(), "Segment", "S", "List of AlignmentCantSegments", GH_ParamAccess.list);

        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IFCAlignmentCant goo = null;
            // GetData returns false when input 0 is empty or cannot be converted to cant goo,
            // which ends the solve.
            if (!DA.GetData<GH_IFCAlignmentCant>(0, ref goo))
                return;
            // mModel is assigned before the cast check, so it changes even if the cast below
            // fails.
            mModel = goo.Value.mDatabase;

            IfcAlignmentCant item = goo.Value as IfcAlignmentCant;
            if (item == null)
                return;
        }
    }
}
