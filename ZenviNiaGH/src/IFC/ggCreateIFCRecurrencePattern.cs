/*
 * Grasshopper component that builds an IFC recurrence pattern in the database of
 * belvaFenPriority.Instance and outputs it wrapped as GH_IFCRecurrencePattern. The database
 * release is checked first: under IFC2x3 the component reports an error and stops before base
 * processing runs. Otherwise the pattern is created with its recurrence type. Each optional list
 * or number input that yields data is then appended or assigned to the matching pattern field, and
 * setData is called before output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNia.Ifc;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using GH_IO.Types;

namespace ZenviNia.GH.IFC
{
    public class ggCreateIFCRecurrencePattern : ggGHComp
    {
        public ggCreateIFCRecurrencePattern() : base("vBFNLLsXpLdaTLQtfukdsDSuqwcCgkqnthtgmRWpaevixRHjfyc", "Recurrence Pattern", "Create IFC Recurrence Pattern", "IFC", "Factory") 
        {        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            string[] names = Enum.GetNames(typeof(IfcRecurrenceTypeEnum));
            // The Type input defaults to 1. Its description lists the IfcRecurrenceTypeEnum names,
            // and ggGHBasic.AddNamedValues receives the same array.
            int i = pManager.AddIntegerParameter("vBuUNPCImGEgzkpVXkJDvyihkVDYqsTNWf", "Type", "Recurrence Type" + ggGHBasic.ListPaths(names), GH_ParamAccess.item, 1);
            ggGHBasic.AddNamedValues((pManager[i] as Param_Integer), names);
            pManager.AddIntegerParameter("qQzwBZYgIVRcLlimdZ2UOsKyHhxlNrxhgagjrHgLNlXXkQDrHtI", "DayComponent", "Day Component", GH_ParamAccess.list);
            pManager.AddIntegerParameter("hogQaQvTNhT5rHFx3DFPGhPggqR44chztPkqsKrsYpfm7U6ghOq", "WeekdayComponent", "Weekday Component", GH_ParamAccess.list);
            pManager.AddIntegerParameter("kbqO42H7SuXxYh5hLRlXEYq5hA7grjEsgC3QMX3oWi8In0S2L0O", "MonthComponent", "Month Component", GH_ParamAccess.list);
            pManager.AddIntegerParameter("1uUxdj0iqSA06zvQKhWAwdc55qpFW1XX0R0NQGZ2SWIsWF4Fz6Z", "Position", "Position", GH_ParamAccess.item);
            pManager.AddIntegerParameter("mhMKeVtQLYbzYaFrqcs65lnX3C5cRf2tuzkJcTx5MPtZGAm5Ivm", "IfcInteger", "Interval", GH_ParamAccess.item);
            pManager.AddIntegerParameter("2c3qzzxrNLh8bVAEf4wmEtOIgGKJy4onUFxLpR78eIyqFcuQWeQ", "Occurrences", "Occurrences", GH_ParamAccess.item);
            pManager.AddGenericParameter("q4pkyROOf9rW1jsRvaF3GqRGiqpxkOLmAoA8bCU6tWuR2gXF7cp", "TimePeriods", "Time Periods", GH_ParamAccess.list);
            // Every input except Type (index 0) is marked optional.
            pManager[7].Optional = pManager[6].Optional = pManager[5].Optional = pManager[4].Optional = pManager[3].Optional = pManager[2].Optional = pManager[1].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager) { pManager.AddGenericParameter("2JoUO1VpTjm8mD6qbUAxrkxBfGWdLliMloLkJL9tc8ma5QYWLvw", "Recurrence Pattern", "Recurrence Pattern", GH_ParamAccess.item); }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            ReleaseVersion version = belvaFenPriority.Instance.Database.mRelease;
            if (version == ReleaseVersion.IFC2x3)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Recurrence Pattern Only available in IFC4");
                return;
            }
            base.SolveInstance(DA);
            int intType = 0;
            IfcRecurrenceTypeEnum type = IfcRecurrenceTypeEnum.WEEKLY;
            // WEEKLY is kept only when no Type value is read; an integer that is read is converted
            // straight to the enum by its underlying value.
            if (DA.GetData(0, ref intType))
            { try { type = (IfcRecurrenceTypeEnum)intType; } catch { } }
            List<int> dayComponent = new List<int>(), weekdayComponent = new List<int>(), monthComponent = new List<int>();
            // These locals only receive GetData results. When an input has no data, the matching
            // pattern field is left untouched rather than set to these values.
            int position = 0, interval = 1, occurs = 1;
            // The pattern is created with its type before any list is read, so the inputs below
            // extend the pattern's own collections.
            IfcRecurrencePattern pattern = new IfcRecurrencePattern(belvaFenPriority.Instance.Database, type);
            if (DA.GetDataList(1, dayComponent))
                pattern.mDayComponent.AddRange(dayComponent);
            if (DA.GetDataList(2, weekdayComponent))
                pattern.mWeekdayComponent.AddRange(weekdayComponent);
            if (DA.GetDataList(3, monthComponent))
                pattern.mMonthComponent.AddRange(monthComponent);
            if (DA.GetData(4, ref position))
                pattern.mPosition = position;
            if (DA.GetData(5, ref interval))
                pattern.mInterval = interval;
            if (DA.GetData(6, ref occurs))
                pattern.mOccurrences = occurs;
            List<GH_IFCTimePeriod> timePeriods = new List<GH_IFCTimePeriod>();
            if (DA.GetDataList(7, timePeriods))
                pattern.mTimePeriods.AddRange(timePeriods.Select(x => x.Value as IfcTimePeriod));

            setData(pattern);
            DA.SetData(0, new GH_IFCRecurrencePattern(pattern));
        }

        public override Guid ComponentGuid { get { return new Guid("gyD6sw7mkzziAl2zIFBv6rohuWmpyclCO"); } }
        protected override System.Drawing.Bitmap Icon { get { return ZenviNia.Properties.Resources.IFCRecurrencePattern; } }
    }
}
