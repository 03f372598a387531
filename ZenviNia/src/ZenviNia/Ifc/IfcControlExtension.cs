/*
 * Models the control entities that schedule work, time and costs, and converts each of them to and
 * from STEP text for IFC2x3 and IFC4. Each BuildStringSTEP appends its fields after the base
 * class's text, and each ParseStep reads them in that same order while advancing the shared pos.
 * Many methods branch on the release: IFC2x3 lays out identifiers, durations and types differently
 * from IFC4. The static helpers duplicate, dateTime and parseDateTime in IfcWorkControl handle
 * date values for the other classes as well. IfcScheduleTimeControl returns null instead of text
 * from IFC4 on; IfcWorkCalendar and IfcRecurrencePattern return null before IFC4.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	public enum IfcWorkControlTypeEnum { ACTUAL, BASELINE, PLANNED, USERDEFINED, NOTDEFINED };
	public enum IfcWorkPlanTypeEnum { ACTUAL, BASELINE, PLANNED, USERDEFINED, NOTDEFINED };
	public enum IfcWorkScheduleTypeEnum { ACTUAL, BASELINE, PLANNED, USERDEFINED, NOTDEFINED };
	public enum IfcCostScheduleTypeEnum { BUDGET, COSTPLAN, ESTIMATE, TENDER, PRICEDBILLOFQUANTITIES, UNPRICEDBILLOFQUANTITIES, SCHEDULEOFRATES, USERDEFINED, NOTDEFINED };
	public enum IfcWorkCalendarTypeEnum { FIRSTSHIFT, SECONDSHIFT, THIRDSHIFT, USERDEFINED, NOTDEFINED };
	public enum IfcRecurrenceTypeEnum { DAILY, WEEKLY, MONTHLY_BY_DAY_OF_MONTH, MONTHLY_BY_POSITION, BY_DAY_COUNT, BY_WEEKDAY_COUNT, YEARLY_BY_DAY_OF_MONTH, YEARLY_BY_POSITION };

	/// <summary>
	/// A plan or schedule of work: created when and by whom, for what purpose, and when it runs.
	/// IFC2x3 writes its identifier first, its duration and float as time measures, its dates as
	/// date and time entities and its type at the end; IFC4 writes dates and durations as text.
	/// </summary>
	[Serializable]
	public abstract partial class IfcWorkControl : IfcControl
	{
		/// <summary>
		/// A date field holds either an entity, written as a link, or an IfcDateTime text value;
		/// null is written as "$".
		/// </summary>
		internal IfcDateTimeSelect mCreationDate = null, mStartTime = null, mFinishTime = null;
		internal SET<IfcPerson> mCreators = new SET<IfcPerson>();
		internal string mPurpose = "";
		internal IfcDuration mDuration = null, mTotalFloat = null;
		/// <summary>
		/// The control type and user-defined type are written and read only for IFC2x3; from IFC4
		/// on the subclasses write their own PredefinedType instead.
		/// </summary>
		internal IfcWorkControlTypeEnum mWorkControlType = IfcWorkControlTypeEnum.NOTDEFINED;
		internal string mUserDefinedControlType = "";
		public IfcDateTimeSelect CreationDate { get { return mCreationDate; } set { mCreationDate = value; } }
		public SET<IfcPerson> Creators { get { return mCreators; } }
		public string Purpose { get { return mPurpose; } set { mPurpose = value ?? ""; } }
		public IfcDuration Duration { get { return mDuration; } set { mDuration = value; } }
		public IfcDuration TotalFloat { get { return mTotalFloat; } set { mTotalFloat = value; } }
		public IfcDateTimeSelect StartTime { get { return mStartTime; } set { mStartTime = value; } }
		public IfcDateTimeSelect FinishTime { get { return mFinishTime; } set { mFinishTime = value; } }

		protected IfcWorkControl() : base() { }
		protected IfcWorkControl(DatabaseIfc db, IfcWorkControl c, DuplicateOptions options) : base(db, c, options)
		{
			// Date entities and creators are duplicated into db through its factory, while the
			// durations, purpose and types are assigned directly.
			mCreationDate = duplicate(db, c.mCreationDate, options);
			mCreators.AddRange(c.mCreators.Select(x => db.Factory.Duplicate(x, options)));
			mPurpose = c.mPurpose;
			mDuration = c.mDuration;
			mTotalFloat = c.mTotalFloat;
			mStartTime = duplicate(db, c.mStartTime, options);
			mFinishTime = duplicate(db, c.mFinishTime, options);
			mWorkControlType = c.mWorkControlType;
			mUserDefinedControlType = c.mUserDefinedControlType;
		}
		/// <summary>
		/// A work control created now, starting now.
		/// </summary>
		protected IfcWorkControl(DatabaseIfc db) : base(db)
		{
			// Each line reads DateTime.Now separately, so creation and start can differ by the
			// time that passes between the two calls.
			mCreationDate = IfcDateTime.CreateDateTimeSelect(db, DateTime.Now, null);
			mStartTime = IfcDateTime.CreateDateTimeSelect(db, DateTime.Now, null);
		}
		/// <summary>
		/// A work control created now by the creators, for the purpose, of the duration and
		/// float, starting and finishing then (a finish of DateTime.MinValue is unset); the ids of
		/// the new date entities (IFC2x3) are added to lines.
		/// </summary>
		protected IfcWorkControl(DatabaseIfc db, List<IfcPerson> creators, string purpose, IfcDuration duration, IfcDuration totalFloat, DateTime start, DateTime finish, List<int> lines) : base(db)
		{
			mCreationDate = IfcDateTime.CreateDateTimeSelect(db, DateTime.Now, lines);
			mCreators.AddRange(creators);
			// Purpose is set through the property, so a null purpose is stored as empty.
			Purpose = purpose;
			mDuration = duration;
			mTotalFloat = totalFloat;
			mStartTime = IfcDateTime.CreateDateTimeSelect(db, start, lines);
			if (finish != DateTime.MinValue)
				mFinishTime = IfcDateTime.CreateDateTimeSelect(db, finish, lines);
		}
		internal static IfcDateTimeSelect duplicate(DatabaseIfc db, IfcDateTimeSelect d, DuplicateOptions options)
		{
			// A value backed by an entity is duplicated into db and cast back to the select type;
			// any other value, null included, is returned as it is.
			return d is BaseClassIfc entity ? db.Factory.Duplicate(entity, options) as IfcDateTimeSelect : d;
		}
		internal static string dateTime(IfcDateTimeSelect d)
		{
			// An entity is written as its step id, so StepId 12 gives "#12". An IfcDateTime that
			// is not an entity becomes its encoded text in single quotes. Anything else, null
			// included, becomes "$". The entity test runs first.
			if (d is BaseClassIfc entity)
				return "#" + entity.StepId;
			return d is IfcDateTime text ? "'" + ParserSTEP.Encode(text.ValueString) + "'" : "$";
		}
		internal static IfcDateTimeSelect parseDateTime(string str, ref int pos, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads one raw field and picks the form by its first character. "#12" looks up id 12
			// in dictionary and keeps the result only if it is an IfcDateTimeSelect; otherwise the
			// as cast gives null. A quoted field loses its outer quotes and is decoded into a new
			// IfcDateTime. "$" or any other field gives null. The length test keeps a lone quote
			// from reaching Substring with a negative length.
			string field = ParserSTEP.StripField(str, ref pos, len);
			if (field.StartsWith("#"))
				return IfcRelationship.link<BaseClassIfc>(dictionary, int.Parse(field.Substring(1))) as IfcDateTimeSelect;
			if (field.Length > 1 && field[0] == '\'')
				return new IfcDateTime(ParserSTEP.Decode(field.Substring(1, field.Length - 2)));
			return null;
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 puts the identification first after the base attributes and falls back to the
			// step id when it is empty: entity 57 with no identification writes '57'. Null
			// durations become "$" and others the number from Value. The control type is always
			// written, even when NOTDEFINED.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",'" + ParserSTEP.Encode(string.IsNullOrEmpty(mIdentification) ? StepId.ToString() : mIdentification) + "'," + dateTime(mCreationDate) + "," +
					GeometryStep.OptionalLinks(mCreators) + "," + GeometryStep.Text(mPurpose) + "," + (mDuration == null ? "$" : ParserSTEP.DoubleToString(mDuration.Value)) + "," +
					(mTotalFloat == null ? "$" : ParserSTEP.DoubleToString(mTotalFloat.Value)) + "," + dateTime(mStartTime) + "," + dateTime(mFinishTime) + "," + GeometryStep.Enum(mWorkControlType) + "," + GeometryStep.Text(mUserDefinedControlType);
			// IFC4 leaves out identification, control type and user-defined type. Durations go
			// through IfcSchedulingTime.duration, and the subclass then appends its predefined
			// type.
			return base.BuildStringSTEP(release) + "," + dateTime(mCreationDate) + "," + GeometryStep.OptionalLinks(mCreators) + "," + GeometryStep.Text(mPurpose) + "," + IfcSchedulingTime.duration(mDuration) + "," +
				IfcSchedulingTime.duration(mTotalFloat) + "," + dateTime(mStartTime) + "," + dateTime(mFinishTime);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Only IFC2x3 carries the identification here, ahead of the creation date, matching
			// the order in BuildStringSTEP.
			if (release < ReleaseVersion.IFC4)
				mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mCreationDate = parseDateTime(str, ref pos, len, dictionary);
			mCreators.AddRange(GeometryStep.Links<IfcPerson>(str, ref pos, len, dictionary));
			mPurpose = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			if (release < ReleaseVersion.IFC4)
			{
				// Both numbers are stripped before either is tested, keeping pos in order. A NaN
				// result leaves that duration null, which BuildStringSTEP writes back as "$".
				double duration = ParserSTEP.StripDouble(str, ref pos, len), totalFloat = ParserSTEP.StripDouble(str, ref pos, len);
				if (!double.IsNaN(duration))
					mDuration = new IfcDuration() { Seconds = duration };
				if (!double.IsNaN(totalFloat))
					mTotalFloat = new IfcDuration() { Seconds = totalFloat };
			}
			else
			{
				mDuration = IfcSchedulingTime.parseDuration(str, ref pos, len);
				mTotalFloat = IfcSchedulingTime.parseDuration(str, ref pos, len);
			}
			mStartTime = parseDateTime(str, ref pos, len, dictionary);
			mFinishTime = parseDateTime(str, ref pos, len, dictionary);
			// The trailing control type and user-defined type exist only in the IFC2x3 layout.
			if (release < ReleaseVersion.IFC4)
			{
				mWorkControlType = GeometryStep.ParseEnum(str, ref pos, len, IfcWorkControlTypeEnum.NOTDEFINED);
				mUserDefinedControlType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			}
		}
	}
	[Serializable]
	public partial class IfcWorkPlan : IfcWorkControl
	{
		internal IfcWorkPlanTypeEnum mPredefinedType = IfcWorkPlanTypeEnum.NOTDEFINED;
		public IfcWorkPlanTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWorkPlan() : base() { }
		internal IfcWorkPlan(DatabaseIfc db, IfcWorkPlan p, DuplicateOptions options) : base(db, p, options) { mPredefinedType = p.mPredefinedType; }
		public IfcWorkPlan(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// lines must not be null here: after the base constructor has run, the plan adds its own
		/// step id, so that id follows whatever the base added for the dates.
		/// </summary>
		public IfcWorkPlan(DatabaseIfc db, List<IfcPerson> creators, string purpose, IfcDuration duration, IfcDuration totalFloat, DateTime start, DateTime finish, IfcWorkPlanTypeEnum type, List<int> lines)
			: base(db, creators, purpose, duration, totalFloat, start, finish, lines) { mPredefinedType = type; lines.Add(StepId); }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// From IFC4 on, the predefined type is appended after the IfcWorkControl fields, with
			// NOTDEFINED written as "$" and parsed back as NOTDEFINED. IFC2x3 relies on the base's
			// control type instead.
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : "," + (mPredefinedType == IfcWorkPlanTypeEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcWorkPlanTypeEnum.NOTDEFINED);
		}
	}
	[Serializable]
	public partial class IfcWorkSchedule : IfcWorkControl
	{
		internal IfcWorkScheduleTypeEnum mPredefinedType = IfcWorkScheduleTypeEnum.NOTDEFINED;
		public IfcWorkScheduleTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWorkSchedule() : base() { }
		internal IfcWorkSchedule(DatabaseIfc db, IfcWorkSchedule s, DuplicateOptions options) : base(db, s, options) { mPredefinedType = s.mPredefinedType; }
		public IfcWorkSchedule(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// The same rule as for IfcWorkPlan: the type exists only from IFC4 on, and NOTDEFINED
			// is written as "$".
			return base.BuildStringSTEP(release) + (release < ReleaseVersion.IFC4 ? "" : "," + (mPredefinedType == IfcWorkScheduleTypeEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mPredefinedType)));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release >= ReleaseVersion.IFC4)
				mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcWorkScheduleTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// IFC2x3: the times of a task, assigned to it by IfcRelAssignsTasks. Dates are date and time
	/// entities, durations and floats time measures in seconds.
	/// </summary>
	[Serializable]
	public partial class IfcScheduleTimeControl : IfcControl
	{
		internal IfcDateTimeSelect mActualStart = null, mEarlyStart = null, mLateStart = null, mScheduleStart = null, mActualFinish = null, mEarlyFinish = null, mLateFinish = null, mScheduleFinish = null, mStatusTime = null;
		/// <summary>
		/// Every number starts as NaN, the value this class treats as unset.
		/// </summary>
		internal double mScheduleDuration = double.NaN, mActualDuration = double.NaN, mRemainingTime = double.NaN, mFreeFloat = double.NaN, mTotalFloat = double.NaN, mStartFloat = double.NaN, mFinishFloat = double.NaN, mCompletion = double.NaN;
		internal IfcLogicalEnum mIsCritical = IfcLogicalEnum.UNKNOWN;
		public IfcDateTimeSelect ActualStart { get { return mActualStart; } set { mActualStart = value; } }
		public IfcDateTimeSelect ScheduleStart { get { return mScheduleStart; } set { mScheduleStart = value; } }
		public IfcDateTimeSelect ActualFinish { get { return mActualFinish; } set { mActualFinish = value; } }
		public IfcDateTimeSelect ScheduleFinish { get { return mScheduleFinish; } set { mScheduleFinish = value; } }
		public double ScheduleDuration { get { return mScheduleDuration; } set { mScheduleDuration = value; } }
		public IfcDateTimeSelect EarlyStart { get { return mEarlyStart; } set { mEarlyStart = value; } }
		public IfcDateTimeSelect EarlyFinish { get { return mEarlyFinish; } set { mEarlyFinish = value; } }
		public IfcDateTimeSelect LateStart { get { return mLateStart; } set { mLateStart = value; } }
		public IfcDateTimeSelect LateFinish { get { return mLateFinish; } set { mLateFinish = value; } }
		public double ActualDuration { get { return mActualDuration; } set { mActualDuration = value; } }
		/// <summary>
		/// The getter gives true only for TRUE, so UNKNOWN and FALSE both read as false. The setter
		/// stores only TRUE or FALSE, so UNKNOWN survives only while the flag is never set, or when
		/// it comes from parsing or duplication.
		/// </summary>
		public bool IsCritical { get { return mIsCritical == IfcLogicalEnum.TRUE; } set { mIsCritical = value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE; } }

		internal IfcScheduleTimeControl() : base() { }
		internal IfcScheduleTimeControl(DatabaseIfc db, IfcScheduleTimeControl c, DuplicateOptions options) : base(db, c, options)
		{
			// All nine dates follow IfcWorkControl.duplicate: entities are duplicated into db and
			// other values are kept as they are. The numbers and the logical are assigned
			// directly.
			Func<IfcDateTimeSelect, IfcDateTimeSelect> date = d => IfcWorkControl.duplicate(db, d, options);
			mActualStart = date(c.mActualStart); mEarlyStart = date(c.mEarlyStart); mLateStart = date(c.mLateStart); mScheduleStart = date(c.mScheduleStart);
			mActualFinish = date(c.mActualFinish); mEarlyFinish = date(c.mEarlyFinish); mLateFinish = date(c.mLateFinish); mScheduleFinish = date(c.mScheduleFinish); mStatusTime = date(c.mStatusTime);
			mScheduleDuration = c.mScheduleDuration; mActualDuration = c.mActualDuration; mRemainingTime = c.mRemainingTime; mFreeFloat = c.mFreeFloat; mTotalFloat = c.mTotalFloat;
			mStartFloat = c.mStartFloat; mFinishFloat = c.mFinishFloat; mCompletion = c.mCompletion; mIsCritical = c.mIsCritical;
		}
		public IfcScheduleTimeControl(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// From IFC4 on, this method returns null instead of text. The IFC2x3 layout is eight
			// dates (actual, early, late and scheduled start, then the same four finishes), five
			// numbers, the critical flag, the status time and three more numbers.
			if (release >= ReleaseVersion.IFC4)
				return null;
			return base.BuildStringSTEP(release) + "," + IfcWorkControl.dateTime(mActualStart) + "," + IfcWorkControl.dateTime(mEarlyStart) + "," + IfcWorkControl.dateTime(mLateStart) + "," + IfcWorkControl.dateTime(mScheduleStart) + "," +
				IfcWorkControl.dateTime(mActualFinish) + "," + IfcWorkControl.dateTime(mEarlyFinish) + "," + IfcWorkControl.dateTime(mLateFinish) + "," + IfcWorkControl.dateTime(mScheduleFinish) + "," +
				ParserSTEP.DoubleOptionalToString(mScheduleDuration) + "," + ParserSTEP.DoubleOptionalToString(mActualDuration) + "," + ParserSTEP.DoubleOptionalToString(mRemainingTime) + "," +
				ParserSTEP.DoubleOptionalToString(mFreeFloat) + "," + ParserSTEP.DoubleOptionalToString(mTotalFloat) + "," + GeometryStep.OptionalBoolean(mIsCritical) + "," + IfcWorkControl.dateTime(mStatusTime) + "," +
				ParserSTEP.DoubleOptionalToString(mStartFloat) + "," + ParserSTEP.DoubleOptionalToString(mFinishFloat) + "," + ParserSTEP.DoubleOptionalToString(mCompletion);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Reads the same eighteen fields in the order they are written; moving any line shifts
			// every later field.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mActualStart = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mEarlyStart = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mLateStart = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mScheduleStart = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mActualFinish = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mEarlyFinish = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mLateFinish = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mScheduleFinish = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mScheduleDuration = ParserSTEP.StripDouble(str, ref pos, len);
			mActualDuration = ParserSTEP.StripDouble(str, ref pos, len);
			mRemainingTime = ParserSTEP.StripDouble(str, ref pos, len);
			mFreeFloat = ParserSTEP.StripDouble(str, ref pos, len);
			mTotalFloat = ParserSTEP.StripDouble(str, ref pos, len);
			mIsCritical = GeometryStep.ParseLogical(str, ref pos, len);
			mStatusTime = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mStartFloat = ParserSTEP.StripDouble(str, ref pos, len);
			mFinishFloat = ParserSTEP.StripDouble(str, ref pos, len);
			mCompletion = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// A calendar of work (IFC4): its working and exception times; the processes it controls.
	/// </summary>
	[Serializable]
	public partial class IfcWorkCalendar : IfcControl
	{
		internal SET<IfcWorkTime> mWorkingTimes = new SET<IfcWorkTime>(), mExceptionTimes = new SET<IfcWorkTime>();
		internal IfcWorkCalendarTypeEnum mPredefinedType = IfcWorkCalendarTypeEnum.NOTDEFINED;
		public IfcWorkCalendarTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcWorkCalendar() : base() { }
		internal IfcWorkCalendar(DatabaseIfc db, IfcWorkCalendar c, DuplicateOptions options) : base(db, c, options)
		{
			// Working and exception times are duplicated into db entry by entry through the
			// factory.
			mWorkingTimes.AddRange(c.mWorkingTimes.Select(x => db.Factory.Duplicate(x, options)));
			mExceptionTimes.AddRange(c.mExceptionTimes.Select(x => db.Factory.Duplicate(x, options)));
			mPredefinedType = c.mPredefinedType;
		}
		public IfcWorkCalendar(DatabaseIfc db, string name, IfcWorkCalendarTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }

		/// <summary>
		/// The object joins what the calendar controls.
		/// </summary>
		public void Assign(IfcObjectDefinition o)
		{
			// With no control relationship yet, a new IfcRelAssignsToControl is made from this
			// calendar and the object. Otherwise the object is added to the first relationship
			// only, and only when it is not already there; later relationships are not examined.
			if (mControls.Count == 0)
				new IfcRelAssignsToControl(this, o);
			else if (!mControls.First().RelatedObjects.Contains(o))
				mControls.First().RelatedObjects.Add(o);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Before IFC4 no text is built. Otherwise the working and exception times follow the
			// base fields, then the type, with NOTDEFINED written as "$".
			return release < ReleaseVersion.IFC4 ? null : base.BuildStringSTEP(release) + "," + GeometryStep.OptionalLinks(mWorkingTimes) + "," + GeometryStep.OptionalLinks(mExceptionTimes) + "," +
				(mPredefinedType == IfcWorkCalendarTypeEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The two sets are read in the same order they are written, and parsed entries are
			// appended to whatever the sets already hold.
			mWorkingTimes.AddRange(GeometryStep.Links<IfcWorkTime>(str, ref pos, len, dictionary));
			mExceptionTimes.AddRange(GeometryStep.Links<IfcWorkTime>(str, ref pos, len, dictionary));
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcWorkCalendarTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// A time of work (IFC4): recurring by its pattern between its start and finish dates (unset: DateTime.MinValue).
	/// </summary>
	[Serializable]
	public partial class IfcWorkTime : IfcSchedulingTime
	{
		internal IfcRecurrencePattern mRecurrencePattern = null;
		internal DateTime mStartDate = DateTime.MinValue, mFinishDate = DateTime.MinValue;
		public IfcRecurrencePattern RecurrencePattern { get { return mRecurrencePattern; } set { mRecurrencePattern = value; } }
		public DateTime StartDate { get { return mStartDate; } set { mStartDate = value; } }
		public DateTime FinishDate { get { return mFinishDate; } set { mFinishDate = value; } }

		internal IfcWorkTime() : base() { }
		/// <summary>
		/// The base copy is made without options. The recurrence pattern, when present, is
		/// duplicated through the factory with them, and the two DateTime values are copied.
		/// </summary>
		internal IfcWorkTime(DatabaseIfc db, IfcWorkTime t, DuplicateOptions options) : base(db, t)
		{
			if (t.mRecurrencePattern != null)
				mRecurrencePattern = db.Factory.Duplicate(t.mRecurrencePattern, options);
			mStartDate = t.mStartDate;
			mFinishDate = t.mFinishDate;
		}
		public IfcWorkTime(DatabaseIfc db) : base(db) { }

		/// <summary>
		/// DateTime.MinValue is written as "$"; any other date is quoted as the text IfcDate gives
		/// for it.
		/// </summary>
		private static string date(DateTime d) { return d == DateTime.MinValue ? "$" : "'" + new IfcDate(d).ValueString + "'"; }
		private static DateTime parseDate(string str, ref int pos, int len)
		{
			string s = ParserSTEP.StripString(str, ref pos, len);
			// An empty or null string gives DateTime.MinValue. Other text is parsed with the
			// invariant culture, so reading does not depend on the machine's locale. Text that
			// DateTime.Parse cannot read throws FormatException.
			return string.IsNullOrEmpty(s) ? DateTime.MinValue : DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// A null from the base class is passed on, so no text is built whenever
			// IfcSchedulingTime builds none. Otherwise the pattern link and the start and finish
			// dates follow.
			return str == null ? null : str + "," + GeometryStep.Link(mRecurrencePattern) + "," + date(mStartDate) + "," + date(mFinishDate);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			mRecurrencePattern = GeometryStep.Link<IfcRecurrencePattern>(str, ref pos, len, dictionary);
			mStartDate = parseDate(str, ref pos, len);
			mFinishDate = parseDate(str, ref pos, len);
		}
	}
	/// <summary>
	/// How a time recurs (IFC4): its kind, the days, weekdays and months it falls on, its
	/// position, interval and count (0: unset) and the time periods of each day.
	/// </summary>
	[Serializable]
	public partial class IfcRecurrencePattern : BaseClassIfc
	{
		/// <summary>
		/// WEEKLY is both the initial type and the value ParseEnum falls back to.
		/// </summary>
		internal IfcRecurrenceTypeEnum mRecurrenceType = IfcRecurrenceTypeEnum.WEEKLY;
		internal List<int> mDayComponent = new List<int>(), mWeekdayComponent = new List<int>(), mMonthComponent = new List<int>();
		internal int mPosition = 0, mInterval = 0, mOccurrences = 0;
		internal List<IfcTimePeriod> mTimePeriods = new List<IfcTimePeriod>();

		internal IfcRecurrencePattern() : base() { }
		internal IfcRecurrencePattern(DatabaseIfc db, IfcRecurrencePattern p, DuplicateOptions options) : base(db, p)
		{
			mRecurrenceType = p.mRecurrenceType;
			mDayComponent.AddRange(p.mDayComponent);
			mWeekdayComponent.AddRange(p.mWeekdayComponent);
			mMonthComponent.AddRange(p.mMonthComponent);
			mPosition = p.mPosition;
			mInterval = p.mInterval;
			mOccurrences = p.mOccurrences;
			// Day, weekday and month numbers are copied as values, while the time periods are
			// duplicated into db through the factory.
			mTimePeriods.AddRange(p.mTimePeriods.Select(x => db.Factory.Duplicate(x, options)));
		}
		public IfcRecurrencePattern(DatabaseIfc db, IfcRecurrenceTypeEnum type) : base(db) { mRecurrenceType = type; }

		/// <summary>
		/// An empty list is written as "$", not as an empty list.
		/// </summary>
		private static string ints(List<int> values) { return values.Count == 0 ? "$" : GeometryStep.Ints(values); }
		/// <summary>
		/// Zero is the unset value for position, interval and occurrences, so a real zero cannot be
		/// stored: an interval of 2 is written as 2, but an interval of 0 is written as "$" and
		/// parsed back as 0.
		/// </summary>
		private static string optional(int value) { return value == 0 ? "$" : value.ToString(); }
		private static int parseOptional(string str, ref int pos, int len)
		{
			string s = ParserSTEP.StripField(str, ref pos, len);
			// Any field other than "$" goes through int.Parse, which throws when the text is not
			// an integer.
			return s == "$" ? 0 : int.Parse(s);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Neither this method nor ParseStep calls its base, so the text starts directly with
			// the recurrence type. Before IFC4 no text is built.
			return release < ReleaseVersion.IFC4 ? null : GeometryStep.Enum(mRecurrenceType) + "," + ints(mDayComponent) + "," + ints(mWeekdayComponent) + "," + ints(mMonthComponent) + "," +
				optional(mPosition) + "," + optional(mInterval) + "," + optional(mOccurrences) + "," + GeometryStep.OptionalLinks(mTimePeriods);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// With no base call, the type is the first field read, and the remaining fields follow
			// the order of BuildStringSTEP.
			mRecurrenceType = GeometryStep.ParseEnum(str, ref pos, len, IfcRecurrenceTypeEnum.WEEKLY);
			mDayComponent.AddRange(ParserSTEP.StripListInt(str, ref pos, len));
			mWeekdayComponent.AddRange(ParserSTEP.StripListInt(str, ref pos, len));
			mMonthComponent.AddRange(ParserSTEP.StripListInt(str, ref pos, len));
			mPosition = parseOptional(str, ref pos, len);
			mInterval = parseOptional(str, ref pos, len);
			mOccurrences = parseOptional(str, ref pos, len);
			mTimePeriods.AddRange(GeometryStep.Links<IfcTimePeriod>(str, ref pos, len, dictionary));
		}
	}
	/// <summary>
	/// A schedule of costs, declared in its project: its kind, status and when it was submitted.
	/// IFC2x3 writes its actors (none here), dates as date and time entities and its identifier.
	/// </summary>
	[Serializable]
	public partial class IfcCostSchedule : IfcControl
	{
		internal IfcCostScheduleTypeEnum mPredefinedType = IfcCostScheduleTypeEnum.NOTDEFINED;
		internal string mStatus = "";
		internal IfcDateTimeSelect mSubmittedOn = null, mUpdateDate = null;
		public IfcCostScheduleTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public string Status { get { return mStatus; } set { mStatus = value ?? ""; } }

		internal IfcCostSchedule() : base() { }
		internal IfcCostSchedule(DatabaseIfc db, IfcCostSchedule s, DuplicateOptions options) : base(db, s, options) { mPredefinedType = s.mPredefinedType; mStatus = s.mStatus; mSubmittedOn = IfcWorkControl.duplicate(db, s.mSubmittedOn, options); mUpdateDate = IfcWorkControl.duplicate(db, s.mUpdateDate, options); }
		/// <summary>
		/// A cost schedule declared in the project; a submission time of DateTime.MinValue is unset.
		/// </summary>
		public IfcCostSchedule(FactoryIfc factory, IfcCostScheduleTypeEnum type, string status, DateTime submittedOn, IfcProject project) : base(factory.mDatabase)
		{
			mPredefinedType = type;
			Status = status;
			if (submittedOn != DateTime.MinValue)
				mSubmittedOn = IfcDateTime.CreateDateTimeSelect(mDatabase, submittedOn, null);
			project.AddDeclared(this);
		}
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// IFC2x3 fills the two fields before the submission date with "$", and another one
			// before the update date; none of these are kept here. The identifier falls back to
			// the step id when empty, and the type is written even when NOTDEFINED.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",$,$," + IfcWorkControl.dateTime(mSubmittedOn) + "," + GeometryStep.Text(mStatus) + ",$," + IfcWorkControl.dateTime(mUpdateDate) + ",'" +
					ParserSTEP.Encode(string.IsNullOrEmpty(mIdentification) ? StepId.ToString() : mIdentification) + "'," + GeometryStep.Enum(mPredefinedType);
			// IFC4 writes the type first, with NOTDEFINED as "$", then the status and both dates.
			return base.BuildStringSTEP(release) + "," + (mPredefinedType == IfcCostScheduleTypeEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mPredefinedType)) + "," + GeometryStep.Text(mStatus) + "," +
				IfcWorkControl.dateTime(mSubmittedOn) + "," + IfcWorkControl.dateTime(mUpdateDate);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			if (release < ReleaseVersion.IFC4)
			{
				// These StripField calls, like the one before the update date, only move pos past
				// fields that are not kept; dropping any one of them shifts every later field.
				ParserSTEP.StripField(str, ref pos, len);
				ParserSTEP.StripField(str, ref pos, len);
				mSubmittedOn = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
				mStatus = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				ParserSTEP.StripField(str, ref pos, len);
				mUpdateDate = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
				mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
				mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcCostScheduleTypeEnum.NOTDEFINED);
				return;
			}
			// The IFC4 fields are read in the order BuildStringSTEP writes them, and an unset type
			// is parsed as NOTDEFINED.
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcCostScheduleTypeEnum.NOTDEFINED);
			mStatus = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mSubmittedOn = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
			mUpdateDate = IfcWorkControl.parseDateTime(str, ref pos, len, dictionary);
		}
	}
}
