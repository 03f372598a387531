/*
 * Builds an IFC wall from a host product and a representation item, taking its identity and naming
 * attributes from an optional element-parameters input. An optional wall type object and an
 * optional material can also be supplied. The wall is output wrapped as a building element, and
 * its ids go to setData with belvaFenPriority.Instance.Database. Nothing is produced unless both
 * the representation (input 2) and the product (input 0) are supplied.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCWall : ggCreateIFCElementGeneric
   {
      public ggCreateIFCWall()
        : base("Wall", "IFC Wall", "Create Wall", ggRhinoIFC.ggPriNo.NewBuildingElement, "Create Wall") { }
      public override GH_Exposure Exposure => GH_Exposure.hidden;
      protected override void RegisterInputParams(GH_InputParamManager pManager)
      {
         pManager.AddGeometryParameter("Product", "P", "IFC product as geometry", GH_ParamAccess.item);
         pManager.AddGenericParameter("Element Parameters", "E", "Element Parameter", GH_ParamAccess.item);
         pManager.AddGeometryParameter("Representation", "R", "IFC representation item that represents central wall geometry", GH_ParamAccess.item);
         pManager.AddGenericParameter("Type", "T", "Type", GH_ParamAccess.item);
         pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
         // Element Parameters, Type and Material are optional. Product and Representation are
         // required.
         pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = true;
      }
      protected override void RegisterOutputParams(GH_OutputParamManager pManager)
      {
         pManager.AddGeometryParameter("Wall", "W", "Wall", GH_ParamAccess.item);
      }
      protected override void SolveInstance(IGH_DataAccess DA)
      {
         base.SolveInstance(DA);
         GH_IFCRepresentationItem ifcProfile = null;
         if (DA.GetData(2, ref ifcProfile))
         {
            GH_IFCElemParams elemType = new GH_IFCElemParams();
            // When no element parameters arrive, the default instance's value gets a Guid from
            // getGuid(""). Its fields then supply the wall's attributes below.
            bool paramsValid = DA.GetData(1, ref elemType);
            if (!paramsValid)
               elemType.Value.Guid = getGuid("");

            GH_IFCProduct ifcProduct = null;
            if (DA.GetData(0, ref ifcProduct))
            {
               GH_IFCWallType gDT = null;
               IfcWallType ifcDt = null;
               // Type here is a wall type object rather than an enum index. It stays null when the
               // input is unconnected.
               if (DA.GetData(3, ref gDT))
                  ifcDt = gDT.Value as IfcWallType;
               GH_IFCMaterial ifcMat = null;
               IfcMaterial mat = null;
               if (DA.GetData(4, ref ifcMat))
                  mat = ifcMat.Value as IfcMaterial;
               List<int> ids = new List<int>();
               IfcProduct product = ifcProduct.Value as IfcProduct;
               IfcObjectPlacement op = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
               // GlobalId, Name, Description, ObjectType and Tag all come from the element
               // parameters.
               IfcWall ifcWall = new IfcWall(product, op, IfcProductDefinitionShape.CreateFromItem(ifcProfile.Value as IfcRepresentationItem, ids))
               {
                  GlobalId = elemType.Value.GlobalId,
                  Name = elemType.Value.Name,
                  Description = elemType.Value.Description,
                  ObjectType = elemType.Value.ObjectType,
                  Tag = elemType.Value.Tag
               };
               ifcWall.SetMaterial(mat);
               // Links the wall to the supplied type; ifcDt is null when the Type input is empty.
               ifcWall.setRelatingType(ifcDt);
               ids.Add(ifcWall.StepId);
               GH_IFCBuildingElement ghBE = new GH_IFCBuildingElement(ifcWall);
               setData(belvaFenPriority.Instance.Database, ids);

               DA.SetData(0, ghBE);
            }
         }
      }
      public override Guid ComponentGuid => new Guid("9fc8c68a-7a25-4d02-8fba-cece74abf0c3");
      protected override System.Drawing.Bitmap Icon => Properties.Resources.wall;
   }
}
