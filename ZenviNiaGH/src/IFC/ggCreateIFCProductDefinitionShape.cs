/*
 * Wraps a list of IFC shape models into one IfcProductDefinitionShape and outputs it as
 * Grasshopper goo.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel.Parameters;


namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProductDefinitionShape : ggGHComp
    {
        public ggCreateIFCProductDefinitionShape() : base(ao.bla + (@"\ux0394"), (@"\ug20d"), (@"\ug21b"), ao.bkx, ao.blc + (@"\ug1de"))
        {
        }
        /// <summary>
        /// Places the component in the senary exposure group.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.senary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter((@"\ug1e4"), (@"\ug1f9"), (@"\ug1c8"), GH_ParamAccess.item);
            pManager.AddTextParameter((@"\ug1ae"), (@"\ug1bc"), (@"\ug1ae"), GH_ParamAccess.item);
            pManager.AddGeometryParameter((@"\ux037c"), (@"\ux0389"), (@"\ux037c"), GH_ParamAccess.list);
            (pManager[0] as Param_String).Optional = (pManager[1] as Param_String).Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter((@"\ug1df"), (@"\ux03c1"), (@"\ug1df"), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            List<GH_IFCShapeModel> shapeModels = new List<GH_IFCShapeModel>();
            // Output is set only when the shape-model list on input 2 can be read. Otherwise the
            // component produces nothing.
            if (DA.GetDataList(2, shapeModels))
            {
                // Each goo's Value is cast to IfcShapeModel, and the whole sequence goes to the
                // constructor in input order.
                IfcProductDefinitionShape productShape = new IfcProductDefinitionShape(shapeModels.Select((shapeModel) => shapeModel.Value as IfcShapeModel));
                GH_IFCProductDefinitionShape productShapeGoo = new GH_IFCProductDefinitionShape(productShape);
                // Registers the new shape with the base component through setData before it is
                // output.
                setData(productShape);
                DA.SetData(0, productShapeGoo);
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid((@"\ux0293")); }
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
