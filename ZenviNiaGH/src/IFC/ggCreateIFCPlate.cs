/*
 * Grasshopper component that makes an IfcPlate from a representation item, a containing spatial
 * structure element, optional element parameters, a plate type index and an optional material. The
 * plate is created in the shared database held by belvaFenPriority.Instance. SolveInstance reads
 * its inputs by the indices that RegisterInputParams gives them, so the two methods must stay in
 * step. The step ids of the plate and of the entities made for its shape go into one list, which
 * is passed to setData. The result is output wrapped as a GH_IFCBuildingElement.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCPlate : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Plate types offered on the PlateType input. The integer input is an index into this
        /// order. It is turned into IfcPlateTypeEnum by member name, not by numeric value.
        /// </summary>
        public enum PlateTypeEnum
        {
            CURTAIN_PANEL,
            SHEET,
            FLANGE_PLATE,
            WEB_PLATE,
            STIFFENER_PLATE,
            GUSSET_PLATE,
            COVER_PLATE,
            SPLICE_PLATE,
            BASE_PLATE,
            USERDEFINED,
            NOTDEFINED
        };
        public ggCreateIFCPlate()
            : base("Create IfcPlate", "IfcPlate", "Creates an IfcPlate", ggGHAttributes.IFCSUBCATEGORY, "Generic") { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The order of the Add calls fixes the indices 0 to 4 that SolveInstance reads.
            int index = pManager.AddGeometryParameter("Representation", "Representation", "Representation (3D Profile)", GH_ParamAccess.item);
            index = pManager.AddGenericParameter("ElemParams", "ElemParams", "Element Parameters such as Name or Guid", GH_ParamAccess.item);
            pManager[index].Optional = true;
            // Although this input is marked optional, SolveInstance returns without output when
            // Location has no data.
            index = pManager.AddGeometryParameter("Location", "Location", "Spatial structure element containing the element", GH_ParamAccess.item);
            pManager[index].Optional = true;
            string[] names = Enum.GetNames(typeof(PlateTypeEnum));
            // The default value is the index of NOTDEFINED, which is 10. Because of this, the type
            // still resolves when nothing is wired in.
            index = pManager.AddIntegerParameter("PlateType", "PlateType", "PlateType \n" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, (int)PlateTypeEnum.NOTDEFINED);
            ggGHBasic.AddNamedValues(pManager[index] as Param_Integer, names);
            index = pManager.AddGenericParameter("Material", "Material", "Material of Element", GH_ParamAccess.item);
            pManager[index].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Plate", "Plate", "IfcPlate created", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCRepresentationItem r = null;
            if (!DA.GetData(0, ref r))
                return;
            GH_IFCElemParams p = new GH_IFCElemParams();
            // Without ElemParams, the new GH_IFCElemParams only receives a Guid from getGuid. Its
            // name, description, object type and tag keep their defaults.
            if (!DA.GetData(1, ref p))
                p.Value.mGuid = getGuid("");
            GH_IFCSpatialStructureElement l = null;
            if (!DA.GetData(2, ref l))
                return;

            IfcPlateTypeEnum pt = IfcPlateTypeEnum.NOTDEFINED;
            PlateTypeEnum ptp = PlateTypeEnum.NOTDEFINED;
            int ptv = (int)ptp;
            DA.GetData(3, ref ptv);
            try
            {
                // The conversion goes through the member name. For example, 3 casts to WEB_PLATE
                // here, and the text WEB_PLATE is then parsed into the IfcPlateTypeEnum member of
                // that name.
                ptp = (PlateTypeEnum)ptv;
                Enum.TryParse(ptp.ToString(), out pt);
            }
            catch (Exception) { }
            // Collects the step ids of the entities made for this plate. The list is passed to
            // CreateFromItem together with the shape, and the plate's own id is added afterwards.
            List<int> entities = new List<int>();

            GH_IFCMaterial m = null;
            IfcMaterialSelect mat = null;
            if (DA.GetData(4, ref m))
                mat = m.IfcMaterialSelect;
            IfcProduct loc = l.Value as IfcProduct;
            // If the container's placement lies in the XY plane within the database tolerance, no
            // placement of the plate's own is made. Otherwise the plate gets a local placement at
            // the point 0,0,0.
            IfcObjectPlacement placement = (loc.ObjectPlacement.IsXYPlane(loc.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0))));
            IfcPlate plate = new IfcPlate(loc, placement, IfcProductDefinitionShape.CreateFromItem(r.Value as IfcRepresentationItem, entities)) { Guid = p.Value.mGuid, Name = p.Value.mName, Description = p.Value.mDescription, ObjectType = p.Value.mObjectType, Tag = p.Value.mTag };
            plate.SetMaterial(mat);
            // The plate's id joins the shape ids so that setData receives all of them.
            entities.Add(plate.StepId);
            plate.PredefinedType = pt;
            // For IFC2x3 the type name is also written into mObjectType, which replaces the
            // ObjectType set from ElemParams a few lines above.
            if (belvaFenPriority.Instance.Database.mRelease == ReleaseVersion.IFC2x3)
                plate.mObjectType = pt.ToString();
            GH_IFCBuildingElement cp = new GH_IFCBuildingElement(plate);
            setData(belvaFenPriority.Instance.Database, entities);


            DA.SetData(0, cp);
        }

        public override Guid ComponentGuid { get { return new Guid("a1437cd7-9b8b-4fbb-bb95-e112c956a62a"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ggPlate; } }
    }
}
