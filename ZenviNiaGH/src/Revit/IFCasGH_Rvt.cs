/*
 * Defines Grasshopper components that turn numbers or Rhino geometry into Ifc profile and
 * extruded-solid objects created against the shared belvaFenPriority.Instance.Database, and wrap
 * the result as a GH_RvtProfileDef or GH_RvtExtrusion output. Each SolveInstance first calls
 * base.SolveInstance and reads its inputs through DA by position. When a required input is missing
 * it returns without output; otherwise it picks one concrete Ifc type from the input values
 * (hollow or solid, rounded or square, brep or curve). Most components pass a List<int> of ids
 * into the Ifc constructor or factory and then hand that same list, with the database, to the
 * inherited setData. Thickness and height inputs at or below the database Tolerance are treated as
 * not given.
 */
using System;
using System.Collections.Generic;

using Rhino.Geometry;

using ZenviNia.Ifc;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Builds one IfcCShapeProfileDef from depth, width, thickness and girth, and turns any
    /// exception into an error message on the component instead of letting it escape.
    /// </summary>
    public class GH_RvtCProfileDef : ggGHComp
    {
        public GH_RvtCProfileDef() : base( belvaFenInfo.ComponentPrefix + "C-Profile", "CProf", "Create C-Shaped Revit Profile", belvaFenInfo.Category, belvaFenInfo.SubCategory)
        {            
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            // quinary puts the component in the fifth section of its toolbar panel.
            get { return Grasshopper.Kernel.GH_Exposure.quinary; } 
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // SolveInstance reads these inputs by index (0 name through 5 fillet), so reordering
            // the registrations means changing every DA.GetData index to match.
            int index = pManager.AddTextParameter("Name", "N", "Declared name for profile.\nRevit Option Only", Grasshopper.Kernel.GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Depth", "D", "C-profile depth", Grasshopper.Kernel.GH_ParamAccess.item);
            index = pManager.AddNumberParameter("Width", "W", "C-profile width", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Thickness", "T", "C-profile, flange and web thickness", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Girth", "G", "C-profile girth.", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter("Internal Fillet Radius", "r", "C-profile, internal radius.\nRevit Option Only", Grasshopper.Kernel.GH_ParamAccess.item);
            // Only the name and the fillet may be left empty; the four dimensions stay required.
            pManager[0].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // This is a generic output, while the other profile components register a geometry
            // output.
            pManager.AddGenericParameter("Profile", "P", "Revit C-Shaped Profile", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string sName = "";
                double dWidth = 0, dThickness = 0, dDepth = 0, dGirth = 0;
                // With no name connected, GetData leaves sName as the empty string and the profile
                // is created with it.
                DA.GetData(0, ref sName);
                // The && chain reads depth, width, thickness and girth in order and stops at the
                // first missing value; an empty width, for example, means thickness and girth are
                // never read and nothing is output.
                if(DA.GetData(1, ref dDepth) && DA.GetData(2, ref dWidth) && DA.GetData(3, ref dThickness) && DA.GetData(4, ref dGirth))
                {
                    double fillet = 0;
                    // The fillet stays 0 when input 5 is empty, because GetData leaves the ref
                    // value untouched when it fails.
                    DA.GetData(5, ref fillet);
                    IfcCShapeProfileDef profile = new IfcCShapeProfileDef(belvaFenPriority.Instance.Database, sName, dDepth, dWidth, dThickness, dGirth) { InternalFilletRadius = fillet };
                    DA.SetData(0, new GH_RvtProfileDef(profile));
                    // Unlike the other components here, setData is given the profile object itself
                    // rather than the database and an id list.
                    base.setData(profile);
                }
            }
            catch(Exception e)
            {
                // The exception message and stack trace are joined with no separator and shown as
                // an error on the component.
                base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Exception: " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid
        {
            // Grasshopper identifies components in saved definitions by this GUID, so changing it
            // breaks files that already use the component.
            get { return new Guid("90434E4B-0A66-4633-B2D7-72CE5A17DE1D"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vee; }
        }
    }
    /// <summary>
    /// Makes a solid or a hollow circular profile, depending on whether a wall thickness above
    /// Tolerance is given.
    /// </summary>
    public class GH_RvtCircProfileSS : ggGHComp
    {
        public GH_RvtCircProfileSS() : base(belvaFenInfo.ComponentPrefix + "CircularProfile", "Cir", "Create Revit Circular Profile Definitions", belvaFenInfo.Category, belvaFenInfo.SubCategory)
        {            
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            // hidden keeps the component off the toolbar.
            get { return Grasshopper.Kernel.GH_Exposure.hidden; } 
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // The value is treated as a diameter and halved before being passed as the radius in
            // both branches; a diameter of 100 gives a radius of 50.
            int index = pManager.AddNumberParameter("Diameter", "Dia", "circle curve radius", Grasshopper.Kernel.GH_ParamAccess.item);
            // The default of 0 makes an unconnected wall thickness fall through to the solid
            // circle.
            index = pManager.AddNumberParameter("Wall Thickness", "Wall", "wall thickness for hollow", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "P", "Circular profile definition", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double dia = 0;
            if (DA.GetData(0, ref dia))
            {
                List<int> ids = new List<int>();
                double thickness = 0;
                // For example, thickness 0 or a negative value gives a solid IfcCircleProfileDef,
                // while diameter 100 with thickness 5 gives a hollow profile of radius 50 and wall
                // 5.
                if (DA.GetData(1, ref thickness) && thickness > belvaFenPriority.Instance.Database.Tolerance)
                {
                    // The ids list is passed into the constructor, and the same list goes to
                    // setData right after.
                    IfcCircleHollowProfileDef hollowProfile = new IfcCircleHollowProfileDef(belvaFenPriority.Instance.Database, "", dia / 2, thickness, ids);
                    DA.SetData(0, new GH_RvtProfileDef(hollowProfile));
                    setData(belvaFenPriority.Instance.Database, ids);
                    // Returning here keeps the solid branch from also running and overwriting
                    // output 0.
                    return;
                }
                IfcCircleProfileDef circleProfile = new IfcCircleProfileDef(belvaFenPriority.Instance.Database, "", dia / 2, ids);
                DA.SetData(0, new GH_RvtProfileDef(circleProfile));
                setData(belvaFenPriority.Instance.Database, ids);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("4EBD66DD-A54B-479F-9C9D-A1F9C2096F63"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.vef; }
        }
    }
    /// <summary>
    /// Chooses one of three profiles: a hollow rectangle when a wall thickness is given, otherwise
    /// a plain or rounded rectangle depending on the external fillet.
    /// </summary>
    public class GH_RvtRectProfileSS : ggGHComp
    {
        public GH_RvtRectProfileSS() : base(belvaFenInfo.ComponentPrefix + "Rectangle Profile", "Rect", "Create Revit Rectanglular Profile Definitions", belvaFenInfo.Category, belvaFenInfo.SubCategory)
        {            
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return Grasshopper.Kernel.GH_Exposure.hidden; }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            int index = pManager.AddNumberParameter("Width", "w", "rectangle width", Grasshopper.Kernel.GH_ParamAccess.item);
            // Height has a default of 0 so that an empty input can be replaced by the width in
            // SolveInstance.
            index = pManager.AddNumberParameter("Height", "h", "rectangle height (defaults to width)", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            index = pManager.AddNumberParameter("Hollow ", "H", "Wall thickness for hollow", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            index = pManager.AddNumberParameter("External Fillet", "F", "External Fillet, for standard Revit rectangle", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            index = pManager.AddNumberParameter("Internal Fillet", "f", "Internal Fillet, for standard Revit rectangle", Grasshopper.Kernel.GH_ParamAccess.item, 0);
            // Only the width is required; every other input has a default.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "P", "Rectangle profile definition", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            double width = 0;
            bool found = DA.GetData(0, ref width);
            if (!found)
                return;
            // Because input 1 has a default, GetData usually overwrites this with 0, so the width
            // fallback depends on the Tolerance check below and not on this initial value.
            double height = width;
            double dHollow = 0, external = 0, internalF = 0;
            DA.GetData(1, ref height);
            // Example: width 200 with height left empty gives 0, which is below Tolerance, so
            // height becomes 200 and the profile is square. A negative height is replaced the same
            // way.
            if (height < belvaFenPriority.Instance.Database.Tolerance) height = width;
            List<int> ids = new List<int>();
            // The hollow variant is chosen only when the wall thickness exceeds Tolerance, and it
            // is the only branch that reads both fillets.
            if (DA.GetData(2, ref dHollow) && dHollow > belvaFenPriority.Instance.Database.Tolerance)
            {
                DA.GetData(3, ref external);
                DA.GetData(4, ref internalF);
                // External maps to OuterFilletRadius and internal to InnerFilletRadius.
                IfcRectangleHollowProfileDef hollowProfile = new IfcRectangleHollowProfileDef(belvaFenPriority.Instance.Database, "", width, height, dHollow, ids) { InnerFilletRadius = internalF, OuterFilletRadius = external };
                DA.SetData(0, new GH_RvtProfileDef(hollowProfile));
                setData(belvaFenPriority.Instance.Database, ids);
            }
            else
            {
                // In the solid branch only the external fillet is read; the internal fillet input
                // has no effect here.
                DA.GetData(3, ref external);
                IfcRectangleProfileDef rectangleProfile = null;
                // A fixed threshold of .0001 is used here rather than Tolerance: external 0 gives
                // a plain IfcRectangleProfileDef, and external 10 gives a rounded one with radius
                // 10.
                if (external < .0001)
                    rectangleProfile = new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, "", width, height, ids);
                else
                {
                    // This constructor takes no ids list, so its StepId is added by hand on the
                    // next line to keep it in the list given to setData.
                    rectangleProfile = new IfcRoundedRectangleProfileDef(belvaFenPriority.Instance.Database, "", width, height, external);
                    ids.Add(rectangleProfile.StepId);
                }
                DA.SetData(0, new GH_RvtProfileDef(rectangleProfile));
                setData(belvaFenPriority.Instance.Database, ids);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("7ED149BD-E78D-4B3D-8E59-DB65531182BF"); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.veg;
            }
        }
    }
    /// <summary>
    /// Extrudes a brep face or a closed planar curve along a vector whose length sets the extrusion
    /// depth.
    /// </summary>
    public class ggCreateRevitExtrusion : ggGHComp
    {
        public ggCreateRevitExtrusion() : base(belvaFenInfo.ComponentPrefix + "CreateRevitExtrusion", "CRevExt", "Create Revit Extrusion, usable for Revit Framing", belvaFenInfo.Category, belvaFenInfo.SubCategory)
        {
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return Grasshopper.Kernel.GH_Exposure.senary; }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            // Both inputs are required, so an empty one stops SolveInstance before any geometry is
            // handled.
            pManager.AddGeometryParameter("Profile", "P", "Profile, closed planar curve or brep face to extrude", Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddVectorParameter("Direction", "V", "Extrusion direction and magnitude of extrusion depth", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Extrusion", "E", "Revit Extruded Area Solid", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Grasshopper.Kernel.Types.IGH_Goo geom = null;
            // The direction is read first; the geometry is read only when a vector was supplied.
            Vector3d V = Vector3d.Unset;
            if (DA.GetData(1, ref V) && DA.GetData(0, ref geom))
            {
                List<int> ids = new List<int>();
                Brep b = null;
                // The brep cast is tried first, so any input that casts to Brep never reaches the
                // curve path.
                if (geom.CastTo<Brep>(out b))
                {
                    // The factory gets a duplicate, so any changes it makes do not reach the
                    // object held by the upstream parameter.
                    Brep geom_ = b.DuplicateBrep();
                    IfcExtrudedAreaSolid item = IfcExtrudedAreaSolid.CreateFromBrepEdges(belvaFenPriority.Instance.Database, geom_, V, ids, belvaFenPriority.Instance.Database.Tolerance);
                    // CreateFromBrepEdges returns null when the face cannot be turned into a profile. In that
                    // case only an error is shown and no ids are recorded.
                    if (item == null)
                        base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Failed to process profile");
                    else
                    {
                        // The ids are recorded only for a successful extrusion, and before the
                        // output is set.
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, new GH_RvtExtrusion(item));
                    }
                }
                else
                {
                    Curve curve = null;
                    // Input that is neither a brep nor a curve, such as a point, ends in the
                    // "Value type is not supported" error.
                    if (geom.CastTo<Curve>(out curve))
                    {
                        Curve curve_ = curve.DuplicateCurve();
                        // The curve path passes an empty string as the name, which the brep path
                        // has no argument for.
                        IfcExtrudedAreaSolid item = IfcExtrudedAreaSolid.CreateFromCurveProfile(belvaFenPriority.Instance.Database, curve_, V, "", ids, belvaFenPriority.Instance.Database.Tolerance);
                        if (item == null)
                            base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Failed to process profile");
                        else
                        {
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, new GH_RvtExtrusion(item));
                        }
                    }
                    else
                        base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Value type is not supported");
                }
            }


        }

        public override Guid ComponentGuid
        {
            // As with the other components, saved definitions find this component by this GUID.
            get { return new Guid("f802f657-2283-4449-a020-2bc43e7d0776"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // The same icon is used by the centreline extrusion component.
                return Properties.Resources.vft;
            }
        }
    }
    /// <summary>
    /// Variant of the extrusion component that takes a scalar depth instead of a direction vector
    /// and uses ExtrudeBrep and CreateFromCurve in place of the vector-based factories.
    /// </summary>
    public class ggCreateRevitExtrusionCentre : ggGHComp
    {
        public ggCreateRevitExtrusionCentre() : base(belvaFenInfo.ComponentPrefix + "CreateRevitExtrusionCentre", "CRevExtCen", "Create Revit Extrusion based on profile followed on centreline", belvaFenInfo.Category, belvaFenInfo.SubCategory)
        {
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return Grasshopper.Kernel.GH_Exposure.senary; }
        }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "P", "Profile, closed planar curve or brep face to extrude", Grasshopper.Kernel.GH_ParamAccess.item);
            // Both inputs are required; the depth is not given a default value.
            pManager.AddNumberParameter("Depth", "D", "Extrusion depth", Grasshopper.Kernel.GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            // The output is named Profile, but on success it carries a GH_RvtExtrusion.
            pManager.AddGeometryParameter("Profile", "P", "Revit version of profile", Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Grasshopper.Kernel.Types.IGH_Goo geom = null;
            double depth = 0;
            // The depth is a plain number rather than a vector, so the direction is left to the
            // ExtrudeBrep and CreateFromCurve, which take a depth.
            if (DA.GetData(1, ref depth) && DA.GetData(0, ref geom))
            {
                List<int> ids = new List<int>();
                Brep b = null;
                if(geom.CastTo<Brep>(out b))
                {
                    // The brep is duplicated before extrusion, as in the vector-based component.
                    Brep geom_ = b.DuplicateBrep();
                    IfcExtrudedAreaSolid item = IfcExtrudedAreaSolid.ExtrudeBrep(belvaFenPriority.Instance.Database, geom_, depth, ids, belvaFenPriority.Instance.Database.Tolerance);
                    // When the factory returns null, the component shows only an error: no ids go
                    // to setData and no output is set.
                    if (item == null)
                        base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Failed to process profile");
                    else
                    {
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, new GH_RvtExtrusion(item));
                    }
                }
                else
                {
                    Curve curve = null;
                    if (geom.CastTo<Curve>(out curve))
                    {
                        Curve curve_ = curve.DuplicateCurve();
                        // CreateFromCurve takes no name argument, unlike CreateFromCurveProfile in
                        // the vector-based component.
                        IfcExtrudedAreaSolid item = IfcExtrudedAreaSolid.CreateFromCurve(belvaFenPriority.Instance.Database, curve_, depth, ids, belvaFenPriority.Instance.Database.Tolerance);
                        if (item == null)
                            base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Failed to process profile");
                        else
                        {
                            setData(belvaFenPriority.Instance.Database, ids);
                            DA.SetData(0, new GH_RvtExtrusion(item));
                        }
                    }
                    else
                        base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, "Value type is not supported");
                }
            }
        }
        public override Guid ComponentGuid
        {
            // This GUID identifies the centreline component in saved definitions, separately from
            // the vector-based one.
            get { return new Guid("FD2E7C96-9E2B-401C-B171-C6857E420BDD"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.vft;
            }
        }
    }
}
