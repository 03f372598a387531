/*
 * Turns its first input into an IfcProfileDef in the database reached through
 * belvaFenPriority.Instance and outputs it as GH_IFCProfileDef. Text input is first parsed as
 * StructBaseProperties, scaled, and asked to create the profile. Otherwise the input is cast to a
 * Rhino curve and converted using the database tolerances. Whichever path produces a profile
 * passes its index list to setData. The boolean input chooses between AREA and CURVE as the
 * profile type.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using System.Drawing;
using ZenviNia.Structure;
using ZenviNia.Structure.Props;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProfilePropertiesSS : ggGHComp
    {
        public ggCreateIFCProfilePropertiesSS() : base(Strings.General_Category, Strings.IFCProfileDef_Name, Strings.IFCProfileDef_Description, Strings.IFC_Tab, Strings.Helper_Category_Alt) { }

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.IFCProfileDef_ProfileInputs, Strings.IFCProfileDef_ProfileInputs, Strings.IFCProfileDef_ProfileInputs, GH_ParamAccess.item);
            pManager.AddTextParameter(Strings.IFCProfileDef_ProfileName, Strings.IFCDescription, Strings.IFCProfileDef_ProfileNameDescription, GH_ParamAccess.item, "");
            // The boolean defaults to true, which maps to IfcProfileTypeEnum.AREA; false gives
            // CURVE.
            pManager.AddBooleanParameter(Strings.IFCProfileDef_ProfileTypeName, Strings.IFCProfileDef_ProfileTypeName, Strings.IFCProfileDef_ProfileTypeDescription, GH_ParamAccess.item, true);

            pManager[1].Optional = pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Strings.General_Object, Strings.IFCProfileDef_Description, Strings.General_Object, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            DatabaseIfc db = belvaFenPriority.Instance.Database;
            IGH_Goo input = null;
            if (!DA.GetData(0, ref input))
                return;

            // Linear and angular tolerances are read once here and used only to build the curve
            // conversion options.
            double tol = db.Tolerance, tola = db.ToleranceAngleRadians;
            GH_String name = new GH_String("");
            DA.GetData(1, ref name);
            GH_Boolean gb = new GH_Boolean(true);
            DA.GetData(2, ref gb);
            IfcProfileTypeEnum profile = gb.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE;

            StructBaseProperties sbp = null;
            // Only text input is parsed here; any other input type goes straight to the curve
            // conversion below.
            if (sbp == null && input is GH_String)
            {
                StructBaseProperties sbp2 = StructBaseProperties.Parse(((GH_String)input).Value);
                if (sbp2 != null)
                {
                    // An empty name is replaced by the parsed title, so the profile is named even
                    // when no name was given.
                    if (name.Value == "")
                        name.Value = sbp2.Title;
                    // The properties are scaled by the reciprocal of ScaleSI; for example, with
                    // ScaleSI at 0.001 the factor is 1000.
                    sbp2 = sbp2.scale(1.0 / belvaFenPriority.Instance.Database.ScaleSI);
                    sbp = sbp2;
                }
            }

            List<int> indexCrv = new List<int>();
            if (sbp == null)
            {
                Rhino.Geometry.Curve crv = null;
                // If the cast fails or the conversion returns null, control reaches the check
                // below, which ends the solve with no output because no properties were parsed.
                if (input.CastTo(out crv))
                {
                    // The conversion works on a duplicate, so the geometry held by the input is
                    // not the object passed into the database.
                    Rhino.Geometry.Curve dupCrv = crv.DuplicateCurve();
                    IfcRepresentationItem.ConvertCurveOptions opt = new IfcRepresentationItem.ConvertCurveOptions(tol, tol, tola);
                    IfcProfileDef profileDef = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, name.Value, dupCrv, opt, indexCrv);
                    if (profileDef != null)
                    {
                        DA.SetData(0, new GH_IFCProfileDef(profileDef));
                        setData(belvaFenPriority.Instance.Database, indexCrv);
                        return;
                    }
                }
            }
            if (sbp == null)
                return;

            IfcProfileDef profileDef2 = sbp.Create(belvaFenPriority.Instance.Database, name.Value, 1.0, indexCrv);
            if (profileDef2 != null)
            {
                // The AREA/CURVE choice is applied only to profiles created from parsed
                // properties, not to converted curves.
                profileDef2.ProfileType = profile;
                DA.SetData(0, new GH_IFCProfileDef(profileDef2));
                setData(belvaFenPriority.Instance.Database, indexCrv);
            }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid("{1276A3FD-E8B6-434D-92D8-D768229B1CEB}"); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.ggCreateIFCProfileProperties;
            }
        }
    }
}
