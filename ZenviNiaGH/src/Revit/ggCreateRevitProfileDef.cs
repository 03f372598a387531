using ZenviNia.Ifc;
using ZenviNia.GH.IFC;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using GH_IO.Serialization;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace ZenviNia.GH.Revit
{
    /// <summary>
    /// Component that turns one generic input (a profile wrapper, a section-property string or
    /// closed geometry) plus a name into a single IFC profile.
    /// </summary>
    public class ggCreateRevitProfileDef : ggGHComp
    {
        public ggCreateRevitProfileDef() : base(BuildingComponentCategory + "IFCProfileDef", "IFCProfileDef", "Builds Revit Profile", DebugCategory, belvaFenInfo.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        /// <summary>
        /// Returns null when no route produces a profile. The entities list is passed to every
        /// constructor or converter call, so one list can gather ids across several calls, as the
        /// taper component does. The order matters: a wrapper input returns before any parsing, and
        /// a successful parse skips the geometry branch entirely.
        /// </summary>
        internal static IfcProfileDef createProfileDef(string title, IGH_Goo obj, List<int> entities)
        {
            ZenviNia.Structure.Props.StructBaseProperties sip = null;
            // A profile that is already wrapped is returned as is, so no new entities are added to
            // the list.
            if (obj is GH_RvtProfileDef grp)
                return grp.Value as IfcProfileDef;
            if (sip == null)
            {
                // The input's text form is tried as a section-property description first; a null
                // or empty string skips parsing and leaves sip null.
                string str = obj.ToString();
                if (!string.IsNullOrEmpty(str))
                {
                    sip = ZenviNia.Structure.Props.StructBaseProperties.Parse(str);
                    if (null != sip)
                    {
                        // Parsed dimensions are scaled by the reciprocal of the database's ScaleSI
                        // before use. For example, with ScaleSI of 0.001 the factor is 1000.
                        sip = sip.scale(1 / belvaFenPriority.Instance.Database.ScaleSI);
                        // An empty name takes the parsed title; a non-empty name given by the
                        // caller is kept.
                        if (title == "")
                            title = sip.Title;
                    }
                }
            }
            // Geometry conversion runs only when no section-property text was parsed.
            if(null == sip)
            {
                // The conversion options are built from the same database the profile will be
                // written into.
                IfcRepresentationItem.ConvertCurveOptions cco = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                if (obj.CastTo(out Curve crv))
                {
                    // Conversion works on a duplicate, so the curve held by the input is not
                    // handed to the converter.
                    Curve curve = crv.DuplicateCurve();
                    IfcProfileDef prDef = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, title, curve, cco, entities);
                    if (prDef != null)
                        return prDef;
                }
                else if(obj.CastTo(out Brep brep))
                {
                    // A brep is likewise duplicated, and converted as an arbitrary closed profile
                    // measured against the world Z axis. The plane returned through the out
                    // parameter is not used afterwards.
                    brep = brep.DuplicateBrep();
                    Plane pln = Plane.WorldXY;
                    IfcProfileDef prDef = IfcArbitraryClosedProfileDef.create(belvaFenPriority.Instance.Database, title, brep, cco, Vector3d.ZAxis, entities, out pln);
                    if (prDef != null)
                        return prDef;
                }                
            }
            // Reached only when parsing succeeded, because a failed parse with failed geometry
            // conversion leaves sip null.
            if (null != sip)
            {
                // If the name is still empty after the parsed title was applied, the properties'
                // own string form is used as the name.
                if (title == "")
                    title = sip.ToString();
                IfcProfileDef prDef = sip.Create(belvaFenPriority.Instance.Database, title, 1, entities);
                if (prDef != null)
                    return prDef;
            }
            // Null here means every route failed; callers turn this into an error message.
            return null;
        }
        /// <summary>
        /// Both the generic input and the name must be supplied; if either is missing nothing is
        /// output and no message is added.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo obj = null;
            if (DA.GetData(0, ref obj))
            {
                string str = "";
                if (DA.GetData(1, ref str))
                {
                    List<int> entities = new List<int>();
                    // A fresh id list per solve keeps ids from earlier solves out of this result.
                    IfcProfileDef profile = createProfileDef(str, obj, entities);
                    if (null != profile)
                    {
                        DA.SetData(0, new GH_RvtProfileDef(profile));
                        // setData is only called on success, so a failed conversion records no
                        // ids.
                        setData(belvaFenPriority.Instance.Database, entities);
                    }
                    else
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Conversion Failed");
                }
            }
        }
        /// <summary>
        /// Grasshopper identifies saved instances of this component by this GUID, so changing it
        /// breaks existing documents.
        /// </summary>
        public override Guid ComponentGuid => new Guid("39125552-8046-471A-A9D9-EF57753BD2C7");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgj;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The input is generic because createProfileDef accepts wrappers, text and geometry
            // alike.
            pManager.AddGenericParameter("Profile", "P", "Profile to extract IfcProfile from, when using line/curve string option should be closed", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name for IfcProfile", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "P", "Profile to use as IfcProfile, typically from cross section component.", GH_ParamAccess.item);
        }
    }
    /// <summary>
    /// Component that builds a start profile and an optional end profile for tapered members, both
    /// through createProfileDef with empty names so parsed titles or property strings name them.
    /// </summary>
    public class ggCreateRevitProfileTaperDef : ggGHComp
    {
        public ggCreateRevitProfileTaperDef() : base(BuildingComponentCategory + "IFCProfileTaperDef", "IFCProfileTaperDef", "Builds Revit Profile With End Taper", DebugCategory, belvaFenInfo.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            IGH_Goo obj1 = null, obj2= null;
            if (DA.GetData(0, ref obj1) && DA.GetData(1, ref obj2))
            {
                List<int> entities = new List<int>();
                // Both calls share one id list, so setData receives the entities of both profiles.
                IfcProfileDef profileStart = ggCreateRevitProfileDef.createProfileDef("", obj1, entities);
                IfcProfileDef profileEnd = ggCreateRevitProfileDef.createProfileDef("", obj2, entities);
                // Either conversion failing is an error. A start profile with voids paired with an
                // end profile without them is also rejected; other combinations go on.
                if (null == profileStart || null == profileEnd)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Conversion Failed");
                else if(profileStart is IfcArbitraryProfileDefWithVoids && !(profileEnd is IfcArbitraryProfileDefWithVoids))
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "End taper not supporting IfcArbitraryProfileDefWithVoids");
                else
                {
                    // The end taper is attached only when the two profiles are distinct entities
                    // and not equivalent within the database tolerance; otherwise the start
                    // profile alone is output, since a taper to an identical shape adds nothing.
                    if(profileEnd.StepId != profileStart.StepId && !profileStart.IsEquivalentTo(profileEnd, profileStart.Database.Tolerance))
                    {
                        GH_RvtProfileDef grp = new GH_RvtProfileDef(profileStart);
                        // The end profile travels on the wrapper in mEndTaper rather than as a
                        // second output.
                        grp.mEndTaper = profileEnd;
                        DA.SetData(0, grp);
                    }
                    else
                        DA.SetData(0, new GH_RvtProfileDef(profileStart));
                }
                // This runs after the error branches too, with whatever ids the conversions
                // gathered before failing.
                setData(belvaFenPriority.Instance.Database, entities);
            }
        }
        public override Guid ComponentGuid => new Guid("FBBF4E82-A0C4-4F3E-AFEF-507D2109FF0E");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.vgj;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Profile - Start", "PS", "Profile to extract IfcProfile from, when using line/curve string option should be closed", GH_ParamAccess.item);
            pManager.AddGenericParameter("Profile - End", "PE", "Profile to extract IfcProfile - End from, when using line/curve string option should be closed", GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("Profile", "P", "Profile to use as IfcProfile", GH_ParamAccess.item);
        }
    }
    /// <summary>
    /// Catalogue profile component whose behaviour lives in GH_IFCCatalogueProfile; these overrides
    /// point it at the shared database and make its results GH_RvtProfileDef wrappers.
    /// </summary>
    public class GH_RvtCatalogueProfile : GH_IFCCatalogueProfile
    {
        /// <summary>
        /// Each constant holds its own name as text, so BuildingComponentCategory here is the
        /// literal string BuildingComponentCategory, and DebugCategory likewise.
        /// </summary>
        private const string BuildingComponentCategory = nameof(BuildingComponentCategory), DebugCategory = nameof(DebugCategory);
        public GH_RvtCatalogueProfile() : base(new GH_InstanceDescription(BuildingComponentCategory + "CatalogueProfile", "CatalogueProfile", "Creates IfcProfile using SectionProperties type strings", DebugCategory, belvaFenInfo.SubCategory)) { }
        /// <summary>
        /// The base class calls this to wrap each profile it builds.
        /// </summary>
        internal override GH_IFCProfileDef CreateProfileDef(IfcProfileDef gIFCProfileDef) => new GH_RvtProfileDef(gIFCProfileDef);
        /// <summary>
        /// The base class builds its profiles in the database returned here.
        /// </summary>
        internal override ZenviNia.Ifc.DatabaseIfc GetModel() => belvaFenPriority.Instance.Database;
        public override void AddedToDocument(GH_Document document)
        {
            // The schema check runs before the base class handles the component joining the
            // document.
            checkSchemaVersion();
            base.AddedToDocument(document);
        }
        public override Guid ComponentGuid => new Guid("24A4114C-DB01-12F7-F9F3-88D8A4BE74F7");
        public override GH_Exposure Exposure => GH_Exposure.quinary;
    }
    /// <summary>
    /// Component that builds a solid or hollow circular IFC profile from a diameter and an optional
    /// wall thickness.
    /// </summary>
    public class GH_RvtCircProfile : ggGHComp
    {
        public GH_RvtCircProfile() : base(BuildingComponentCategory + "CircularProfile", "CircularProfile", "Creates IfcProfile using SectionProperties type strings", DebugCategory, belvaFenInfo.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int p = pManager.AddTextParameter("Type", "T", "Official type string for a circular pipe profile, e.g. http://en.wikipedia.org/wiki/European_pipe_dimensions ", GH_ParamAccess.item);
            pManager.AddNumberParameter("Diameter", "D", "Profile Diameter", GH_ParamAccess.item);
            pManager.AddNumberParameter("Wall Thickness", "T", "Profile Wall Thickness", GH_ParamAccess.item, 0);
            // Only the type string and wall thickness may be omitted. The diameter is required for
            // any output.
            pManager[0].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcProfile", "P", "IfcProfile corresponding to description", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string type = "";
            DA.GetData(0, ref type);
            double radius = 0, wallThickness = 0;
            // The value read into radius is the Diameter input; nothing is output when it is
            // missing.
            if (DA.GetData(1, ref radius))
            {
                List<int> entities = new List<int>();
                // A wall thickness at or below the database tolerance, including the default 0,
                // falls through to a solid circle. For example, diameter 100 with wall 5 gives a
                // hollow profile of radius 50 and thickness 5.
                if (DA.GetData(2, ref wallThickness) && wallThickness > belvaFenPriority.Instance.Database.Tolerance)
                {
                    // The constructor takes the radius, half of the entered diameter.
                    IfcCircleHollowProfileDef or = new IfcCircleHollowProfileDef(belvaFenPriority.Instance.Database, type, radius / 2, wallThickness, entities);
                    DA.SetData(0, new GH_RvtProfileDef(or));
                    setData(belvaFenPriority.Instance.Database, entities);
                    return;
                }
                // Solid case, also using half the entered value as the radius.
                IfcCircleProfileDef o = new IfcCircleProfileDef(belvaFenPriority.Instance.Database, type, radius / 2, entities);
                DA.SetData(0, new GH_RvtProfileDef(o));
                setData(belvaFenPriority.Instance.Database, entities);
            }
        }
         public override Guid ComponentGuid => new Guid("263DF9E3-447F-13D7-BE6F-83B92D0E50A7");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.vef;
    }
    /// <summary>
    /// Component that builds a rectangle, rounded rectangle or hollow rectangle profile from width,
    /// depth, wall thickness and fillets.
    /// </summary>
    public class GH_RvtRectProfile : ggGHComp
    {
        public GH_RvtRectProfile() : base(BuildingComponentCategory + "RectProfile", "RectProfile", "Creates IfcProfile using SectionProperties type strings", DebugCategory, belvaFenInfo.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int p = pManager.AddTextParameter("Type", "T", "Official type string for a rectangular pipe profile", GH_ParamAccess.item);
            int x = pManager.AddNumberParameter("Width", "X", "Width", GH_ParamAccess.item);
            int y = pManager.AddNumberParameter("Depth", "Y", "Profile depth parallel to local Rhino.Geomtry.Plane.YAxis", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Wall Thickness", "T", "Profile Wall Thickness", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Outer Fillet", "OF", "Fillet in corners of rectangle", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Inner Fillet", "IF", "Fillet in corners of rectangle hole", GH_ParamAccess.item, 0);
            // Only Width is required; the depth, wall thickness and both fillets default to 0.
            pManager[0].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter("IfcProfile", "P", "IfcProfile corresponding to description", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            string type = "";
            DA.GetData(0, ref type);
            double width = 0;
            // Without a width nothing is output.
            if (DA.GetData(1, ref width))
            {
                // t holds the second dimension, read from the Depth input; when it is below the
                // database tolerance it becomes the width. For example, width 200 with depth 0
                // gives a 200 by 200 square.
                double t = width;
                double depth = 0, outerFillet = 0, innerFillet = 0;
                DA.GetData(2, ref t);
                if (t < belvaFenPriority.Instance.Database.Tolerance)
                    t = width;
                List<int> entities = new List<int>();
                // The variable named depth holds input 3, the wall thickness; a value above the
                // tolerance selects the hollow profile.
                if (DA.GetData(3, ref depth) && depth > belvaFenPriority.Instance.Database.Tolerance)
                {
                    DA.GetData(4, ref outerFillet);
                    DA.GetData(5, ref innerFillet);
                    // Both fillets are read only for the hollow profile and set after
                    // construction.
                    IfcRectangleHollowProfileDef ifcSqr = new IfcRectangleHollowProfileDef(belvaFenPriority.Instance.Database, type, width, t, depth, entities) { InnerFilletRadius = innerFillet, OuterFilletRadius = outerFillet};
                    DA.SetData(0, new GH_RvtProfileDef(ifcSqr));
                    setData(belvaFenPriority.Instance.Database, entities);
                    return;
                }
                DA.GetData(4, ref outerFillet);
                IfcRectangleProfileDef prDef = null;
                // Without a wall thickness only the outer fillet is read; any value under 0.0001
                // gives a plain rectangle.
                if (outerFillet < 0.0001)
                    prDef = new IfcRectangleProfileDef(belvaFenPriority.Instance.Database, type, width, t, entities);
                else
                {
                    // This constructor takes no id list, so the new profile's StepId is added by
                    // hand to keep it in the list handed to setData.
                    prDef = new IfcRoundedRectangleProfileDef(belvaFenPriority.Instance.Database, type, width, t, outerFillet);
                    entities.Add(prDef.StepId);
                }
                DA.SetData(0, new GH_RvtProfileDef(prDef));
                setData(belvaFenPriority.Instance.Database, entities);
            }
        }
        public override Guid ComponentGuid => new Guid("8A31B7CC-4A66-1C63-2ECE-C7FABFA14B51");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.veg;
    }
    public class GH_RvtIProfileDef : ggGHComp
    {
        public GH_RvtIProfileDef() : base(BuildingComponentCategory + "I SectionDef", "I SectionDef", "Creates IfcProfile using SectionProperties type strings", DebugCategory, belvaFenInfo.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int p = pManager.AddTextParameter("Type", "T", "Official type string for a mechanical tube", GH_ParamAccess.item);
            int xDim = pManager.AddNumberParameter("Depth", "H", "Depth", GH_ParamAccess.item);
            int yDim = pManager.AddNumberParameter("Width T", "W", "Width T", GH_ParamAccess.item);
            int webThick = pManager.AddNumberParameter("Web Thickness", "W", "Web Thickness", GH_ParamAccess.item);
            int flangeThick = pManager.AddNumberParameter("Flange Thickness", "F", "Flange Thickness", GH_ParamAccess.item);
            int filletRadius = pManager.AddNumberParameter("Fillet Radius", "R", "Fillet Radius - If Zero no fillet will be created", GH_ParamAccess.item, 0);
            // Only the type string and fillet radius are optional; the four dimensions are all
            // required.
            pManager[0].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcProfile", "P", "IfcProfile corresponding to description - for use on column type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Any exception during construction is caught and shown as an error on the component
            // instead of escaping the solve.
            try
            {
                base.SolveInstance(DA);
                string type = "";
                double depth = 0;
                double widthT = 0, webThick = 0, flangeThick = 0, filletRadius = 0;
                List<int> ids = new List<int>();
                DA.GetData(0, ref type);
                // All four dimensions must be read; if any is missing nothing is output.
                if (DA.GetData(1, ref depth) && DA.GetData(2, ref widthT) && DA.GetData(3, ref webThick) && DA.GetData(4, ref flangeThick))
                {
                    DA.GetData(5, ref filletRadius);
                    // The fillet radius, default 0, is set on the profile after construction.
                    GH_RvtProfileDef gip = new GH_RvtProfileDef(new IfcIShapeProfileDef(belvaFenPriority.Instance.Database, type, depth, widthT, webThick, flangeThick, ids) { FilletRadius = filletRadius });
                    DA.SetData(0, gip);
                    setData(belvaFenPriority.Instance.Database, ids);
                }
            }
            catch (Exception ex)
            {
                // The message includes the exception text and stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "2x3 error please report to support@vendor.example" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("642F9D6F-71C3-C6F8-E3B2-62375EF47D05");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.veh;
    }
    public class GH_RvtTProfileDef : ggGHComp
    {
        public GH_RvtTProfileDef() : base(BuildingComponentCategory + "T SectionDef", "T SectionDef", "Creates IfcProfile using SectionProperties type strings", DebugCategory, belvaFenInfo.SubCategory) { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            int p = pManager.AddTextParameter("Type", "T", "Official type string for a T section", GH_ParamAccess.item);
            int xDim = pManager.AddNumberParameter("Depth", "H", "Depth", GH_ParamAccess.item);
            int yDim = pManager.AddNumberParameter("Width T", "W", "Width T", GH_ParamAccess.item);
            int webThick = pManager.AddNumberParameter("Web Thickness", "W", "Web Thickness", GH_ParamAccess.item);
            int flangeThick = pManager.AddNumberParameter("Flange Thickness", "F", "Flange Thickness", GH_ParamAccess.item);
            int filletRadius = pManager.AddNumberParameter("Fillet Radius", "R", "Fillet Radius - If Zero no fillet will be created", GH_ParamAccess.item, 0);
            pManager[0].Optional = pManager[5].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IfcProfile", "P", "IfcProfile corresponding to description - for use on column type", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string type = "";
                double depth = 0;
                // filletRadius starts as NaN rather than 0, so NaN is what gets set on the profile
                // whenever GetData supplies no value.
                double widthT = 0, webThick = 0, flangeThick = 0, filletRadius = double.NaN;
                List<int> ids = new List<int>();
                DA.GetData(0, ref type);
                if (DA.GetData(1, ref depth) && DA.GetData(2, ref widthT) && DA.GetData(3, ref webThick) && DA.GetData(4, ref flangeThick))
                {
                    // Only the four dimensions gate output; the fillet read here does not.
                    DA.GetData(5, ref filletRadius);
                    GH_RvtProfileDef gip = new GH_RvtProfileDef(new IfcTShapeProfileDef(belvaFenPriority.Instance.Database, type, depth, widthT, webThick, flangeThick, ids) { FilletRadius = filletRadius });
                    DA.SetData(0, gip);
                    setData(belvaFenPriority.Instance.Database, ids);
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "2x3 error please report to support@vendor.example" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("F655404F-74F9-4667-A60F-FD84ACEB39E2");
        protected override Bitmap Icon => ZenviNia.Properties.Resources.veh;
    }
}
