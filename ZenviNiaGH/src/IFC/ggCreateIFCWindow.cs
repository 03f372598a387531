/*
 * Builds an IFC window from a shape and a host product, with an optional name. If the host is an
 * opening element that voids a building element, the window instead takes the spatial structure
 * containing that element as its host. The opening is then linked to the window by a fills
 * relationship. The ids of the shape entities, of the fills relation when there is one, and of the
 * window are handed to setData, and the window is output.
 */
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace ZenviNia.GH.IFC
{
	/// <summary>
	/// Hidden Grasshopper component.
	/// </summary>
	public class ggCreateIFCWindow : ggCreateIFCElementGeneric
    {
        public ggCreateIFCWindow() : base(ggGHConstants.NamePrefix + ggIdent.Window, ggEnumNames.windowSS2, ggEnumNames.WindowDescription, ggGHConstants.Category, ggGHConstants.SubCategoryPrefix + ggEnumNames.WindowSubCategory)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
            // Inputs by index: 0 shape, 1 name (optional), 2 host.
            int index = pManager.AddGeometryParameter(ggEnumNames.WindowShapeName, ggEnumNames.WindowShapeNick, ggEnumNames.WindowShapeDescription, GH_ParamAccess.item);
            pManager.AddTextParameter(ggEnumNames.WindowNameParam, ggEnumNames.WindowNameNick, ggEnumNames.WindowNameDescription, GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddGeometryParameter(ggEnumNames.WindowHostName, ggEnumNames.WindowHostNick, ggEnumNames.WindowHostDescription, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
            pManager.AddGeometryParameter(ggEnumNames.WindowOutputName, ggEnumNames.WindowOutputNick, ggEnumNames.WindowOutputName, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
		{
			base.SolveInstance(DA);
            GH_IFCRepresentationItem sld = new GH_IFCRepresentationItem();
            if (DA.GetData(0, ref sld))
            {
                GH_String name = new GH_String("");
                // A missing name leaves the window named with the empty string.
                DA.GetData(1, ref name);
                GH_IFCProduct e = new GH_IFCProduct();
                if (DA.GetData(2, ref e))
                {
                    List<int> entities = new List<int>();
                    IfcProduct prod = e.Value as IfcProduct;
                    // hole is non-null only when the host is an opening element, and it is kept
                    // for the fills relation below.
                    IfcOpeningElement hole = prod as IfcOpeningElement;
                    if (hole != null)
                    {
                        // The host is swapped in two steps, opening to voided element to that
                        // element's containing structure. If either link is null, the opening
                        // itself stays the host.
                        IfcRelVoidsElement rve = hole.VoidsElements;
                        if (rve != null)
                        {
                            IfcRelContainedInSpatialStructure ss = rve.RelatingBuildingElement.ContainedInStructure;
                            if (ss != null)
                                prod = ss.RelatingStructure;
                        }
                    }
                    // The placement is tested on the possibly swapped host: null when it lies in
                    // the XY plane within tolerance, otherwise a new local placement at the
                    // origin.
                    IfcObjectPlacement placement = prod.ObjectPlacement.IsXYPlane(prod.Database.Tolerance) ? null : new IfcLocalPlacement(new IfcAxis2Placement3D(new IfcCartesianPoint(belvaFenPriority.Instance.Database, 0, 0, 0)));
                    IfcWindow window = new IfcWindow(prod, placement, IfcProductDefinitionShape.CreateFromItem(sld.Value as IfcRepresentationItem, entities)) { Guid = getGuid(""), Name = name.Value };
                    // The fills relation needs the finished window, so it is created after the
                    // window. Its StepId goes into the list ahead of the window's own id.
                    if (hole != null)
                        entities.Add(new IfcRelFillsElement(hole, window).StepId);
                    entities.Add(window.StepId);
                    GH_IFCBuildingElement ghWin = new GH_IFCBuildingElement(window);
                    // The entities list now holds the shape ids, then the optional fills relation
                    // id, then the window id, in that order.
                    setData(belvaFenPriority.Instance.Database, entities);
                    DA.SetData(0, ghWin);
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid("b9389a78-7a77-45fd-a894-325fd4749000"); } }
        protected override Bitmap Icon { get { return Properties.Resources.vdh; } }
    }
}
