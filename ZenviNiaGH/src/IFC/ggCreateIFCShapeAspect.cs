/*
 * Creates an IFC shape aspect from a list of shape models in a Grasshopper component. It can also
 * take a name, a description, a product-definitional flag and a link to a product representation.
 * Only supplied, non-empty values overwrite the defaults set when the aspect is constructed, and
 * the finished entity is registered with setData before it is output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using ZenviNia.Ifc;
 
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCShapeAspect : ggGHComp
    {
        public ggCreateIFCShapeAspect() : base(ggLanguage.IFCModule + ggLanguage.IFCCreateIFCShapeAspectOBSOLETE, ggLanguage.IFCModule + ggLanguage.IFCCreateIFCShapeAspect, ggLanguage.IFCModule + ggLanguage.IFCCreateIFCShapeAspectsubCategory, prireVik.ComponentGuid, ggLanguage.IFCDescription + ggLanguage.IFCCreateIFCShapeAspect)
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int idxShape = pManager.AddGeometryParameter(ggLanguage.IFCShapeModel + ggLanguage.IFCShapesLabel, ggLanguage.IFCShapeModel + ggLanguage.IFCShapesNickName, ggLanguage.IFCShapeModel + ggLanguage.IFCShapesDescription, GH_ParamAccess.list);
            int idxName = pManager.AddTextParameter(ggLanguage.IFCRoot + "." + ggLanguage.IFCName + ggLanguage.IFCLabelAdd, ggLanguage.IFCRoot + "." + ggLanguage.IFCName + ggLanguage.IFCNickNameAdd, ggLanguage.IFCRoot + "." + ggLanguage.IFCName + ggLanguage.IFCDescriptionAdd, GH_ParamAccess.item);
            pManager.AddTextParameter(ggLanguage.IFCRoot + "." + ggLanguage.IFCDescription + ggLanguage.IFCLabelAdd, ggLanguage.IFCRoot + "." + ggLanguage.IFCDescription + ggLanguage.IFCNickNameAdd, ggLanguage.IFCRoot + "." + ggLanguage.IFCDescription + ggLanguage.IFCDescriptionAdd, GH_ParamAccess.item);
            pManager.AddBooleanParameter(ggLanguage.IFCProductRepresentation + ggLanguage.IFCProductDefinitionLabel, ggLanguage.IFCRoot + "." + ggLanguage.IFCDescription + ggLanguage.IFCNickNameAdd, ggLanguage.IFCProductRepresentation + ggLanguage.IFCProductDefinitionLabel, GH_ParamAccess.item);
            int idxRep = pManager.AddGenericParameter(ggLanguage.IFCProductRepresentationSelect + ggLanguage.IFCLabel, ggLanguage.IFCProductRepresentationSelect + ggLanguage.IFCNickName, ggLanguage.IFCProductRepresentationSelect + ggLanguage.IFCDescription, GH_ParamAccess.item);
             // Makes the representation, name, description and boolean inputs optional, so only
             // the shape model list is required; idxName + 1 and idxName + 2 are the description
             // and boolean inputs.
             pManager[idxRep].Optional = pManager[idxName].Optional = pManager[idxName + 1].Optional = pManager[idxName + 2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter(ggLanguage.IFCShapeAspect + ggLanguage.IFCListAdd, ggLanguage.IFCShapeAspect + ggLanguage.IFCReferenceAdd, ggLanguage.IFCShapeAspect + ggLanguage.IFCListAdd, GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCShapeModel> shapeGoos = new List<GH_IFCShapeModel>();
            // The shape model list is the only required input; with no data, the solve ends with
            // no output.
            if (!DA.GetDataList(0, shapeGoos))
                return;
            List<int> ids = new List<int>();
            // Each input's Value is cast to IfcShapeModel. Name and Description start as empty
            // strings, so they hold a value even when the text inputs are left empty.
            IfcShapeAspect obj = new IfcShapeAspect(shapeGoos.ConvertAll(a => a.Value as IfcShapeModel)) { Name = "", Description = "" };
            String name = "", description = "";
            // A missing or empty text leaves the empty default in place.
            if (DA.GetData(1, ref name) && !string.IsNullOrEmpty(name))
                obj.Name = name; 
            if (DA.GetData(2, ref description) && !string.IsNullOrEmpty(description))
                obj.Description = description;
            bool flag = true;
            // True and false map to the IFC logical TRUE and FALSE; with no input, the property
            // keeps whatever value the constructor set.
            if (DA.GetData(3, ref flag))
                obj.ProductDefinitional = flag ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE;
            GH_IFCProductRepresentationSelect repGoo = null;
            // The aspect is linked as part of a product definition shape only when a
            // representation is supplied.
            if (DA.GetData(4, ref repGoo))
                obj.PartOfProductDefinitionShape = repGoo.IfcProductRepresentationSelect;
            GH_IFCGEntity gzm = new GH_IFCShapeAspect(obj);
            // Registers the single new entity before the wrapped aspect is output.
            setData(obj);
            DA.SetData(0, gzm);
        }
        public override Guid ComponentGuid { get { return new Guid("01784D00-005B-4c7d-BDAA-9649842C5DBD"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vfl; } }
    }
}
