/*
 * Two components turn a Revit document name into attribute objects for other components. One
 * creates an IfcGroup of object type ComponentStack and wraps it as element attributes. The other
 * builds a PSet_DocumentationRevit property set holding the name as a Document text value and
 * wraps it as type attributes.
 */
using System;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

using System.Drawing;
namespace ZenviNia.GH.Revit
{

    /// <summary>
    /// Element attributes component; output appears only when the Document input has a value, and
    /// no message is added otherwise.
    /// </summary>
    public class ggCreateRevitElementAttributes : ggGuidCompIFC
    {
        public ggCreateRevitElementAttributes() : base(CategoryName.Name(), SubCategoryName.Cat8() + "." + SubCategoryName.Revit() + "." + SubCategoryName.Element()              
            , "Element Attributes", "ElemAtt", "Create Element Attributes with Revit Instance Properties")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Document", "Document", "Revit Document as shown in Status of MEP Element\nLeave blank disable Asset Management in grasshopper", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Element Attributes", "ElemAtt", "Element Attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            try
            {
                string name = "";
                if (DA.GetData(0, ref name))
                {
                    // The group is built against the shared database, using the document text as
                    // its name, and its object type is fixed to ComponentStack.
                    IfcGroup group = new IfcGroup(belvaFenPriority.Instance.Database, name) { ObjectType = "ComponentStack" };
                    // The group is passed to setData before it is declared in the database
                    // context.
                    setData(group);
                    belvaFenPriority.Instance.Database.Context.AddDeclared(group);
                    DA.SetData(0, new GH_ElementAttributes(new ElementAttributes(group)));
                }
            }
            catch (Exception ex)
            {
                // Failures clear the output and report the message together with the stack trace.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in CreateRevitElementAttributesSS: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("55e61cfa-89a3-43f8-ba71-a7fbc7dc4be3"); } }
        protected override Bitmap Icon => ZenviNia.Properties.Resources.FVG_iReplace;
    }

    /// <summary>
    /// The GH_TypeAttributes produced here is the kind that the wall type components read as their
    /// optional attributes input and apply to the new type with applyAttributes.
    /// </summary>
    public class ggCreateRevitTypeAttributes : ggGuidCompIFC
    {
        public ggCreateRevitTypeAttributes() : base(CategoryName.Name(), SubCategoryName.Cat8() + "." + SubCategoryName.Revit()+ "." + SubCategoryName.Element()
            , "Type Attributes", "TypeAtt", "Create Type Attributes with Revit Instance Properties")
        { }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Document", "Document", "Revit Document as shown in Status of MEP Element\nLeave blank disable Asset Management in grasshopper", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Type Attributes", "TypeAtt", "Type Attributes", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            try
            {
                string name = "";
                if (DA.GetData(0, ref name))
                {
                    // The property set holds a single property, Document, whose value is the input
                    // text; unlike the group above, it is not declared in the database context
                    // here.
                    IfcPropertySet ps = new IfcPropertySet("PSet_DocumentationRevit", new IfcPropertySingleValue(belvaFenPriority.Instance.Database, "Document", new IfcText(name)));
                    setData(ps);
                    DA.SetData(0, new GH_TypeAttributes(new TypeAttributes(ps)));
                }
            }
            catch (Exception ex)
            {
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in CreateRevitTypeAttributesSS: " + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("e5b60363-ed22-4ea8-ad07-e6debef9d802"); } }
        protected override Bitmap Icon => ZenviNia.Properties.Resources.FVG_iReplace;
    }
}
