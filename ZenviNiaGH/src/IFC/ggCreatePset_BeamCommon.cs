/*
 * Fills Pset_BeamCommon properties for IFC beams from Grasshopper inputs, on top of a shared base
 * for property-set components. BeforeSolveInstance records whether the Slope and Roll inputs work
 * in degrees. SolveInstance then builds the set on the first beam and copies each supplied value
 * into it, passing the angle properties with those flags to the base's setAngleUnits. It relates
 * every further beam to the same set and registers the step ids of the set, its properties and its
 * first occurrence relationship. Any exception during the solve becomes an error message on the
 * component.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino.Geometry;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using ZenviNia.Ifc;

namespace ZenviNia.GH.IFC
{
  
    /// <summary>
    /// Gives property-set components a fixed category and subcategory, plus a helper that tags
    /// angle properties with units.
    /// </summary>
    public abstract class ggPsetBase : ggGuidComp
    {        
        public ggPsetBase(string sName, string sAbbreviation, string sDescription)
          : base(sName, sAbbreviation, sDescription, belvaFenInfo.Category, belvaFenInfo.SubCategoryPriority)
        {
        }        

        /// <summary>
        /// Attaches a unit to the named single-value property only when the requested unit agrees
        /// with the factory's AngleUnitsInRadians option. Radians with a radian factory gives an SI
        /// radian unit, and degrees with a degree factory gives the degree conversion unit. A
        /// mismatch, or a property that is absent or not single-valued, leaves the property
        /// unchanged.
        /// </summary>
        internal void setAngleUnits(bool useRadians, IfcPropertySet pset, string propertyName)
        {
            DatabaseIfc db = pset.Database;
            if (useRadians)
            {
                if (db.Factory.Options.AngleUnitsInRadians)
                {
                    IfcPropertySingleValue psv = pset.FindProperty(propertyName) as IfcPropertySingleValue;
                    if (psv != null)
                        psv.Unit = new IfcSIUnit(db, IfcUnitEnum.PLANEANGLEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN);
                }
            }
            else if (!db.Factory.Options.AngleUnitsInRadians)
            {
                IfcPropertySingleValue psv = pset.FindProperty(propertyName) as IfcPropertySingleValue;
                if (psv != null)
                    psv.Unit = db.Factory.ConversionUnit(IfcConversionBasedUnit.CommonUnitName.degree);
            }
        }
    }

    public class ggCreateIFCPset_BeamCommon : ggPsetBase
    {
        /// <summary>
        /// Set in BeforeSolveInstance from each angle input's UseDegrees flag and read in
        /// SolveInstance; false means the input works in degrees.
        /// </summary>
        bool useAngleUnitsInRadiansForSlope = false, useAngleUnitsInRadiansForRoll = false;

        public ggCreateIFCPset_BeamCommon()
          : base("pset BeamCommon", "pset BeamCommon", "ggCreate IFC Pset_BeamCommon set of properties.")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            #region Inputs 
            pManager.AddGeometryParameter("Elements", "E", "Elements for which the current property singles set applies to.", GH_ParamAccess.list);
            pManager.AddTextParameter("Reference", "R", "Value for Reference [IfcLabel]", GH_ParamAccess.item);
            string[] enumDescs = Enum.GetNames(typeof(PEnum_Status));
            // The default UNSET leaves Status unwritten unless another member is chosen.
            pManager.AddIntegerParameter("Status", "S", "Status"+ ggGHBasic.ListPaths(enumDescs), GH_ParamAccess.item, (int)PEnum_Status.UNSET);
            ggGHBasic.AddNamedValues(pManager[2] as Param_Integer, enumDescs);
            pManager.AddNumberParameter("Span", "S", "Span Value [IfcPositiveLengthMeasure]", GH_ParamAccess.item);
            pManager.AddAngleParameter("Slope", "S", "Slope Value [IfcPlaneAngleMeasure]", GH_ParamAccess.item);
            pManager.AddAngleParameter("Roll", "R", "Roll Value [IfcPlaneAngleMeasure]", GH_ParamAccess.item);
            pManager.AddBooleanParameter("IsExternal", "I", "IsExternal Value [IfcBoolean]", GH_ParamAccess.item);
            pManager.AddNumberParameter("Thermal Transmittance", "T", "Thermal Transmittance Value [IfcThermalTransmittanceMeasure]", GH_ParamAccess.item);
            pManager.AddBooleanParameter("LoadBearing[IfcBoolean]", "L", "Load Bearing", GH_ParamAccess.item);
            pManager.AddTextParameter("Fire Rating[IfcLabel]", "F", "Value for Fire Rating", GH_ParamAccess.item);            
            // Only Elements stays required; every property input may be left unconnected.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[7].Optional = pManager[8].Optional = pManager[9].Optional = true;
            #endregion
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("IFCPropertySet", "IFCPropertySet", "IFCPropertySet", GH_ParamAccess.item);
        }

        /// <summary>
        /// Runs before the solves, so the flags follow the current degree or radian choice on
        /// inputs 4 and 5. If either input is not a Param_Number, its flag keeps its previous
        /// value.
        /// </summary>
        protected override void BeforeSolveInstance()
        {            
            Param_Number pn = Params.Input[4] as Param_Number;
            if (pn != null)
                useAngleUnitsInRadiansForSlope = !pn.UseDegrees;
            pn = Params.Input[5] as Param_Number;
            if (pn != null)
                useAngleUnitsInRadiansForRoll = !pn.UseDegrees;
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                List<GH_IFCBeam> beams = new List<GH_IFCBeam>();
                bool bSuccess = DA.GetDataList(0, beams);
                // bSuccess is cleared at the end of the body, so this runs at most once, and only
                // when at least one beam was read.
                while (bSuccess && beams.Count > 0)
                {
                    // The first beam owns the new set, and its Database is the one later passed to
                    // setData.
                    IfcBeam beam = beams.First().Value as IfcBeam;
                    Pset_BeamCommon common = new Pset_BeamCommon(beam);
                    string sReference = "", sFireRating = "";
                    // Empty text is not written, so Reference stays unset rather than blank.
                    if (DA.GetData(1, ref sReference) && !String.IsNullOrEmpty(sReference))
                        common.Reference = sReference;
                    PEnum_Status eStatus = PEnum_Status.UNSET;
                    int i = 0;
                    if (DA.GetData(2, ref i))
                    {
                        // The integer picks the PEnum_Status member by its numeric value.
                        try { eStatus = (PEnum_Status)i; }
                        catch (Exception) { eStatus = PEnum_Status.UNSET; }
                    }
                    if (eStatus != PEnum_Status.UNSET)
                        common.Status = eStatus;
                    double d = 0, dThermalTransmittance = 0, dSlope = 0, dRoll = 0;
                    if (DA.GetData(3, ref d))
                        common.Span = d;
                    // setAngleUnits is called after the value is assigned because it looks the
                    // property up by name and does nothing when it is not found.
                    if (DA.GetData(4, ref dSlope))
                    {
                        common.Slope = dSlope ;
                        setAngleUnits(useAngleUnitsInRadiansForSlope, common, "Slope");
                    }
                    if (DA.GetData(5, ref dRoll))
                    {
                        common.Roll = dRoll;
                        setAngleUnits(useAngleUnitsInRadiansForRoll, common, "Roll");
                    }
                    bool b = false, bLoadBearing = false;
                    if (DA.GetData(6, ref b))
                        common.IsExternal = b;
                    if (DA.GetData(7, ref dThermalTransmittance))
                        common.ThermalTransmittance = dThermalTransmittance;
                    if (DA.GetData(8, ref bLoadBearing))
                        common.LoadBearing = bLoadBearing;
                    if (DA.GetData(9, ref sFireRating) && !String.IsNullOrEmpty(sFireRating))
                        common.FireRating = sFireRating;
                    // The list holds the set's own id, then one id per entry in HasProperties,
                    // then the first DefinesOccurrence relationship. For a set with Span and Slope
                    // that is four ids.
                    List<int> sis = new List<int>();
                    sis.Add(common.StepId);
                    sis.AddRange(common.HasProperties.Values.Select(x => x.StepId));
                    sis.Add(common.DefinesOccurrence.First().StepId);
                    // Each remaining beam is related to this same set, so one property set serves
                    // all connected beams.
                    if (beams.Count > 1)
                    {
                        foreach (GH_IFCBeam ghb in beams.Skip(1))
                            common.RelateObjectDefinition(ghb.Value as IfcObjectDefinition);
                    }
                    setData(beam.Database, sis);
                    
                    DA.SetData(0, new GH_IFCPropertySet(common));

                    bSuccess = false;
                }
            }
            catch (Exception e)
            {
                // The message carries both the exception text and its stack trace.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "ggCreateIFCPset_BeamCommon Error " + e.Message + e.StackTrace);
            }
        }
        public override Guid ComponentGuid => new Guid("{ab1ff65c-b228-419b-9ec4-c63e1578203f}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.pset;
    }
}
