/*
 * Cuts an opening into an existing framing member: a profile is extruded to a given depth from an
 * insertion plane, and the solid becomes an opening element attached to that member. The insertion
 * plane is first re-expressed relative to the member's placement and can be shifted to centre the
 * void on it. The opening is placed at the member's own placement with no offset. Step ids of the
 * new entities go to setData with the database before the opening is output as a Revit element.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using ZenviNia.GH.IFC;
using ZenviNia.Ifc;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using System;
using Grasshopper.Kernel.Types;
using ZenviNia.GH.Revit;

namespace ZenviNia.GH.Revit
{
    public class ggCreateRevitFramingVoid : ZenviNia.GH.IFC.ggCreateRevitElementGeneric
    {
        public ggCreateRevitFramingVoid() : base("Create Framing Void", "CreateVoid", "Create Revit Void for framing element", ggRevit.TabComp, RevitToolson.Bit + "ObjectsHost" + RevitToolson.Bit2 + "RV_Void-Rectangle.htm") { }
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Model", "M", "Model", GH_ParamAccess.item);
            pManager.AddGenericParameter("Profile", "P", "Profile", GH_ParamAccess.item);
            pManager.AddPlaneParameter("InsertionPlane", "IP", "Insertion Plane", GH_ParamAccess.item);
            pManager.AddNumberParameter("Depth", "D", "Depth", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Center", "C", "Default if void is centred on element", GH_ParamAccess.item, true);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGeometryParameter("Element", "E", "Revit Element", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);

                GH_RvtFraming ghMember = null;
                // Every input must supply data; if one is missing, the solve ends with no output
                // set and no message from this method.
                if (!DA.GetData(0, ref ghMember))
                    return;
                GH_RvtProfileDef ghProfile = null;
                if (!DA.GetData(1, ref ghProfile))
                    return;
                Plane plane = Plane.Unset;
                if (!DA.GetData(2, ref plane))
                    return;
                double dEpth = 0;
                if (!DA.GetData(3, ref dEpth))
                    return;
                bool center = true;
                if (!DA.GetData(4, ref center))
                    return;

                IfcMember m = ghMember.Value as IfcMember;
                Plane mpl = Plane.WorldXY, pln = plane;
                // mpl is the member's local frame in world coordinates, and changing basis from
                // WorldXY to it re-expresses the world insertion plane in the member's local
                // coordinates, which the solid needs because the opening sits in the member's
                // frame.
                mpl.Transform(m.PlacementTransform());
                pln.Transform(Transform.ChangeBasis(Plane.WorldXY, mpl));
                // Centring moves the origin back by half the depth along the plane normal, so an
                // extrusion of 200 along the normal spans from 100 behind the given plane to 100
                // in front of it.
                if (center)
                    pln = new Plane(pln.Origin - dEpth / 2 * pln.Normal, pln.XAxis, pln.YAxis);
                List<int> entities = new List<int>();

                IfcExtrudedAreaSolid eas = new IfcExtrudedAreaSolid(ghProfile.Value as ZenviNia.Ifc.IfcProfileDef, new IfcAxis2Placement3D(m.Database, pln), dEpth , entities);
                // An origin point and a default axis placement relative to the member's
                // ObjectPlacement give the opening the member's frame with no further offset,
                // matching the local coordinates the solid was built in.
                IfcCartesianPoint c = new IfcCartesianPoint(m.Database, 0, 0, 0);
                entities.Add(c.StepId);
                IfcAxis2Placement3D axis = new IfcAxis2Placement3D(c);
                entities.Add(axis.StepId);
                IfcLocalPlacement place = new IfcLocalPlacement(m.ObjectPlacement, axis);
                entities.Add(place.StepId);
                ZenviNia.Ifc.IfcOpeningElement oe = new IfcOpeningElement(m, place, new IfcProductDefinitionShape(new IfcShapeRepresentation(eas))) { Guid = getGuid("") };
                entities.Add(oe.StepId);
                // The incoming framing wrapper's FramingVoid flag is cleared once the opening has
                // been made.
                ghMember.FramingVoid = false;
                setData(belvaFenPriority.Instance.Database, entities);
                DA.SetData(0, new GH_RvtElement(oe));
            }
            catch (Exception ex) { DA.SetData(0, null); AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Error in ggCreateRevitFramingVoid.SolveInstance: " + ex.Message + ex.StackTrace); }
        }
        public override Guid ComponentGuid { get { return new Guid("B5551362-8AF4-4580-A1FD-7A1166526723"); } }
        protected override Bitmap Icon { get { return Properties.Resources.RevitCreateExtrudedVoid16; } }
    }
}
