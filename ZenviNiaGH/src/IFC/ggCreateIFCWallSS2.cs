/*
 * Builds an IFC wall from a shape and a host product, with an optional name, wall type, material
 * and list of property sets. SolveInstance needs both the shape and the host; the other inputs
 * only add detail when present. The wall is created in belvaFenPriority.Instance.Database with a
 * placement chosen from the host's plane. After the material is set, each supplied property set is
 * related to the wall. The collected entity ids then go to setData, and the wall is returned.
 * Unlike the spatial-structure variant, it does not register the wall with its host.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Hidden Grasshopper component.
	/// </summary>
	public class ggCreateIFCWallSS2 : ggCreateIFCElementGeneric
    {
        public ggCreateIFCWallSS2() : base(ggGHConstants.NamePrefix + ggIdent.WallSS2, ggEnumNames.wallSS2, ggEnumNames.WallSS2Description, ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + ggEnumNames.WallSS2SubCategory)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Inputs by index: 0 shape, 1 name, 2 host, 3 wall type, 4 material, 5 property sets
            // (list access).
            int index = pManager.AddGeometryParameter(ggEnumNames.WallSS2ShapeName, ggEnumNames.WallSS2ShapeNick, ggEnumNames.WallSS2ShapeDescription, GH_ParamAccess.item);
            pManager.AddTextParameter(ggEnumNames.WallSS2NameParam, ggEnumNames.WallSS2NameNick, ggEnumNames.WallSS2NameDescription, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ggEnumNames.WallSS2HostName, ggEnumNames.WallSS2HostNick, ggEnumNames.WallSS2HostDescription, GH_ParamAccess.item);
            ParamIfcWallType type = new ParamIfcWallType();
            string[] names = Enum.GetNames(typeof(WallTypeEnum));
            // Each name becomes a selectable value in enum order, so the stored integer is a
            // WallTypeEnum position.
            ggGHBasic.AddNamedValues(type, names);
            // Default 0 maps to STANDARD.
            type.PersistentData.Append(new GH_Integer(0));
            pManager.AddParameter(type, ggEnumNames.WallSS2TypeName, ggEnumNames.WallSS2TypeNick, ggEnumNames.WallSS2TypeName, GH_ParamAccess.item);
			pManager.AddGenericParameter(ggEnumNames.WallSS2MaterialName, ggEnumNames.WallSS2MaterialNick, ggEnumNames.WallSS2MaterialName, GH_ParamAccess.item);
			pManager.AddGenericParameter(ggEnumNames.WallSS2PropertySetsName, ggEnumNames.WallSS2PropertySetsNick, ggEnumNames.WallSS2PropertySetsDescription, GH_ParamAccess.list);
			// Name, type, material and property sets are optional; only the shape at 0 and the
			// host at 2 are required.
			pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGeometryParameter(ggEnumNames.WallSS2OutputName, ggEnumNames.WallSS2OutputNick, ggEnumNames.WallSS2OutputName, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
            GH_IFCRepresentationItem sld = new GH_IFCRepresentationItem();
            if (DA.GetData(0, ref sld))
            {
                GH_String name = new GH_String("");
                // With no name connected, the wall keeps the empty name.
                DA.GetData(1, ref name);
                GH_IFCProduct e = new GH_IFCProduct();
                if (DA.GetData(2, ref e))
                {
                    IfcWallTypeEnum wallTypeEnum = IfcWallTypeEnum.STANDARD;
                    WallTypeEnum type = WallTypeEnum.STANDARD;
                    int typeIndex = 0;
                    // Index to IfcWallTypeEnum goes through the member name, so 7 becomes SHEAR. A
                    // failed parse leaves IfcWallTypeEnum's zero value in wallTypeEnum, not
                    // STANDARD.
                    if (DA.GetData(3, ref typeIndex))
                    {
                        try
                        {
                            type = (WallTypeEnum)typeIndex;
                            Enum.TryParse(type.ToString(), out wallTypeEnum);
                        }
                        catch (Exception) { }
                    }
                    IfcMaterial mat = null;
                    GH_IFCMaterial grMat = null;
                    // Without a material input, mat stays null and that null is what SetMaterial
                    // receives.
                    if (DA.GetData(4, ref grMat))
                        mat = (IfcMaterial)grMat.Value;
                    // The ids created by CreateFromItem and the wall StepId accumulate here for
                    // setData.
                    List<int> entities = new List<int>();
                    IfcProduct product = e.Value as IfcProduct;
                    // The host placement decides placement: it is null when the host lies in the
                    // XY plane within tolerance, otherwise a new local placement at the origin.
                    IfcObjectPlacement placement = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
                    IfcWall wall = new IfcWall(product, placement, IfcProductDefinitionShape.CreateFromItem(sld.Value as IfcRepresentationItem, entities)) { Guid = getGuid(""), Name = name.Value, PredefinedType = wallTypeEnum };
                    // Runs after the wall is constructed, because it needs the finished wall
                    // object.
                    wall.SetMaterial(mat);
                    entities.Add(wall.StepId);
                    GH_IFCBuildingElement ghWall = new GH_IFCBuildingElement(wall);
                    List<GH_IFCPropertySet> props = new List<GH_IFCPropertySet>();
                    // Each property set is related to the wall in input order. An empty or missing
                    // list adds no relations.
                    if (DA.GetDataList(5, props))
                    {
                        for (int i = 0; i < props.Count; i++)
                            ((IfcPropertySet)props[i].Value).RelateObjectDefinition(wall);
                    }
                    // Called only after every entity, including the property set relations, has
                    // been created.
                    setData(belvaFenPriority.Instance.Database, entities);
                    DA.SetData(0, ghWall);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("bac84d5e-86bc-4d5c-8213-a0cf9adbc156"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdg; } }
        /// <summary>
        /// Order must match the named values added in RegisterInputParams.
        /// </summary>
        public enum WallTypeEnum { STANDARD, ELEMENTEDWALL, MOVABLE, PARAPET, PARTITIONING, PLUMBINGWALL, POLYGONAL, SHEAR, SOLIDWALL, USERDEFINED, NOTDEFINED };
    }
}
