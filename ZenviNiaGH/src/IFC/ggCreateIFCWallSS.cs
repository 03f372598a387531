/*
 * Builds an IFC wall from a shape and a host spatial structure element, and adds the new wall to
 * that host. SolveInstance reads the shape, an optional name, the host and an optional wall type
 * by index. It creates an IfcWall in the shared belvaFenPriority.Instance.Database and passes the
 * ids gathered during the build to the base class through setData. The wall is attached to the
 * host with AddElement and returned on the single output.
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
	/// Grasshopper component with hidden exposure, so it does not appear on the toolbar.
	/// </summary>
	public class ggCreateIFCWallSS : ggCreateIFCElementGeneric
    {
        public ggCreateIFCWallSS() : base(ggGHConstants.NamePrefix + ggIdent.WallSS, ggEnumNames.wallSS, ggEnumNames.WallSSDescription, ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + ggEnumNames.WallSSSubCategory)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
            // Input order fixes the indices SolveInstance reads: 0 shape, 1 name, 2 host, 3 wall
            // type.
            int index = pManager.AddGeometryParameter(ggEnumNames.WallSSShapeName, ggEnumNames.WallSSShapeNick, ggEnumNames.WallSSShapeDescription, GH_ParamAccess.item);
            pManager.AddTextParameter(ggEnumNames.WallSSNameParam, ggEnumNames.WallSSNameNick, ggEnumNames.WallSSNameDescription, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ggEnumNames.WallSSHostName, ggEnumNames.WallSSHostNick, ggEnumNames.WallSSHostDescription, GH_ParamAccess.item);
            ParamIfcWallType type = new ParamIfcWallType();
            // The named values are the WallTypeEnum member names in declaration order, so the
            // integer the user picks is the position of that member in WallTypeEnum.
            ggGHBasic.AddNamedValues(type, Enum.GetNames(typeof(WallTypeEnum)));
            // Default value 0 selects STANDARD when nothing is connected.
            type.PersistentData.Append(new GH_Integer(0));
            pManager.AddParameter(type, ggEnumNames.WallSSTypeName, ggEnumNames.WallSSTypeNick, ggEnumNames.WallSSTypeName, GH_ParamAccess.item);
            // Only the name and the type may be left empty; the shape and the host are required.
            pManager[1].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGeometryParameter(ggEnumNames.WallSSOutputName, ggEnumNames.WallSSOutputNick, ggEnumNames.WallSSOutputName, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
            GH_IFCRepresentationItem sld = new GH_IFCRepresentationItem();
            // Nothing is produced unless a shape arrives; the same applies below to the host.
            if (DA.GetData(0, ref sld))
            {
                GH_String name = new GH_String("");
                // If no name is given, the wall name is the empty string this was created with.
                DA.GetData(1, ref name);
                GH_IFCSpatialStructureElement e = new GH_IFCSpatialStructureElement();
                if (DA.GetData(2, ref e))
                {
                    IfcProduct product = e.Value as IfcProduct;
                    // A null placement is used when the host placement lies in the XY plane within
                    // the host database tolerance; otherwise a new local placement at the origin
                    // is built.
                    IfcObjectPlacement placement = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
                    IfcWallTypeEnum wallTypeEnum = IfcWallTypeEnum.STANDARD;
                    WallTypeEnum type = WallTypeEnum.STANDARD;
                    int typeIndex = 0;
                    // The index is cast to WallTypeEnum and its name is parsed into
                    // IfcWallTypeEnum, so 3 becomes PARAPET by name. If parsing fails, TryParse
                    // writes the zero value of IfcWallTypeEnum rather than keeping STANDARD.
                    if (DA.GetData(3, ref typeIndex))
                    {
                        try
                        {
                            type = (WallTypeEnum)typeIndex;
                            Enum.TryParse(type.ToString(), out wallTypeEnum);
                        }
                        catch (Exception) { }
                    }
                    // CreateFromItem receives this list, and the wall StepId is appended after it,
                    // so setData gets every id gathered while building this wall.
                    List<int> entities = new List<int>();
                    IfcWall wall = new IfcWall(product, placement, IfcProductDefinitionShape.CreateFromItem(sld.Value as IfcRepresentationItem, entities)) { Guid = getGuid(""), Name = name.Value, PredefinedType = wallTypeEnum };
                    entities.Add(wall.StepId);
                    GH_IFCBuildingElement ghWall = new GH_IFCBuildingElement(wall);
                    setData(belvaFenPriority.Instance.Database, entities);
                    // Registers the wall on the host element itself, which the other wall
                    // components here do not do.
                    e.AddElement(ghWall);
                    DA.SetData(0, ghWall);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("b13e5e98-e18a-49ca-8543-dd230b2e41ee"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdg; } }
        /// <summary>
        /// Member order must stay in step with the named values, since the input index is cast
        /// straight to this type.
        /// </summary>
        public enum WallTypeEnum { STANDARD, ELEMENTEDWALL, MOVABLE, PARAPET, PARTITIONING, PLUMBINGWALL, POLYGONAL, SHEAR, SOLIDWALL, USERDEFINED, NOTDEFINED };
    }
}
