/*
 * Models the IFC task entities, task types and their scheduling and lag times, each reading and
 * writing its attributes as one STEP record. In every class, BuildStringSTEP appends its fields
 * after the base record, and ParseStep reads them back in the same order while advancing the
 * shared position pos, so the two methods must change together. The fields depend on the release:
 * before IFC4 a task writes its identification and stops after priority, while task types and
 * scheduling times return null from BuildStringSTEP. Some unset values are kept as sentinels, such
 * as int.MinValue for priority and null for times, and are written as "$".
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// IfcTask writes NOTDEFINED as "$", while IfcTaskType writes whichever value it holds as an
	/// enum.
	/// </summary>
	public enum IfcTaskTypeEnum { ADJUSTMENT, ATTENDANCE, CALIBRATION, CONSTRUCTION, DEMOLITION, DISMANTLE, DISPOSAL, EMERGENCY, INSPECTION, INSTALLATION, LOGISTIC, MAINTENANCE, MOVE, OPERATION, REMOVAL, RENOVATION, SAFETY, SHUTDOWN, STARTUP, TESTING, TROUBLESHOOTING, USERDEFINED, NOTDEFINED };
	/// <summary>
	/// IfcTaskTime writes NOTDEFINED as "$", but IfcLagTime writes it as an enum value like any
	/// other.
	/// </summary>
	public enum IfcTaskDurationEnum { ELAPSEDTIME, WORKTIME, NOTDEFINED };
	/// <summary>
	/// A scheduling time writes NOTDEFINED as "$" in its DataOrigin field.
	/// </summary>
	public enum IfcDataOriginEnum { MEASURED, PREDICTED, SIMULATED, USERDEFINED, NOTDEFINED };

	/// <summary>
	/// A task: a unit of work, nested in the task it is part of. IFC2x3 writes its identification
	/// as TaskId and has no task time or type; IFC4 adds them.
	/// </summary>
	[Serializable]
	public partial class IfcTask : IfcProcess
	{
		internal string mStatus = "", mWorkMethod = "";
		internal bool mIsMilestone = false;
		/// <summary>
		/// int.MinValue means no priority. It is written as "$", and "$" is parsed back to it, so
		/// int.MinValue itself can never round-trip as a real priority.
		/// </summary>
		internal int mPriority = int.MinValue;
		/// <summary>
		/// Only written and read for IFC4 and later, so an IFC2x3 file never carries it.
		/// </summary>
		internal IfcTaskTime mTaskTime = null;
		internal IfcTaskTypeEnum mPredefinedType = IfcTaskTypeEnum.NOTDEFINED;
		public string Status { get { return mStatus; } set { mStatus = value ?? ""; } }
		public string WorkMethod { get { return mWorkMethod; } set { mWorkMethod = value ?? ""; } }
		public bool IsMilestone { get { return mIsMilestone; } set { mIsMilestone = value; } }
		public int Priority { get { return mPriority; } set { mPriority = value; } }
		public IfcTaskTime TaskTime { get { return mTaskTime; } set { mTaskTime = value; } }
		public IfcTaskTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }

		internal IfcTask() : base() { }
		/// <summary>
		/// The task time is duplicated through db.Factory with the same options, so the copy links
		/// to a task time in db rather than to the source task's instance.
		/// </summary>
		internal IfcTask(DatabaseIfc db, IfcTask t, DuplicateOptions options) : base(db, t, options)
		{
			mStatus = t.mStatus;
			mWorkMethod = t.mWorkMethod;
			mIsMilestone = t.mIsMilestone;
			mPriority = t.mPriority;
			if (t.mTaskTime != null)
				mTaskTime = db.Factory.Duplicate(t.mTaskTime, options);
			mPredefinedType = t.mPredefinedType;
		}
		public IfcTask(DatabaseIfc db) : base(db) { }
		/// <summary>
		/// A copy of the task in its database, with its attribute values and a GlobalId of its own.
		/// </summary>
		public IfcTask(IfcTask t) : base(t.Database)
		{
			mName = t.mName;
			mDescription = t.mDescription;
			mObjectType = t.mObjectType;
			mIdentification = t.mIdentification;
			mLongDescription = t.mLongDescription;
			mStatus = t.mStatus;
			mWorkMethod = t.mWorkMethod;
			mIsMilestone = t.mIsMilestone;
			mPriority = t.mPriority;
			mPredefinedType = t.mPredefinedType;
		}
		/// <summary>
		/// A named task of a type (if any); the ids of the new entities are added to lines.
		/// </summary>
		public IfcTask(DatabaseIfc db, string name, IfcTaskType type, List<int> lines) : base(db)
		{
			Name = name;
			// The task's own id is added first, then the id of the type relation when a type is
			// given; with a null type, lines gains one entry.
			lines.Add(StepId);
			if (type != null)
			{
				setRelatingType(type);
				// mIsTypedBy is read straight after setRelatingType to record the id of the
				// relation that links the task to its type.
				lines.Add(mIsTypedBy.StepId);
			}
		}
		/// <summary>
		/// The document objects of the products the task operates on (baked with their GlobalId as
		/// object id) are shown in the active document.
		/// </summary>
		internal void OccurrenceObjectVisualisation()
		{
			// Acts on the active document at the moment of the call.
			Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
			// Related objects from every OperatesOn relation are flattened, and those that are not
			// products are skipped by OfType; each product is matched to a document object by its
			// Guid.
			foreach (IfcProduct product in mOperatesOn.SelectMany(x => x.RelatedObjects).OfType<IfcProduct>())
				doc.Objects.Show(product.Guid, true);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Computed once for both release branches.
			string priority = mPriority == int.MinValue ? "$" : mPriority.ToString();
			// Before IFC4, the identification fills the TaskId field and falls back to StepId when
			// empty: a task with StepId 42 and no identification writes '42'. No task time or
			// predefined type follows priority.
			if (release < ReleaseVersion.IFC4)
				return base.BuildStringSTEP(release) + ",'" + ParserSTEP.Encode(string.IsNullOrEmpty(mIdentification) ? StepId.ToString() : mIdentification) + "'," + GeometryStep.Text(mStatus) + "," +
					GeometryStep.Text(mWorkMethod) + "," + ParserSTEP.BoolToString(mIsMilestone) + "," + priority;
			// From IFC4, the task time is written as a link and a NOTDEFINED predefined type as
			// "$".
			return base.BuildStringSTEP(release) + "," + GeometryStep.Text(mStatus) + "," + GeometryStep.Text(mWorkMethod) + "," + ParserSTEP.BoolToString(mIsMilestone) + "," + priority + "," +
				GeometryStep.Link(mTaskTime) + "," + (mPredefinedType == IfcTaskTypeEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mPredefinedType));
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// Fields are read in the order BuildStringSTEP writes them. Each read moves pos past
			// one field, so a skipped or reordered read shifts every later field.
			if (release < ReleaseVersion.IFC4)
				mIdentification = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mStatus = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mWorkMethod = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mIsMilestone = ParserSTEP.StripBool(str, ref pos, len);
			string priority = ParserSTEP.StripField(str, ref pos, len);
			// int.Parse throws on a field that is neither "$" nor an integer.
			mPriority = priority == "$" ? int.MinValue : int.Parse(priority);
			// IFC2x3 records end after priority, leaving the task time null and the type
			// NOTDEFINED.
			if (release < ReleaseVersion.IFC4)
				return;
			// The reference is resolved against the entities already in dictionary.
			mTaskTime = GeometryStep.Link<IfcTaskTime>(str, ref pos, len, dictionary);
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcTaskTypeEnum.NOTDEFINED);
		}
	}
	/// <summary>
	/// The type of a task (IFC4): its kind and work method.
	/// </summary>
	[Serializable]
	public partial class IfcTaskType : IfcTypeProcess
	{
		internal IfcTaskTypeEnum mPredefinedType = IfcTaskTypeEnum.NOTDEFINED;
		internal string mWorkMethod = "";
		public IfcTaskTypeEnum PredefinedType { get { return mPredefinedType; } set { mPredefinedType = value; } }
		public string WorkMethod { get { return mWorkMethod; } set { mWorkMethod = value ?? ""; } }

		internal IfcTaskType() : base() { }
		internal IfcTaskType(DatabaseIfc db, IfcTaskType t, DuplicateOptions options) : base(db, t, options) { mPredefinedType = t.mPredefinedType; mWorkMethod = t.mWorkMethod; }
		public IfcTaskType(DatabaseIfc db, string name, IfcTaskTypeEnum type) : base(db) { Name = name; mPredefinedType = type; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Null before IFC4. From IFC4, the predefined type is written even when NOTDEFINED,
			// followed by the work method.
			return release < ReleaseVersion.IFC4 ? null : base.BuildStringSTEP(release) + "," + GeometryStep.Enum(mPredefinedType) + "," + GeometryStep.Text(mWorkMethod);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The type is read before the work method, matching the order it is written in.
			mPredefinedType = GeometryStep.ParseEnum(str, ref pos, len, IfcTaskTypeEnum.NOTDEFINED);
			mWorkMethod = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}
	/// <summary>
	/// A time of scheduling (IFC4): its name and where its values come from.
	/// </summary>
	[Serializable]
	public abstract partial class IfcSchedulingTime : BaseClassIfc
	{
		internal string mName = "", mUserDefinedDataOrigin = "";
		internal IfcDataOriginEnum mDataOrigin = IfcDataOriginEnum.NOTDEFINED;
		public string Name { get { return mName; } set { mName = value ?? ""; } }
		public IfcDataOriginEnum DataOrigin { get { return mDataOrigin; } set { mDataOrigin = value; } }
		public string UserDefinedDataOrigin { get { return mUserDefinedDataOrigin; } set { mUserDefinedDataOrigin = value ?? ""; } }

		protected IfcSchedulingTime() : base() { }
		protected IfcSchedulingTime(DatabaseIfc db) : base(db) { }
		protected IfcSchedulingTime(DatabaseIfc db, IfcSchedulingTime t) : base(db, t) { mName = t.mName; mDataOrigin = t.mDataOrigin; mUserDefinedDataOrigin = t.mUserDefinedDataOrigin; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Null before IFC4; IfcTaskTime and IfcLagTime pass that null on. Name, data origin
			// and user-defined origin open the record with no base fields, and a NOTDEFINED origin
			// is written as "$".
			return release < ReleaseVersion.IFC4 ? null : GeometryStep.Text(mName) + "," + (mDataOrigin == IfcDataOriginEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mDataOrigin)) + "," + GeometryStep.Text(mUserDefinedDataOrigin);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// There is no base.ParseStep call, because these three fields come first in the
			// record, as BuildStringSTEP writes them.
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mDataOrigin = GeometryStep.ParseEnum(str, ref pos, len, IfcDataOriginEnum.NOTDEFINED);
			mUserDefinedDataOrigin = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
		/// <summary>
		/// A null duration becomes "$"; otherwise the text is quoted as it stands, with no
		/// encoding.
		/// </summary>
		internal static string duration(IfcDuration d) { return d == null ? "$" : "'" + d.ValueString + "'"; }
		/// <summary>
		/// Unlike duration, the date-time text is encoded before quoting, and parseDateTime decodes
		/// it on reading.
		/// </summary>
		internal static string dateTime(IfcDateTime d) { return d == null ? "$" : "'" + ParserSTEP.Encode(d.ValueString) + "'"; }
		/// <summary>
		/// An empty or missing string gives null, so a duration written as "$" reads back as null.
		/// The text is not decoded, matching duration, which does not encode.
		/// </summary>
		internal static IfcDuration parseDuration(string str, ref int pos, int len)
		{
			string s = ParserSTEP.StripString(str, ref pos, len);
			return string.IsNullOrEmpty(s) ? null : new IfcDuration(s);
		}
		/// <summary>
		/// The text is decoded before the emptiness check, and an empty result gives null.
		/// </summary>
		internal static IfcDateTime parseDateTime(string str, ref int pos, int len)
		{
			string s = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			return string.IsNullOrEmpty(s) ? null : new IfcDateTime(s);
		}
	}
	/// <summary>
	/// The times of a task (IFC4): scheduled, early, late and actual starts and finishes, their
	/// durations, floats and completion.
	/// </summary>
	[Serializable]
	public partial class IfcTaskTime : IfcSchedulingTime
	{
		internal IfcTaskDurationEnum mDurationType = IfcTaskDurationEnum.NOTDEFINED;
		internal IfcDuration mScheduleDuration = null, mFreeFloat = null, mTotalFloat = null, mActualDuration = null, mRemainingTime = null;
		internal IfcDateTime mScheduleStart = null, mScheduleFinish = null, mEarlyStart = null, mEarlyFinish = null, mLateStart = null, mLateFinish = null, mStatusTime = null, mActualStart = null, mActualFinish = null;
		/// <summary>
		/// UNKNOWN is the default and is written as an optional boolean.
		/// </summary>
		internal IfcLogicalEnum mIsCritical = IfcLogicalEnum.UNKNOWN;
		/// <summary>
		/// NaN means no completion has been set.
		/// </summary>
		internal double mCompletion = double.NaN;
		public IfcTaskDurationEnum DurationType { get { return mDurationType; } set { mDurationType = value; } }
		public IfcDuration ScheduleDuration { get { return mScheduleDuration; } set { mScheduleDuration = value; } }
		public IfcDateTime ScheduleStart { get { return mScheduleStart; } set { mScheduleStart = value; } }
		public IfcDateTime ScheduleFinish { get { return mScheduleFinish; } set { mScheduleFinish = value; } }
		public IfcDateTime ActualStart { get { return mActualStart; } set { mActualStart = value; } }
		public IfcDateTime ActualFinish { get { return mActualFinish; } set { mActualFinish = value; } }
		public IfcDateTime EarlyStart { get { return mEarlyStart; } set { mEarlyStart = value; } }
		public IfcDateTime EarlyFinish { get { return mEarlyFinish; } set { mEarlyFinish = value; } }
		public IfcDateTime LateStart { get { return mLateStart; } set { mLateStart = value; } }
		public IfcDateTime LateFinish { get { return mLateFinish; } set { mLateFinish = value; } }
		public IfcDuration FreeFloat { get { return mFreeFloat; } set { mFreeFloat = value; } }
		public IfcDuration TotalFloat { get { return mTotalFloat; } set { mTotalFloat = value; } }
		/// <summary>
		/// The getter is true only for TRUE, so both UNKNOWN and FALSE read as false. The setter
		/// can only store TRUE or FALSE, so a parsed UNKNOWN is lost once the property is set.
		/// </summary>
		public bool IsCritical { get { return mIsCritical == IfcLogicalEnum.TRUE; } set { mIsCritical = value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE; } }
		public IfcDuration ActualDuration { get { return mActualDuration; } set { mActualDuration = value; } }
		public IfcDuration RemainingTime { get { return mRemainingTime; } set { mRemainingTime = value; } }

		internal IfcTaskTime() : base() { }
		/// <summary>
		/// Every time field is copied from t, including mStatusTime, which has no public property
		/// here. The date and duration values are assigned from t, not rebuilt.
		/// </summary>
		internal IfcTaskTime(DatabaseIfc db, IfcTaskTime t, DuplicateOptions options) : base(db, t)
		{
			mDurationType = t.mDurationType;
			mScheduleDuration = t.mScheduleDuration;
			mScheduleStart = t.mScheduleStart;
			mScheduleFinish = t.mScheduleFinish;
			mEarlyStart = t.mEarlyStart;
			mEarlyFinish = t.mEarlyFinish;
			mLateStart = t.mLateStart;
			mLateFinish = t.mLateFinish;
			mFreeFloat = t.mFreeFloat;
			mTotalFloat = t.mTotalFloat;
			mIsCritical = t.mIsCritical;
			mStatusTime = t.mStatusTime;
			mActualDuration = t.mActualDuration;
			mActualStart = t.mActualStart;
			mActualFinish = t.mActualFinish;
			mRemainingTime = t.mRemainingTime;
			mCompletion = t.mCompletion;
		}
		public IfcTaskTime(DatabaseIfc db) : base(db) { }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// A null base record, meaning a release before IFC4, is returned as null so that no
			// partial record is built.
			string str = base.BuildStringSTEP(release);
			if (str == null)
				return null;
			// The order is: duration type, schedule duration, schedule start and finish, early and
			// late start and finish, free and total float, critical flag, status time, actual
			// duration, start and finish, remaining time, completion. ParseStep reads the fields
			// in this same order.
			return str + "," + (mDurationType == IfcTaskDurationEnum.NOTDEFINED ? "$" : GeometryStep.Enum(mDurationType)) + "," + duration(mScheduleDuration) + "," + dateTime(mScheduleStart) + "," + dateTime(mScheduleFinish) + "," +
				dateTime(mEarlyStart) + "," + dateTime(mEarlyFinish) + "," + dateTime(mLateStart) + "," + dateTime(mLateFinish) + "," + duration(mFreeFloat) + "," + duration(mTotalFloat) + "," +
				GeometryStep.OptionalBoolean(mIsCritical) + "," + dateTime(mStatusTime) + "," + duration(mActualDuration) + "," + dateTime(mActualStart) + "," + dateTime(mActualFinish) + "," +
				duration(mRemainingTime) + "," + ParserSTEP.DoubleOptionalToString(mCompletion);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// A duration type written as "$" parses back to NOTDEFINED, the default given here.
			mDurationType = GeometryStep.ParseEnum(str, ref pos, len, IfcTaskDurationEnum.NOTDEFINED);
			mScheduleDuration = parseDuration(str, ref pos, len);
			mScheduleStart = parseDateTime(str, ref pos, len);
			mScheduleFinish = parseDateTime(str, ref pos, len);
			mEarlyStart = parseDateTime(str, ref pos, len);
			mEarlyFinish = parseDateTime(str, ref pos, len);
			mLateStart = parseDateTime(str, ref pos, len);
			mLateFinish = parseDateTime(str, ref pos, len);
			mFreeFloat = parseDuration(str, ref pos, len);
			mTotalFloat = parseDuration(str, ref pos, len);
			// A logical value keeps UNKNOWN, unlike the IsCritical property.
			mIsCritical = GeometryStep.ParseLogical(str, ref pos, len);
			mStatusTime = parseDateTime(str, ref pos, len);
			mActualDuration = parseDuration(str, ref pos, len);
			mActualStart = parseDateTime(str, ref pos, len);
			mActualFinish = parseDateTime(str, ref pos, len);
			mRemainingTime = parseDuration(str, ref pos, len);
			// Completion is the last field, read as a double.
			mCompletion = ParserSTEP.StripDouble(str, ref pos, len);
		}
	}
	/// <summary>
	/// The lag of a sequence (IFC4): a duration or a ratio of the preceding task's duration.
	/// </summary>
	[Serializable]
	public partial class IfcLagTime : IfcSchedulingTime
	{
		internal IfcValue mLagValue = null;
		internal IfcTaskDurationEnum mDurationType = IfcTaskDurationEnum.NOTDEFINED;
		public IfcValue LagValue { get { return mLagValue; } set { mLagValue = value; } }
		public IfcTaskDurationEnum DurationType { get { return mDurationType; } set { mDurationType = value; } }

		internal IfcLagTime() : base() { }
		internal IfcLagTime(DatabaseIfc db, IfcLagTime t, DuplicateOptions options) : base(db, t) { mLagValue = t.mLagValue; mDurationType = t.mDurationType; }
		public IfcLagTime(DatabaseIfc db, IfcValue lagValue, IfcTaskDurationEnum durationType) : base(db) { mLagValue = lagValue; mDurationType = durationType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			string str = base.BuildStringSTEP(release);
			// Returns null when the base does, before IFC4. Otherwise the lag value is written
			// through its ToString, and the duration type is always written as an enum.
			return str == null ? null : str + "," + mLagValue.ToString() + "," + GeometryStep.Enum(mDurationType);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The lag value field is read by ParserIfc.StripValue, and the duration type follows
			// it with NOTDEFINED as the default.
			mLagValue = ParserIfc.StripValue(str, ref pos, len);
			mDurationType = GeometryStep.ParseEnum(str, ref pos, len, IfcTaskDurationEnum.NOTDEFINED);
		}
	}
}
