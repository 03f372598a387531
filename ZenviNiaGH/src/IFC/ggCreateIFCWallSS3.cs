/*
 * Builds an IFC wall on a host product, copying its identity fields from an optional
 * element-parameters input and optionally linking a wall type. The host and the shape are
 * required, and no wall is made unless both are present. The GlobalId, Name, Description,
 * ObjectType and Tag all come from the parameters object. When that object is not supplied, a
 * freshly generated Guid is written into the default one. After the wall is built, its ids go to
 * setData and it is output as a GH_IFCWall.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Hidden Grasshopper component.
	/// </summary>
	public class ggCreateIFCWallSS3 : ggCreateIFCElementGeneric
    {
        public ggCreateIFCWallSS3() : base(ggGHConstants.NamePrefix + ggIdent.WallSS3, ggEnumNames.wallSS3, ggEnumNames.WallSS3Description, ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + ggEnumNames.WallSS3SubCategory)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
            // Inputs by index: 0 host, 1 element params, 2 wall type, 3 shape. The shape comes
            // last but is still required.
            int index = pManager.AddGeometryParameter(ggEnumNames.WallSS3HostName, ggEnumNames.WallSS3HostNick, ggEnumNames.WallSS3HostDescription, GH_ParamAccess.item);
			pManager.AddGenericParameter(ggEnumNames.WallSS3ParamsName, ggEnumNames.WallSS3ParamsNick, ggEnumNames.WallSS3ParamsDescription, GH_ParamAccess.item);
			pManager.AddGenericParameter(ggEnumNames.WallSS3TypeName, ggEnumNames.WallSS3TypeNick, ggEnumNames.WallSS3TypeName, GH_ParamAccess.item);
			pManager.AddGeometryParameter(ggEnumNames.WallSS3ShapeName, ggEnumNames.WallSS3ShapeNick, ggEnumNames.WallSS3ShapeName, GH_ParamAccess.item);
            // Only the params and the type are optional.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGeometryParameter("Wall", "W", "Wall", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
            GH_IFCProduct ghObject = null;
            ghObject = new GH_IFCProduct();
            if (DA.GetData(0, ref ghObject))
            {
                GH_IFCElemParams ghEParams = new GH_IFCElemParams();
                // When no params are connected, the default GH_IFCElemParams gets a generated
                // Guid, so the GlobalId copied later is set. The other fields keep whatever the
                // default object holds.
                if (!DA.GetData(1, ref ghEParams))
                    ghEParams.Value.Guid = getGuid("");
                IfcWallType pp = null;
                GH_IFCWallType type = null;
                // pp stays null unless a wall type arrives, and a null pp skips the type relation
                // below.
                if (DA.GetData(2, ref type) && (type is GH_IFCWallType))
                    pp = ((GH_IFCWallType)type).Value as IfcWallType;
                GH_IFCRepresentationItem ghRepItem = new GH_IFCRepresentationItem();
                // The shape is read after the optional inputs; when it is missing, nothing is
                // output.
                if (DA.GetData(3, ref ghRepItem))
                {
                    List<int> entities = new List<int>();
                    IfcProduct product = ghObject.Value as IfcProduct;
                    // The placement is null for a host in the XY plane within tolerance; otherwise
                    // a new local placement at the origin is created in the shared database.
                    IfcObjectPlacement placement = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
                    IfcWall wall = new IfcWall(product, placement, IfcProductDefinitionShape.CreateFromItem(ghRepItem.Value as IfcRepresentationItem, entities)) { GlobalId = ghEParams.Value.GlobalId, Name = ghEParams.Value.Name, Description = ghEParams.Value.Description, ObjectType = ghEParams.Value.ObjectType, Tag = ghEParams.Value.Tag };
                    // Appended after CreateFromItem has added the shape ids, and before the type
                    // relation is made.
                    entities.Add(wall.StepId);
                    if (pp != null)
                        wall.setRelatingType(pp);
                    // Wrapped as GH_IFCWall, not as the generic building element the other wall
                    // components output.
                    GH_IFCWall ghWall = new GH_IFCWall(wall);
                    setData(belvaFenPriority.Instance.Database, entities);
                    DA.SetData(0, ghWall);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("a3e91688-9348-4bc3-aa34-cf1fefc13fb5"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdg; } }
    }
}
