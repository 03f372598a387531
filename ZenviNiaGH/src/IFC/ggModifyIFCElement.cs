/*
 * Grasshopper component that edits an IFC object definition or physical quantity in place and
 * passes the same wrapper on. It reads the required element, then applies each connected optional
 * input as a property assignment, and an unconnected input leaves its property untouched. Which
 * inputs take effect depends on the runtime type. Definitions take Name, GlobalId and Description.
 * Products also take placement, representation and Tag, objects take ObjectType, and quantities
 * take only Name.
 */
using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Rhino.Render;

namespace ZenviNia.GH.IFC
{
    public class ggModifyIFCElement : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.primary;
        public ggModifyIFCElement() : base("Modify IFC Element", "ModEl", "Modifies IFC element in GUI since solve instance not available", "GG-beta", "åIFC")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Element", "I", "IFC Element", GH_ParamAccess.item);
            pManager.AddTextParameter("GlobalId", "G", "IFC Element unique ID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Element Description", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Axis2Placement3D", "A3D", "Local Axis expressed as Axis2Placement3D or Plane", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Geometry", "S", "Open or Closed Curve(s) and Brep(s)", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Intended for referencing elements from applications in which they are used", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Specifies an object type for this object in which IGH_Goo.ToString() is", GH_ParamAccess.item);

            // Every input after the element (indices 1 to 7) is optional, so the component runs
            // with only an element connected; GetData then returns false for each empty input.
            IGH_Param param2 = pManager[1], param3 = pManager[2], param4 = pManager[3], param5 = pManager[4], param6 = pManager[5];
            param2.Optional = pManager[6].Optional = pManager[7].Optional = param3.Optional = param4.Optional = param5.Optional = param6.Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Element", "I", "IFC Element", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // str and rel are reused for several text inputs, but each assignment is guarded by
            // its own GetData call, so text left over from an earlier input is never written to a
            // later property.
            string str, rel;
            str = rel = "";
            IGH_Goo goo = null;
            // Without an element nothing is output and no message is raised.
            if (DA.GetData(0, ref goo))
            {
                if (goo is GH_IFCObjectDefinition)
                {
                    // The wrapped object is changed directly rather than copied, so every other
                    // holder of this reference sees the new values too.
                    IfcObjectDefinition id = (goo as GH_IFCObjectDefinition).Value as IfcObjectDefinition;
                    if (DA.GetData("Name", ref str))
                        id.Name = str;
                    // An empty GlobalId string is skipped, so the existing Guid stays.
                    if (DA.GetData("GlobalId", ref rel) && !string.IsNullOrEmpty(rel))
                    {
                        // The text is first decoded as an IFC GlobalId. If that yields Guid.Empty,
                        // it is read as ordinary Guid text such as
                        // 875d9d9c-01a3-41b7-abc6-9abd98179b76, and if that also fails the element
                        // keeps its Guid.
                        Guid g = ParserIfc.DecodeGlobalID(rel);
                        if (g == Guid.Empty)
                        {
                            if (Guid.TryParse(rel, out g))
                            { }
                            else
                                g = Guid.Empty;
                        }
                        // Guid.Empty is never assigned, so text that parses neither way leaves the
                        // element's identity intact.
                        if (g != Guid.Empty)
                            id.Guid = g;
                    }
                    if (DA.GetData("Description", ref rel))
                        id.Description = rel;

                    // Placement, representation and Tag exist only on products, so for other
                    // definitions these inputs are silently ignored.
                    IfcProduct pdt = id as IfcProduct;
                    if (pdt != null)
                    {
                        GH_IFCObjectPlacement oop = null;
                        // The stored IfcObjectPlacement replaces the product's current placement.
                        if (DA.GetData("Axis2Placement3D", ref oop))
                            pdt.ObjectPlacement = (oop as GH_IFCObjectPlacement).Value as IfcObjectPlacement;
                        GH_IFCProductDefinitionShape gpds = null;
                        // The stored IfcProductDefinitionShape replaces the product's
                        // representation.
                        if (DA.GetData("Geometry", ref gpds))
                            pdt.Representation = (gpds as GH_IFCProductDefinitionShape).Value as IfcProductDefinitionShape;
                        if (DA.GetData("Tag", ref str))
                        {
                            // Tag belongs to IfcElement. A product that is not an element gets an
                            // error message, but the other edits still apply and the element is
                            // still output.
                            IfcElement element = id as IfcElement;
                            if (element != null)
                                element.Tag = str;
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Tag only applied to Ifclements");
                        }
                    }
                    // ObjectType is applied to any IfcObject, including ones that are not
                    // products.
                    IfcObject io = id as IfcObject;
                    if (io != null)
                    {
                        if (DA.GetData("ObjectType", ref str))
                            io.ObjectType = str;
                    }
                    // The incoming wrapper is output, now carrying the edited object.
                    DA.SetData(0, goo);
                }
                else if (goo is GH_IFCPhysicalQuantity)
                {
                    // Quantities accept only the Name input, and every other input is ignored for
                    // them.
                    IfcPhysicalQuantity iq = (goo as GH_IFCPhysicalQuantity).Value as IfcPhysicalQuantity;
                    if (DA.GetData("Name", ref str))
                        iq.Name = str;

                    DA.SetData(0, goo);

                }
                else
                {
                    // Any other input type produces an error and leaves the output empty.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input must be an IFC Object");
                }
            }
        }
        public override Guid ComponentGuid => new Guid("{875d9d9c-01a3-41b7-abc6-9abd98179b76}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }
}
