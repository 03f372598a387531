/*
 * Builds an IfcDoor from a lining representation item and a containing spatial element, and
 * outputs it wrapped as a GH_IFCBuildingElement. SolveInstance reads the lining, an optional name
 * and the location. It chooses a placement from the location's own placement, creates the door's
 * shape and then the door. Last, it passes the collected step ids, with the shared database held
 * by belvaFenPriority.Instance, to setData before writing the output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using System;
using System.Collections.Generic;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCDoor : ggCreateIFCElementGeneric
    {
        public ggCreateIFCDoor() : base(ZenviNia.Properties.Resources.NamePrefix + "Door", "Door","Create IFC Door",ZenviNia.Properties.Resources.ShortCode, ZenviNia.Properties.Resources.SubCategoryPrefix + "Element") { }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int mesh = pManager.AddGeometryParameter("DoorLining", "DL", "Representation for IfcDoor", GH_ParamAccess.item);
            pManager.AddTextParameter("Door Name", "DoorName", "Custom name of Door", GH_ParamAccess.item);
            // Index 1 is the name input, so only the name may be left unconnected; the lining and
            // the location must both be supplied.
            pManager[1].Optional = true;
            pManager.AddGeometryParameter("Location", "L", "Spatial structure element containing the door", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Door", "Door", "Door", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The base step runs before any input of this component is read.
            base.SolveInstance(DA);
            GH_IFCRepresentationItem ricLining = null;
            // A missing or non-convertible lining ends the solve with no output set; the location
            // below is handled the same way.
            if (!DA.GetData<GH_IFCRepresentationItem>(0, ref ricLining))
                return;
            // Pre-set to an empty string so that Name stays empty when the optional name input is
            // unconnected.
            GH_String strName = new GH_String("");
            DA.GetData<GH_String>(1, ref strName);
            GH_IFCSpatialStructureElement spatial = null;
            if (!DA.GetData<GH_IFCSpatialStructureElement>(2, ref spatial))
                return;
            List<int> lstItems = new List<int>();
            IfcProduct product = spatial.Value as IfcProduct;
            // When the container's placement lies in the XY plane within the database tolerance,
            // no placement is passed; otherwise a new local placement at the origin 0,0,0 is
            // created in the shared database.
            IfcObjectPlacement oph = product.ObjectPlacement.IsXYPlane(product.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
            IfcDoor door = new IfcDoor(product, oph, IfcProductDefinitionShape.CreateFromItem((IfcRepresentationItem)ricLining.Value, lstItems)) { Guid = getGuid(""), Name = strName.Value };
            // CreateFromItem receives lstItems while building the shape, and the door's own StepId
            // is appended after construction, so the list handed to setData covers both.
            lstItems.Add(door.StepId);
            GH_IFCBuildingElement element = new GH_IFCBuildingElement(door);
            setData(belvaFenPriority.Instance.Database, lstItems);
            DA.SetData(0, element);
        }

        /// <summary>
        /// Grasshopper identifies saved instances of the component by this value, so it must stay
        /// fixed.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e92ed291-a4e2-47a3-8c97-afaec321554c"); } }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Door;
            }
        }
    }
}
