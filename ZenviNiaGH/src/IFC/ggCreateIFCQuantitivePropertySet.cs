/*
 * Two Grasshopper components attach IFC property sets to IFC objects. The first is hidden from the
 * toolbar. It takes an existing property set and a list of object definitions, relates the set to
 * each occurrence or adds it to each type object, and records those links so ClearData can remove
 * them before the next solution. The second builds a new property set of up to four single-value
 * quantities (an area, two lengths, a volume), converts each from model units into a chosen length
 * unit, relates the set to one IFC object and outputs running totals. Both report any exception
 * thrown in SolveInstance as an error message.
 */
namespace ZenviNia.GH.IFC {
    public class prireVikAssignProperties_OBSOLETE : ggGHComp {
        /// <summary>
        /// These three lists run in parallel: each SolveInstance call that gets past its input
        /// checks appends one entry to each, so index i in all three refers to the same property
        /// set and the objects and types it was attached to.
        /// </summary>
        internal System.Collections.Generic.List<ZenviNia.Ifc.IfcPropertySetDefinition> mPropertySets = new System.Collections.Generic.List<ZenviNia.Ifc.IfcPropertySetDefinition>();
        internal System.Collections.Generic.List<System.Collections.Generic.List<ZenviNia.Ifc.IfcObjectDefinition>> mRelatedObjects = new System.Collections.Generic.List<System.Collections.Generic.List<ZenviNia.Ifc.IfcObjectDefinition>>();
        internal System.Collections.Generic.List<System.Collections.Generic.List<ZenviNia.Ifc.IfcTypeObject>> mRelatedTypes = new System.Collections.Generic.List<System.Collections.Generic.List<ZenviNia.Ifc.IfcTypeObject>>();
        public prireVikAssignProperties_OBSOLETE() : base(string.Concat(global::ao.bla, global::awn.uzl(85002)), global::awn.uzl(85016), global::awn.uzl(85024), global::ao.bkx, string.Concat(global::ao.blc, global::awn.uzl(85050))) {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure {
            get {
                // A hidden component is left off the toolbar, but definitions that already contain
                // it still load and run.
                return Grasshopper.Kernel.GH_Exposure.hidden;
            }
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager) {
            // Input 0 is a single property set; input 1 is a list of object definitions to receive
            // it.
            pManager.AddGenericParameter(global::awn.uzl(85198), global::awn.uzl(85205), global::awn.uzl(85203), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddGenericParameter(global::awn.uzl(85216), global::awn.uzl(85224), global::awn.uzl(85216), Grasshopper.Kernel.GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) {
            pManager.AddGenericParameter(global::awn.uzl(85238), global::awn.uzl(85130), global::awn.uzl(85128), Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA) {
            try {
                base.SolveInstance(DA);
                GH_IFCPropertySetDefinition propertySetGoo = null;
                // If either input is missing, the component produces no output and records nothing
                // for ClearData to undo.
                if (!DA.GetData<GH_IFCPropertySetDefinition>(0, ref propertySetGoo))
                    return;
                System.Collections.Generic.List<GH_IFCObjectDefinition> objectGoos = new System.Collections.Generic.List<GH_IFCObjectDefinition>();
                if (!DA.GetDataList<GH_IFCObjectDefinition>(1, objectGoos))
                    return;
                // The goo's Value may hold some other IFC entity, so the cast can yield null; that
                // case is reported as an error.
                ZenviNia.Ifc.IfcPropertySetDefinition propertySet = propertySetGoo.Value as ZenviNia.Ifc.IfcPropertySetDefinition;
                if (propertySet == null) {
                    base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, global::awn.uzl(84091));
                    return;
                }

                System.Collections.Generic.List<ZenviNia.Ifc.IfcTypeObject> relatedTypes = new System.Collections.Generic.List<ZenviNia.Ifc.IfcTypeObject>();
                System.Collections.Generic.List<ZenviNia.Ifc.IfcObjectDefinition> relatedObjects = new System.Collections.Generic.List<ZenviNia.Ifc.IfcObjectDefinition>();
                // Each goo's Value is cast to an object definition. A null entry would throw on
                // the database check below, and the catch block reports it.
                foreach(ZenviNia.Ifc.IfcObjectDefinition objectDefinition in objectGoos.ConvertAll<ZenviNia.Ifc.IfcObjectDefinition>(x => x.Value as ZenviNia.Ifc.IfcObjectDefinition)) {
                    // An object in a different database cannot reference the set directly, so a
                    // duplicate is made in that object's database. The variable is replaced, so
                    // later objects are compared against the copy's database, and the set held
                    // after the loop is the one recorded.
                    if (propertySet.Database.DatabaseId != objectDefinition.Database.DatabaseId)
                        propertySet = objectDefinition.Database.Factory.Duplicate<ZenviNia.Ifc.IfcPropertySetDefinition>(propertySet);
                    bool alreadyAssigned = false;
                    ZenviNia.Ifc.IfcObject ifcObject = objectDefinition as ZenviNia.Ifc.IfcObject;
                    // Occurrences are searched with the two-argument FindPropertySet overload;
                    // every other definition uses the one-argument overload. Either way, the match
                    // is by property set name.
                    if (ifcObject != null)
                        alreadyAssigned = ifcObject.FindPropertySet(propertySet.Name, false) != null;
                    else
                        alreadyAssigned = objectDefinition.FindPropertySet(propertySet.Name) != null;
                    // An object that already has a set of this name gets an error message and is
                    // skipped, and the remaining objects are still processed.
                    if (alreadyAssigned) {
                        base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, string.Concat(new string[] { objectDefinition.GetType().Name, global::awn.uzl(83096), objectDefinition.GlobalId, global::awn.uzl(83110), propertySet.Name, global::awn.uzl(83776) }));
                        continue;
                    }

                    ZenviNia.Ifc.IfcTypeObject typeObject = objectDefinition as ZenviNia.Ifc.IfcTypeObject;
                    // Type objects take the set into their own HasPropertySets collection instead
                    // of a relation, so ClearData must remove it from there.
                    if (typeObject != null) {
                        typeObject.HasPropertySets.Add(propertySet);
                        relatedTypes.Add(typeObject);
                        continue;
                    }

                    // Occurrences are linked through the set's relation, and the object is
                    // recorded so ClearData can remove it from that relation.
                    propertySet.RelateObjectDefinition(objectDefinition);
                    relatedObjects.Add(objectDefinition);
                }

                // Recorded even when both lists are empty, which keeps the three lists at equal
                // length.
                mPropertySets.Add(propertySet);
                mRelatedObjects.Add(relatedObjects);
                mRelatedTypes.Add(relatedTypes);
                // Only the first defining relation is output. If the set went to type objects only
                // and has no such relation, output 0 stays empty.
                if (propertySet.DefinesOccurrence.Count > 0)
                    DA.SetData(0, new GH_IFCEntity(System.Linq.Enumerable.First<ZenviNia.Ifc.IfcRelDefinesByProperties>(propertySet.DefinesOccurrence)));
            } catch (System.Exception ex) {
                // The message text includes the exception message and its stack trace.
                base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, string.Concat(global::awn.uzl(83790), ex.Message, ex.StackTrace));
            }
        }

        public override System.Guid ComponentGuid {
            get {
                return new System.Guid(global::awn.uzl(83944));
            }
        }

        protected override System.Drawing.Bitmap Icon {
            get {
                return ZenviNia.Properties.Resources.vgh;
            }
        }

        /// <summary>
        /// Undoes every recorded assignment, index by index, before the data is cleared for the
        /// next solution.
        /// </summary>
        public override void ClearData() {
            base.ClearData();
            for (int index = 0; index < mPropertySets.Count; index++) {
                ZenviNia.Ifc.IfcPropertySetDefinition propertySet = mPropertySets[index];
                // Objects are removed only from the first defining relation, the same one that
                // SolveInstance outputs.
                if (propertySet.DefinesOccurrence.Count > 0)
                    mRelatedObjects[index].ForEach(x => System.Linq.Enumerable.First<ZenviNia.Ifc.IfcRelDefinesByProperties>(propertySet.DefinesOccurrence).RelatedObjects.Remove(x));
                mRelatedTypes[index].ForEach(x => x.HasPropertySets.Remove(propertySet));
            }

            // The records are cleared so the same links are not removed a second time on the next
            // ClearData.
            mPropertySets.Clear();
            mRelatedObjects.Clear();
            mRelatedTypes.Clear();
        }
    }

