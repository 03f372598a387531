/*
 * Builds one IfcBeam from an axis representation item, an optional name, a spatial structure
 * element acting as host and an optional type index, and outputs it wrapped for Grasshopper. The
 * solve ends without output when the axis or the host is missing. The step ids of the new body and
 * beam are collected in refs and passed to setData with the shared belvaFenPriority database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using System.Windows.Forms;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBeamSS : ggCreateIFCElementGeneric
    {
        public ggCreateIFCBeamSS() : base("ggBeam - Section","Create"+IfcIfc4.Beam + " SS", "Creates \"Stick\" "+IfcIfc4.Beam + " element in ifc.", CategoryName.Name(), SubCategoryName.Name()) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public enum BeamTypeEnum { BEAM, HOLLOWCORE, JOIST, LINTEL, SPANDREL, T_BEAM, USERDEFINED, NOTDEFINED };

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Axis", "A", "Axis defining "+IfcIfc4.Beam+" member", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "(Optional) Name", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Parent Structural Building Storey", "PSBS", "(OPTIONAL) Third party method of tracking Parent Structural Building Storey", GH_ParamAccess.item);

            ParamIfcBeamType pbT = new ParamIfcBeamType();
            ggGHBasic.AddNamedValues(pbT, Enum.GetNames(typeof(BeamTypeEnum)));
            pManager.AddParameter(pbT, "Type", "T", "Type", GH_ParamAccess.item);
            // The type input has no default value here, so leaving it unconnected keeps the beam
            // as BEAM.
            pManager[1].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcBeam", "IfcBeam", "IfcBeam", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCRepresentationItem ghRep = null;
            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ghRep))
                return;
            // Starts as an empty string, so an unconnected Name input gives the beam an empty
            // name.
            GH_String ghName = new GH_String("");
            DA.GetData<GH_String>(1, ref ghName);
            GH_IFCSpatialStructureElement ghSpatial = null;
            // The PSBS input must hold a spatial structure element; it becomes the beam's host
            // product.
            if (!DA.GetData(2, ref ghSpatial))
                return;
            IfcBeamTypeEnum bT = IfcBeamTypeEnum.BEAM;
            BeamTypeEnum bET = BeamTypeEnum.BEAM;
            int iT = 0;
            // The index selects a BeamTypeEnum name, which is then parsed into IfcBeamTypeEnum by
            // name; e.g. index 5 gives T_BEAM.
            if (DA.GetData(3, ref iT))
            {
                try
                {
                    bET = (BeamTypeEnum)iT;
                    Enum.TryParse(bET.ToString(), out bT);
                }
                catch (Exception) { }
            }

            List<int> refs = new List<int>();
            IfcProduct prod = ghSpatial.Value as IfcProduct;
            // A host placement on the XY plane within tolerance gives the beam no placement;
            // otherwise the beam gets a local placement at the origin.
            IfcObjectPlacement place = prod.ObjectPlacement.IsXYPlane(prod.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            // Each solve gives the beam a new Guid from getGuid, and no material is set.
            IfcBeam beam = new IfcBeam(prod, place, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ghRep.Value, refs)) { Guid = getGuid(), Name = ghName.Value, PredefinedType = bT };
            // The beam id goes last, after the body ids added by CreateFromItem.
            refs.Add(beam.StepId);
            setData(belvaFenPriority.Instance.Database, refs);

            DA.SetData(0, new GH_IFCBeam(beam));
        }

        public override Guid ComponentGuid { get { return new Guid("AF1D927B-6640-446A-8C42-E37153284A82"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgb; } }
    }
}
