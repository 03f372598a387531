/*
 * Creates a product of a type given by name under a host product, with an optional shape, tag,
 * name and material, and outputs it wrapped for Grasshopper. The solve reads the host from input 0
 * and the type name from input 1, and stops if either is missing. When a representation item is
 * given, a placement relative to the host, a shape representation and a product definition shape
 * are built first. Their step ids, followed by the product's, are collected in refs and passed to
 * setData with the shared belvaFenPriority database.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Collections;
using GH_IO.Serialization;
using ZenviNia.Ifc;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProduct_OBSOLETE : ggCreateIFCElementGeneric
    {
        public ggCreateIFCProduct_OBSOLETE() : base("ggCreate"+IfcIfc4.Product,"Create"+IfcIfc4.Product, "Creates " + IfcIfc4.Product + " element in ifc", CategoryName.Name(), SubCategoryName.Name() +" OBSOLETE") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Shape", "S", "Shape of product", GH_ParamAccess.item);
            pManager.AddParameter(new ParameterIfcType<IfcProduct>(), "Decompose", "D", "Decompose "+IfcIfc4.Product, GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "T", "Tag", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "");
            pManager.AddGeometryParameter("Representation", "R", "Representation", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material", GH_ParamAccess.item);
            // Only inputs 0 and 1 are required; tag and name default to empty strings.
            pManager[2].Optional = pManager[3].Optional = true;
            pManager[4].Optional = pManager[5].Optional =  true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC " + IfcIfc4.Product, IfcIfc4.Product, "IFC " + IfcIfc4.Product, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);

            GH_IFCRepresentationItem ghRep = null;
            GH_IFCProduct ghProduct = null;
            if (!DA.GetData<GH_IFCProduct>(0, ref ghProduct))
                return;
            IfcProduct host = ghProduct.Value as IfcProduct;
            string sType = "", sTag = "", sName = "", sDescription = "";
            // Input 1 is read as a string and used as the type name that is handed to the database
            // factory.
            if (!DA.GetData<string>(1, ref sType))
                return;
            DA.GetData<string>(2, ref sTag);
            DA.GetData<string>(3, ref sName);
            IfcRepresentationItem rep = null;
            if(DA.GetData<GH_IFCRepresentationItem>(4,ref ghRep))
                rep = ghRep.Value as IfcRepresentationItem;
            IfcLocalPlacement placement = null;
            IfcProductDefinitionShape pds = null;
            List<int> refs = new List<int>();
            IfcGeometricRepresentationItem gri = rep as IfcGeometricRepresentationItem;
            IfcMappedItem mi = rep as IfcMappedItem;
            // A mapped item is also non-null as rep, so this branch runs whenever any
            // representation item was given.
            if (rep != null || mi != null)
            {
                // RelativePlacement receives refs, so any ids it adds come before the
                // representation's ids.
                placement = host.RelativePlacement(Plane.WorldXY, refs);
                IfcShapeRepresentation sr = null;
                // A mapped item is wrapped as a mapped representation; any other item is treated
                // as a solid model and also gets its identifier set from the item.
                if(mi!=null)
                    sr = new IfcShapeRepresentation(mi, ShapeRepresentationType.MappedRepresentation);
                else
                {
                    sr = new IfcShapeRepresentation(gri, ShapeRepresentationType.SolidModel);
                    sr.setIdentifier(gri);
                }
                refs.Add(sr.StepId);
                pds = new IfcProductDefinitionShape(sr);
                refs.Add(pds.StepId);
            }
            // The factory first tries to build a product of the type and falls back to a generic
            // element when it returns null.
            IfcProduct product = host.Database.Factory.ConstructProduct(sType, host, placement, pds);
            if (product == null)
                product = host.Database.Factory.ConstructElement(sType, host, placement, pds);

            GH_IFCMaterial ghMaterial = null;
            IfcMaterial material = null;
            if (DA.GetData<GH_IFCMaterial>(5, ref ghMaterial))
                material = (IfcMaterial)ghMaterial.Value;

            product.Name = sName;
            // sDescription is never read from an input, so the description is always the empty
            // string.
            product.Description = sDescription;
            // The Rhino object id is reused as the product Guid only when it is set and its
            // encoded form is not found in the host database. If an earlier product already holds
            // that encoded id, a fresh Guid comes from getGuid instead.
            if (gri != null && gri.mRhinoId != Guid.Empty && host.mDatabase[ParserIfc.EncodeGuid(gri.mRhinoId)] == null)
                product.Guid = gri.mRhinoId;
            else
                product.Guid = getGuid();
            // Material and tag apply only to elements. Other products skip them, and a null material is
            // passed when none was given.
            IfcElement elem = product as IfcElement;
            if(elem!=null)
            {
                elem.SetMaterial(material);
                elem.Tag = sTag;
            }
            refs.Add(product.StepId);

            setData(belvaFenPriority.Instance.Database, refs);

            DA.SetData(0,GH_IFCProduct.Convert(product));
        }

        /// <summary>
        /// Grasshopper matches saved instances to this component by this fixed id, so it must stay
        /// unchanged.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("06B61C12-B50C-4B0E-878F-7A757DAA1C7F"); } }

        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.vgb; } }
    }
}
