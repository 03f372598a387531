/*
 * Builds one IfcBeam from an axis, an optional name, a host spatial structure element, a type
 * index and an optional material. A missing axis or host ends the solve without output. After the
 * body and beam step ids are passed to setData with the shared belvaFenPriority database, the
 * wrapped beam is also handed to the host through AddElement and then output.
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
    public class ggCreateIFCBeamSS2 : ggCreateIFCElementGeneric
    {
        public ggCreateIFCBeamSS2() : base("ggCreate"+IfcIfc4.Beam + " SS2","Create"+IfcIfc4.Beam + " SS2", "Creates " + IfcIfc4.Beam + " element in ifc", CategoryName.Name(), SubCategoryName.Name() + " SS2") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        public enum BeamTypeEnum { BEAM, HOLLOWCORE, JOIST, LINTEL, SPANDREL, T_BEAM, USERDEFINED, NOTDEFINED };

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Axis", "A", "Axis defining beam member", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "(Optional) Name", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Parent Structural Building Storey", "PSBS", "(OPTIONAL) Third party method of tracking Parent Structural Building Storey", GH_ParamAccess.item);

            ParamIfcBeamType pbT = new ParamIfcBeamType();
            ggGHBasic.AddNamedValues(pbT, Enum.GetNames(typeof(BeamTypeEnum)));
            pManager.AddParameter(pbT, "Type", "T", "Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            // Axis (0) and host (2) are required; name, type and material may be empty.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC "+ IfcIfc4.Beam, IfcIfc4.Beam, "IFC "+ IfcIfc4.Beam, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCRepresentationItem ghRep = null;
            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ghRep))
                return;
            GH_String ghName = new GH_String("");
            // The name stays an empty string when the input is not connected.
            DA.GetData<GH_String>(1, ref ghName);
            GH_IFCSpatialStructureElement ghSpatial = null;
            if (!DA.GetData<GH_IFCSpatialStructureElement>(2, ref ghSpatial))
                return;
            IfcBeamTypeEnum bT = IfcBeamTypeEnum.BEAM;
            BeamTypeEnum bET = BeamTypeEnum.BEAM;
            int iT = 0;
            // With no default value on the type input, an unconnected type keeps BEAM; a connected
            // index is matched by name, e.g. index 4 becomes SPANDREL.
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
            GH_IFCMaterial ghMaterial = null;
            IfcMaterial material = null;
            // When no material is connected, null is passed on to SetMaterial.
            if (DA.GetData<GH_IFCMaterial>(4, ref ghMaterial))
                material = (IfcMaterial)ghMaterial.Value;
            IfcProduct prod = ghSpatial.Value as IfcProduct;
            // Host placements on the XY plane within the database tolerance give the beam no
            // placement of its own; others give it a local placement at the origin.
            IfcObjectPlacement place = prod.ObjectPlacement.IsXYPlane(prod.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            // Each solve assigns a new Guid from getGuid.
            IfcBeam beam = new IfcBeam(prod, place, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ghRep.Value, refs)) { Guid = getGuid(), Name = ghName.Value, PredefinedType = bT };
            beam.SetMaterial(material);
            refs.Add(beam.StepId);

            GH_IFCBeam ghIfcObject = new GH_IFCBeam(beam);
            setData(belvaFenPriority.Instance.Database, refs);
            // The same wrapped beam instance is handed to the host and to the output.
            ghSpatial.AddElement(ghIfcObject);

            DA.SetData(0,ghIfcObject);
        }

        public override Guid ComponentGuid { get { return new Guid("8B9269DF-2885-42D3-8B6B-5F6CC92FABA1"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgb; } }
    }
}