    /// <summary>
    /// Builds one quantity property set per solve from a name and optional area, two lengths and a
    /// volume. It scales the inputs into the chosen unit, relates the set to one IFC object, and
    /// keeps running totals of the converted values.
    /// </summary>
    public class ggCreateIFCQuantitivePropertySet : ggGHComp {
        /// <summary>
        /// The four totals sum the converted values over every SolveInstance call since the last
        /// ClearData, so together they cover all items processed in one solution.
        /// </summary>
        private double mTotalArea;
        private double mTotalLengthA;
        private double mTotalLengthB;
        private double mTotalVolume;
        public ggCreateIFCQuantitivePropertySet() : base(string.Concat(global::ao.bla, global::awn.uzl(83878)), global::awn.uzl(83532), global::awn.uzl(83541), global::ao.bkx, string.Concat(global::ao.blc, global::awn.uzl(79661))) {
        }

        public override Grasshopper.Kernel.GH_Exposure Exposure {
            get {
                // Places the component in the fifth toolbar section and shows it only in the
                // overflow (obscure) area.
                return Grasshopper.Kernel.GH_Exposure.quinary | Grasshopper.Kernel.GH_Exposure.obscure;
            }
        }

        protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager) {
            // Input 0, the property set name, is the only required text input.
            pManager.AddTextParameter(global::awn.uzl(79673), global::awn.uzl(76305), global::awn.uzl(76313), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddTextParameter(global::awn.uzl(76342), global::awn.uzl(76339), global::awn.uzl(76337), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(74782), global::awn.uzl(74779), global::awn.uzl(74782), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(74777), global::awn.uzl(72013), global::awn.uzl(74777), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(72011), global::awn.uzl(71332), global::awn.uzl(72011), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(71330), global::awn.uzl(127523), global::awn.uzl(71330), Grasshopper.Kernel.GH_ParamAccess.item);
            ParamLength lengthParam = new ParamLength();
            // The length parameter's named values come from the enum names in declaration order,
            // so the integer read at input 6 casts straight to Units.Length.
            ggGHBasic.AddNamedValues(lengthParam, System.Enum.GetNames(typeof(Units.Length)));
            pManager.AddParameter(lengthParam, global::awn.uzl(127521), global::awn.uzl(127541), global::awn.uzl(127521), Grasshopper.Kernel.GH_ParamAccess.item);
            // Inputs 1 to 6 are optional. The geometry input added next is not listed here, so it
            // stays required.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager.AddGeometryParameter(global::awn.uzl(127539), global::awn.uzl(162217), global::awn.uzl(127539), Grasshopper.Kernel.GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager) {
            // Output 0 is the new property set entity; outputs 1 to 4 are the area, length A,
            // length B and volume totals.
            pManager.AddGenericParameter(global::awn.uzl(162234), global::awn.uzl(162004), global::awn.uzl(162656), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(162572), global::awn.uzl(159742), global::awn.uzl(162572), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(159678), global::awn.uzl(162004), global::awn.uzl(159678), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(159335), global::awn.uzl(159272), global::awn.uzl(158630), Grasshopper.Kernel.GH_ParamAccess.item);
            pManager.AddNumberParameter(global::awn.uzl(158282), global::awn.uzl(148697), global::awn.uzl(158282), Grasshopper.Kernel.GH_ParamAccess.item);
        }

        public override void ClearData() {
            // Resets the totals so accumulation restarts with each solution.
            mTotalArea = mTotalLengthA = mTotalLengthB = mTotalVolume = 0.0;
            base.ClearData();
        }

        protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA) {
            try {
                base.SolveInstance(DA);
                Grasshopper.Kernel.Types.GH_String name = null;
                // Without a name, nothing is built and no outputs are set.
                if (!DA.GetData<Grasshopper.Kernel.Types.GH_String>(0, ref name))
                    return;
                System.Collections.Generic.List<int> stepIds = new System.Collections.Generic.List<int>();
                // The defaults are the factory's SI units with factors of 1.0. These apply when
                // input 6 is missing or selects metres.
                ZenviNia.Ifc.IfcNamedUnit lengthUnit = belvaFenPriority.Instance.Database.Factory.SILength;
                ZenviNia.Ifc.IfcNamedUnit areaUnit = belvaFenPriority.Instance.Database.Factory.SIArea;
                ZenviNia.Ifc.IfcNamedUnit volumeUnit = belvaFenPriority.Instance.Database.Factory.SIVolume;
                double lengthFactor = 1.0;
                double areaFactor = 1.0;
                double volumeFactor = 1.0;
                int unitIndex = 0;
                // If the unit input is absent, the SI defaults and unit factors remain.
                if (DA.GetData<int>(6, ref unitIndex)) {
                    Units.Length unit = (Units.Length)unitIndex;
                    // Metres keeps the factory units, so no unit step ids are collected.
                    if (unit != Units.Length.m) {
                        if (unit == Units.Length.mm) {
                            // The factors give the size of one target unit in metres: 1 mm = 0.001
                            // m, 1 mm² = 1E-06 m², 1 mm³ = 1E-09 m³.
                            lengthFactor = 0.001;
                            areaFactor = 1E-06;
                            volumeFactor = 1E-09;
                            lengthUnit = new ZenviNia.Ifc.IfcSIUnit(belvaFenPriority.Instance.Database, ZenviNia.Ifc.IfcUnitEnum.LENGTHUNIT, ZenviNia.Ifc.IfcSIPrefix.MILLI, ZenviNia.Ifc.IfcSIUnitName.METRE);
                            areaUnit = new ZenviNia.Ifc.IfcSIUnit(belvaFenPriority.Instance.Database, ZenviNia.Ifc.IfcUnitEnum.AREAUNIT, ZenviNia.Ifc.IfcSIPrefix.MILLI, ZenviNia.Ifc.IfcSIUnitName.METRE);
                            volumeUnit = new ZenviNia.Ifc.IfcSIUnit(belvaFenPriority.Instance.Database, ZenviNia.Ifc.IfcUnitEnum.VOLUMEUNIT, ZenviNia.Ifc.IfcSIPrefix.MILLI, ZenviNia.Ifc.IfcSIUnitName.METRE);
                        } else if (unit == Units.Length.cm) {
                            lengthFactor = 0.01;
                            areaFactor = 0.0001;
                            volumeFactor = 1E-06;
                            lengthUnit = new ZenviNia.Ifc.IfcSIUnit(belvaFenPriority.Instance.Database, ZenviNia.Ifc.IfcUnitEnum.LENGTHUNIT, ZenviNia.Ifc.IfcSIPrefix.CENTI, ZenviNia.Ifc.IfcSIUnitName.METRE);
                            areaUnit = new ZenviNia.Ifc.IfcSIUnit(belvaFenPriority.Instance.Database, ZenviNia.Ifc.IfcUnitEnum.AREAUNIT, ZenviNia.Ifc.IfcSIPrefix.CENTI, ZenviNia.Ifc.IfcSIUnitName.METRE);
                            volumeUnit = new ZenviNia.Ifc.IfcSIUnit(belvaFenPriority.Instance.Database, ZenviNia.Ifc.IfcUnitEnum.VOLUMEUNIT, ZenviNia.Ifc.IfcSIPrefix.CENTI, ZenviNia.Ifc.IfcSIUnitName.METRE);
                        } else if (unit == Units.Length.inch) {
                            // Imperial units are built as conversion-based units, each wrapping a
                            // measure of its size in SI terms; every measure's StepId is collected
                            // along with the unit ids.
                            lengthFactor = 0.0254;
                            areaFactor = 0.000645;
                            volumeFactor = 1.6E-05;
                            ZenviNia.Ifc.IfcMeasureWithUnit measure = new ZenviNia.Ifc.IfcMeasureWithUnit(new ZenviNia.Ifc.IfcLengthMeasure(lengthFactor), belvaFenPriority.Instance.Database.Factory.SILength);
                            stepIds.Add(measure.StepId);
                            lengthUnit = new ZenviNia.Ifc.IfcConversionBasedUnit(ZenviNia.Ifc.IfcUnitEnum.LENGTHUNIT, global::awn.uzl(148666), measure);
                            // At this point areaUnit is still the factory SI area unit, so the
                            // area conversion measure is expressed in SI area. The same holds for
                            // volumeUnit below.
                            measure = new ZenviNia.Ifc.IfcMeasureWithUnit(new ZenviNia.Ifc.IfcAreaMeasure(areaFactor), areaUnit);
                            stepIds.Add(measure.StepId);
                            areaUnit = new ZenviNia.Ifc.IfcConversionBasedUnit(ZenviNia.Ifc.IfcUnitEnum.AREAUNIT, global::awn.uzl(149337), measure);
                            measure = new ZenviNia.Ifc.IfcMeasureWithUnit(new ZenviNia.Ifc.IfcVolumeMeasure(volumeFactor), volumeUnit);
                            stepIds.Add(measure.StepId);
                            volumeUnit = new ZenviNia.Ifc.IfcConversionBasedUnit(ZenviNia.Ifc.IfcUnitEnum.VOLUMEUNIT, global::awn.uzl(149443), measure);
                        } else if (unit == Units.Length.ft) {
                            lengthFactor = 0.3048;
                            areaFactor = 0.092903;
                            volumeFactor = 0.028317;
                            ZenviNia.Ifc.IfcMeasureWithUnit measure = new ZenviNia.Ifc.IfcMeasureWithUnit(new ZenviNia.Ifc.IfcLengthMeasure(lengthFactor), belvaFenPriority.Instance.Database.Factory.SILength);
                            stepIds.Add(measure.StepId);
                            lengthUnit = new ZenviNia.Ifc.IfcConversionBasedUnit(ZenviNia.Ifc.IfcUnitEnum.LENGTHUNIT, global::awn.uzl(149464), measure);
                            measure = new ZenviNia.Ifc.IfcMeasureWithUnit(new ZenviNia.Ifc.IfcAreaMeasure(areaFactor), areaUnit);
                            stepIds.Add(measure.StepId);
                            areaUnit = new ZenviNia.Ifc.IfcConversionBasedUnit(ZenviNia.Ifc.IfcUnitEnum.AREAUNIT, global::awn.uzl(149417), measure);
                            measure = new ZenviNia.Ifc.IfcMeasureWithUnit(new ZenviNia.Ifc.IfcVolumeMeasure(volumeFactor), volumeUnit);
                            stepIds.Add(measure.StepId);
                            volumeUnit = new ZenviNia.Ifc.IfcConversionBasedUnit(ZenviNia.Ifc.IfcUnitEnum.VOLUMEUNIT, global::awn.uzl(149001), measure);
                        }

                        // This is also reached for any enum value other than the four handled
                        // ones. In that case the factors stay 1.0, and the ids added are those of
                        // the factory SI units.
                        stepIds.Add(lengthUnit.StepId);
                        stepIds.Add(areaUnit.StepId);
                        stepIds.Add(volumeUnit.StepId);
                    }
                }

                // Converted value = input × model scale ÷ unit size. With mScaleFromCAD = 1 and
                // millimetres, lengthFactor = 1 / 0.001 = 1000, so a length of 2.5 becomes 2500.
                lengthFactor = ZenviNia.SolviFen.GGRhino.mScaleFromCAD / lengthFactor;
                // Area uses the squared scale. With scale 1 and millimetres, areaFactor = 1 /
                // 1E-06 = 1E+06, so 0.5 becomes 500000.
                areaFactor = ZenviNia.SolviFen.GGRhino.mScaleFromCAD * ZenviNia.SolviFen.GGRhino.mScaleFromCAD / areaFactor;
                // Volume scales with the cube of the model scale. When the unit is metres, the
                // factor stays 1.0, so only the model scale applies.
                volumeFactor = ZenviNia.SolviFen.GGRhino.mScaleFromCAD * ZenviNia.SolviFen.GGRhino.mScaleFromCAD * ZenviNia.SolviFen.GGRhino.mScaleFromCAD / volumeFactor;
                // Input 7 is required. Without it the method returns early, but only after the
                // unit entities above have been created.
                GH_IFCRoot root = new GH_IFCRoot();
                if (!DA.GetData<GH_IFCRoot>(7, ref root))
                    return;
                // The description defaults to an empty string when input 1 is not supplied.
                Grasshopper.Kernel.Types.GH_String description = new Grasshopper.Kernel.Types.GH_String("");
                DA.GetData<Grasshopper.Kernel.Types.GH_String>(1, ref description);
                Grasshopper.Kernel.Types.GH_Number area = new Grasshopper.Kernel.Types.GH_Number(0.0);
                Grasshopper.Kernel.Types.GH_Number lengthA = new Grasshopper.Kernel.Types.GH_Number(0.0);
                Grasshopper.Kernel.Types.GH_Number lengthB = new Grasshopper.Kernel.Types.GH_Number(0.0);
                Grasshopper.Kernel.Types.GH_Number volume = new Grasshopper.Kernel.Types.GH_Number(0.0);
                double value;
                System.Collections.Generic.List<ZenviNia.Ifc.IfcProperty> properties = new System.Collections.Generic.List<ZenviNia.Ifc.IfcProperty>();
                // Each quantity becomes a property only when its input is present. Its converted
                // value is also added to the running total.
                if (DA.GetData<Grasshopper.Kernel.Types.GH_Number>(2, ref area)) {
                    value = area.Value * areaFactor;
                    mTotalArea += value;
                    ZenviNia.Ifc.IfcAreaMeasure areaMeasure = new ZenviNia.Ifc.IfcAreaMeasure(value);
                    ZenviNia.Ifc.IfcProperty areaProperty = new ZenviNia.Ifc.IfcPropertySingleValue(belvaFenPriority.Instance.Database, global::awn.uzl(149026), areaMeasure, stepIds) {
                        Unit = areaUnit
                    };
                    properties.Add(areaProperty);
                }

                // Each total is output whether or not this solve supplied that quantity, so a
                // missing input repeats the previous total.
                DA.SetData(1, new Grasshopper.Kernel.Types.GH_Number(mTotalArea));
                if (DA.GetData<Grasshopper.Kernel.Types.GH_Number>(3, ref lengthA)) {
                    value = lengthA.Value * lengthFactor;
                    mTotalLengthA += value;
                    ZenviNia.Ifc.IfcLengthMeasure lengthMeasureA = new ZenviNia.Ifc.IfcLengthMeasure(value);
                    ZenviNia.Ifc.IfcProperty lengthPropertyA = new ZenviNia.Ifc.IfcPropertySingleValue(belvaFenPriority.Instance.Database, global::awn.uzl(149199), lengthMeasureA, stepIds) {
                        Unit = lengthUnit
                    };
                    properties.Add(lengthPropertyA);
                }

                DA.SetData(2, new Grasshopper.Kernel.Types.GH_Number(mTotalLengthA));
                if (DA.GetData<Grasshopper.Kernel.Types.GH_Number>(4, ref lengthB)) {
                    value = lengthB.Value * lengthFactor;
                    mTotalLengthB += value;
                    ZenviNia.Ifc.IfcLengthMeasure lengthMeasureB = new ZenviNia.Ifc.IfcLengthMeasure(value);
                    ZenviNia.Ifc.IfcProperty lengthPropertyB = new ZenviNia.Ifc.IfcPropertySingleValue(belvaFenPriority.Instance.Database, global::awn.uzl(149205), lengthMeasureB, stepIds) {
                        Unit = lengthUnit
                    };
                    properties.Add(lengthPropertyB);
                }

                DA.SetData(3, new Grasshopper.Kernel.Types.GH_Number(mTotalLengthB));
                // Volume goes through the same steps as the area and lengths above, using the
                // cubed-scale factor.
                if (DA.GetData<Grasshopper.Kernel.Types.GH_Number>(5, ref volume)) {
                    value = volume.Value * volumeFactor;
                    mTotalVolume += value;
                    ZenviNia.Ifc.IfcVolumeMeasure volumeMeasure = new ZenviNia.Ifc.IfcVolumeMeasure(value);
                    ZenviNia.Ifc.IfcProperty volumeProperty = new ZenviNia.Ifc.IfcPropertySingleValue(belvaFenPriority.Instance.Database, global::awn.uzl(149218), volumeMeasure, stepIds) {
                        Unit = volumeUnit
                    };
                    properties.Add(volumeProperty);
                }

                DA.SetData(4, new Grasshopper.Kernel.Types.GH_Number(mTotalVolume));
                // The set is built even when no quantity inputs were given, in which case the
                // property list is empty.
                ZenviNia.Ifc.IfcPropertySet propertySet = new ZenviNia.Ifc.IfcPropertySet(name.Value, properties, stepIds) {
                    Description = description.Value
                };
                // The direct cast throws if the input wraps an entity that is not an IfcObject;
                // the catch block reports that as an error.
                propertySet.RelateObjectDefinition((ZenviNia.Ifc.IfcObject)root.Value);
                GH_IFCEntity entity = new GH_IFCEntity(propertySet);
                // The database and the collected step ids are passed to setData only after the
                // property set and its relation exist.
                setData(belvaFenPriority.Instance.Database, stepIds);
                DA.SetData(0, entity);
            } catch (System.Exception ex) {
                // The message text includes the exception message and its stack trace.
                base.AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Error, string.Concat(global::awn.uzl(149234), ex.Message, ex.StackTrace));
            }
        }

        public override System.Guid ComponentGuid {
            get {
                return new System.Guid(global::awn.uzl(147962));
            }
        }

        protected override System.Drawing.Bitmap Icon {
            get {
                return ZenviNia.Properties.Resources.vgh;
            }
        }
    }
}
