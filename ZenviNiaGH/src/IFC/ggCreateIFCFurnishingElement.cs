/*
 * Builds an IFC furnishing element from one representation item and places it in a spatial
 * structure element, as a hidden Grasshopper component. SolveInstance reads the shape, an optional
 * name and the host. It wraps the shape in a product definition shape and creates the element on
 * that host. The step ids gathered along the way go to setData, and the element is added to the
 * host wrapper before it is output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using static ZenviNia.GH.ggGHBasic;
using static ZenviNia.Ifc.DatabaseIfc;

using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCFurnishingElement : ggCreateIFCElementGeneric
    {
        public ggCreateIFCFurnishingElement()
            : base("CreateIFCFurnishingElement", "FurnishingElement", "Test for creation of an IfcFurnishingElement", prireVikVersion.Addendum(), "111.440.120.00")
        {
            // Hidden is set here and Exposure is hidden as well, so the component is kept off the
            // toolbar.
            Hidden = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Shape", "Shape", "Shape", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "Name", "Name", GH_ParamAccess.item);
            // Only the name is optional. The shape and host must be supplied, and ON has a default
            // of false.
            pManager[1].Optional = true;
            pManager.AddGeometryParameter("IFCSpatialStructureElement", "IFCSpatialStructureElement", "IFCSpatialStructureElement", GH_ParamAccess.item);
            pManager.AddBooleanParameter("ON", "ON", "ON", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFCFurnishingElement", "IFCFurnishingElement", "IFCFurnishingElement", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base solve runs first, before any input is read.
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ri = null;
            // A missing shape or host ends the solve with no output. A missing name leaves the
            // empty string set just above.
            if (!DA.GetData(0, ref ri))
                return;
            GH_String name = new GH_String("");
            DA.GetData(1,ref name);
            GH_IFCSpatialStructureElement host = null;
            if (!DA.GetData(2, ref host))
                return;
            GH_Boolean on = null;
            DA.GetData(3, ref on);
            // CreateFromItem adds ids to this list while it builds the representation. The
            // element's own StepId is appended after construction, so setData gets the whole set.
            List<int> ids = new List<int>();
            IfcFurnishingElement fe = new ZenviNia.Ifc.IfcFurnishingElement((IfcSpatialStructureElement)host.Value, null, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ri.Value, ids)) { Guid = getGuid(""), Name = name.Value };
            ids.Add(fe.StepId);
            GH_IFCElement ifc = new GH_IFCElement(fe);
            setData(belvaFenPriority.Instance.Database, ids);
            // The new element is also registered on the host wrapper, in addition to being output.
            host.AddElement(ifc);
            DA.SetData(0, ifc);
        }

        public override Guid ComponentGuid => new Guid("9E2EFCC3-3DF0-4ECD-9BED-36350041AE55");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.vgg;
    }
}
