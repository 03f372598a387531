/*
 * Grasshopper component that edits an IfcObject or an IfcPhysicalQuantity in place and outputs the
 * same wrapper. After the required element, each connected optional input overwrites one property:
 * Name, GlobalId, Description, placement, Tag and ObjectType for objects, and only Name for
 * quantities. Unconnected inputs leave their property unchanged. Placement applies only to
 * products and Tag only to elements.
 */
using System;
using Rhino.Geometry;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace ZenviNia.GH.IFC
{
    public class ggModifyIFCElement2_OBSOLETE : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public ggModifyIFCElement2_OBSOLETE() : base("Obs Modify IFC Element", "ModEl2", "EXPERIMENTAL NOT MATURE!!! Modifies IFC element in GUI since solve instance not available", "GG-beta", "ßIFC")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Element", "I", "IFC Element", GH_ParamAccess.item);
            pManager.AddTextParameter("GlobalId", "G", "IFC Element unique ID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Element Description", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Axis2Placement3D", "A3D", "Local Axis expressed as Axis2Placement3D or Plane", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Intended for referencing elements from applications in which they are used", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Intended for referencing elements from applications in which they are used", GH_ParamAccess.item);

            // All inputs after the element (indices 1 to 6) are optional, so an element alone
            // passes through unchanged.
            IGH_Param param2 = pManager[1], param3 = pManager[2], param4 = pManager[3], param5 = pManager[4];
            pManager[5].Optional = pManager[6].Optional = true;
            param3.Optional = param4.Optional = param5.Optional = param2.Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Element", "I", "IFC Element", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // str and rel are shared between text inputs, and each write is guarded by its own
            // GetData result.
            string str, rel;
            str = rel = "";
            IGH_Goo igh = null;
            // With no element connected nothing is output.
            if (DA.GetData(0, ref igh))
            {
                if (igh is GH_IFCObject)
                {
                    // Only wrappers of type GH_IFCObject take this branch, and the object they
                    // hold is mutated directly.
                    IfcObject io = (igh as GH_IFCObject).Value as IfcObject;
                    if (DA.GetData("Name", ref str))
                        io.Name = str;
                    // Empty GlobalId text is ignored.
                    if (DA.GetData("GlobalId", ref rel) && !string.IsNullOrEmpty(rel))
                    {
                        // The text is first decoded as an IFC GlobalId, then read as ordinary Guid
                        // text if decoding gave Guid.Empty. When both fail, the object's Guid is
                        // left unchanged.
                        Guid g = ParserIfc.DecodeGlobalID(rel);
                        if (g == Guid.Empty)
                        {
                            if (Guid.TryParse(rel, out g))
                            { }
                            else
                                g = Guid.Empty;
                        }
                        if (g != Guid.Empty)
                            io.Guid = g;
                    }
                    if (DA.GetData("Description", ref rel))
                        io.Description = rel;

                    // Placement and Tag need a product; for other objects those inputs are skipped
                    // without a message.
                    IfcProduct pdt = io as IfcProduct;
                    if (pdt != null)
                    {
                        GH_IFCObjectPlacement oop = null;
                        // The placement wrapper's IfcObjectPlacement replaces the product's
                        // placement.
                        if (DA.GetData("Axis2Placement3D", ref oop))
                            pdt.ObjectPlacement = (oop as GH_IFCObjectPlacement).Value as IfcObjectPlacement;
                        if (DA.GetData("Tag", ref str))
                        {
                            // A product that is not an IfcElement reports an error for Tag, yet
                            // the remaining edits and the output still happen.
                            IfcElement element = io as IfcElement;
                            if (element != null)
                                element.Tag = str;
                            else
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Tag only applied to Ifclements");
                        }
                    }
                    // ObjectType is written for every accepted object, product or not.
                    if (DA.GetData("ObjectType", ref str))
                        io.ObjectType = str;
                    // The same wrapper goes out, holding the modified object.
                    DA.SetData(0, igh);
                }
                else if (igh is GH_IFCPhysicalQuantity)
                {
                    // Quantities only take Name; other inputs are ignored.
                    IfcPhysicalQuantity iq = (igh as GH_IFCPhysicalQuantity).Value as IfcPhysicalQuantity;
                    if (DA.GetData("Name", ref str))
                        iq.Name = str;

                    DA.SetData(0, igh);

                }
                else
                {
                    // Inputs of any other type give an error and no output.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input must be an IFC Element");
                }
            }
        }
        public override Guid ComponentGuid => new Guid("{1303ca64-7af6-44ea-8d97-670a3146bbf2}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }
}
