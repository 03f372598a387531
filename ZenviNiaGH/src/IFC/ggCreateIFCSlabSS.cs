/*
 * Builds an IFC slab inside a spatial structure element from a representation item plus an
 * optional name and predefined type. The wrapped building element is both output and registered on
 * the host through AddElement. No material or property set inputs exist here. The solve goes on
 * only when the representation (input 2) and the host (input 0) are both present. The step ids are
 * passed to setData with belvaFenPriority.Instance.Database before the element is attached to the
 * host.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCSlabSS : ggCreateIFCElementGeneric
   {
      public ggCreateIFCSlabSS()
        : base("SlabStandard", "IFC Slab", "Create Slab", ggRhinoIFC.ggPriNo.NewBuildingElement, "Create Slab") { }
      public override GH_Exposure Exposure => GH_Exposure.hidden;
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
         pManager.AddGeometryParameter("Spatial Structure", "P", "IFC product as geometry", GH_ParamAccess.item);
         pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
         pManager.AddGeometryParameter("Representation", "R", "IFC representation item that represents central wall geometry", GH_ParamAccess.item);
         ParamIfcSlabType pt = new ParamIfcSlabType();
         ggGHBasic.AddNamedValues(pt, Enum.GetNames(typeof(SlabTypeEnum)));
         pManager.AddParameter(pt, "Type", "T", "Type", GH_ParamAccess.item);
         // Only Name and Type may be left unconnected. The host and the representation are
         // required.
         pManager[1].Optional = pManager[3].Optional = true;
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
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_IFCSpatialStructureElement ifcProduct = null;
            if (DA.GetData(0, ref ifcProduct))
            {
               // FLOOR holds when Type is empty. An index such as 3 casts to BASESLAB, which is
               // then matched to the IFC enum by name.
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
               List<int> ids = new List<int>();
               // The spatial structure's value is read as an IfcProduct, so its placement and its
               // database tolerance decide op in the same way as for a plain product host.
               IfcProduct product = ifcProduct.Value as IfcProduct;
               IfcObjectPlacement op = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
               IfcSlab ifcBeam = new IfcSlab(product, op, IfcProductDefinitionShape.CreateFromItem(ifcProfile.Value as IfcRepresentationItem, ids))
               {
                  Guid = getGuid(""),
                  Name = name.Value,
                  PredefinedType = enumtype
               };
               // ids now holds whatever CreateFromItem gathered plus the slab's StepId.
               ids.Add(ifcBeam.StepId);
               if(ifcBeam != null)
               {
                  GH_IFCBuildingElement ghBE = new GH_IFCBuildingElement(ifcBeam);
                  setData(belvaFenPriority.Instance.Database, ids);
                  // Attaches to the host spatial structure element the same wrapper that goes to
                  // the output.
                  ifcProduct.AddElement(ghBE);
                  DA.SetData(0, ghBE);
               }
            }
         }
      }
      public override Guid ComponentGuid => new Guid("c390f38f-9ed2-4e76-9f6e-0ad4b8a7a49b");
      protected override System.Drawing.Bitmap Icon => Properties.Resources.slab;
   }
}
