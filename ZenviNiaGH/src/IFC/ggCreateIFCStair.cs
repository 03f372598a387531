/*
 * Builds an IFC stair inside a spatial structure element from a representation item plus an
 * optional name and predefined stair type. The new element is wrapped, registered on the host
 * through AddElement and output. Nothing is produced unless both the representation (input 2) and
 * the host (input 0) arrive. The ids collected while building the shape, together with the stair's
 * own StepId, are passed to setData with belvaFenPriority.Instance.Database.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCStair : ggCreateIFCElementGeneric
   {
      public ggCreateIFCStair()
        : base("Stair", "IFC Stair", "Create Stair", ggRhinoIFC.ggPriNo.NewBuildingElement, "Create Stair") { }
      public override GH_Exposure Exposure => GH_Exposure.hidden;
      /// <summary>
      /// The Type input's index selects a member of this enum. For example, 10 selects
      /// SPIRAL_STAIR. The member's name is then parsed into IfcStairTypeEnum, so the names here
      /// must match that enum's members for the choice to carry over.
      /// </summary>
      public enum StairTypeEnum
      {
         STRAIGHT_RUN_STAIR,
         TWO_STRAIGHT_RUN_STAIR,
         QUARTER_WINDING_STAIR,
         QUARTER_TURN_STAIR,
         HALF_WINDING_STAIR,
         HALF_TURN_STAIR,
         TWO_QUARTER_WINDING_STAIR,
         TWO_QUARTER_TURN_STAIR,
         THREE_QUARTER_WINDING_STAIR,
         THREE_QUARTER_TURN_STAIR,
         SPIRAL_STAIR,
         DOUBLE_RETURN_STAIR,
         CURVED_RUN_STAIR,
         TWO_CURVED_RUN_STAIR,
         USERDEFINED,
         NOTDEFINED
      }
      protected override void RegisterInputParams(GH_InputParamManager pManager)
      {
         pManager.AddGeometryParameter("Spatial Structure", "P", "IFC product as geometry", GH_ParamAccess.item);
         pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
         pManager.AddGeometryParameter("Representation", "R", "IFC representation item that represents central wall geometry", GH_ParamAccess.item);
         ParamIfcStairType pt = new ParamIfcStairType();
         ggGHBasic.AddNamedValues(pt, Enum.GetNames(typeof(StairTypeEnum)));
         pManager.AddParameter(pt, "Type", "T", "Type", GH_ParamAccess.item);
         // The Name and Type inputs are optional. The host and the representation must be
         // connected.
         pManager[1].Optional = pManager[3].Optional = true;
      }
      protected override void RegisterOutputParams(GH_OutputParamManager pManager)
      {
         pManager.AddGeometryParameter("Stair", "S", "Stair", GH_ParamAccess.item);
      }
      protected override void SolveInstance(IGH_DataAccess DA)
      {
         base.SolveInstance(DA);
         GH_IFCRepresentationItem ifcProfile = null;
         if (DA.GetData(2, ref ifcProfile))
         {
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_IFCSpatialStructureElement ifcProduct = null;
            if (DA.GetData(0, ref ifcProduct))
            {
               // Unlike the slab components, the default here is NOTDEFINED, which is what an
               // unconnected Type input leaves in place.
               IfcStairTypeEnum enumtype = IfcStairTypeEnum.NOTDEFINED;
               StairTypeEnum dt = StairTypeEnum.NOTDEFINED;
               int ferro = 0;
               if (DA.GetData(3, ref ferro))
               {
                  try
                  {
                     dt = (StairTypeEnum)ferro;
                     Enum.TryParse(dt.ToString(), out enumtype);
                  }
                  catch (Exception) { }
               }
               
               List<int> ids = new List<int>();
               IfcProduct product = ifcProduct.Value as IfcProduct;
               // An XY-plane host placement, checked within the database tolerance, gives a null
               // op. Otherwise a local placement at the origin is created.
               IfcObjectPlacement op = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
               // Passing ids to CreateFromItem lets the shape's ids be collected before the
               // stair's StepId is added.
               IfcStair ifcBeam = new IfcStair(product, op, IfcProductDefinitionShape.CreateFromItem(ifcProfile.Value as IfcRepresentationItem, ids))
               {
                  Guid = getGuid(""),
                  Name = name.Value,
                  PredefinedType = enumtype
               };
               ids.Add(ifcBeam.StepId);
               GH_IFCBuildingElement ghBE = new GH_IFCBuildingElement(ifcBeam);
               setData(belvaFenPriority.Instance.Database, ids);
               // Registers the output wrapper on the host after setData has received the ids.
               ifcProduct.AddElement(ghBE);

               DA.SetData(0, ghBE);
            }
         }
      }
      public override Guid ComponentGuid => new Guid("3ce93b30-0912-4ba5-9be6-6f19c6fdd1c7");
      protected override System.Drawing.Bitmap Icon => Properties.Resources.stair;
   }
}
