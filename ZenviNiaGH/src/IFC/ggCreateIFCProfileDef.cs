/*
 * Grasshopper component that turns one generic input into an IFC profile definition in the shared
 * database from belvaFenPriority.Instance. SolveInstance tries sources in a fixed order and
 * returns at the first one that yields a profile. The order is an IFC bounded curve wrapper, then
 * a section description parsed from the input's text, then a Rhino curve, then a Rhino Brep. The
 * optional boolean picks AREA or CURVE, and an empty name can be filled from the parsed section.
 * If no source gives a profile, an error message is added.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProfileDef : ggGHComp
    {
        public ggCreateIFCProfileDef() : base(ao.bla + awn.uzl(305664), awn.uzl(302248), awn.uzl(302256), ao.bkx, ao.blc + awn.uzl(302923)) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.quinary; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(302940), awn.uzl(302946), awn.uzl(302940), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(302968), awn.uzl(302875), awn.uzl(302873), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(302890), awn.uzl(303045), awn.uzl(301335), GH_ParamAccess.item, true);
            // Only input 0 is required. The name may be absent and stays empty, and the boolean
            // defaults to true, which later selects AREA.
            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(300422), awn.uzl(300142), awn.uzl(300422), GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Grasshopper.Kernel.Types.IGH_Goo fFoo = null;
            // With no data on input 0, nothing is computed and no message is raised.
            if (DA.GetData(0, ref fFoo))
            {
                DatabaseIfc db = belvaFenPriority.Instance.Database;
                double tol = db.Tolerance;
                string sName = "";
                DA.GetData(1, ref sName);
                bool bCreateProfileType = true;
                DA.GetData(2, ref bCreateProfileType);
                // True, the default, gives AREA and false gives CURVE. It is applied on every path
                // except the Rhino curve conversion, whose profile keeps whatever type Convert
                // gave it.
                IfcProfileTypeEnum type = bCreateProfileType ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE;
                GH_IFCBoundedCurve fCurveGH = fFoo as GH_IFCBoundedCurve;
                if (fCurveGH != null)
                {
                    IfcBoundedCurve fCurve = (fCurveGH).Value as IfcBoundedCurve;
                    // closed starts as true, so if Curve() or IsClosed throws, the bounded curve
                    // is still treated as closed and wrapped in a closed profile.
                    bool closed = true;
                    try
                    {
                        closed = fCurve.Curve().IsClosed;
                    }
                    catch { }
                    IfcProfileDef fProfiledef = null;
                    if (closed)
                        fProfiledef = new IfcArbitraryClosedProfileDef(sName, fCurve);
                    else
                        fProfiledef = new IfcArbitraryOpenProfileDef(sName, fCurve);
                    if (fProfiledef != null)
                    {
                        fProfiledef.ProfileType = type;
                        DA.SetData(0, new GH_IFCProfileDef(fProfiledef));
                        // This path gives setData the profile itself, while the other paths give
                        // it the database and the ids gathered in linkedObjIds.
                        base.setData(fProfiledef);
                        return;
                    }
                }
                ZenviNia.Structure.Props.StructBaseProperties bp = null;
                // The input's text form is tried as a section description. Any exception from
                // Parse or scale is swallowed, so input that isn't a section leaves bp null and
                // falls through to the geometry paths.
                string sVal = fFoo.ToString();
                if (!string.IsNullOrEmpty(sVal))
                {
                    try
                    {
                        ZenviNia.Structure.Props.StructBaseProperties props = ZenviNia.Structure.Props.StructBaseProperties.Parse(sVal);
                        if (props != null)
                        {
                            // Dimensions are divided by the database's ScaleSI, so with ScaleSI
                            // 0.001 the factor is 1000.
                            props = props.scale(1 / belvaFenPriority.Instance.Database.ScaleSI);
                            if (sName == "")
                                sName = props.Title;
                            bp = props;
                        }
                    }
                    catch { }
                }
                // Filled by the conversion and creation calls below, then handed to setData
                // together with the database.
                List<int> linkedObjIds = new List<int>();
                if (bp == null)
                {
                    Rhino.Geometry.Curve fCurve = null;
                    if (fFoo.CastTo(out fCurve))
                    {
                        // The conversion works on a copy rather than on the curve instance from
                        // the input.
                        fCurve = fCurve.DuplicateCurve();
                        IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, belvaFenPriority.Instance.Database.ToleranceAngleRadians);
                        IfcProfileDef fProfiledef = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, sName, fCurve, options, linkedObjIds);
                        if (fProfiledef != null)
                        {
                            DA.SetData(0, new GH_IFCProfileDef(fProfiledef));
                            base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                            return;
                        }
                    }
                    else
                    {
                        Rhino.Geometry.Brep fBrep = null;
                        if (fFoo.CastTo(out fBrep))
                        {
                            fBrep = fBrep.DuplicateBrep();
                            Rhino.Geometry.Plane pl = Rhino.Geometry.Plane.WorldXY;
                            IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                            // Only reached when input 0 doesn't cast to a curve. The Brep copy is
                            // converted with the world Z axis passed as the direction argument.
                            IfcProfileDef fProfiledef = IfcArbitraryClosedProfileDef.create(belvaFenPriority.Instance.Database, sName, fBrep, options, Rhino.Geometry.Vector3d.ZAxis, linkedObjIds, out pl);
                            if (fProfiledef != null)
                            {
                                fProfiledef.mProfileType = type;
                                DA.SetData(0, new GH_IFCProfileDef(fProfiledef));
                                base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                                return;
                            }
                        }
                    }
                }
                if (bp != null)
                {
                    // If both the name input and the section's title were empty, the section's
                    // string form names the profile.
                    if (sName == "")
                        sName = bp.ToString();
                    IfcProfileDef fProfiledef = bp.Create(belvaFenPriority.Instance.Database, sName, 1, linkedObjIds);
                    if (fProfiledef != null)
                    {
                        fProfiledef.ProfileType = type;
                        DA.SetData(0, new GH_IFCProfileDef(fProfiledef));
                        base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                        return;
                    }
                }
                // Reached when every path above failed to return a profile.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(298525));
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(298745)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgj; } }
    }
}
