/*
 * Builds an IFC product inside the host product's database, of a type named by a string, with
 * optional placement, representation, material and naming. SolveInstance requires the host and the
 * type. It turns the representation input into an IfcProductDefinitionShape, and uses
 * Factory.Duplicate to bring entities from another database into the host's. It then asks the
 * factory for a product and falls back to asking for an element. Step ids of the shape, definition
 * shape and product built here collect in ids, which go to setData once the product is finished.
 * The result is output through GH_IFCProduct.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Display;
using ZenviNia.Ifc;


namespace ZenviNia.GH.IFC
{
    /// <summary>
    /// Represents the Create Ifc Element.
    /// </summary>
    public class ggCreateIFCProduct : ggCreateIFCElementGeneric
    {
        /// <summary>
        /// Initializes a new instance of the ggCreateIFCProduct class.
        /// </summary>
        public ggCreateIFCProduct()
          : base("Create Ifc Product", "IfcProduct", "Create ZenviNia product", ggBuildingElementsTab.TabName, ggBuildingElementsTab.ElementsPanel)  { }

        /// <summary>
        /// Primary exposure puts the component in the first group of the panel.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Host", "H", "Host product containing the product", GH_ParamAccess.item);
            // The Type input uses ParameterIfcType<IfcProduct>, but SolveInstance reads it as a
            // string, and that string is the type name passed to the factory.
            ParameterIfcType<ZenviNia.Ifc.IfcProduct> paramType = new ParameterIfcType<IfcProduct>();
            pManager.AddParameter(paramType, "Type", "Type", "Grasshopper type", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Description", "Desc", "Description", GH_ParamAccess.item, "");
            pManager.AddTextParameter("Object type", "Type", "ObjectType", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Object placement", "OP", "Object placement", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Representation", "RepItem", "Representation Item, either IfcRepresentationItem or IfcProductDefinitionShape", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "Mat", "Material", GH_ParamAccess.item);
            Grasshopper.Kernel.IGH_Param name = pManager[2], desc = pManager[3], otyp = pManager[4];
            // Only Host and Type stay required. Name, description and object type default to empty
            // strings, which SolveInstance treats as not given.
            pManager[7].Optional = pManager[6].Optional = pManager[5].Optional = desc.Optional = otyp.Optional = name.Optional = true;
        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Product", "Pdt", "Product", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            GH_IFCProduct product = null;
            if (DA.GetData(0, ref product))
            {
                // The host fixes the database in which every entity below is created.
                IfcProduct hostProduct = product.Value as IfcProduct;
                DatabaseIfc db = hostProduct.Database;
                string type = "", name = "", desc = "", otype = "";
                // Without a type string nothing else is read and no output is set.
                if (DA.GetData(1, ref type))
                {
                    IGH_Goo rep = null;
                    IfcProductDefinitionShape productRep = null;
                    IfcObjectPlacement placement = null;
                    GH_IFCObjectPlacement gH_IFCObjectPlacement = null;
                    // An explicit placement takes precedence, and the representation branch builds
                    // a placement only when this one is still null.
                    if (DA.GetData(5, ref gH_IFCObjectPlacement))                  
                        placement = gH_IFCObjectPlacement.Value as IfcObjectPlacement;

                    IfcGeometricRepresentationItem geometricRepItem = null;
                    // Collects the step ids of entities created in this method, for the setData
                    // call at the end.
                    List<int> ids = new List<int>();
                    // Three wrapper kinds are checked in order: representation item, product
                    // definition shape, then shape model. Any other value adds an error, but the
                    // product is still built with no representation.
                    if (DA.GetData(6, ref rep))
                    {
                        if (rep is GH_IFCRepresentationItem)
                        {
                            IfcRepresentationItem repItem = (rep as GH_IFCRepresentationItem).Value as IfcRepresentationItem;
                            // An item from another database is duplicated into the host's, so the
                            // new shape refers only to entities in the same database as the
                            // product.
                            if (repItem.Database.DatabaseId != hostProduct.Database.DatabaseId)
                                repItem = hostProduct.Database.Factory.Duplicate(repItem) as IfcRepresentationItem;
                            geometricRepItem = repItem as IfcGeometricRepresentationItem;
                            IfcMappedItem mappedItem = repItem as IfcMappedItem;
                            // Only geometric or mapped items produce a shape. Any other item
                            // leaves productRep null, and no message is added.
                            if (null != geometricRepItem||null != mappedItem)
                            {
                                if (placement == null)
                                    placement = hostProduct.RelativePlacement(Plane.WorldXY, ids);
                                IfcShapeRepresentation shape = null;
                                // A mapped item becomes a MappedRepresentation. A geometric item
                                // picks its context and type by class: a curve goes in the Axis
                                // sub-context as Curve3D, a text literal in the Annotation
                                // sub-context as Text, and anything else becomes a SolidModel.
                                if (null != mappedItem)
                                    shape = new IfcShapeRepresentation(mappedItem, ShapeRepresentationType.MappedRepresentation);
                                else
                                {
                                    if (repItem is IfcCurve)
                                        shape = new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Axis), geometricRepItem, ShapeRepresentationType.Curve3D);
                                    else
                                    {
                                        if (repItem is IfcTextLiteral)
                                            shape = new IfcShapeRepresentation(db.Factory.SubContext(IfcGeometricRepresentationSubContext.SubContextIdentifier.Annotation), (IfcTextLiteral)repItem, ShapeRepresentationType.Text);
                                        else
                                            shape = new IfcShapeRepresentation(geometricRepItem, ShapeRepresentationType.SolidModel);
                                    }
                                    // Only non-mapped shapes get an identifier derived from the
                                    // geometric item.
                                    shape.setIdentifier(geometricRepItem);
                                }
                                // The shape and its definition shape are both new, so both step
                                // ids are recorded.
                                ids.Add(shape.StepId);
                                productRep = new IfcProductDefinitionShape(shape);
                                ids.Add(productRep.StepId);
                            }
                        }
                        else
                        {
                            if (rep is GH_IFCProductDefinitionShape)
                            {
                                // An existing definition shape is used as it is, after being
                                // duplicated into the host's database if it comes from another
                                // one.
                                productRep = (rep as GH_IFCProductDefinitionShape).Value as IfcProductDefinitionShape;
                                if (productRep.Database.DatabaseId != hostProduct.Database.DatabaseId)
                                    productRep = hostProduct.Database.Factory.Duplicate(productRep) as IfcProductDefinitionShape;
                            }
                            else
                            {
                                if (rep is GH_IFCShapeModel)
                                {
                                    // A shape model is wrapped in a new definition shape, and that
                                    // new definition shape's id is recorded.
                                    productRep = new IfcProductDefinitionShape((rep as GH_IFCShapeModel).Value as IfcShapeModel);
                                    ids.Add(productRep.StepId);
                                }
                                else
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Required to be either IfcProductDefinitionShape or IfcShapeModel if IfcRepresentationItem not provided");
                            }
                        }
                    }

                    // ConstructProduct is tried first and ConstructElement covers type names it
                    // does not build. If both return null, an error is added and no output is set.
                    IfcProduct b = db.Factory.ConstructProduct(type, hostProduct, placement, productRep);
                    if (null == b)
                        b = db.Factory.ConstructElement(type, hostProduct, placement, productRep);
                    if (null == b)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create product of type " + type);
                        return;
                    }

                    GH_IFCMaterial gH_IFCMaterial = null;
                    IfcMaterial material = null;
                    // The direct cast throws if the wrapped value is not an IfcMaterial. Without
                    // this input, material stays null.
                    if (DA.GetData(7, ref gH_IFCMaterial))
                        material = (IfcMaterial)gH_IFCMaterial.Value;

                    // Empty strings are skipped, so any name, description or object type the
                    // factory assigned is kept.
                    if (DA.GetData(2, ref name) && !string.IsNullOrEmpty(name))
                        b.Name = name;
                    if (DA.GetData(3, ref desc) && !string.IsNullOrEmpty(desc))
                        b.Description = desc;
                    if (DA.GetData(4, ref otype) && !string.IsNullOrEmpty(otype))
                        b.ObjectType = otype;

                    // When the geometric item carries a non-empty mRhinoId and the host database
                    // has no entity keyed by that id encoded through ParserIfc.EncodeGuid, the
                    // product reuses it as its Guid. Otherwise getGuid supplies a fresh one, so
                    // two entities never share the encoded id.
                    if (null != geometricRepItem && geometricRepItem.mRhinoId != Guid.Empty && hostProduct.Database[ParserIfc.EncodeGuid(geometricRepItem.mRhinoId)] == null)
                        b.Guid = geometricRepItem.mRhinoId;
                    else
                        b.Guid = getGuid("");
                    // Material is applied only to IfcElement results, so other products ignore the
                    // Material input.
                    if (b is IfcElement element)
                        element.SetMaterial(material);
                    // The product's id is recorded last, after the shape ids collected above.
                    ids.Add(b.StepId);
                    setData(belvaFenPriority.Instance.Database, ids);
                    // GH_IFCProduct.Convert produces the wrapper returned on the Product output.
                    DA.SetData(0, GH_IFCProduct.Convert(b));
                }
            }
        }

        /// <summary>
        /// Provides the Guid of the structural component.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("8147E9C2-C1C0-45A6-A6AD-A1DB36CCBA90"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.sGHIFPilllBeam24x24; } }
    }
}
