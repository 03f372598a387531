/*
 * Builds one IFC product from a classification reference in a Grasshopper component. SolveInstance
 * reads the inputs and turns the optional representation into an IfcProductDefinitionShape. It
 * then picks the host's database or the shared default and asks that database's factory for a
 * product matching the traced classification Identification. If the factory gives none, it builds
 * a generic element from the Name input instead. Name, description, Guid and material are set, the
 * classification reference is associated with the product, and the step ids of every entity
 * created along the way are passed to setData with the database.
 */
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProductByClassification : ggCreateIFCElementGeneric
    {
        public ggCreateIFCProductByClassification() : base(ggAssemblyPriority.ComponentPrefix + "Create IFC Product", "IFCProduct", "Create IFC Product From Classification Reference", ggAssemblyPriority.Category, ggAssemblyPriority.subCreate + "/Create IFC Object SubD")
        { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.quinary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host spatial structure or element containing the product", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Classification Reference", "CLR", "Classification Reference", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "D", "Description", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddTextParameter("Guid", "G", "IfcGuid if Rhino Guid not set", Grasshopper.Kernel.GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Placement", "Pl", "Placement of the IfcProduct by plane or IfcObjectPlacement, default = WorldXY", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "Repr", "Geometric Representation as IfcGeometricRepresentationItem (i.e. mesh, brep etc.) or compatible type or IFCRepresentationMap or IFCProductDefinitionShape", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Matl", "Material", Grasshopper.Kernel.GH_ParamAccess.item);
            // Input 1, the classification reference, is the only required input; without it
            // SolveInstance returns before anything is created.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Product", "P", "IFC Product", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            // A null data access is passed straight to the base implementation.
            if (DA == null)
            {
                base.SolveInstance(DA);
                return;
            }
            GH_IFCProduct oHost = null;
            DA.GetData(0, ref oHost);
            // The host stays null both when nothing is connected and when the connected value is
            // not an IfcProduct.
            ZenviNia.Ifc.IfcProduct host = oHost == null ? null : oHost.Value as ZenviNia.Ifc.IfcProduct;
            string name = "", description = "", guid = "";
            GH_IFCClassificationReference oCR = null;
            if (!DA.GetData(1, ref oCR))
                return;
            ZenviNia.Ifc.IfcClassificationReference clr = oCR.Value as ZenviNia.Ifc.IfcClassificationReference;
            // The traced reference supplies the Identification the factory uses; when tracing
            // fails, the component stops before creating any entity.
            ZenviNia.Ifc.IfcClassificationReference traceCR = clr.findTrace();
            if(traceCR == null)
            {
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "ClassificationReference does not trace back to defining classification");
                return;
            }

            DA.GetData(2, ref name);
            DA.GetData(3, ref description);
            DA.GetData(4, ref guid);
            Grasshopper.Kernel.Types.IGH_Goo oRepr = null;
            ZenviNia.Ifc.IfcProductDefinitionShape pds = null;
            ZenviNia.Ifc.IfcObjectPlacement objectPlacement = null;
            GH_IFCObjectPlacement oObjPl = null;
            // A placement is only taken from a GH_IFCObjectPlacement wrapper, so other values
            // leave it null.
            if (DA.GetData(5, ref oObjPl))
                objectPlacement = oObjPl.Value as ZenviNia.Ifc.IfcObjectPlacement;
            
            ZenviNia.Ifc.IfcGeometricRepresentationItem shape = null;
            List<int> ids = new List<int>();
            // Three representation wrappers are accepted, and any other value leaves pds null. A
            // definition shape that is passed in ready-made is not added to ids, because this
            // solve did not create it.
            if (DA.GetData(6, ref oRepr))
            {
                if (oRepr is GH_IFCRepresentationItem grii)
                {
                    ZenviNia.Ifc.IfcRepresentationItem rep = grii.Value as ZenviNia.Ifc.IfcRepresentationItem;
                    shape = rep as ZenviNia.Ifc.IfcGeometricRepresentationItem;
                    ZenviNia.Ifc.IfcMappedItem map = rep as ZenviNia.Ifc.IfcMappedItem;
                    if (shape != null || map != null)
                    {
                        // Geometry needs a placement; when none is given and a host exists, WorldXY
                        // is set relative to the host.
                        if (objectPlacement == null && host != null)
                            objectPlacement = host.RelativePlacement(Rhino.Geometry.Plane.WorldXY, ids);
                        // Mapped items get a MappedRepresentation, and other geometric items get a
                        // SolidModel whose identifier is taken from the shape.
                        ZenviNia.Ifc.IfcShapeRepresentation sr = null;
                        if (map != null)
                            sr = new ZenviNia.Ifc.IfcShapeRepresentation(map, ZenviNia.Ifc.ShapeRepresentationType.MappedRepresentation);
                        else
                        {
                            sr = new ZenviNia.Ifc.IfcShapeRepresentation(shape, ZenviNia.Ifc.ShapeRepresentationType.SolidModel);
                            sr.setIdentifier(shape);
                        }
                        // Every entity created in this solve is recorded, so setData receives all
                        // new step ids.
                        ids.Add(sr.StepId);
                        pds = new ZenviNia.Ifc.IfcProductDefinitionShape(sr);
                        ids.Add(pds.StepId);
                    } 
                }
                else if (oRepr is GH_IFCProductDefinitionShape gproDS)
                    pds = gproDS.Value as ZenviNia.Ifc.IfcProductDefinitionShape;
                else if(oRepr is GH_IFCShapeModel gsm)
                {
                    pds = new ZenviNia.Ifc.IfcProductDefinitionShape(gsm.Value as ZenviNia.Ifc.IfcShapeModel);
                    ids.Add(pds.StepId);
                }
            }
            // Using the host's database keeps the new product in the same database as its
            // container.
            ZenviNia.Ifc.DatabaseIfc db = (host == null ? belvaFenPriority.Instance.Database : host.Database);
            // When the factory returns null for this Identification, a generic element is built
            // instead, with the Name input standing in for the identification.
            ZenviNia.Ifc.IfcProduct product = db.Factory.ConstructProduct(traceCR.Identification, host, objectPlacement, pds);
            if (product == null)
                product = db.Factory.ConstructElement(name, host, objectPlacement, pds);
            // A missing host only raises a warning, and the product is still created and output.
            if (host == null && !(product is ZenviNia.Ifc.IfcFacility) && !(product is ZenviNia.Ifc.IfcSite))
                AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Warning, "Host value omitted. If not an IfcFacility or IfcSite, Spatial Container or Structure should be provided");

            GH_IFCMaterial gmt =  null;
            ZenviNia.Ifc.IfcMaterial material = null;
            if (DA.GetData(7, ref gmt))
                material = gmt.Value as ZenviNia.Ifc.IfcMaterial;
            product.Name = name;
            product.Description = description;
            // The Rhino id of the shape is reused only when it is non-empty and no entity in the
            // database already has its encoded form. Otherwise the Guid comes from the Guid input
            // through getGuid.
            if (shape != null && shape.mRhinoId != Guid.Empty && db[ZenviNia.Ifc.ParserIfc.EncodeGuid(shape.mRhinoId)] == null)
                product.Guid = shape.mRhinoId;
            else
                product.Guid = getGuid(guid);
            // Material is applied only when the product is an IfcElement; it may be null if the
            // Material input was not supplied.
            ZenviNia.Ifc.IfcElement element = product as ZenviNia.Ifc.IfcElement;
            if (element != null)
                element.SetMaterial(material);
            // The classification reference is duplicated only when it belongs to a database other
            // than the target database.
            if (clr.Database != db)
                clr = db.Factory.Duplicate(clr);
            // The association is made after any duplication, so the relationship uses a reference
            // that lives in the target database.
            clr.Associate(product);
            // The product id goes in last, after the representation entities created above.
            ids.Add(product.StepId);
            setData(db, ids);
            DA.SetData(0, GH_IFCProduct.Convert(product));
        }
        public override Guid ComponentGuid => new Guid("{079A12B2-95A6-42DE-8F54-DA536D4C8E7F}");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgb;
    }
}
