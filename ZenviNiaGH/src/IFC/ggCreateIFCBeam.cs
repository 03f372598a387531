/*
 * Builds one IfcBeam from a shape, a host product, optional element data, a type index and an
 * optional material, and outputs it wrapped for Grasshopper. The solve stops with no output when
 * the host or the shape is missing. The step ids of everything created, body first and beam last,
 * are collected in refs and passed with the shared belvaFenPriority database to setData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino;
using System.Windows.Forms;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Beam component: takes a shape, optional element parameters, a host, a predefined-type index
    /// and a material, and outputs one beam.
    /// </summary>
    public class ggCreateIFCBeam : ggCreateIFCElementGeneric
    {
        public ggCreateIFCBeam() : base("ggCreate"+IfcIfc4.Beam,"Create"+IfcIfc4.Beam, "Creates " + IfcIfc4.Beam + " element in ifc", CategoryName.Name(), SubCategoryName.Name()) { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// The position of each name is the integer the Type input carries, so reordering or
        /// inserting names changes which type a saved index selects.
        /// </summary>
        public enum BeamTypeEnum { BEAM, HOLLOWCORE, JOIST, LINTEL, SPANDREL, T_BEAM, USERDEFINED, NOTDEFINED };

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Shape", "S", "Shape of beam", GH_ParamAccess.item);
            pManager.AddGenericParameter("ElementData", "E", "Additional info for element; SHIFT to omit", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Location", "L", "Location of element", GH_ParamAccess.item);
            ParamIfcBeamType pbT = new ParamIfcBeamType();
            ggGHBasic.AddNamedValues(pbT, Enum.GetNames(typeof(BeamTypeEnum)));
            // The default index 0 selects BEAM when nothing is connected to the type input.
            pbT.PersistentData.Append(new GH_Integer(0));
            pManager.AddParameter(pbT, "Type", "T", "Type", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            // Only the shape (0) and the host at Location (2) are required; element data, type and
            // material may be left empty.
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
            GH_IFCProduct ghProduct = null;
            // The Location input is read as the host product; without it the solve ends before
            // anything is created.
            if (!DA.GetData<GH_IFCProduct>(2, ref ghProduct))
                return;
            GH_IFCElemParams elemParams = new GH_IFCElemParams();
            // When no element data comes in, the new parameter set only gets a fresh Guid, and its
            // other fields keep their initial values when they are copied onto the beam.
            if (!DA.GetData<GH_IFCElemParams>(1, ref elemParams))
                elemParams.Value.Guid = getGuid();

            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ghRep))
                return;
            IfcBeamTypeEnum bT = IfcBeamTypeEnum.BEAM;
            BeamTypeEnum bET = BeamTypeEnum.BEAM;
            int iT = 0;
            // The index picks a name from BeamTypeEnum, and that name is parsed into
            // IfcBeamTypeEnum, so the two enums are matched by name, not by value; e.g. index 3
            // gives LINTEL.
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
            // Without a material input, material stays null and that null is still passed to
            // SetMaterial.
            if (DA.GetData<GH_IFCMaterial>(4, ref ghMaterial))
                material = (IfcMaterial)ghMaterial.Value;

            IfcProduct prod = ghProduct.Value as IfcProduct;
            // A host placement lying on the XY plane within the database tolerance leaves the beam
            // with no placement of its own; any other host placement gives the beam a new local
            // placement at the origin 0,0,0.
            IfcObjectPlacement place = prod.ObjectPlacement.IsXYPlane(prod.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            // CreateFromItem appends the body's step ids to refs, so they come before the beam's own id.
            IfcBeam beam = new IfcBeam(prod, place, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ghRep.Value, refs)) { GlobalId = elemParams.Value.GlobalId, Name = elemParams.Value.Name, Description = elemParams.Value.Description, ObjectType = elemParams.Value.ObjectType, Tag = elemParams.Value.Tag, PredefinedType = bT };
            beam.SetMaterial(material);
            refs.Add(beam.StepId);

            GH_IFCBeam ghIfcObject = new GH_IFCBeam(beam);
            setData(belvaFenPriority.Instance.Database, refs);

            DA.SetData(0,ghIfcObject);
        }

        public override Guid ComponentGuid { get { return new Guid("1A19ADDF-2183-4223-903F-FC05AA33EE6D"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgb; } }
    }
}
