/*
 * Turns points on a plane into an IFC mechanical fastener whose geometry is one straight shaft per
 * point, running from the plane down its negative Z by the fastener type's nominal length.
 * SolveInstance may re-align the plane from the first two points and then projects each point into
 * the plane's 2D parameters. The shafts form one curve set, placed relative to the element's
 * container. The fastener is linked to the element alone or through each connected element. Step
 * IDs of the created entities gather in one list that goes to setData at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;

using ZenviNia.SolviFen;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCBoltXY : ggGHComp
    {
        public ggCreateIFCBoltXY() : base(nameof(ggCreateIFCBoltXY), nameof(ggCreateIFCBoltXY), "Create an IFC Bolt from coordinates", ggGHBasic.subCategoryTxt, ggGHBasic.categoryTxt) { }
        /// <summary>
        /// Hidden exposure keeps the component off the Grasshopper toolbar.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "Location plane for bolt placement in 2D.", "Plane", GH_ParamAccess.item);
            pManager.AddPointParameter("Point", "Position of the bolt in 2D.", "Point", GH_ParamAccess.list);
            pManager.AddGenericParameter("Type", "Discrete Accessory Type defining bolt properties.", "Type", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Element", "Ifc Element to be fastened.", "Element", GH_ParamAccess.item);
            pManager.AddGeometryParameter("Connected Elements", "Ifc Elements connected to the fastened element through the bolt.", "Connected Elements", GH_ParamAccess.list);
            pManager.AddGenericParameter("Representation", "Representation of the bolt.", "Representation", GH_ParamAccess.item);
            // Connected Elements and Representation may be left empty, and the orientation flag
            // defaults to true.
            pManager[4].Optional = pManager[5].Optional = true;
            pManager.AddBooleanParameter("Adjust plane Orientation", "Adjust Plane Orientation to align to point coordinates", "Adjust\nOrientation", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IFC Mechanical Fastener", "IFC Mechanical Fastener", "IFC Mechanical Fastener", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Plane ghp = null;
            // Plane, points and type are checked in turn, and if any is missing the component
            // outputs nothing.
            if (DA.GetData<GH_Plane>(0, ref ghp))
            {
                List<GH_Point> lghp = new List<GH_Point>();
                bool success = DA.GetDataList<GH_Point>(1, lghp);
                if (success)
                {
                    GH_IFCMechanicalFastenerType ghType = null;
                    if (DA.GetData<GH_IFCMechanicalFastenerType>(2, ref ghType))
                    {
                        GH_IFCElement ghElement = null;
                        DA.GetData<GH_IFCElement>(3, ref ghElement);
                            List<GH_IFCElement> ghChildren = new List<GH_IFCElement>();
                        DA.GetDataList<GH_IFCElement>(4, ghChildren);
                        GH_Boolean adjustOrientation = new GH_Boolean(true);
                        DA.GetData<GH_Boolean>(6, ref adjustOrientation);

                        Plane plane = ghp.Value;

                        // Needs at least two points: the first point's projection becomes the
                        // origin and the direction to the second point's projection becomes X. Y =
                        // Z × X keeps the normal unchanged and the frame right-handed. Example: on
                        // world XY with points (0,0,0) and (3,4,0), X becomes (0.6,0.8,0) and Y
                        // becomes (-0.8,0.6,0).
                        if(adjustOrientation.Value && lghp.Count > 1)
                        {
                            plane.Origin = plane.ClosestPoint(lghp[0].Value);
                            Vector3d vx = plane.ClosestPoint(lghp[1].Value) - plane.Origin;
                            vx.Unitize();
                            Vector3d vy = Vector3d.CrossProduct(plane.ZAxis, vx);
                            plane.XAxis = vx;
                            plane.YAxis = vy;
                        }

                        // Null or invalid points, and points whose plane parameters cannot be
                        // found, are dropped. With the re-aligned plane above, (3,4,0) maps to
                        // (5,0).
                        List<Point2d> points = new List<Point2d>(lghp.Count);
                        for (int i = 0; i < lghp.Count; i++)
                        {
                            if (lghp[i] != null && lghp[i].IsValid)
                            {
                                Point3d point = lghp[i].Value;
                                double u, v;
                                if (plane.ClosestParameter(point, out u, out v))
                                    points.Add(new Point2d(u, v));
                            }
                        }
                        Point3d origin = plane.Origin;

                        List<IfcGeometricSetSelect> lbb = new List<IfcGeometricSetSelect>();
                        // The generic Type input is read as a mechanical fastener type so its
                        // nominal length sets each shaft's depth.
                        double length = (ghType.Value as IfcMechanicalFastenerType).mNominalLength;
                        List<int> lstepIDs = new List<int>();
                        for (int i = 0; i < points.Count; i++)
                        {
                            Point2d p = points[i];
                            // Each shaft is built in plane-local coordinates and runs downward
                            // from the plane; with nominal length 120, point (5,0) gives (5,0,0)
                            // to (5,0,-120).
                            IfcPolyline ifcCurve = new IfcPolyline(belvaFenPriority.Instance.Database, new Line(new Point3d(p.X, p.Y, 0), new Point3d(p.X, p.Y, -length)), lstepIDs);
                            lbb.Add(ifcCurve);
                        }

                        IfcElement el = ghElement.Value as IfcElement;
                        // Reached when no point survived the projection step.
                        if (lbb.Count == 0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Could not resolve sketch plane and point in plane");
                            return;
                        }

                        IfcGeometricCurveSet geom = new IfcGeometricCurveSet(lbb);
                        lstepIDs.Add(geom.StepId);

                        // The placement parent is the spatial structure containing the element,
                        // falling back to the object the element decomposes.
                        IfcProduct parent = el.ContainedInStructure != null ? el.ContainedInStructure.RelatingStructure : (el.Decomposes != null ? (IfcProduct)el.Decomposes.RelatingObject : null);

                        // The placement uses the same plane the 2D coordinates were measured in,
                        // so shaft coordinates and placement share one frame.
                        IfcLocalPlacement lp = parent.RelativePlacement(new Plane(origin, plane.XAxis, plane.YAxis), lstepIDs);
                        IfcMechanicalFastener imf = new IfcMechanicalFastener(parent, lp, IfcProductDefinitionShape.CreateFromItem(geom, lstepIDs), ghType.Value as IfcMechanicalFastenerType, lstepIDs);
                        // With no connected elements the fastener is linked directly to the
                        // element. Otherwise each connected element gets its own rigid connection
                        // to the element, realized by the fastener.
                        if ( ghChildren.Count == 0)
                        {
                            IfcRelConnectsElements relpf = new IfcRelConnectsElements(el as IfcElement, imf);
                            lstepIDs.Add(relpf.StepId);

                        }
                        else
                        {
                            for (int i = 0; i < ghChildren.Count; i++)
                            {
                                IfcRelConnectsWithRealizingElements relw = new IfcRelConnectsWithRealizingElements(null, ghElement.Value as IfcElement, ghChildren[i].Value as IfcElement, imf);
                                relw.mConnectionType = "RIGID";
                                lstepIDs.Add(relw.StepId);
                            }
                        }

                        DA.SetData(0, new GH_IFCProduct(imf));
                        setData(belvaFenPriority.Instance.Database, lstepIDs);
                    }
                }
            }
        }
        public override Guid ComponentGuid => new Guid("2A8D5243-B8CA-4C74-9958-A49A56B2A967");
        protected override System.Drawing.Bitmap Icon => Properties.Resources.dot_net;
    }
}
