/*
 * Builds an IfcShapeRepresentation from a list of IFC representation items and outputs it as a
 * shape model. When a geometric sub-context is supplied, the representation is made in that
 * context with the chosen type. Otherwise constructBody builds it from the first item, and the
 * remaining items are appended.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCShapeRepresentation : ggGHComp
    {
        public ggCreateIFCShapeRepresentation() : base(ao.bla + ("\uad87"), (@"\ug26b"), (@"\ug279"), ao.bkx, ao.blc + (@"\ug29d"))
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter((@"\ug297"), (@"\ug243"), (@"\ug251"), GH_ParamAccess.item);
            string[] typeNames = Enum.GetNames(typeof(ShapeRepresentationType));
            // The description gets the ShapeRepresentationType names appended, and the same names
            // are attached as named values so the integer can be picked from them.
            pManager.AddIntegerParameter((@"\ug26f"), (@"\ug1f4"), (@"\ug1e1" + ggGHBasic.ListPaths(typeNames)), GH_ParamAccess.item);
            ggGHBasic.AddNamedValues(pManager[1] as Param_Integer, typeNames);
            pManager.AddGeometryParameter((@"\ug24d"), (@"\ug2b6"), (@"\ug2c6"), GH_ParamAccess.list);
            (pManager[0] as Param_GenericObject).Optional = (pManager[1] as Param_Integer).Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter((@"\ug21e"), (@"\ug22f"), (@"\ug21e"), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCRepresentationItem> itemGoos = new List<GH_IFCRepresentationItem>();
            // The item list on input 2 is required. Without it the solve ends with no output.
            if (!DA.GetDataList(2, itemGoos))
                return;
            // OfType drops nulls and any value that is not an IfcRepresentationItem. A non-empty
            // input can therefore still leave zero items and trigger the error below.
            List<IfcRepresentationItem> items = itemGoos.Select((goo) => goo.Value).OfType<IfcRepresentationItem>().ToList();
            if (items.Count == 0)
            {
                base.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, (@"\ug24b"));
                return;
            }
            GH_IFCGeometricRepresentationSubContext subContextGoo = null;
            // The type input on index 1 is read only on this branch. Without a sub-context it has
            // no effect.
            if (DA.GetData(0, ref subContextGoo))
            {
                // Stays 0 when input 1 is unconnected. The integer is cast straight to
                // ShapeRepresentationType by its underlying value.
                int typeIndex = 0; DA.GetData(1, ref typeIndex);
                ShapeRepresentationType representationType = ShapeRepresentationType.SolidModel;
                try { representationType = (ShapeRepresentationType)typeIndex; }
                catch (Exception) { }
                IfcGeometricRepresentationContext context = subContextGoo.Value as IfcGeometricRepresentationSubContext;
                IfcShapeRepresentation shapeRepresentation = new IfcShapeRepresentation(context, items, representationType);
                GH_IFCShapeModel shapeModel = new GH_IFCShapeModel(shapeRepresentation);
                setData(shapeRepresentation);
                DA.SetData(0, shapeModel);
                return;
            }
            // items[0] exists because the empty case returned above. For example, three items give
            // a body built from the first, then two more added in order.
            IfcShapeRepresentation representation = IfcShapeRepresentation.constructBody(items[0]);
            foreach (IfcRepresentationItem item in items.Skip(1))
                representation.Items.Add(item);
            GH_IFCShapeModel representationModel = new GH_IFCShapeModel(representation);
            setData(representation);
            DA.SetData(0, representationModel);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid((@"\ug22d")); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vfl;
            }
        }
    }
}
