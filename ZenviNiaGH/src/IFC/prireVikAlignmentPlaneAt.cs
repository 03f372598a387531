/*
 * Evaluates an alignment at a distance along it and returns a Rhino plane. Both inputs must be
 * present, and the distance is read before the entity. A linear element is evaluated directly. An
 * IfcAlignment is first resolved to one of its members, preferring cant, then vertical, then
 * horizontal. Plane origins are multiplied by the database SI scale times the CAD scale factor,
 * the axes pass through unchanged, and any exception becomes an error message.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.DocObjects;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class prireVikAlignmentPlaneAt : ggGHComp
    {
        public prireVikAlignmentPlaneAt() : base("IfcAlignment.PlaneAt", "AlignmentPlaneAt", "Alignment PlaneAt", ModelAssets._EntityCategory, "IFCKernel") { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Alignment", "Alignment", "IfcAlignment", GH_ParamAccess.item);
            pManager.AddNumberParameter("Distance Along", "d", "Distance from start of alignment", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                double distance = 0;
                if (DA.GetData(1, ref distance))
                {
                    GH_IFCGEntity goop0 = null;
                    if (DA.GetData(0, ref goop0))
                    {
                        // The goo wrapper type picks the branch, and a linear element wrapper is
                        // tested first and evaluated as is.
                        if ((goop0 as GH_IFCLinearElement) != null)
                        {
                            IfcLinearElement element = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcLinearElement;
                            // Example: a ScaleSI of 0.001 with an mScaleToCAD of 1000 gives a
                            // factor of 1, which leaves the origin unchanged.
                            double scaleCAD = element.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            Plane p = element.PlaneAt(distance, element.Database.Tolerance);
                            // Only the origin is scaled; the X and Y axes are directions and are
                            // copied as they are.
                            DA.SetData(0, new Rhino.Geometry.Plane(p.Origin * scaleCAD, p.XAxis, p.YAxis));
                        }
                        else if ((goop0 as GH_IFCAlignment) != null)
                        {
                            IfcAlignment align = (goop0 as GH_Goo<BaseClassIfc>).Value as IfcAlignment;
                            double scaleCAD = align.Database.ScaleSI * SolviFen.GGRhino.mScaleToCAD;
                            // The first cant member is used when one exists. Vertical and then
                            // horizontal are tried only when the earlier search finds nothing.
                            IfcLinearElement element = align.Extract<IfcAlignmentCant>().FirstOrDefault();
                            if (element == null)
                                element = align.Extract<IfcAlignmentVertical>().FirstOrDefault();
                            if (element == null)
                                element = align.Extract<IfcAlignmentHorizontal>().FirstOrDefault();
                            // When none of the three member kinds is found, the component reports
                            // an error and outputs nothing.
                            if (element == null)
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Alignment has no members : " + goop0.ToString());
                                return;
                            }

                            // The tolerance comes from the alignment's database, not from the
                            // chosen member.
                            Plane p = element.PlaneAt(distance, align.Database.Tolerance);
                            DA.SetData(0, new Rhino.Geometry.Plane(p.Origin * scaleCAD, p.XAxis, p.YAxis));
                        }
                        else
                           AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not recognise of type, " + (goop0 as GH_Goo<BaseClassIfc>).Value.StepClassName);
                    }
                }
            }
            catch (Exception ex) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Execute Solution failed : " + ex.Message + ex.StackTrace); }
        }
        protected override System.Drawing.Bitmap Icon => ZenviNia.Properties.Resources.IfcAlignmentCurve;
        public override Guid ComponentGuid { get { return new Guid("{179F4B02-58F1-4A8F-A75F-E90555571BFE}"); } }
    }
}
