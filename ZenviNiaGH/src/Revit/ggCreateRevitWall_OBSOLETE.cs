/*
 * Builds a Grasshopper component, hidden from the toolbar, that creates an IfcWall in the shared
 * database from a wall type and a planar bounding curve. SolveInstance uses the Rhino document
 * tolerance and first rejects non-planar curves. A closed curve whose plane is vertical becomes a
 * profile wall driven by height and the sloped flag. Any other curve needs a Slope value and must
 * be a line or a non-circular arc. New step ids are collected in newEnts for setData, an optional
 * "Parameters" property set and element attributes are attached, and failures clear the output
 * with an error.
 */
namespace ZenviNia.GH.Revit
{
    using ZenviNia.Ifc;
    using ZenviNia.GH.IFC;

    using Grasshopper.Kernel;
    using Grasshopper.Kernel.Types;

    using Rhino.Geometry;

    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class ggCreateRevitWall_OBSOLETE : ggCreateRevitElementGeneric
    {
        public ggCreateRevitWall_OBSOLETE() : base(ggRevit.category + "." + ggRevit.doorwindow, "CreateW", "CreateIfcRevitWall", ggRevit.IconPath, ggRevit.expName + "(Obsolete) Create Revit Wall") { }

        /// <summary>
        /// Hidden exposure keeps the component out of the ribbon, while definitions that already
        /// hold it can still load it.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        /// <summary>
        /// Inputs are read by index in SolveInstance (0 wall type through 7 element), so this order
        /// must stay fixed.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Wall Type", "WT", "Revit Wall Type", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "H", "Wall Height (in ft)", GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter("Sloped", "S", "Sloped - top side following bounding curve", GH_ParamAccess.item, false);
            pManager.AddCurveParameter("Bounding Curve", "B", "Nested curve must be planar or represent single ifc curve bounds, planar", GH_ParamAccess.item);
            pManager.AddNumberParameter("Slope", "S", "Slope in degree. Only relevant if sloped is unchecked", GH_ParamAccess.item);

            pManager.AddTextParameter("Tag", "T", "Element Tag", GH_ParamAccess.item, "");
            pManager.AddGenericParameter("Properties", "Ps", "Revit Parameters", GH_ParamAccess.list);
            // The next line leaves wall type, sloped and bounding curve required; sloped has a
            // default of false, so in effect the wall type and curve must be supplied.
            pManager.AddGenericParameter("Element", "Id", "Create if null, update if specified", GH_ParamAccess.item);
            (pManager[1].Optional, pManager[4].Optional, pManager[5].Optional, pManager[6].Optional, pManager[7].Optional) = (true, true, true, true, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Element", "E", "Instance of created element", GH_ParamAccess.item); }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            try
            {
                GH_Curve c = null;
                GH_RvtWallType wallType = null;
                // A missing wall type or curve leads to a null output without any message.
                if (DA.GetData(0, ref wallType))
                {
                    double height = 0;
                    double slope = 0;
                    // Tolerance from the active Rhino document, used for the planarity, line and
                    // arc tests and passed to the profile wall constructor.
                    double tol = DocumentTolerance();
                    DA.GetData(1, ref height);
                    bool sloped = false;
                    DA.GetData(2, ref sloped);
                    if (DA.GetData(3, ref c))
                    {
                        GH_ElementAttributes attr = null;
                        DA.GetData(7, ref attr);
                        string rvtTag = "";
                        DA.GetData(5, ref rvtTag);

                        // Planarity is checked on the input curve, and the plane's Z axis later
                        // decides the closed-curve case.
                        if (!c.Value.TryGetPlane(out Plane p, tol))
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Boundary is not planar");
                            return;
                        }

                        List<int> newEnts = new List<int>();
                        // The curve is duplicated so the wall never shares the caller's geometry.
                        Curve crv = c.Value.DuplicateCurve();
                        IfcWallType wt = (IfcWallType)wallType.Value;
                        IfcBuilding db = belvaFenPriority.Instance.Database.Project.UppermostBuilding();
                        if (crv.IsClosed)
                        {
                            // A closed curve whose plane normal is perpendicular to world Z, such
                            // as a rectangle in the YZ plane, becomes a profile wall. A flat
                            // closed curve falls through to the slope path and fails there unless
                            // it is a line or an arc.
                            if (p.ZAxis.IsPerpendicularTo(Vector3d.ZAxis, db.Database.ToleranceAngleRadians))
                            {

                                IfcWall wall = new IfcWall(db, wt, crv, height, sloped, tol, newEnts)
                                {
                                    Guid = getGuid(""),
                                    Tag = rvtTag
                                };

                                GH_RvtWall ghWall = new GH_RvtWall(wall);
                                var param = new List<GH_RvtParameter>();
                                // An empty list returns false and creates no property set; items
                                // that are not IfcProperty are cast to null entries.
                                if (DA.GetDataList(6, param))
                                {
                                    IfcPropertySet ips = new IfcPropertySet("Parameters", param.ConvertAll(x => x.Value as IfcProperty));
                                    newEnts.Add(ips.StepId);
                                    ips.RelateObjectDefinition(wall);
                                }

                                if (attr != null)
                                    attr.Value.applyAttributes(wall);

                                DA.SetData(0, ghWall);
                                setData(belvaFenPriority.Instance.Database, newEnts);
                                return;
                            }
                        }
                        List<Plane> dummy = null;
                        // Slope is optional, and open or non-vertical curves cannot be built
                        // without it.
                        if (DA.GetData(4, ref slope))
                        {
                            IfcWall wall = null;
                            // A curve that is straight within tol is replaced by the exact line
                            // between its end points.
                            if (crv.IsLinear(tol))
                            {
                                wall = new IfcWall(db, wt, new Line(crv.PointAtStart, crv.PointAtEnd), slope, height, sloped, dummy, newEnts)
                                {
                                    Guid = getGuid(""),
                                    Tag = rvtTag
                                };
                            }
                            else
                            {
                                if (crv.TryGetArc(out Arc arc, tol))
                                {
                                    // A full circle cannot be rebuilt from distinct start and end
                                    // points, so it is rejected.
                                    if (arc.IsCircle)
                                    {
                                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Circle is not valid for wall");
                                        return;
                                    }
                                    // The domain-midpoint parameter gives a third point on the
                                    // arc, and with the start and end points it defines the same
                                    // arc.
                                    wall = new IfcWall(db, wt, new Arc(crv.PointAtStart, crv.PointAt(crv.Domain.Mid), crv.PointAtEnd), slope, height, sloped, dummy, newEnts)
                                    {
                                        Guid = getGuid(""),
                                        Tag = rvtTag
                                    };
                                }
                                else
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Boundary is not line or arc");
                                    return;
                                }
                            }
                            if (wall != null)
                            {
                                GH_RvtWall ghWall = new GH_RvtWall(wall);
                                var param = new List<GH_RvtParameter>();
                                if (DA.GetDataList(6, param))
                                {
                                    IfcPropertySet ips = new IfcPropertySet("Parameters", param.ConvertAll(x => x.Value as IfcProperty));
                                    newEnts.Add(ips.StepId);
                                    ips.RelateObjectDefinition(wall);
                                }
                                setData(belvaFenPriority.Instance.Database, newEnts);
                                DA.SetData(0, ghWall);
                                if (attr != null)
                                    attr.Value.applyAttributes(wall);
                                return;
                            }
                        }
                        else
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Slope not specified");
                    }
                }
                // Reached when inputs are missing or no slope was given for a non-profile curve.
                DA.SetData(0, null);
            }
            catch (Exception ex)
            {
                // The exception message and stack trace are both reported on the component.
                DA.SetData(0, null);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Exception: " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// This id ties saved definitions to the component, so it must not change.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("1f59319c-5d42-4423-9cc1-23038c01568d"); } }

        protected override Bitmap Icon { get { return Properties.Resources.vdg; } }
    }
}
