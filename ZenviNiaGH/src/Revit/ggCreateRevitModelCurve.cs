/*
 * Grasshopper component that converts a Rhino curve into an IfcAnnotation placed under the
 * uppermost building of the shared database. The curve becomes an IfcBoundedCurve built with the
 * database's length and angle tolerances, then is wrapped in an IfcShapeRepresentation and an
 * IfcProductDefinitionShape. An optional line style tag attaches a named IfcCurveStyle through an
 * IfcStyledItem. Step ids of the representation, the shape, the annotation and the style are
 * collected in deleteMe and handed with the database to setData before the annotation is output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Xml.Serialization;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using ZenviNia.Ifc;
using ZenviNia.GH.IFC;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitModelCurve : ggCreateRevitElementGeneric
    {
        public ggCreateRevitModelCurve()
            : base(ggGHBasic.IfcPrefix + "Model Curve", "iModelCurve", "Creates a Revit Model Curve from an Ifc Annotation", ggGHBasic.RevitPrefix, ggGHBasic.PopulateTabName)
        {
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.septenary; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "C", "Curve", GH_ParamAccess.item);
            pManager.AddTextParameter("Line Style Tag", "St", "Line Style Tag", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcAnnotation", "IA", "IfcAnnotation", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                Curve refcrv = null;
                // Without a curve the solve ends here, with no output set and no message.
                if (!DA.GetData(0, ref refcrv))
                    return;

                string tag = "";
                List<int> deleteMe = new List<int>();
                DatabaseIfc m = belvaFenPriority.Instance.Database;
                // The database's length tolerance fills both tolerance arguments of the curve
                // options, along with its angle tolerance in radians.
                double tol = m.Tolerance, angleTol = m.ToleranceAngleRadians;
                IfcBoundedCurve item = IfcBoundedCurve.convertToIFCCurve(belvaFenPriority.Instance.Database, refcrv, new IfcRepresentationItem.ConvertCurveOptions(tol, belvaFenPriority.Instance.Database.Tolerance, angleTol), deleteMe);
                IfcShapeRepresentation ifcshapeRep = new IfcShapeRepresentation(item);
                deleteMe.Add(ifcshapeRep.StepId);
                IfcProductDefinitionShape shape = new IfcProductDefinitionShape(ifcshapeRep);
                deleteMe.Add(shape.StepId);
                IfcAnnotation ifcelem = new IfcAnnotation(belvaFenPriority.Instance.Database.Project.UppermostBuilding())
                {
                    Representation = shape,
                };
                deleteMe.Add(ifcelem.StepId);

                // A style is created only when a tag is supplied; the curve style and the styled
                // item linking it to the curve both carry the tag as their name.
                if (DA.GetData(1, ref tag))
                {
                    IfcCurveStyle curveStyle = new IfcCurveStyle(belvaFenPriority.Instance.Database) { Name = tag };
                    deleteMe.Add(curveStyle.StepId);
                    new IfcStyledItem(item, curveStyle) { Name = tag };
                }
                setData(belvaFenPriority.Instance.Database, deleteMe);
                DA.SetData(0, new GH_IFCProduct(ifcelem));

            }
            catch (Exception ex)
            {
                // Any failure clears the output and reports the message together with the stack
                // trace.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Unable to create Revit Model Curve: " + ex.Message + ex.StackTrace);
            }
        }

        public override Guid ComponentGuid { get { return new Guid("01e2d38f-f620-41fe-a57d-846862fdc136"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.ModelCurve; } }
    }
}
