/*
 * Builds an IFC element quantity from optional area, length, width and volume inputs, attaches it
 * to a related IFC object and keeps running totals of the values seen. SolveInstance first
 * resolves the chosen length unit into IFC length, area and volume units plus matching scale
 * factors. It then turns each supplied value into a quantity tagged with those units and adds the
 * scaled value to a field total. The totals persist across SolveInstance calls until ClearData
 * zeroes them. Step ids of every entity created are collected and handed to setData with the
 * database.
 */
using System ;
using System.Collections.Generic ;
using Grasshopper.Kernel ;
using Grasshopper.Kernel.Types ;

using ZenviNia.Ifc ;
using ZenviNia.GH.IFC ;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCElementQuantity_OBSOLETE : ggGHComp
    {
        /// <summary>
        /// Running totals for area, length, width and volume, fed by each SolveInstance call and
        /// reset only in ClearData; they hold input values multiplied by the unit factors, not raw
        /// inputs.
        /// </summary>
        private double cdj = 0
                     , cdk = 0 
                     , cdl = 0
                     , cdm = 0 ;
        public ggCreateIFCElementQuantity_OBSOLETE() : base("gg-ADD ElementQty", "綺合EQ", "Create IFC Element Quantity", ggLibGH.IFCAdditionsName, ggLibGH.IFCAdditionsSubName) { }
        public override Grasshopper.Kernel.GH_Exposure Exposure { get { return Grasshopper.Kernel.GH_Exposure.hidden ; } }
        /// <summary>
        /// SolveInstance reads inputs by position: 0 name, 1 description, 2 method of measurement,
        /// 3 to 6 area, length, width and volume, 7 units, 8 related object, so reordering these
        /// calls breaks it.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            int pointCoordinates = pManager.AddTextParameter("PropertySetName", "PSN", "Name for pset", GH_ParamAccess.item) ;
            int unit = pManager.AddTextParameter("Description", "Dcr", "Description for qty", GH_ParamAccess.item, "") ;
            int SymbolStyle = pManager.AddTextParameter("Method of Measurement", "MoM", "Method of measurement for qty", GH_ParamAccess.item, "") ;
            pManager.AddNumberParameter("Area", "A", "Area to be recorded in qty (if provided)", GH_ParamAccess.item) ;
            pManager.AddNumberParameter("Length", "L", "Length to be recorded in qty (if provided)", GH_ParamAccess.item) ;
            pManager.AddNumberParameter("Width", "W", "Width to be recorded in qty (if provided)", GH_ParamAccess.item) ;
            pManager.AddNumberParameter("Volume", "V", "Volume to be recorded in qty (if provided)", GH_ParamAccess.item) ;
            ParamLength pl = new ParamLength();
            ggGHBasic.AddNamedValues(pl, Enum.GetNames(typeof(Units.Length))) ;
            pManager.AddParameter(pl, "Units", "Un", "Length units to be used", GH_ParamAccess.item) ;
            // Marks only indices 1 to 6 as optional; the name, the units input at 7 and the
            // related object at 8 are left as registered.
            for (int i = 1 ; i <= 6 ; i++)
                pManager[i].Optional = true ;
            pManager.AddGeometryParameter(ggLibGH.RelatedObject.name, ggLibGH.RelatedObject.symbol, ggLibGH.RelatedObject.description, GH_ParamAccess.item) ;
        }
        /// <summary>
        /// Output 0 carries the element quantity and outputs 1 to 4 the running totals, matching
        /// the SetData indices in SolveInstance.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ggLibGH.ElementQuantity.name, ggLibGH.ElementQuantity.symbol, ggLibGH.ElementQuantity.description, GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalArea", "cA", "Total area recorded in qty", GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalLength", "cL", "Total length recorded in qty", GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalWidth", "cW", "Total width recorded in qty", GH_ParamAccess.item);
			pManager.AddNumberParameter("TotalVolume", "cV", "TotalVolume recorded in qty", GH_ParamAccess.item);
		}
		public override void ClearData()
		{
            // Zeroing the totals here makes the next solution start its sums from nothing instead
            // of adding onto the previous one.
            cdj = cdk = cdl = cdm = 0 ;
			base.ClearData();
		}
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            try
            {
                base.SolveInstance(DA);
                string elq = "";
                // Without a name nothing is produced, not even the totals.
                if (!DA.GetData(0, ref elq))
                    return;
                // Defaults are metres, the factory SI units and factors of 1, so when no unit is
                // chosen the totals add the raw inputs.
                Units.Length userLengthUnit = Units.Length.m;
                int index = 0;
                IfcNamedUnit ifcLengthUnit = belvaFenPriority.Instance.Database.Factory.SILength, ifcAreaUnit = belvaFenPriority.Instance.Database.Factory.SIArea, ifcVolumeUnit = belvaFenPriority.Instance.Database.Factory.SIVolume;
                double sqf = 1, ft = 1, cuf = 1;
                List<int> ids = new List<int>();
                // The units input is an index into Units.Length; when it is absent or selects
                // metres, the SI units stay and no unit ids are collected.
                if (DA.GetData(7, ref index))
                {
                    try
                    {
                        userLengthUnit = (Units.Length)index;
                    }
                    catch (Exception) { }
                    if (userLengthUnit != Units.Length.m)
                    {
                        if (userLengthUnit == Units.Length.mm)
                        {
                            // The millimetre and centimetre branches build prefixed SI units but
                            // leave the factors at 1, so totals still add raw inputs.
                            ifcLengthUnit = new IfcSIUnit(belvaFenPriority.Instance.Database, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.METRE);
                            ifcAreaUnit = new IfcSIUnit(belvaFenPriority.Instance.Database, IfcUnitEnum.AREAUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.SQUARE_METRE);
                            ifcVolumeUnit = new IfcSIUnit(belvaFenPriority.Instance.Database, IfcUnitEnum.VOLUMEUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.CUBIC_METRE);
                        }
                        else if (userLengthUnit == Units.Length.cm)
                        {
                            ifcLengthUnit = new IfcSIUnit(belvaFenPriority.Instance.Database, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.CENTI, IfcSIUnitName.METRE);
                            ifcAreaUnit = new IfcSIUnit(belvaFenPriority.Instance.Database, IfcUnitEnum.AREAUNIT, IfcSIPrefix.CENTI, IfcSIUnitName.SQUARE_METRE);
                            ifcVolumeUnit = new IfcSIUnit(belvaFenPriority.Instance.Database, IfcUnitEnum.VOLUMEUNIT, IfcSIPrefix.CENTI, IfcSIUnitName.CUBIC_METRE);
                        }
                        else if (userLengthUnit == Units.Length.inch)
                        {
                            // Factors give one inch, square inch and cubic inch in metres, square
                            // metres and cubic metres; each conversion unit wraps an
                            // IfcMeasureWithUnit whose step id is kept in ids.
                            ft = 0.0254;
                            sqf = 0.000645;
                            cuf = 0.000016;
                            IfcMeasureWithUnit mwu = new IfcMeasureWithUnit(new IfcLengthMeasure(ft), belvaFenPriority.Instance.Database.Factory.SILength);
                            ids.Add(mwu.StepId);
                            ifcLengthUnit = new IfcConversionBasedUnit(IfcUnitEnum.LENGTHUNIT, "in", mwu);
                            // ifcAreaUnit still holds the SI area unit at this point, so the
                            // measure is expressed against it before the next line replaces it;
                            // the volume pair below works the same way.
                            mwu = new IfcMeasureWithUnit(new IfcAreaMeasure(sqf), ifcAreaUnit);
                            ids.Add(mwu.StepId);
                            ifcAreaUnit = new IfcConversionBasedUnit(IfcUnitEnum.AREAUNIT, "sqin", mwu);
                            mwu = new IfcMeasureWithUnit(new IfcVolumeMeasure(cuf), ifcVolumeUnit);
                            ids.Add(mwu.StepId);
                            ifcVolumeUnit = new IfcConversionBasedUnit(IfcUnitEnum.VOLUMEUNIT, "cuin", mwu);
                        }
                        else if (userLengthUnit == Units.Length.ft)
                        {
                            ft = 0.3048;
                            sqf = 0.092903;
                            cuf = 0.028317;
                            IfcMeasureWithUnit mwu = new IfcMeasureWithUnit(new IfcLengthMeasure(ft), belvaFenPriority.Instance.Database.Factory.SILength);
                            ids.Add(mwu.StepId);
                            ifcLengthUnit = new IfcConversionBasedUnit(IfcUnitEnum.LENGTHUNIT, "ft", mwu);
                            mwu = new IfcMeasureWithUnit(new IfcAreaMeasure(sqf), ifcAreaUnit);
                            ids.Add(mwu.StepId);
                            ifcAreaUnit = new IfcConversionBasedUnit(IfcUnitEnum.AREAUNIT, "sqft", mwu);
                            mwu = new IfcMeasureWithUnit(new IfcVolumeMeasure(cuf), ifcVolumeUnit);
                            ids.Add(mwu.StepId);
                            ifcVolumeUnit = new IfcConversionBasedUnit(IfcUnitEnum.VOLUMEUNIT, "cuft", mwu);
                        }
                        // Reached for every unit other than metres, adding the step ids of the
                        // three units now in use after any measure ids.
                        ids.Add(ifcLengthUnit.StepId); ids.Add(ifcAreaUnit.StepId); ids.Add(ifcVolumeUnit.StepId);
                    }
                }
                GH_IFCRoot rp = new GH_IFCRoot();
                // Without a related object no quantity is built and no totals are output, though
                // any unit entities created above already exist.
                if (DA.GetData(8, ref rp))
                {
                    string description = "", methodOfMeasurement = "";
                    GH_Number ghA = new GH_Number(0), ghL = new GH_Number(0), ghW = new GH_Number(0), ghV = new GH_Number(0);
                    DA.GetData(1, ref description);
                    DA.GetData(2, ref methodOfMeasurement);
                    List<IfcPhysicalQuantity> ifcQuantities = new List<IfcPhysicalQuantity>(); double v;
                    // The scaled value goes into the total; the quantity keeps the raw input,
                    // tagged with the chosen unit. With feet, a length of 10 adds 3.048 to the length total.
                    if (DA.GetData(3, ref ghA))
                    {
                        // With feet, an area of 100 adds 100 × 0.092903 = 9.2903 to the area total
                        // while the quantity stores 100.
                        v = ghA.Value * sqf;
                        cdj += v;
                        IfcQuantityArea eqa = new IfcQuantityArea(belvaFenPriority.Instance.Database, "Area", ghA.Value) { Unit = ifcAreaUnit };
                        ifcQuantities.Add(eqa);
                    }
                    // Each total is written whether or not its input arrived, so it always shows
                    // the sum so far.
                    DA.SetData(1, new GH_Number(cdj));
                    if (DA.GetData(4, ref ghL))
                    {
                        v = ghL.Value * ft;
                        cdk += v;
                        IfcQuantityLength eql = new IfcQuantityLength(belvaFenPriority.Instance.Database, "Length", ghL.Value) { Unit = ifcLengthUnit };
                        ifcQuantities.Add(eql);
                    }
                    DA.SetData(2, new GH_Number(cdk));
                    if (DA.GetData(5, ref ghW))
                    {
                        v = ghW.Value * ft;
                        cdl += v;
                        IfcQuantityLength eql = new IfcQuantityLength(belvaFenPriority.Instance.Database, "Width", ghW.Value) { Unit = ifcLengthUnit };
                        ifcQuantities.Add(eql);
                    }
                    DA.SetData(3, new GH_Number(cdl));
                    if (DA.GetData(6, ref ghV))
                    {
                        v = ghV.Value * cuf;
                        cdm += v;
                        IfcQuantityVolume eqv = new IfcQuantityVolume(belvaFenPriority.Instance.Database, "Volume", ghV.Value) { Unit = ifcVolumeUnit };
                        ifcQuantities.Add(eqv);
                    }
                    DA.SetData(4, new GH_Number(cdm));
                    // The element quantity is made only when at least one of the four values
                    // arrived; otherwise output 0 stays empty while the totals are still written.
                    if (ifcQuantities.Count > 0)
                    {
                        // The ids end in this order: unit measures and units, then quantities,
                        // then the element quantity itself.
                        ids.AddRange(ifcQuantities.ConvertAll(x => x.StepId));
                        IfcElementQuantity ifcElementQuantity = new IfcElementQuantity(elq, ifcQuantities) { MethodOfMeasurement = methodOfMeasurement, Description = description };
                        ids.Add(ifcElementQuantity.StepId);
                        // The cast throws when the related value is not an IfcObject; the outer
                        // catch then reports it and output 0 is not set.
                        ifcElementQuantity.RelateObjectDefinition((IfcObject)rp.Value);
                        GH_IFCElementQuantity ghElementQuantity = new GH_IFCElementQuantity(ifcElementQuantity);
                        setData(belvaFenPriority.Instance.Database, ids);
                        DA.SetData(0, ghElementQuantity);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during the solve becomes an error message carrying the exception
                // text and stack trace instead of propagating.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message + ex.StackTrace);
            }
        }
        public override Guid ComponentGuid { get { return new Guid("995DC141-4DA6-4017-B79E-30598991B9E5"); } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.Obsolete24; } }
    }
}
