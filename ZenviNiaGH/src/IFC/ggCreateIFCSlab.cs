/*
 * Builds an IFC slab from a host product, a representation item and optional name, predefined
 * type, material and property sets, then outputs it wrapped as a building element. SolveInstance
 * runs the base solve first and does nothing more unless both the representation (input 2) and the
 * product (input 0) are supplied. The slab's step id is added to the ids gathered while its shape
 * is built, and the whole list is handed to setData with the shared
 * belvaFenPriority.Instance.Database.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSlab : ggCreateIFCElementGeneric
   {
      public ggCreateIFCSlab()
        : base("Slab", "IFC Slab", "Create Slab", ggRhinoIFC.ggPriNo.NewBuildingElement, "Create Slab") { }
      public override GH_Exposure Exposure => GH_Exposure.hidden;
      /// <summary>
      /// These names are offered as the Type input's named values. The selected index comes back as
      /// an integer and is mapped to IfcSlabTypeEnum by member name, so the order here decides
      /// which integer picks which type.
      /// </summary>
      public enum SlabTypeEnum
      {
         FLOOR,
         ROOF,
         LANDING,
         BASESLAB,
         USERDEFINED,
         NOTDEFINED
      }
      protected override void RegisterInputParams(GH_InputParamManager pManager)
      {
         pManager.AddGeometryParameter("Product", "P", "IFC product as geometry", GH_ParamAccess.item);
         pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
         pManager.AddGeometryParameter("Representation", "R", "IFC representation item that represents central wall geometry", GH_ParamAccess.item);
         ParamIfcSlabType pt = new ParamIfcSlabType();
         ggGHBasic.AddNamedValues(pt, Enum.GetNames(typeof(SlabTypeEnum)));
         pManager.AddParameter(pt, "Type", "T", "Type", GH_ParamAccess.item);
         pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
         pManager.AddGenericParameter("Properties", "P", "IFC Property Sets", GH_ParamAccess.list);
         // Product and Representation stay required, while Name, Type, Material and Properties may
         // be left unconnected.
         pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
      }
      protected override void RegisterOutputParams(GH_OutputParamManager pManager)
      {
         pManager.AddGeometryParameter("Slab", "S", "Slab", GH_ParamAccess.item);
      }
      protected override void SolveInstance(IGH_DataAccess DA)
      {
         base.SolveInstance(DA);
         GH_IFCRepresentationItem ifcProfile = null;
         if (DA.GetData(2, ref ifcProfile))
         {
            // Starts as an empty string, so an unconnected Name input gives the slab an empty
            // name.
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_IFCProduct ifcProduct = null;
            if (DA.GetData(0, ref ifcProduct))
            {
               // FLOOR is kept when Type is unconnected. For example, the integer 2 casts to
               // LANDING, and the text "LANDING" is then parsed into the IFC enum.
               IfcSlabTypeEnum enumtype = IfcSlabTypeEnum.FLOOR;
               SlabTypeEnum dt = SlabTypeEnum.FLOOR;
               int ferro = 0;
               if (DA.GetData(3, ref ferro))
               {
                  try
                  {
                     dt = (SlabTypeEnum)ferro;
                     Enum.TryParse(dt.ToString(), out enumtype);
                  }
                  catch (Exception) { }
               }
               GH_IFCMaterial ifcMat = null;
               IfcMaterial mat = null;
               if (DA.GetData(4, ref ifcMat))
                  mat = ifcMat.Value as IfcMaterial;
               List<int> ids = new List<int>();
               IfcProduct product = ifcProduct.Value as IfcProduct;
               // A host placement that lies in the XY plane within the database tolerance leaves
               // op null. Any other host placement gets a new local placement at the origin.
               IfcObjectPlacement op = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
               // ids is passed to CreateFromItem before the slab's own StepId is appended, so
               // setData receives both.
               IfcSlab ifcBeam = new IfcSlab(product, op, IfcProductDefinitionShape.CreateFromItem(ifcProfile.Value as IfcRepresentationItem, ids))
               {
                  Guid = getGuid(""),
                  Name = name.Value,
                  PredefinedType = enumtype
               };
               ifcBeam.SetMaterial(mat);
               ids.Add(ifcBeam.StepId);

               List<GH_IFCPropertySet> psets = new List<GH_IFCPropertySet>();
               // Each supplied property set is related to the new slab. Without a Properties input
               // the loop is skipped.
               if (DA.GetDataList(5, psets))
               {
                  for (int i = 0; i < psets.Count; i++)
                     (psets[i].Value as IfcPropertySet).RelateObjectDefinition(ifcBeam);
               }
               GH_IFCBuildingElement ghBE = new GH_IFCBuildingElement(ifcBeam);
               setData(belvaFenPriority.Instance.Database, ids);

               DA.SetData(0, ghBE);
            }
         }
      }
      public override Guid ComponentGuid => new Guid("254c0140-2270-4273-a28e-f4a43db2b368");
      protected override System.Drawing.Bitmap Icon => Properties.Resources.slab;
   }
}
