/*
 * Unpacks a wrapped IFC extruded area solid into three outputs: its swept profile, the plane the
 * profile is swept in, and its extrusion axis as a line. SolveInstance reads the single input,
 * casts its value to the solid type and stops with all outputs empty if the input is missing or
 * holds some other entity. The profile is written only when present, while the plane and axis are
 * always written once the cast succeeds.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using Rhino.Geometry;
using System;

namespace ZenviNia.GH.IFC
{
    public class prireVikExtrudedAreaSolid : prireVikImportComponent
    {
        /// <summary>
        /// Hidden = true turns off the viewport preview of this component's geometry outputs.
        /// </summary>
        public prireVikExtrudedAreaSolid() : base(ao.bla + awn.uzl(167214), awn.uzl(167360), awn.uzl(167382), ao.bkx, ao.blc + awn.uzl(167412)) { Hidden = true; }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(167336), awn.uzl(167012), awn.uzl(167010), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(167134), awn.uzl(167150), awn.uzl(167134), GH_ParamAccess.item);
            pManager.AddPlaneParameter(awn.uzl(167148), awn.uzl(167150), awn.uzl(167148), GH_ParamAccess.item);
            pManager.AddLineParameter(awn.uzl(165711), awn.uzl(165726), awn.uzl(165711), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base class's solve step runs before any input is read.
            base.SolveInstance(DA);
            GH_IFCExtrudedAreaSolid a = null;
            if (!DA.GetData(0, ref a))
                return;
            // The 'as' cast yields null for any other wrapped entity type, and that case returns
            // before any output is written.
            IfcExtrudedAreaSolid item = a.Value as IfcExtrudedAreaSolid;
            if (item == null)
                return;
            // A solid without a swept area leaves output 0 empty, while the plane and axis below
            // are still produced.
            if (item.SweptArea != null)
                DA.SetData(0, new GH_IFCProfileDef(item.SweptArea));
            // A uniform scale of 1 about the origin is the identity transform, so the plane is
            // produced without rescaling; the generation options are built from the solid's own
            // database.
            DA.SetData(1, new GH_Plane(item.GetSweptPlane(Transform.Scale(Point3d.Origin, 1), new IfcRepresentationItem.GeometryGenerateOptions(item.Database), null)));
            DA.SetData(2, new GH_Line(item.GetAxisLine()));
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(165724)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vet; } }
    }
}
