/*
 * Hidden variant of the profile component that also accepts a JSON description of an IFC profile
 * and takes a cardinal point input. The text form of input 0 is tried first as JSON parsed into a
 * separate IFC4A2 database and duplicated into the shared database. Next it is tried as a section
 * description scaled and created in the shared database. Only if both fail is the input converted
 * as a Rhino curve or Brep. The name input is required, the boolean picks AREA or CURVE for
 * whatever profile results, and a missing result ends in an error message.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCProfileDefSS : ggGHComp
    {
        public ggCreateIFCProfileDefSS() : base(ao.bla + awn.uzl(213340), awn.uzl(213344), awn.uzl(213352), ao.bkx, ao.blc + awn.uzl(213251)) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden; } }
        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(awn.uzl(213268), awn.uzl(213276), awn.uzl(213268), GH_ParamAccess.item);
            pManager.AddTextParameter(awn.uzl(213274), awn.uzl(213287), awn.uzl(213501), GH_ParamAccess.item);
            pManager.AddBooleanParameter(awn.uzl(213390), awn.uzl(213387), awn.uzl(213385), GH_ParamAccess.item, true);
            // Input 1, the name, is left required. Without it SolveInstance returns with no output
            // and no message, even though input 0 has already been read.
            pManager[2].Optional = true;
            // The cardinal point input lists the enum's names as named values. It holds the
            // integer 6 as persistent data, which is used when nothing is connected.
            ParamIfcCardinalPointReference fSeg = new ParamIfcCardinalPointReference();
            ggGHBasic.AddNamedValues(fSeg, Enum.GetNames(typeof(IfcCardinalPointReference)));
            fSeg.PersistentData.Append(new Grasshopper.Kernel.Types.GH_Integer(6));
            pManager.AddParameter(fSeg, awn.uzl(213430), awn.uzl(213427), awn.uzl(213425), GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(awn.uzl(213058), awn.uzl(213082), awn.uzl(213058), GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
        {
            base.SolveInstance(DA);
            Grasshopper.Kernel.Types.IGH_Goo fFoo = null;
            if (DA.GetData(0, ref fFoo))
            {
                Grasshopper.Kernel.Types.GH_String sName = new Grasshopper.Kernel.Types.GH_String("");
                if (DA.GetData(1, ref sName))
                {
                    string text = sName.Value;
                    Grasshopper.Kernel.Types.GH_Boolean bCreateProfileType = new Grasshopper.Kernel.Types.GH_Boolean(true);
                    DA.GetData(2, ref bCreateProfileType);
                    IfcProfileTypeEnum type = bCreateProfileType.Value ? IfcProfileTypeEnum.AREA : IfcProfileTypeEnum.CURVE;
                    // MID is the fallback when input 3 yields no integer.
                    IfcCardinalPointReference fInsert = IfcCardinalPointReference.MID;
                    int i = 0;
                    if (DA.GetData(3, ref i))
                    {
                        try
                        {
                            // Casting an int to an enum doesn't throw, so any integer is accepted.
                            // One that matches no enum member reaches the default branch of the
                            // switch below.
                            fInsert = (IfcCardinalPointReference)i;
                        }
                        catch (Exception) { }
                    }
                    IfcProfileDef fProfile = null;
                    string sVal = fFoo.ToString();
                    List<int> linkedObjIds = new List<int>();
                    if (!string.IsNullOrEmpty(sVal))
                    {
                        // The JSON is parsed into this separate database, created with false as
                        // its first argument. Duplicate then copies the profile into the shared
                        // database, using the shared tolerance and with DuplicateDownstream set.
                        ZenviNia.Ifc.DatabaseIfc dbTest = new ZenviNia.Ifc.DatabaseIfc(false, ZenviNia.Ifc.ReleaseVersion.IFC4A2);
                        Newtonsoft.Json.Linq.JObject j = null;
                        try
                        {
                            // Text that isn't JSON throws JsonReaderException, which leaves j null
                            // so that the section parse below is tried.
                            j = Newtonsoft.Json.Linq.JObject.Parse(sVal);
                        }
                        catch (Newtonsoft.Json.JsonReaderException) { }
                        if (j != null)
                        {
                            fProfile = dbTest.ParseJsonObject<ZenviNia.Ifc.IfcProfileDef>(j);
                            if (fProfile != null) fProfile = belvaFenPriority.Instance.Database.Factory.Duplicate(fProfile, new ZenviNia.Ifc.DuplicateOptions(belvaFenPriority.Instance.Database.Tolerance) { DuplicateDownstream = true });
                        }
                        if (fProfile == null)
                        {
                            // Reached when the text wasn't JSON or didn't yield an IfcProfileDef.
                            ZenviNia.Structure.Props.StructBaseProperties cp = ZenviNia.Structure.Props.StructBaseProperties.Parse(sVal);
                            if (cp != null)
                            {
                                // The profile takes the user-supplied name, or the section's
                                // title when the name is empty.
                                if (text == "")
                                    text = cp.Title;
                                // The title is read before scaling. Scaling divides by ScaleSI, so
                                // ScaleSI 0.001 multiplies the dimensions by 1000.
                                cp = cp.scale(1 / belvaFenPriority.Instance.Database.ScaleSI);
                                fProfile = cp.Create(belvaFenPriority.Instance.Database, text, 1, linkedObjIds);
                            }
                        }
                    }
                    // DEFAULT and MID pass silently. Any other value, including an undefined
                    // integer, adds a warning and solving continues.
                    switch (fInsert)
                    {
                        case IfcCardinalPointReference.DEFAULT:
                            break;
                        case IfcCardinalPointReference.MID:
                            break;
                        default:
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, awn.uzl(213080));
                            break;
                    }
                    // The geometry paths run only when neither the JSON nor the section text gave
                    // a profile.
                    if (fProfile == null)
                    {
                        IfcRepresentationItem.ConvertCurveOptions options = new IfcRepresentationItem.ConvertCurveOptions(belvaFenPriority.Instance.Database);
                        Rhino.Geometry.Curve fCurve = null;
                        if (fFoo.CastTo(out fCurve))
                        {
                            fProfile = IfcProfileDef.Convert(belvaFenPriority.Instance.Database, text, fCurve, options, linkedObjIds);
                            if (fProfile != null)
                            {
                                fProfile.ProfileType = type;
                                DA.SetData(0, new GH_IFCProfileDef(fProfile));
                                base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                                return;
                            }
                        }
                        else
                        {
                            Rhino.Geometry.Brep fBrep = null;
                            if (fFoo.CastTo(out fBrep))
                            {
                                Rhino.Geometry.Plane pl;
                                // Here Vector3d.Unset is passed as the direction argument.
                                fProfile = IfcArbitraryClosedProfileDef.create(belvaFenPriority.Instance.Database, text, fBrep, options, Rhino.Geometry.Vector3d.Unset, linkedObjIds, out pl);
                                if (fProfile != null)
                                {
                                    fProfile.mProfileType = type;
                                    DA.SetData(0, new GH_IFCProfileDef(fProfile));
                                    base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                                    return;
                                }
                            }
                        }
                    }
                    // Profiles derived from text end here. The boolean's type replaces whatever
                    // type a JSON profile carried.
                    if (fProfile != null)
                    {
                        fProfile.ProfileType = type;
                        DA.SetData(0, new GH_IFCProfileDef(fProfile));
                        base.setData(belvaFenPriority.Instance.Database, linkedObjIds);
                        return;
                    }
                    // Reached when no source gave a profile, including when a geometry conversion
                    // returned null.
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, awn.uzl(213216));
                }
            }
        }
        public override Guid ComponentGuid { get { return new Guid(awn.uzl(213840)); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.vgj; } }
    }
}
