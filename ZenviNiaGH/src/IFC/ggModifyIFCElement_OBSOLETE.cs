/*
 * Grasshopper component that changes the Name, GlobalId, Description, Tag and ObjectType of an
 * IfcObject, or the Name of an IfcPhysicalQuantity. The changes are written directly onto the
 * wrapped object, and the same wrapper is output. Each optional input is applied only when
 * connected, so an element alone passes through unchanged.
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
    public class ggModifyIFCElement_OBSOLETE : ggGHComp
    {
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        public ggModifyIFCElement_OBSOLETE() : base("Obs Modify IFC Element", "ModEl", "Modifies IFC element in GUI since solve instance not available", "GG-beta", "ßIFC")
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Element", "I", "IFC Element", GH_ParamAccess.item);
            pManager.AddTextParameter("GlobalId", "G", "IFC Element unique ID", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "Desc", "Element Description", GH_ParamAccess.item);
            pManager.AddTextParameter("Tag", "Tag", "Intended for referencing elements from applications in which they are used", GH_ParamAccess.item);
            pManager.AddTextParameter("ObjectType", "OT", "Intended for referencing elements from applications in which they are used", GH_ParamAccess.item);

            // Inputs 1 to 5 are all optional, leaving the element as the only required input.
            IGH_Param param2 = pManager[1], param3 = pManager[2], param4 = pManager[3];
            pManager[4].Optional = pManager[5].Optional = true;
            param2.Optional = param3.Optional = param4.Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFC Element", "I", "IFC Element", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            // str and rel are reused across inputs, and each assignment runs only if its own
            // GetData call succeeded.
            string str, rel;
            str = rel = "";
            IGH_Goo igh = null;
            // No element means no output and no message.
            if (DA.GetData(0, ref igh))
            {
                if (igh is GH_IFCObject)
                {
                    // The object inside the GH_IFCObject wrapper is modified in place.
                    IfcObject io = (igh as GH_IFCObject).Value as IfcObject;
                    if (DA.GetData("Name", ref str))
                        io.Name = str;
                    // Blank GlobalId text is skipped, keeping the current Guid.
                    if (DA.GetData("GlobalId", ref rel) && !string.IsNullOrEmpty(rel))
                    {
                        // IFC GlobalId decoding comes first, and ordinary Guid text is the
                        // fallback when decoding returns Guid.Empty. If neither yields a Guid, the
                        // object's Guid is not touched.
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
                    // Tag is set only on an IfcElement; any other object gets an error message
                    // while its other edits still stand.
                    if (DA.GetData("Tag", ref str))
                    {
                        IfcElement element = io as IfcElement;
                        if (element != null)
                            element.Tag = str;
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Tag only applied to Ifclements");                       
                    }                        
                    // ObjectType is applied to every accepted object.
                    if (DA.GetData("ObjectType", ref str))
                        io.ObjectType = str;
                    // The incoming wrapper is passed on with its object now edited.
                    DA.SetData(0, igh);
                }
                else if (igh is GH_IFCPhysicalQuantity)
                {
                    // Only Name is applied to quantities.
                    IfcPhysicalQuantity iq = (igh as GH_IFCPhysicalQuantity).Value as IfcPhysicalQuantity;
                    if (DA.GetData("Name", ref str))
                        iq.Name = str;

                    DA.SetData(0, igh);

                }
                else
                {
                    // Any other input type reports an error and produces no output.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Input must be an IFC Element");
                }
            }
        }
        public override Guid ComponentGuid => new Guid("{6ab9225a-0096-4e3c-871b-abb8ee9b1806}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }
}
