/*
 * Splits one IfcGeometricRepresentationContext into eight separate Grasshopper outputs.
 * Entity-valued attributes are wrapped in the plugin's goo types so that downstream components can
 * read them, while scalar attributes pass through unchanged. RegisterOutputParams fixes the output
 * order and SolveInstance writes to the same indices, so the two must change together.
 */
using System;
using Grasshopper.Kernel;

namespace ZenviNia.GH.IFC
{
    public class prireVikGeometricRepresentationContext : prireVikImportComponent
    {
        public prireVikGeometricRepresentationContext() : base("prireVikGeometricRepresentationContext", "prireVikGeometricRepresentationContext", "A IfcGeometricRepresentationContext", LocalisationResources.Category_SIG, LocalisationResources.Subcategory_Instance) 
        {            Hidden = true;        }

        public override GH_Exposure Exposure     {            get            {                return GH_Exposure.tertiary;            }        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcGeometricRepresentationContext", "IfcGeometricRepresentationContext", "IfcGeometricRepresentationContext", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The trailing index comments record which output slot each parameter occupies;
            // SolveInstance writes by these positions.
            int index = pManager.AddTextParameter("ContextIdentifier", "ContextIdentifier", "ContextIdentifier", GH_ParamAccess.item); // 0
            index = pManager.AddTextParameter("ContextType", "ContextType", "ContextType", GH_ParamAccess.item); // 1
            index = pManager.AddIntegerParameter("CoordinateSpaceDim", "CoordinateSpaceDim", "CoordinateSpaceDimension", GH_ParamAccess.item); // 2
            pManager.AddNumberParameter("Precision", "Precision", "Precision", GH_ParamAccess.item); // 3
            pManager.AddGeometryParameter("WorldCoordinateSystem", "WorldCoordinateSystem", "WorldCoordinateSystem", GH_ParamAccess.item); // 4
            pManager.AddGeometryParameter("TrueNorth", "TrueNorth", "TrueNorth", GH_ParamAccess.item); // 5
            // List access: each sub-context becomes its own item in the output branch.
            pManager.AddGenericParameter("HasSubContexts", "HasSubContexts", "HasSubContexts", GH_ParamAccess.list); // 6
            pManager.AddGenericParameter("HasCoordinateOperation", "HasCoordinateOperation", "HasCoordinateOperation", GH_ParamAccess.item); // 7
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCGeometricRepresentationContext gh_ID = null;
            // Returns early, leaving outputs empty, when nothing is connected or the value is not
            // a geometric representation context.
            if (!DA.GetData(0, ref gh_ID) || !(gh_ID.Value is Ifc.IfcGeometricRepresentationContext id))
                return;
            
            // Stores the entity's Database in the inherited mModel field before any outputs are
            // written.
            mModel = id.Database;
            DA.SetData(0, id.ContextIdentifier);
            DA.SetData(1, id.ContextType);
            DA.SetData(2, id.CoordinateSpaceDimension);
            DA.SetData(3, id.Precision);
            // The world coordinate system goes through GH_IFCPlacement.CastAs, while TrueNorth is
            // wrapped directly as a geometric representation item.
            DA.SetData(4, GH_IFCPlacement.CastAs(id.WorldCoordinateSystem));
            DA.SetData(5, new GH_IFCGeometricRepresentationItem(id.TrueNorth));
            // ConvertAll maps every sub-context through GH_IFCRepresentationContext.Create, so an
            // empty HasSubContexts yields an empty output list.
            DA.SetDataList(6, id.HasSubContexts.ConvertAll(a => GH_IFCRepresentationContext.Create(a)));
            // Output 7 is written only when a coordinate operation exists; otherwise that slot
            // stays empty for this solve.
            if (id.HasCoordinateOperation != null)
                DA.SetData(7, new GH_IFCCoordinateOperation(id.HasCoordinateOperation));
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("24760F3D-4382-49FF-9061-AD7B109C8AFC"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vff; }
        }

    }
}
