/*
 * Models IFC values (text, numbers, booleans, logicals, integers and compound angles) and units
 * (SI, conversion-based, derived and monetary), and reads and writes each as STEP, JSON and XML. A
 * value writes its STEP form through ToString, with its upper-cased class name as the keyword.
 * ParserIfc.Parse reads that text back by finding the class of that name through reflection,
 * cached in a static map. JSON and XML values are first turned back into a STEP argument by
 * valueFromText and then go through the same parseValue. A unit assignment keeps one named unit
 * per unit type, and SIFactor turns a named unit into its SI scale, with a conversion-based unit
 * multiplying its factor by the SI factor of the unit it converts from.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Xml;

using Newtonsoft.Json.Linq;
using System.Reflection;

using ZenviNia.STEP;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// A value of a property, quantity or measure with unit: written in STEP as its type with the
	/// value, e.g. IFCLABEL('x') or IFCLENGTHMEASURE(2.5) (ToString), and read back by
	/// ParserIfc.Parse.
	/// </summary>
	public interface IfcValue : IfcAppliedValueSelect { object Value { get; } string ValueString { get; } } // IfcMeasureValue, IfcSimpleValue, IfcDerivedMeasureValue
	/// <summary>
	/// Implemented here by the text types, IfcBoolean, IfcLogical, IfcInteger and IfcReal, none of
	/// which carries a unit.
	/// </summary>
	public interface IfcSimpleValue : IfcValue { }
	/// <summary>
	/// Measure gives the number as a double, which IfcConversionBasedUnit.SIFactor reads from the
	/// value of a conversion factor.
	/// </summary>
	public interface IfcMeasureValue : IfcValue { double Measure { get; } }
	/// <summary>
	/// Each derived measure below implements this interface and not IfcMeasureValue, so code that
	/// tests for one interface does not see classes of the other.
	/// </summary>
	public interface IfcDerivedMeasureValue : IfcValue { double Measure { get; } }

	/// <summary>
	/// A value type of a number: IFCNAME(number).
	/// </summary>
	[Serializable]
	public abstract class IfcMeasureValueBase : IfcValue
	{
		/// <summary>
		/// The number as given to the constructor; no unit is stored with it, so its meaning comes
		/// from where it is used.
		/// </summary>
		internal double mValue = 0;
		public double Measure { get { return mValue; } }
		public object Value { get { return mValue; } }
		/// <summary>
		/// Uses the same number formatting as ToString, so ValueString is exactly the text inside
		/// the brackets of the STEP form.
		/// </summary>
		public string ValueString { get { return ParserSTEP.DoubleToString(mValue); } }
		protected IfcMeasureValueBase(double value) { mValue = value; }
		/// <summary>
		/// The keyword is the runtime class name upper-cased, so each subclass writes its own
		/// keyword, such as IFCAREAMEASURE for IfcAreaMeasure; parseValue finds the class again by
		/// comparing names without regard to case.
		/// </summary>
		public override string ToString() { return GetType().Name.ToUpper() + "(" + ParserSTEP.DoubleToString(mValue) + ")"; }
	}
	/// <summary>
	/// A value type of text: IFCNAME('text').
	/// </summary>
	[Serializable]
	public abstract class IfcTextValueBase : IfcSimpleValue
	{
		/// <summary>
		/// Kept non-null: the constructor turns null into an empty string, so ValueString and
		/// ToString need no null check.
		/// </summary>
		internal string mValue = "";
		public object Value { get { return mValue; } }
		public string ValueString { get { return mValue; } }
		protected IfcTextValueBase(string value) { mValue = value == null ? "" : value; }
		/// <summary>
		/// The text is encoded for STEP inside single quotes; parseValue strips the quotes and
		/// decodes it on reading.
		/// </summary>
		public override string ToString() { return GetType().Name.ToUpper() + "('" + ParserSTEP.Encode(mValue) + "')"; }
	}

	#region Simple values
	/// <summary>
	/// These four differ only in class name, which is both the STEP keyword they write and the key
	/// that parseValue looks them up by; each stores its text through IfcTextValueBase.
	/// </summary>
	[Serializable] public class IfcLabel : IfcTextValueBase { public IfcLabel(string value) : base(value) { } }
	[Serializable] public class IfcText : IfcTextValueBase { public IfcText(string value) : base(value) { } }
	[Serializable] public class IfcIdentifier : IfcTextValueBase { public IfcIdentifier(string value) : base(value) { } }
	[Serializable] public class IfcURIReference : IfcTextValueBase { public IfcURIReference(string value) : base(value) { } }
	[Serializable]
	public class IfcBoolean : IfcSimpleValue
	{
		/// <summary>
		/// False unless the constructor sets it.
		/// </summary>
		internal bool mValue = false;
		public object Value { get { return mValue; } }
		/// <summary>
		/// Gives "True" or "False" from bool.ToString; valueFromText matches "True" without regard
		/// to case when reading JSON or XML, and any other text reads as false.
		/// </summary>
		public string ValueString { get { return mValue.ToString(); } }
		public IfcBoolean(bool value) { mValue = value; }
		public override string ToString() { return "IFCBOOLEAN(" + ParserSTEP.BoolToString(mValue) + ")"; }
	}
	[Serializable]
	public class IfcLogical : IfcSimpleValue
	{
		/// <summary>
		/// UNKNOWN unless a constructor sets otherwise.
		/// </summary>
		internal IfcLogicalEnum mValue = IfcLogicalEnum.UNKNOWN;
		public object Value { get { return mValue; } }
		/// <summary>
		/// The enum name, such as TRUE; valueFromText reads TRUE and FALSE back and maps any other
		/// text to .U..
		/// </summary>
		public string ValueString { get { return mValue.ToString(); } }
		/// <summary>
		/// A bool cannot express UNKNOWN, so this constructor yields only TRUE or FALSE.
		/// </summary>
		public IfcLogical(bool value) { mValue = value ? IfcLogicalEnum.TRUE : IfcLogicalEnum.FALSE; }
		public IfcLogical(IfcLogicalEnum value) { mValue = value; }
		/// <summary>
		/// TRUE writes .T., FALSE writes .F., and any other enum value writes .U..
		/// </summary>
		public override string ToString() { return "IFCLOGICAL(" + (mValue == IfcLogicalEnum.TRUE ? ".T." : (mValue == IfcLogicalEnum.FALSE ? ".F." : ".U.")) + ")"; }
	}
	[Serializable]
	public class IfcInteger : IfcSimpleValue
	{
		internal int mValue = 0;
		public object Value { get { return mValue; } }
		/// <summary>
		/// Invariant culture keeps the digits free of locale formatting, so the text reads back
		/// through int.Parse with the invariant culture in parseValue.
		/// </summary>
		public string ValueString { get { return mValue.ToString(CultureInfo.InvariantCulture); } }
		public IfcInteger(int value) { mValue = value; }
		public override string ToString() { return "IFCINTEGER(" + ValueString + ")"; }
	}
	/// <summary>
	/// IfcReal stores its number through IfcMeasureValueBase, so it writes and reads as a number,
	/// yet it is a simple value and does not implement IfcMeasureValue.
	/// </summary>
	[Serializable] public class IfcReal : IfcMeasureValueBase, IfcSimpleValue { public IfcReal(double value) : base(value) { } }
	#endregion

	#region Measures
	/// <summary>
	/// Besides being a measure, a length can stand where a curve measure select or a size select is
	/// expected; the extra interfaces on the lines below play the same role for their classes.
	/// </summary>
	[Serializable] public class IfcLengthMeasure : IfcMeasureValueBase, IfcMeasureValue, IfcCurveMeasureSelect, IfcSizeSelect { public IfcLengthMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPositiveLengthMeasure : IfcMeasureValueBase, IfcMeasureValue, IfcSizeSelect { public IfcPositiveLengthMeasure(double value) : base(value) { } }
	[Serializable] public class IfcNonNegativeLengthMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcNonNegativeLengthMeasure(double value) : base(value) { } }
	[Serializable] public class IfcAreaMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcAreaMeasure(double value) : base(value) { } }
	[Serializable] public class IfcVolumeMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcVolumeMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPlaneAngleMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcPlaneAngleMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPositivePlaneAngleMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcPositivePlaneAngleMeasure(double value) : base(value) { } }
	[Serializable] public class IfcRatioMeasure : IfcMeasureValueBase, IfcMeasureValue, IfcSizeSelect { public IfcRatioMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPositiveRatioMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcPositiveRatioMeasure(double value) : base(value) { } }
	/// <summary>
	/// A derived measure: it implements IfcDerivedMeasureValue rather than IfcMeasureValue, but it
	/// is written and parsed like any other number.
	/// </summary>
	[Serializable] public class IfcVolumetricFlowRateMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcVolumetricFlowRateMeasure(double value) : base(value) { } }
	/// <summary>
	/// A normalised ratio can stand as a colour-or-factor select as well as a size select.
	/// </summary>
	[Serializable] public class IfcNormalisedRatioMeasure : IfcMeasureValueBase, IfcMeasureValue, IfcColourOrFactor, IfcSizeSelect { public IfcNormalisedRatioMeasure(double value) : base(value) { } }
	/// <summary>
	/// A count is held as a double like the other measures here, so it is written with the double
	/// formatting and not as an integer.
	/// </summary>
	[Serializable] public class IfcCountMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcCountMeasure(double value) : base(value) { } }
	[Serializable] public class IfcMassMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcMassMeasure(double value) : base(value) { } }
	[Serializable] public class IfcTimeMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcTimeMeasure(double value) : base(value) { } }
	[Serializable] public class IfcNumericMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcNumericMeasure(double value) : base(value) { } }
	[Serializable] public class IfcParameterValue : IfcMeasureValueBase, IfcMeasureValue, IfcCurveMeasureSelect { public IfcParameterValue(double value) : base(value) { } }
	[Serializable] public class IfcThermodynamicTemperatureMeasure : IfcMeasureValueBase, IfcMeasureValue { public IfcThermodynamicTemperatureMeasure(double value) : base(value) { } }
	[Serializable] public class IfcThermalTransmittanceMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcThermalTransmittanceMeasure(double value) : base(value) { } }
	[Serializable] public class IfcMassDensityMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcMassDensityMeasure(double value) : base(value) { } }
	[Serializable] public class IfcMolecularWeightMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcMolecularWeightMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPressureMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcPressureMeasure(double value) : base(value) { } }
	[Serializable] public class IfcModulusOfElasticityMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcModulusOfElasticityMeasure(double value) : base(value) { } }
	[Serializable] public class IfcRotationalStiffnessMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcRotationalStiffnessMeasure(double value) : base(value) { } }
	/// <summary>
	/// ConversionUnit uses this class for the values of lbf and kip.
	/// </summary>
	[Serializable] public class IfcForceMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcForceMeasure(double value) : base(value) { } }
	[Serializable] public class IfcLinearStiffnessMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcLinearStiffnessMeasure(double value) : base(value) { } }
	/// <summary>
	/// ConversionUnit uses this class for the value of btu.
	/// </summary>
	[Serializable] public class IfcEnergyMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcEnergyMeasure(double value) : base(value) { } }
	[Serializable] public class IfcPowerMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcPowerMeasure(double value) : base(value) { } }
	[Serializable] public class IfcThermalExpansionCoefficientMeasure : IfcMeasureValueBase, IfcDerivedMeasureValue { public IfcThermalExpansionCoefficientMeasure(double value) : base(value) { } }

	/// <summary>
	/// An angle as degrees, minutes, seconds and millionths of a second, each with the sign of the
	/// angle: IFCCOMPOUNDPLANEANGLEMEASURE((d,m,s,f)).
	/// </summary>
	[Serializable]
	public class IfcCompoundPlaneAngleMeasure : IfcMeasureValue
	{
		/// <summary>
		/// Each part is a separate integer; the double constructor gives all four parts the sign of
		/// the angle, while the four-integer constructor stores the parts as given.
		/// </summary>
		internal int mDegrees = 0, mMinutes = 0, mSeconds = 0, mMillionthsOfSecond = 0;
		/// <summary>
		/// Both Measure and Value recompute the decimal degrees from the four parts on each call.
		/// </summary>
		public double Measure { get { return Angle(); } }
		public object Value { get { return Angle(); } }
		/// <summary>
		/// The four parts joined by commas without brackets; ToString wraps them in two pairs of
		/// brackets, and valueFromText adds one pair back when reading JSON or XML.
		/// </summary>
		public string ValueString { get { return mDegrees + "," + mMinutes + "," + mSeconds + "," + mMillionthsOfSecond; } }
		/// <summary>
		/// The parts are stored unchecked, so minutes or seconds outside 0 to 59 are kept as given
		/// and still add up in Angle.
		/// </summary>
		public IfcCompoundPlaneAngleMeasure(int degrees, int minutes, int seconds, int millionthsOfSecond)
		{
			mDegrees = degrees;
			mMinutes = minutes;
			mSeconds = seconds;
			mMillionthsOfSecond = millionthsOfSecond;
		}
		/// <summary>
		/// The angle in decimal degrees.
		/// </summary>
		public IfcCompoundPlaneAngleMeasure(double angle)
		{
			// The parts are worked out from the absolute value and the sign is then applied to
			// each; e.g. -30.5125 gives 109845000000 millionths of a second, hence degrees -30,
			// minutes -30, seconds -45 and millionths 0.
			int sign = angle < 0 ? -1 : 1;
			// Rounds to the nearest millionth of a second; a long is needed because 360 degrees is
			// 1296000000000 millionths, beyond the range of an int.
			long millionths = (long)Math.Round(Math.Abs(angle) * 3600e6);
			// 3600000000 millionths make one degree, 60000000 one minute and 1000000 one second;
			// each remainder by 60 or 1000000 keeps only the part below the next larger unit.
			mDegrees = sign * (int)(millionths / 3600000000);
			mMinutes = sign * (int)(millionths / 60000000 % 60);
			mSeconds = sign * (int)(millionths / 1000000 % 60);
			mMillionthsOfSecond = sign * (int)(millionths % 1000000);
		}
		/// <summary>
		/// The angle in decimal degrees.
		/// </summary>
		public double Angle() { return mDegrees + mMinutes / 60.0 + mSeconds / 3600.0 + mMillionthsOfSecond / 3600e6; }
		public override string ToString() { return "IFCCOMPOUNDPLANEANGLEMEASURE((" + ValueString + "))"; }
	}
	#endregion

	public static partial class ParserIfc
	{
		/// <summary>
		/// A value from its STEP form, such as IFCLABEL('x') or IFCREAL(1.5); text in no such form
		/// is an IfcLabel (null for unset).
		/// </summary>
		public static IfcValue Parse(string str)
		{
			if (str == null)
				return null;
			// Trimming first lets text with surrounding spaces pass the "$", "*" and bracket tests
			// below.
			str = str.Trim();
			// "$" is the STEP mark for an unset value and "*" for a derived one; both, like empty
			// text, give null.
			if (str == "$" || str == "*" || str.Length == 0)
				return null;
			int open = str.IndexOf('(');
			// Taken as a typed value only when something precedes the first bracket, the text ends
			// with a bracket, starts with IFC in any case and has no quote before the bracket;
			// e.g. IFCLABEL('a(b)') gives the name IFCLABEL and the argument 'a(b)'.
			if (open > 0 && str[str.Length - 1] == ')' && str.StartsWith("IFC", StringComparison.OrdinalIgnoreCase) && !str.Substring(0, open).Contains("'"))
			{
				// The argument is what lies between the first bracket and the last character,
				// trimmed, so nested brackets such as those of a compound angle stay in it.
				IfcValue value = parseValue(str.Substring(0, open).Trim(), str.Substring(open + 1, str.Length - open - 2).Trim());
				// A name that no class matches gives null, and the whole text then falls through
				// to become a label; e.g. IFCFOO(1) becomes the label IFCFOO(1).
				if (value != null)
					return value;
			}
			// A quoted string without a keyword becomes a label with its quotes removed and its
			// text decoded.
			if (str.Length > 1 && str[0] == '\'' && str[str.Length - 1] == '\'')
				return new IfcLabel(ParserSTEP.Decode(str.Substring(1, str.Length - 2)));
			// Any other text becomes a label as it stands, with no decoding.
			return new IfcLabel(str);
		}
		/// <summary>
		/// Maps an upper-cased keyword to its class, or to null when no class has that name, so
		/// later lookups of a keyword, from any thread, skip the assembly scan in parseValue.
		/// </summary>
		private static ConcurrentDictionary<string, Type> mValueTypes = new ConcurrentDictionary<string, Type>();
		private static IfcValue parseValue(string typeName, string argument)
		{
			// The class must be in the namespace of IfcValue, be concrete, implement IfcValue and
			// match the name without regard to case; the keyword is upper-cased first so that
			// IFCLABEL and IfcLabel share one cache entry.
			Type type = mValueTypes.GetOrAdd(typeName.ToUpper(), x => typeof(IfcValue).Assembly.GetTypes().FirstOrDefault(t => t.Namespace == typeof(IfcValue).Namespace && !t.IsAbstract && typeof(IfcValue).IsAssignableFrom(t) && string.Compare(t.Name, x, true) == 0));
			if (type == null)
				return null;
			// The compound angle is handled before the constructor search below, since its
			// constructors take neither a single double nor a single string.
			if (type == typeof(IfcCompoundPlaneAngleMeasure))
			{
				// Each list member must parse as an invariant integer, so a decimal member makes
				// int.Parse throw rather than return null.
				List<int> values = ParserSTEP.SplitList(argument).ConvertAll(x => int.Parse(x, CultureInfo.InvariantCulture));
				// Fewer than three parts give null, which makes Parse treat the text as a label; a
				// missing fourth part is read as 0, so three parts 10, 20 and 30 give 10, 20, 30
				// and 0.
				return values.Count < 3 ? null : new IfcCompoundPlaneAngleMeasure(values[0], values[1], values[2], values.Count > 3 ? values[3] : 0);
			}
			// Each class derived from IfcTextValueBase shown here has one string constructor, so
			// Activator can build any of them from the unquoted, decoded argument.
			if (typeof(IfcTextValueBase).IsAssignableFrom(type))
				return Activator.CreateInstance(type, ParserSTEP.Decode(unquote(argument))) as IfcValue;
			// Only .T. in any case is true; .F., .U. or anything else reads as false.
			if (type == typeof(IfcBoolean))
				return new IfcBoolean(string.Compare(argument, ".T.", true) == 0);
			// .T. and .F. in any case map to TRUE and FALSE; any other argument, including .U.,
			// gives UNKNOWN.
			if (type == typeof(IfcLogical))
				return new IfcLogical(string.Compare(argument, ".T.", true) == 0 ? IfcLogicalEnum.TRUE : (string.Compare(argument, ".F.", true) == 0 ? IfcLogicalEnum.FALSE : IfcLogicalEnum.UNKNOWN));
			// The argument must be an invariant integer, so 2.5 makes int.Parse throw.
			if (type == typeof(IfcInteger))
				return new IfcInteger(int.Parse(argument, CultureInfo.InvariantCulture));
			// The IfcMeasureValueBase classes shown here, IfcReal included, reach this point and
			// have a constructor taking one double, so all of them are built by this one
			// reflection path.
			ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(double) });
			if (constructor != null)
				return constructor.Invoke(new object[] { ParserSTEP.ParseDouble(argument) }) as IfcValue;
			// A remaining class with a string constructor gets the unquoted, decoded argument; a
			// class with neither constructor gives null, which Parse turns into a label.
			constructor = type.GetConstructor(new Type[] { typeof(string) });
			return constructor == null ? null : constructor.Invoke(new object[] { ParserSTEP.Decode(unquote(argument)) }) as IfcValue;
		}
		/// <summary>
		/// A STEP string without its enclosing quotes (only those: a quote inside it is doubled).
		/// </summary>
		private static string unquote(string str) { return str.Length > 1 && str[0] == '\'' && str[str.Length - 1] == '\'' ? str.Substring(1, str.Length - 2) : str; }
		/// <summary>
		/// The value of the next attribute (unset gives null).
		/// </summary>
		internal static IfcValue StripValue(string str, ref int pos, int len) { return Parse(ParserSTEP.StripField(str, ref pos, len)); }
		/// <summary>
		/// Unset members, which Parse returns as null, are dropped, so the result can be shorter
		/// than the STEP list; e.g. a list of three with one unset member gives two values.
		/// </summary>
		internal static List<IfcValue> StripListValue(string str, ref int pos, int len) { return ParserSTEP.SplitList(ParserSTEP.StripField(str, ref pos, len)).ConvertAll(x => Parse(x)).Where(x => x != null).ToList(); }
		/// <summary>
		/// The key of an entity held by name: its name, or its instance number while its name is
		/// unread (an aggregate read before its members).
		/// </summary>
		internal static string NameKey(string name, BaseClassIfc entity) { return string.IsNullOrEmpty(name) ? "#" + entity.StepId : name; }
		/// <summary>
		/// Once an entity's name is read, it moves from the key built by NameKey, "#" followed by
		/// its step id, to its name; e.g. entity 12 held under "#12" and then named Wall ends up
		/// held under Wall.
		/// </summary>
		internal static void Rekey<T>(Dictionary<string, T> dictionary, T entity, string name) where T : BaseClassIfc
		{
			string key = "#" + entity.StepId;
			T held;
			// Nothing changes when the name is empty, when no entry exists under the "#" key, or
			// when that entry holds a different entity.
			if (string.IsNullOrEmpty(name) || !dictionary.TryGetValue(key, out held) || held != entity)
				return;
			dictionary.Remove(key);
			// The indexer overwrites any entry already held under the name.
			dictionary[name] = entity;
		}
		/// <summary>
		/// Null writes as "$", the unset mark that Parse reads back as null.
		/// </summary>
		internal static string ValueToString(IfcValue value) { return value == null ? "$" : value.ToString(); }
		/// <summary>
		/// Null values are skipped, and an empty sequence gives "()".
		/// </summary>
		internal static string ValuesToString(IEnumerable<IfcValue> values) { return "(" + string.Join(",", values.Where(x => x != null).Select(x => x.ToString())) + ")"; }
	}

	#region Units
	/// <summary>
	/// NONE comes first, so LengthUnitByName tries the plain metre before the prefixed ones.
	/// </summary>
	public enum IfcSIPrefix { NONE, EXA, PETA, TERA, GIGA, MEGA, KILO, HECTO, DECA, DECI, CENTI, MILLI, MICRO, NANO, PICO, FEMTO, ATTO };
	/// <summary>
	/// The order of these names indexes IfcSIUnit.mNameUnitTypes, so adding or moving a name needs
	/// that array changed to match.
	/// </summary>
	public enum IfcSIUnitName { AMPERE, BECQUEREL, CANDELA, COULOMB, CUBIC_METRE, DEGREE_CELSIUS, FARAD, GRAM, GRAY, HENRY, HERTZ, JOULE, KELVIN, LUMEN, LUX, METRE, MOLE, NEWTON, OHM, PASCAL, RADIAN, SECOND, SIEMENS, SIEVERT, SQUARE_METRE, STERADIAN, TESLA, VOLT, WATT, WEBER };
	/// <summary>
	/// Written in STEP between dots, such as .LENGTHUNIT., and read back by name.
	/// </summary>
	public enum IfcUnitEnum { ABSORBEDDOSEUNIT, AMOUNTOFSUBSTANCEUNIT, AREAUNIT, DOSEEQUIVALENTUNIT, ELECTRICCAPACITANCEUNIT, ELECTRICCHARGEUNIT, ELECTRICCONDUCTANCEUNIT, ELECTRICCURRENTUNIT, ELECTRICRESISTANCEUNIT, ELECTRICVOLTAGEUNIT, ENERGYUNIT, FORCEUNIT, FREQUENCYUNIT, ILLUMINANCEUNIT, INDUCTANCEUNIT, LENGTHUNIT, LUMINOUSFLUXUNIT, LUMINOUSINTENSITYUNIT, MAGNETICFLUXDENSITYUNIT, MAGNETICFLUXUNIT, MASSUNIT, PLANEANGLEUNIT, POWERUNIT, PRESSUREUNIT, RADIOACTIVITYUNIT, SOLIDANGLEUNIT, THERMODYNAMICTEMPERATUREUNIT, TIMEUNIT, VOLUMEUNIT, USERDEFINED };
	public enum IfcDerivedUnitEnum { ACCELERATIONUNIT, ANGULARVELOCITYUNIT, AREADENSITYUNIT, COMPOUNDPLANEANGLEUNIT, CURVATUREUNIT, DYNAMICVISCOSITYUNIT, HEATFLUXDENSITYUNIT, HEATINGVALUEUNIT, INTEGERCOUNTRATEUNIT, IONCONCENTRATIONUNIT, ISOTHERMALMOISTURECAPACITYUNIT, KINEMATICVISCOSITYUNIT, LINEARFORCEUNIT, LINEARMOMENTUNIT, LINEARSTIFFNESSUNIT, LINEARVELOCITYUNIT, LUMINOUSINTENSITYDISTRIBUTIONUNIT, MASSDENSITYUNIT, MASSFLOWRATEUNIT, MASSPERLENGTHUNIT, MODULUSOFELASTICITYUNIT, MODULUSOFLINEARSUBGRADEREACTIONUNIT, MODULUSOFROTATIONALSUBGRADEREACTIONUNIT, MODULUSOFSUBGRADEREACTIONUNIT, MOISTUREDIFFUSIVITYUNIT, MOLECULARWEIGHTUNIT, MOMENTOFINERTIAUNIT, PHUNIT, PLANARFORCEUNIT, ROTATIONALFREQUENCYUNIT, ROTATIONALMASSUNIT, ROTATIONALSTIFFNESSUNIT, SECTIONAREAINTEGRALUNIT, SECTIONMODULUSUNIT, SHEARMODULUSUNIT, SOUNDPOWERLEVELUNIT, SOUNDPOWERUNIT, SOUNDPRESSURELEVELUNIT, SOUNDPRESSUREUNIT, SPECIFICHEATCAPACITYUNIT, TEMPERATUREGRADIENTUNIT, TEMPERATURERATEOFCHANGEUNIT, THERMALADMITTANCEUNIT, THERMALCONDUCTANCEUNIT, THERMALEXPANSIONCOEFFICIENTUNIT, THERMALRESISTANCEUNIT, THERMALTRANSMITTANCEUNIT, TORQUEUNIT, VAPORPERMEABILITYUNIT, VOLUMETRICFLOWRATEUNIT, WARPINGCONSTANTUNIT, WARPINGMOMENTUNIT, USERDEFINED };

	/// <summary>
	/// Implemented here by IfcNamedUnit, IfcDerivedUnit and IfcMonetaryUnit.
	/// </summary>
	public interface IfcUnit : IBaseClassIfc { } // IfcDerivedUnit, IfcMonetaryUnit, IfcNamedUnit

	/// <summary>
	/// The units of a project (or library): one per kind.
	/// </summary>
	[Serializable]
	public partial class IfcUnitAssignment : BaseClassIfc
	{
		/// <summary>
		/// USSurveyFoot has no Rhino counterpart in TranslateLength, and LengthUnit builds a new
		/// unit for it on each call.
		/// </summary>
		public enum Length { Millimetre, Centimetre, Metre, Inch, Foot, USSurveyFoot };
		/// <summary>
		/// setUnit keeps named units to one per unit type; the constructors, ParseStep and the JSON
		/// and XML readers add units without that check.
		/// </summary>
		internal SET<IfcUnit> mUnits = new SET<IfcUnit>();
		public SET<IfcUnit> Units { get { return mUnits; } }

		internal IfcUnitAssignment() : base() { }
		/// <summary>
		/// Each unit is duplicated into the target database through its factory.
		/// </summary>
		internal IfcUnitAssignment(DatabaseIfc db, IfcUnitAssignment u, DuplicateOptions options) : base(db, u) { mUnits.AddRange(u.mUnits.Select(x => db.Factory.Duplicate(x, options))); }
		public IfcUnitAssignment(DatabaseIfc db) : base(db) { }
		public IfcUnitAssignment(DatabaseIfc db, Length length) : base(db) { SetUnits(length); }
		/// <summary>
		/// The database comes from the first unit, so an empty sequence makes First throw.
		/// </summary>
		public IfcUnitAssignment(IEnumerable<IfcUnit> units) : base(units.First().Database) { mUnits.AddRange(units); }

		/// <summary>
		/// SI units of length (as given), area, volume, plane angle (radians unless the factory's
		/// options say degrees), mass, time and temperature.
		/// </summary>
		public void SetUnits(Length length)
		{
			DatabaseIfc db = mDatabase;
			IfcNamedUnit lengthUnit = db.Factory.LengthUnit(length);
			// The database scale becomes metres per length unit, e.g. 0.001 for Millimetre.
			db.ScaleSI = SiFactorLength(length);
			// The radian is made even when degrees are wanted, since it then becomes the unit the
			// degree converts from.
			IfcNamedUnit angle = new IfcSIUnit(db, IfcUnitEnum.PLANEANGLEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN);
			if (!db.Factory.Options.AngleUnitsInRadians)
				angle = new IfcConversionBasedUnit(IfcUnitEnum.PLANEANGLEUNIT, "DEGREE", new IfcMeasureWithUnit(new IfcPlaneAngleMeasure(Math.PI / 180), angle));
			// Each setUnit drops any named unit of the same type first, so calling SetUnits again
			// replaces these seven units rather than adding a second set.
			setUnit(lengthUnit);
			// Area and volume stay in square and cubic metres whatever length was chosen.
			setUnit(new IfcSIUnit(db, IfcUnitEnum.AREAUNIT, IfcSIPrefix.NONE, IfcSIUnitName.SQUARE_METRE));
			setUnit(new IfcSIUnit(db, IfcUnitEnum.VOLUMEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.CUBIC_METRE));
			setUnit(angle);
			// The kilogram is the gram with a KILO prefix, whose SIFactor is 1000 / 1000 = 1.
			setUnit(new IfcSIUnit(db, IfcUnitEnum.MASSUNIT, IfcSIPrefix.KILO, IfcSIUnitName.GRAM));
			setUnit(new IfcSIUnit(db, IfcUnitEnum.TIMEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.SECOND));
			setUnit(new IfcSIUnit(db, IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT, IfcSIPrefix.NONE, IfcSIUnitName.DEGREE_CELSIUS));
		}
		private void setUnit(IfcNamedUnit unit)
		{
			// ToList takes the matches before any removal, so the set is not changed while it is
			// enumerated; only named units are compared, so derived and monetary units stay.
			foreach (IfcNamedUnit u in mUnits.OfType<IfcNamedUnit>().Where(x => x.mUnitType == unit.mUnitType).ToList())
				mUnits.Remove(u);
			mUnits.Add(unit);
		}
		/// <summary>
		/// The unit of the kind, replacing the one there was.
		/// </summary>
		public void replace(IfcNamedUnit unit) { setUnit(unit); }
		/// <summary>
		/// The first named unit of the type, or null; with units added only through setUnit there
		/// is at most one.
		/// </summary>
		public IfcNamedUnit this[IfcUnitEnum unitType] { get { return mUnits.OfType<IfcNamedUnit>().FirstOrDefault(x => x.mUnitType == unitType); } }
		/// <summary>
		/// The SI value of one unit of the kind (1 when the kind has no unit here).
		/// </summary>
		public double ScaleSI(IfcUnitEnum unitType)
		{
			// e.g. a millimetre length unit gives 0.001, and a degree plane angle unit about
			// 0.0174533.
			IfcNamedUnit unit = this[unitType];
			return unit == null ? 1 : unit.SIFactor();
		}
		/// <summary>
		/// The length unit of a Rhino unit system; millimetres where there is none.
		/// </summary>
		public static Length TranslateLength(Rhino.UnitSystem units)
		{
			// Any other unit system, millimetres included, falls through to Millimetre.
			switch (units)
			{
				case Rhino.UnitSystem.Centimeters: return Length.Centimetre;
				case Rhino.UnitSystem.Meters: return Length.Metre;
				case Rhino.UnitSystem.Inches: return Length.Inch;
				case Rhino.UnitSystem.Feet: return Length.Foot;
			}
			return Length.Millimetre;
		}
		/// <summary>
		/// Metres in one unit of the length.
		/// </summary>
		public static double SiFactorLength(Length length)
		{
			// 1200 / 3937 makes the US survey foot about 0.3048006 m, slightly longer than the
			// 0.3048 m of the foot.
			switch (length)
			{
				case Length.Millimetre: return 0.001;
				case Length.Centimetre: return 0.01;
				case Length.Inch: return 0.0254;
				case Length.Foot: return 0.3048;
				case Length.USSurveyFoot: return 1200.0 / 3937.0;
			}
			// Metre, and any value not listed, gives 1.
			return 1;
		}

		/// <summary>
		/// The units are written as one STEP set of links.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcRelationship.writeSet(mUnits.OfType<BaseClassIfc>()); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The links read are added to any units already held.
			mUnits.AddRange(IfcRelationship.links<IfcUnit>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
		}
	}

	/// <summary>
	/// The exponents of length, mass, time, electric current, temperature, amount of substance and
	/// luminous intensity.
	/// </summary>
	[Serializable]
	public partial class IfcDimensionalExponents : BaseClassIfc
	{
		/// <summary>
		/// All zero by default, which describes a dimensionless quantity.
		/// </summary>
		internal int mLengthExponent = 0, mMassExponent = 0, mTimeExponent = 0, mElectricCurrentExponent = 0, mThermodynamicTemperatureExponent = 0, mAmountOfSubstanceExponent = 0, mLuminousIntensityExponent = 0;
		internal IfcDimensionalExponents() : base() { }
		internal IfcDimensionalExponents(DatabaseIfc db, IfcDimensionalExponents e) : base(db, e)
		{
			mLengthExponent = e.mLengthExponent; mMassExponent = e.mMassExponent; mTimeExponent = e.mTimeExponent; mElectricCurrentExponent = e.mElectricCurrentExponent;
			mThermodynamicTemperatureExponent = e.mThermodynamicTemperatureExponent; mAmountOfSubstanceExponent = e.mAmountOfSubstanceExponent; mLuminousIntensityExponent = e.mLuminousIntensityExponent;
		}
		public IfcDimensionalExponents(DatabaseIfc db, int length, int mass, int time, int electricCurrent, int temperature, int substance, int luminousIntensity) : base(db)
		{
			mLengthExponent = length; mMassExponent = mass; mTimeExponent = time; mElectricCurrentExponent = electricCurrent;
			mThermodynamicTemperatureExponent = temperature; mAmountOfSubstanceExponent = substance; mLuminousIntensityExponent = luminousIntensity;
		}
		/// <summary>
		/// The seven exponents in a fixed order; e.g. a force unit writes 1,1,-2,0,0,0,0.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			return mLengthExponent + "," + mMassExponent + "," + mTimeExponent + "," + mElectricCurrentExponent + "," + mThermodynamicTemperatureExponent + "," + mAmountOfSubstanceExponent + "," + mLuminousIntensityExponent;
		}
		/// <summary>
		/// Read in the order BuildStringSTEP writes them; each call moves pos past one integer.
		/// </summary>
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mLengthExponent = ParserSTEP.StripInt(str, ref pos, len);
			mMassExponent = ParserSTEP.StripInt(str, ref pos, len);
			mTimeExponent = ParserSTEP.StripInt(str, ref pos, len);
			mElectricCurrentExponent = ParserSTEP.StripInt(str, ref pos, len);
			mThermodynamicTemperatureExponent = ParserSTEP.StripInt(str, ref pos, len);
			mAmountOfSubstanceExponent = ParserSTEP.StripInt(str, ref pos, len);
			mLuminousIntensityExponent = ParserSTEP.StripInt(str, ref pos, len);
		}
	}

	[Serializable]
	public abstract partial class IfcNamedUnit : BaseClassIfc, IfcUnit
	{
		/// <summary>
		/// Left null for the SI units built in this code; IfcConversionBasedUnit fills it from its
		/// unit type.
		/// </summary>
		internal IfcDimensionalExponents mDimensions = null; // derived (*) for an SI unit
		internal IfcUnitEnum mUnitType = IfcUnitEnum.USERDEFINED;
		public IfcDimensionalExponents Dimensions { get { return mDimensions; } set { mDimensions = value; } }
		public IfcUnitEnum UnitType { get { return mUnitType; } set { mUnitType = value; } }

		protected IfcNamedUnit() : base() { }
		/// <summary>
		/// The dimensions are duplicated only when set, so a null stays null in the copy.
		/// </summary>
		protected IfcNamedUnit(DatabaseIfc db, IfcNamedUnit u, DuplicateOptions options) : base(db, u)
		{
			if (u.mDimensions != null)
				mDimensions = db.Factory.Duplicate(u.mDimensions, options);
			mUnitType = u.mUnitType;
		}
		protected IfcNamedUnit(DatabaseIfc db, IfcUnitEnum unitType) : base(db) { mUnitType = unitType; }
		/// <summary>
		/// The SI value of one of this unit.
		/// </summary>
		public abstract double SIFactor();
		/// <summary>
		/// The length unit named (in any case, spaces or underscores between words): an SI metre
		/// with its prefix (MILLIMETRE, METRE, KILOMETRE...) or inch, foot, yard, mile or US
		/// survey foot; null for any other name.
		/// </summary>
		internal static IfcNamedUnit LengthUnitByName(DatabaseIfc db, string name)
		{
			// Spaces and underscores are removed and the name upper-cased, so " milli metre" and
			// MILLI_METRE both become MILLIMETRE.
			string key = name.Trim().ToUpper().Replace(" ", "").Replace("_", "");
			// Every prefix is tried with both spellings of the metre; NONE adds no text, so METRE
			// and METER give the plain metre, while KILOMETER gives a metre with the KILO prefix.
			foreach (IfcSIPrefix prefix in Enum.GetValues(typeof(IfcSIPrefix)))
			{
				string p = prefix == IfcSIPrefix.NONE ? "" : prefix.ToString();
				if (key == p + "METRE" || key == p + "METER")
					return new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, prefix, IfcSIUnitName.METRE);
			}
			// A factor of 0 marks a name that is not recognised; the others are metres per unit,
			// e.g. 0.9144 for a yard and 1609.344 for a mile.
			double factor = key == "INCH" ? 0.0254 : (key == "FOOT" ? 0.3048 : (key == "YARD" ? 0.9144 : (key == "MILE" ? 1609.344 : (key == "USSURVEYFOOT" ? 1200.0 / 3937.0 : 0))));
			if (factor == 0)
				return null;
			// The unit keeps the trimmed name as given, not the upper-cased key, and converts from
			// a new metre made for it.
			return new IfcConversionBasedUnit(IfcUnitEnum.LENGTHUNIT, name.Trim(), new IfcMeasureWithUnit(new IfcLengthMeasure(factor), new IfcSIUnit(db, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.NONE, IfcSIUnitName.METRE)));
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// e.g. an SI length unit starts "*,.LENGTHUNIT." and IfcSIUnit then appends its prefix
			// and name.
			return (this is IfcSIUnit ? "*" : IfcRelationship.writeLink(mDimensions)) + ",." + mUnitType.ToString() + ".";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Dimensions are read before the unit type, the order BuildStringSTEP writes them.
			mDimensions = IfcRelationship.link<IfcDimensionalExponents>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			// USERDEFINED is passed to parseEnum as its default.
			mUnitType = IfcProduct.parseEnum(str, ref pos, len, IfcUnitEnum.USERDEFINED);
		}
	}

	[Serializable]
	public partial class IfcSIUnit : IfcNamedUnit
	{
		internal IfcSIPrefix mPrefix = IfcSIPrefix.NONE;
		internal IfcSIUnitName mName = IfcSIUnitName.METRE;
		public IfcSIPrefix Prefix { get { return mPrefix; } set { mPrefix = value; } }
		public IfcSIUnitName Name { get { return mName; } set { mName = value; } }
		// The unit type of the dimensions of each unit name, in the order of IfcSIUnitName.
		private static readonly IfcUnitEnum[] mNameUnitTypes = { IfcUnitEnum.ELECTRICCURRENTUNIT, IfcUnitEnum.RADIOACTIVITYUNIT, IfcUnitEnum.LUMINOUSINTENSITYUNIT, IfcUnitEnum.ELECTRICCHARGEUNIT,
			IfcUnitEnum.VOLUMEUNIT, IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT, IfcUnitEnum.ELECTRICCAPACITANCEUNIT, IfcUnitEnum.MASSUNIT, IfcUnitEnum.ABSORBEDDOSEUNIT, IfcUnitEnum.INDUCTANCEUNIT,
			IfcUnitEnum.FREQUENCYUNIT, IfcUnitEnum.ENERGYUNIT, IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT, IfcUnitEnum.LUMINOUSFLUXUNIT, IfcUnitEnum.ILLUMINANCEUNIT, IfcUnitEnum.LENGTHUNIT,
			IfcUnitEnum.AMOUNTOFSUBSTANCEUNIT, IfcUnitEnum.FORCEUNIT, IfcUnitEnum.ELECTRICRESISTANCEUNIT, IfcUnitEnum.PRESSUREUNIT, IfcUnitEnum.PLANEANGLEUNIT, IfcUnitEnum.TIMEUNIT,
			IfcUnitEnum.ELECTRICCONDUCTANCEUNIT, IfcUnitEnum.DOSEEQUIVALENTUNIT, IfcUnitEnum.AREAUNIT, IfcUnitEnum.SOLIDANGLEUNIT, IfcUnitEnum.MAGNETICFLUXDENSITYUNIT, IfcUnitEnum.ELECTRICVOLTAGEUNIT,
			IfcUnitEnum.POWERUNIT, IfcUnitEnum.MAGNETICFLUXUNIT };
		/// <summary>
		/// The dimensions of the unit name agree with the unit type (the schema's rule for named
		/// units).
		/// </summary>
		internal bool isValid() { return mNameUnitTypes[(int)mName] == mUnitType; }
		/// <summary>
		/// The SI value of one of this unit (the prefix applied per dimension for area and volume;
		/// the gram is a thousandth of the SI kilogram).
		/// </summary>
		public override double SIFactor()
		{
			// The prefix factor alone serves each name not handled below; e.g. a KILO NEWTON gives
			// 1000.
			double factor = prefixFactor(mPrefix);
			// Areas apply the prefix twice, so a CENTI SQUARE_METRE gives 0.01 × 0.01 = 0.0001 and
			// a MILLI METRE used as an area unit gives 0.000001; volumes apply it three times, so
			// a MILLI CUBIC_METRE gives 1e-9.
			if (mName == IfcSIUnitName.SQUARE_METRE || (mName == IfcSIUnitName.METRE && mUnitType == IfcUnitEnum.AREAUNIT))
				factor *= factor;
			else if (mName == IfcSIUnitName.CUBIC_METRE || (mName == IfcSIUnitName.METRE && mUnitType == IfcUnitEnum.VOLUMEUNIT))
				factor *= factor * factor;
			// The SI base of mass is the kilogram, so a gram divides by 1000: a KILO GRAM gives 1
			// and a plain GRAM gives 0.001.
			if (mName == IfcSIUnitName.GRAM)
				factor /= 1000;
			// Only a scale is returned; a unit such as DEGREE_CELSIUS gives 1 with no offset.
			return factor;
		}
		private static double prefixFactor(IfcSIPrefix prefix)
		{
			// NONE, and any value not listed, gives 1.
			switch (prefix)
			{
				case IfcSIPrefix.EXA: return 1e18;
				case IfcSIPrefix.PETA: return 1e15;
				case IfcSIPrefix.TERA: return 1e12;
				case IfcSIPrefix.GIGA: return 1e9;
				case IfcSIPrefix.MEGA: return 1e6;
				case IfcSIPrefix.KILO: return 1e3;
				case IfcSIPrefix.HECTO: return 1e2;
				case IfcSIPrefix.DECA: return 10;
				case IfcSIPrefix.DECI: return 0.1;
				case IfcSIPrefix.CENTI: return 0.01;
				case IfcSIPrefix.MILLI: return 0.001;
				case IfcSIPrefix.MICRO: return 1e-6;
				case IfcSIPrefix.NANO: return 1e-9;
				case IfcSIPrefix.PICO: return 1e-12;
				case IfcSIPrefix.FEMTO: return 1e-15;
				case IfcSIPrefix.ATTO: return 1e-18;
			}
			return 1;
		}

		internal IfcSIUnit() : base() { }
		internal IfcSIUnit(DatabaseIfc db, IfcSIUnit u, DuplicateOptions options) : base(db, u, options) { mPrefix = u.mPrefix; mName = u.mName; }
		public IfcSIUnit(DatabaseIfc db, IfcUnitEnum unitType, IfcSIPrefix prefix, IfcSIUnitName name) : base(db, unitType) { mPrefix = prefix; mName = name; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// e.g. a millimetre writes "*,.LENGTHUNIT.,.MILLI.,.METRE."; NONE writes "$" in place
			// of the prefix.
			return base.BuildStringSTEP(release) + "," + (mPrefix == IfcSIPrefix.NONE ? "$" : "." + mPrefix.ToString() + ".") + ",." + mName.ToString() + ".";
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The named-unit fields come first, then prefix and name, the order of
			// BuildStringSTEP; NONE and METRE are passed to parseEnum as defaults.
			base.ParseStep(str, ref pos, release, len, dictionary);
			mPrefix = IfcProduct.parseEnum(str, ref pos, len, IfcSIPrefix.NONE);
			mName = IfcProduct.parseEnum(str, ref pos, len, IfcSIUnitName.METRE);
		}
	}

	[Serializable]
	public partial class IfcConversionBasedUnit : IfcNamedUnit, IfcResourceObjectSelect
	{
		/// <summary>
		/// The order sets each name's index into FactoryIfc.mCommonUnitFactors and its group in
		/// ConversionUnit: lengths up to mile, areas up to square_mile, volumes up to gallon_US,
		/// then degree, masses up to ton_US, forces up to kip, pressures up to ksi, times up to
		/// day, and btu as energy.
		/// </summary>
		public enum CommonUnitName { inch, foot, yard, mile, square_inch, square_foot, square_yard, acre, square_mile, cubic_inch, cubic_foot, cubic_yard, litre, fluid_ounce_UK, fluid_ounce_US, pint_UK, pint_US, gallon_UK, gallon_US, degree, ounce, pound, ton_UK, ton_US, lbf, kip, psi, ksi, minute, hour, day, btu };
		internal string mName = "";
		internal IfcMeasureWithUnit mConversionFactor = null;
		/// <summary>
		/// Null becomes an empty string, so the name can be encoded for STEP without a check.
		/// </summary>
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public IfcMeasureWithUnit ConversionFactor { get { return mConversionFactor; } set { mConversionFactor = value; } }

		internal IfcConversionBasedUnit() : base() { }
		internal IfcConversionBasedUnit(DatabaseIfc db, IfcConversionBasedUnit u, DuplicateOptions options) : base(db, u, options) { mName = u.mName; mConversionFactor = db.Factory.Duplicate(u.mConversionFactor, options); }
		/// <summary>
		/// The database is taken from the conversion factor, which must not be null.
		/// </summary>
		public IfcConversionBasedUnit(IfcUnitEnum unitType, string name, IfcMeasureWithUnit conversionFactor) : base(conversionFactor.Database, unitType)
		{
			Name = name;
			mConversionFactor = conversionFactor;
			// The dimensions follow from the unit type alone, e.g. PRESSUREUNIT gives
			// -1,1,-2,0,0,0,0.
			mDimensions = dimensions(conversionFactor.Database, unitType);
		}
		/// <summary>
		/// The conversion factor's value times the SI value of its unit.
		/// </summary>
		public override double SIFactor()
		{
			// Without a conversion factor the unit counts as its SI unit, with factor 1.
			if (mConversionFactor == null)
				return 1;
			// A value component that is missing or is not an IfcMeasureValue counts as 1.
			IfcMeasureValue measure = mConversionFactor.mValueComponent as IfcMeasureValue;
			double factor = measure == null ? 1 : measure.Measure;
			IfcNamedUnit component = mConversionFactor.mUnitComponent as IfcNamedUnit;
			// e.g. a foot gives 0.3048 × 1 = 0.3048 against the metre, and a degree π/180 × 1
			// against the radian; a component that is itself a conversion unit applies its own
			// factor in turn, and a component that is not a named unit leaves the factor as it is.
			return component == null ? factor : factor * component.SIFactor();
		}
		private static IfcDimensionalExponents dimensions(DatabaseIfc db, IfcUnitEnum unitType)
		{
			// Exponents are in the order length, mass, time, electric current, temperature, amount
			// of substance, luminous intensity; a force is mass × length / time², hence 1,1,-2.
			switch (unitType)
			{
				case IfcUnitEnum.LENGTHUNIT: return new IfcDimensionalExponents(db, 1, 0, 0, 0, 0, 0, 0);
				case IfcUnitEnum.AREAUNIT: return new IfcDimensionalExponents(db, 2, 0, 0, 0, 0, 0, 0);
				case IfcUnitEnum.VOLUMEUNIT: return new IfcDimensionalExponents(db, 3, 0, 0, 0, 0, 0, 0);
				case IfcUnitEnum.MASSUNIT: return new IfcDimensionalExponents(db, 0, 1, 0, 0, 0, 0, 0);
				case IfcUnitEnum.TIMEUNIT: return new IfcDimensionalExponents(db, 0, 0, 1, 0, 0, 0, 0);
				case IfcUnitEnum.THERMODYNAMICTEMPERATUREUNIT: return new IfcDimensionalExponents(db, 0, 0, 0, 0, 1, 0, 0);
				case IfcUnitEnum.FORCEUNIT: return new IfcDimensionalExponents(db, 1, 1, -2, 0, 0, 0, 0);
				case IfcUnitEnum.PRESSUREUNIT: return new IfcDimensionalExponents(db, -1, 1, -2, 0, 0, 0, 0);
				case IfcUnitEnum.ENERGYUNIT: return new IfcDimensionalExponents(db, 2, 1, -2, 0, 0, 0, 0);
			}
			// Any other unit type, plane angle included, gets all-zero exponents.
			return new IfcDimensionalExponents(db, 0, 0, 0, 0, 0, 0, 0);
		}

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// e.g. the foot writes its dimensions link, .LENGTHUNIT., 'foot' and the link to its
			// conversion factor.
			return base.BuildStringSTEP(release) + ",'" + ParserSTEP.Encode(mName) + "'," + IfcRelationship.writeLink(mConversionFactor);
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			base.ParseStep(str, ref pos, release, len, dictionary);
			// The name is decoded after being stripped, the reverse of the Encode in
			// BuildStringSTEP.
			mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			mConversionFactor = IfcRelationship.link<IfcMeasureWithUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}
	public partial class FactoryIfc
	{
		/// <summary>
		/// Each is made on first use and then reused for this factory.
		/// </summary>
		private IfcSIUnit mSILength = null, mSIArea = null, mSIVolume = null;
		/// <summary>
		/// Holds each unit that ConversionUnit builds, so each name gets one unit per factory.
		/// </summary>
		private Dictionary<IfcConversionBasedUnit.CommonUnitName, IfcConversionBasedUnit> mConversionUnits = new Dictionary<IfcConversionBasedUnit.CommonUnitName, IfcConversionBasedUnit>();
		// The SI value of one of each common unit, in the order of CommonUnitName.
		private static readonly double[] mCommonUnitFactors = { 0.0254, 0.3048, 0.9144, 1609.344, 0.00064516, 0.09290304, 0.83612736, 4046.8564224, 2589988.110336,
			1.6387064e-5, 0.028316846592, 0.764554857984, 0.001, 2.84130625e-5, 2.95735295625e-5, 5.6826125e-4, 4.73176473e-4, 4.54609e-3, 3.785411784e-3,
			Math.PI / 180, 0.028349523125, 0.45359237, 1016.0469088, 907.18474, 4.4482216152605, 4448.2216152605, 6894.757293168, 6894757.293168, 60, 3600, 86400, 1055.05585262 };
		/// <summary>
		/// The metre, made once.
		/// </summary>
		public IfcSIUnit SILength { get { if (mSILength == null) mSILength = new IfcSIUnit(mDatabase, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.NONE, IfcSIUnitName.METRE); return mSILength; } }
		/// <summary>
		/// The square metre and the cubic metre, each made once.
		/// </summary>
		public IfcSIUnit SIArea { get { if (mSIArea == null) mSIArea = new IfcSIUnit(mDatabase, IfcUnitEnum.AREAUNIT, IfcSIPrefix.NONE, IfcSIUnitName.SQUARE_METRE); return mSIArea; } }
		public IfcSIUnit SIVolume { get { if (mSIVolume == null) mSIVolume = new IfcSIUnit(mDatabase, IfcUnitEnum.VOLUMEUNIT, IfcSIPrefix.NONE, IfcSIUnitName.CUBIC_METRE); return mSIVolume; } }
		/// <summary>
		/// The length unit: the metre with its prefix, or the inch, foot or US survey foot converted
		/// from the metre.
		/// </summary>
		public IfcNamedUnit LengthUnit(IfcUnitAssignment.Length length)
		{
			// Millimetre and centimetre build a new SI unit on each call, while metre, inch and
			// foot return units shared through SILength and ConversionUnit.
			switch (length)
			{
				case IfcUnitAssignment.Length.Millimetre: return new IfcSIUnit(mDatabase, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.MILLI, IfcSIUnitName.METRE);
				case IfcUnitAssignment.Length.Centimetre: return new IfcSIUnit(mDatabase, IfcUnitEnum.LENGTHUNIT, IfcSIPrefix.CENTI, IfcSIUnitName.METRE);
				case IfcUnitAssignment.Length.Metre: return SILength;
				case IfcUnitAssignment.Length.Inch: return ConversionUnit(IfcConversionBasedUnit.CommonUnitName.inch);
				case IfcUnitAssignment.Length.Foot: return ConversionUnit(IfcConversionBasedUnit.CommonUnitName.foot);
			}
			// USSurveyFoot, and any value not listed, gets a new conversion unit of 1200 / 3937
			// metres against the shared metre.
			return new IfcConversionBasedUnit(IfcUnitEnum.LENGTHUNIT, "US survey foot", new IfcMeasureWithUnit(new IfcLengthMeasure(1200.0 / 3937.0), SILength));
		}
		/// <summary>
		/// The common unit (named as IFC names it, e.g. 'square foot') converted from its SI unit,
		/// made once.
		/// </summary>
		public IfcConversionBasedUnit ConversionUnit(IfcConversionBasedUnit.CommonUnitName name)
		{
			IfcConversionBasedUnit result = null;
			// A cached unit is returned as it is, so later calls share one instance.
			if (mConversionUnits.TryGetValue(name, out result))
				return result;
			// The factor is picked by the enum's position, so CommonUnitName and this array must
			// stay in the same order.
			double factor = mCommonUnitFactors[(int)name];
			// Length is the default, used for inch through mile.
			IfcUnitEnum unitType = IfcUnitEnum.LENGTHUNIT;
			IfcValue value = new IfcLengthMeasure(factor);
			IfcNamedUnit unit = null;
			// The chain relies on enum order: each branch takes the names after the previous group
			// up to its own last name; e.g. acre lies after mile and not after square_mile, so it
			// is an area.
			if (name <= IfcConversionBasedUnit.CommonUnitName.mile)
				unit = SILength;
			else if (name <= IfcConversionBasedUnit.CommonUnitName.square_mile)
			{
				// Areas, volumes and the other groups below each build their own SI unit, while
				// lengths share SILength.
				unitType = IfcUnitEnum.AREAUNIT;
				value = new IfcAreaMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.NONE, IfcSIUnitName.SQUARE_METRE);
			}
			else if (name <= IfcConversionBasedUnit.CommonUnitName.gallon_US)
			{
				unitType = IfcUnitEnum.VOLUMEUNIT;
				value = new IfcVolumeMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.NONE, IfcSIUnitName.CUBIC_METRE);
			}
			else if (name == IfcConversionBasedUnit.CommonUnitName.degree)
			{
				unitType = IfcUnitEnum.PLANEANGLEUNIT;
				value = new IfcPlaneAngleMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.NONE, IfcSIUnitName.RADIAN);
			}
			else if (name <= IfcConversionBasedUnit.CommonUnitName.ton_US)
			{
				// Masses convert from the kilogram, the KILO GRAM whose SIFactor is 1, so a pound
				// is 0.45359237.
				unitType = IfcUnitEnum.MASSUNIT;
				value = new IfcMassMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.KILO, IfcSIUnitName.GRAM);
			}
			else if (name <= IfcConversionBasedUnit.CommonUnitName.kip)
			{
				// lbf and kip convert from the newton.
				unitType = IfcUnitEnum.FORCEUNIT;
				value = new IfcForceMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.NONE, IfcSIUnitName.NEWTON);
			}
			else if (name <= IfcConversionBasedUnit.CommonUnitName.ksi)
			{
				// psi and ksi convert from the pascal.
				unitType = IfcUnitEnum.PRESSUREUNIT;
				value = new IfcPressureMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.NONE, IfcSIUnitName.PASCAL);
			}
			else if (name <= IfcConversionBasedUnit.CommonUnitName.day)
			{
				// minute, hour and day convert from the second, with factors 60, 3600 and 86400.
				unitType = IfcUnitEnum.TIMEUNIT;
				value = new IfcTimeMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.NONE, IfcSIUnitName.SECOND);
			}
			else
			{
				// Only btu is left after day, and it converts from the joule.
				unitType = IfcUnitEnum.ENERGYUNIT;
				value = new IfcEnergyMeasure(factor);
				unit = new IfcSIUnit(mDatabase, unitType, IfcSIPrefix.NONE, IfcSIUnitName.JOULE);
			}
			// Underscores become spaces in the name, e.g. fluid_ounce_UK is named "fluid ounce
			// UK".
			result = new IfcConversionBasedUnit(unitType, name.ToString().Replace('_', ' '), new IfcMeasureWithUnit(value, unit));
			mConversionUnits[name] = result;
			return result;
		}
	}

	[Serializable]
	public partial class IfcDerivedUnitElement : BaseClassIfc
	{
		internal IfcNamedUnit mUnit = null;
		/// <summary>
		/// 1 unless set, so an element that only names its unit raises it to the first power.
		/// </summary>
		internal int mExponent = 1;
		public IfcNamedUnit Unit { get { return mUnit; } set { mUnit = value; } }
		public int Exponent { get { return mExponent; } set { mExponent = value; } }

		internal IfcDerivedUnitElement() : base() { }
		internal IfcDerivedUnitElement(DatabaseIfc db, IfcDerivedUnitElement e, DuplicateOptions options) : base(db, e) { mUnit = db.Factory.Duplicate(e.mUnit, options); mExponent = e.mExponent; }
		public IfcDerivedUnitElement(IfcNamedUnit unit, int exponent) : base(unit.Database) { mUnit = unit; mExponent = exponent; }

		/// <summary>
		/// The unit's link, then the exponent, e.g. -2 for a unit per square metre.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return IfcRelationship.writeLink(mUnit) + "," + mExponent; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mUnit = IfcRelationship.link<IfcNamedUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
			mExponent = ParserSTEP.StripInt(str, ref pos, len);
		}
	}

	[Serializable]
	public partial class IfcDerivedUnit : BaseClassIfc, IfcUnit
	{
		internal SET<IfcDerivedUnitElement> mElements = new SET<IfcDerivedUnitElement>();
		internal IfcDerivedUnitEnum mUnitType = IfcDerivedUnitEnum.USERDEFINED;
		/// <summary>
		/// Both start empty, and their setters turn null into empty, which BuildStringSTEP writes
		/// as "$".
		/// </summary>
		internal string mUserDefinedType = "", mName = "";
		public string Name { get { return mName; } set { mName = value == null ? "" : value; } }
		public SET<IfcDerivedUnitElement> Elements { get { return mElements; } }
		public IfcDerivedUnitEnum UnitType { get { return mUnitType; } set { mUnitType = value; } }
		public string UserDefinedType { get { return mUserDefinedType; } set { mUserDefinedType = value == null ? "" : value; } }

		internal IfcDerivedUnit() : base() { }
		internal IfcDerivedUnit(DatabaseIfc db, IfcDerivedUnit u, DuplicateOptions options) : base(db, u)
		{
			mElements.AddRange(u.mElements.Select(x => db.Factory.Duplicate(x, options)));
			mUnitType = u.mUnitType;
			mUserDefinedType = u.mUserDefinedType;
			mName = u.mName;
		}
		/// <summary>
		/// The database comes from the first element, so an empty sequence makes First throw.
		/// </summary>
		public IfcDerivedUnit(IEnumerable<IfcDerivedUnitElement> elements, IfcDerivedUnitEnum unitType) : base(elements.First().Database) { mElements.AddRange(elements); mUnitType = unitType; }

		protected override string BuildStringSTEP(ReleaseVersion release)
		{
			// Name came with IFC4X3.
			string result = IfcRelationship.writeSet(mElements) + ",." + mUnitType.ToString() + ".," + (string.IsNullOrEmpty(mUserDefinedType) ? "$" : "'" + ParserSTEP.Encode(mUserDefinedType) + "'");
			// Releases before IFC4X3 get three attributes, and later ones a fourth for the name,
			// "$" when it is empty.
			return release < ReleaseVersion.IFC4X3 ? result : result + "," + (string.IsNullOrEmpty(mName) ? "$" : "'" + ParserSTEP.Encode(mName) + "'");
		}
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			mElements.AddRange(IfcRelationship.links<IfcDerivedUnitElement>(dictionary, ParserSTEP.StripListLink(str, ref pos, len)));
			mUnitType = IfcProduct.parseEnum(str, ref pos, len, IfcDerivedUnitEnum.USERDEFINED);
			mUserDefinedType = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
			// The name is read only for IFC4X3 and later, matching the attributes written for each
			// release.
			if (release >= ReleaseVersion.IFC4X3)
				mName = ParserSTEP.Decode(ParserSTEP.StripString(str, ref pos, len));
		}
	}

	[Serializable]
	public partial class IfcMonetaryUnit : BaseClassIfc, IfcUnit
	{
		internal string mCurrency = "";
		public string Currency { get { return mCurrency; } set { mCurrency = value == null ? "" : value; } }

		internal IfcMonetaryUnit() : base() { }
		internal IfcMonetaryUnit(DatabaseIfc db, IfcMonetaryUnit u) : base(db, u) { mCurrency = u.mCurrency; }
		public IfcMonetaryUnit(DatabaseIfc db, string currency) : base(db) { Currency = currency; }

		/// <summary>
		/// IFC2x3 names the currency by an enumeration (IfcCurrencyEnum), IFC4 by a label.
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return release < ReleaseVersion.IFC4 ? "." + mCurrency.ToUpper() + "." : "'" + ParserSTEP.Encode(mCurrency) + "'"; }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// Trimming quotes and dots at both ends accepts both the enumeration form .ABC. and
			// the label form 'ABC'; the text is decoded after trimming.
			mCurrency = ParserSTEP.Decode(ParserSTEP.StripField(str, ref pos, len).Trim('\'', '.'));
		}
	}

	[Serializable]
	public partial class IfcMeasureWithUnit : BaseClassIfc, IfcAppliedValueSelect
	{
		internal IfcValue mValueComponent = null;
		internal IfcUnit mUnitComponent = null;
		public IfcValue ValueComponent { get { return mValueComponent; } set { mValueComponent = value; } }
		public IfcUnit UnitComponent { get { return mUnitComponent; } set { mUnitComponent = value; } }

		internal IfcMeasureWithUnit() : base() { }
		/// <summary>
		/// The value object is shared with the source, since values hold no database reference,
		/// while the unit is duplicated into the target database.
		/// </summary>
		internal IfcMeasureWithUnit(DatabaseIfc db, IfcMeasureWithUnit m, DuplicateOptions options) : base(db, m) { mValueComponent = m.mValueComponent; mUnitComponent = db.Factory.Duplicate(m.mUnitComponent, options); }
		/// <summary>
		/// The database is taken from the unit, which must not be null.
		/// </summary>
		public IfcMeasureWithUnit(IfcValue value, IfcUnit unit) : base(unit.Database) { mValueComponent = value; mUnitComponent = unit; }

		/// <summary>
		/// The value is written in its typed STEP form with its keyword, as ToString gives it,
		/// followed by the link to the unit; a null value writes "$".
		/// </summary>
		protected override string BuildStringSTEP(ReleaseVersion release) { return ParserIfc.ValueToString(mValueComponent) + "," + IfcRelationship.writeLink(mUnitComponent as BaseClassIfc); }
		internal override void ParseStep(string str, ref int pos, ReleaseVersion release, int len, ConcurrentDictionary<int, BaseClassIfc> dictionary)
		{
			// The value is read before the unit link, the order BuildStringSTEP writes them.
			mValueComponent = ParserIfc.StripValue(str, ref pos, len);
			mUnitComponent = IfcRelationship.link<IfcUnit>(dictionary, ParserSTEP.StripLink(str, ref pos, len));
		}
	}
	#endregion

	#region JSON and XML
	public static partial class ParserIfc
	{
		/// <summary>
		/// A value as ifcJSON writes it: its type and its value (a number, a boolean or text).
		/// </summary>
		internal static JObject ValueJson(IfcValue value)
		{
			JObject obj = new JObject();
			// The type is the bare class name, such as IfcLengthMeasure, which parseValue later
			// matches without regard to case.
			obj["type"] = value.GetType().Name;
			// Numbers, IfcReal included, are written as JSON numbers and booleans as JSON
			// booleans; text, logicals, integers and compound angles go out as their ValueString
			// text.
			if (value is IfcMeasureValueBase measure)
				obj["value"] = measure.Measure;
			else if (value is IfcBoolean boolean)
				obj["value"] = boolean.mValue;
			else
				obj["value"] = value.ValueString;
			return obj;
		}
		internal static IfcValue ParseValueJson(JToken token)
		{
			JObject obj = token as JObject;
			// Null unless the token is an object holding both a type and a value.
			if (obj == null || obj["type"] == null || obj["value"] == null)
				return null;
			JToken value = obj["value"];
			// Numbers are turned back into text with the STEP number formatting; other tokens use
			// ToString, which gives "True" or "False" for a JSON boolean and the plain text for a
			// string.
			string text = value.Type == JTokenType.Float || value.Type == JTokenType.Integer ? ParserSTEP.DoubleToString(value.Value<double>()) : value.ToString();
			return valueFromText(obj["type"].ToString(), text);
		}
		/// <summary>
		/// A value as an element named after its attribute, of the value's type, holding the value
		/// as text.
		/// </summary>
		internal static void AppendValueXml(XmlElement xml, string name, IfcValue value)
		{
			// A null value writes nothing, and ReadValueXml then finds no element and gives null.
			if (value == null)
				return;
			// The element is made in the parent's namespace, and the value's class name goes in a
			// type attribute in BaseClassIfc.mXsiNamespace.
			XmlElement element = xml.OwnerDocument.CreateElement(name, xml.NamespaceURI);
			element.SetAttribute("type", BaseClassIfc.mXsiNamespace, value.GetType().Name);
			// Measures use the STEP number formatting; other values use ValueString, so a boolean
			// writes True or False.
			element.InnerText = value is IfcMeasureValueBase measure ? ParserSTEP.DoubleToString(measure.Measure) : value.ValueString;
			xml.AppendChild(element);
		}
		internal static IfcValue ReadValueXml(XmlElement xml, string name)
		{
			// The first child element with that local name is used; when there is none the result
			// is null.
			return ReadValueXml(xml, xml.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name));
		}
		internal static IfcValue ReadValueXml(XmlElement xml, XmlElement element)
		{
			// A missing type attribute gives an empty type, which no class matches, so the result
			// is null.
			return element == null ? null : valueFromText(element.GetAttribute("type", BaseClassIfc.mXsiNamespace), element.InnerText);
		}
		private static IfcValue valueFromText(string type, string text)
		{
			// Rebuilds the text into the argument that parseValue expects inside the brackets of a
			// STEP keyword.
			string argument = text;
			// A boolean gets .T. for True in any case and .F. for other text; a logical maps TRUE
			// to .T., FALSE to .F. and anything else to .U.; a compound angle's comma list regains
			// its brackets.
			if (string.Compare(type, "IfcBoolean", true) == 0)
				argument = string.Compare(text, "True", true) == 0 ? ".T." : ".F.";
			else if (string.Compare(type, "IfcLogical", true) == 0)
				argument = string.Compare(text, "TRUE", true) == 0 ? ".T." : (string.Compare(text, "FALSE", true) == 0 ? ".F." : ".U.");
			else if (string.Compare(type, "IfcCompoundPlaneAngleMeasure", true) == 0)
				argument = "(" + text + ")";
			else if (string.Compare(type, "IfcInteger", true) != 0 && !typeof(IfcMeasureValueBase).IsAssignableFrom(typeof(IfcValue).Assembly.GetType(typeof(IfcValue).Namespace + "." + type) ?? typeof(object)))
				argument = "'" + ParserSTEP.Encode(text) + "'";
			// By here integers and the number measures have passed through unchanged, while other
			// types, the text types included, have been quoted and encoded so that parseValue can
			// unquote and decode them.
			return parseValue(type, argument);
		}
	}
	public partial class IfcUnitAssignment
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Units are written as a list under the key Units.
			GeometryStep.SetJson(obj, "Units", mUnits, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Parsed units are added to any already held, without the one-per-type check of
			// setUnit.
			mUnits.AddRange(GeometryStep.ParseJson<IfcUnit>(mDatabase, obj["Units"]));
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// Units are written as child XML under the name Units.
			GeometryStep.AppendXml(xml, "Units", mUnits, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// As in JSON, the units read are added to any already held.
			mUnits.AddRange(GeometryStep.ReadXmlList<IfcUnit>(mDatabase, xml, "Units"));
		}
	}
	public partial class IfcDimensionalExponents
	{
		/// <summary>
		/// Same order as exponents() and setExponents, so index i pairs each name with its
		/// exponent.
		/// </summary>
		private static readonly string[] mNames = new string[] { "LengthExponent", "MassExponent", "TimeExponent", "ElectricCurrentExponent", "ThermodynamicTemperatureExponent", "AmountOfSubstanceExponent", "LuminousIntensityExponent" };
		private int[] exponents() { return new int[] { mLengthExponent, mMassExponent, mTimeExponent, mElectricCurrentExponent, mThermodynamicTemperatureExponent, mAmountOfSubstanceExponent, mLuminousIntensityExponent }; }
		private void setExponents(int[] e)
		{
			// The array must hold seven values in the order of mNames.
			mLengthExponent = e[0]; mMassExponent = e[1]; mTimeExponent = e[2]; mElectricCurrentExponent = e[3];
			mThermodynamicTemperatureExponent = e[4]; mAmountOfSubstanceExponent = e[5]; mLuminousIntensityExponent = e[6];
		}
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			int[] e = exponents();
			// Each exponent is written under its own name, zeros included.
			for (int i = 0; i < mNames.Length; i++)
				obj[mNames[i]] = e[i];
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing exponent reads as 0.
			setExponents(mNames.Select(x => obj[x] == null ? 0 : obj[x].Value<int>()).ToArray());
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			int[] e = exponents();
			// XML keeps each exponent as an attribute named as in mNames.
			for (int i = 0; i < mNames.Length; i++)
				xml.SetAttribute(mNames[i], e[i].ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// A missing attribute reads as 0; a present one must be an integer or int.Parse
			// throws.
			setExponents(mNames.Select(x => xml.HasAttribute(x) ? int.Parse(xml.GetAttribute(x)) : 0).ToArray());
		}
	}
	public partial class IfcNamedUnit
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// SI units leave out their dimensions, as in STEP, where they write "*".
			if (!(this is IfcSIUnit))
				GeometryStep.SetJson(obj, "Dimensions", mDimensions, this, options);
			obj["UnitType"] = mUnitType.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mDimensions = mDatabase.ParseJsonObject<IfcDimensionalExponents>(obj["Dimensions"] as JObject);
			Enum.TryParse(extractString(obj["UnitType"]), true, out mUnitType);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!(this is IfcSIUnit))
				GeometryStep.AppendXml(xml, "Dimensions", mDimensions, this, processed);
			// Written in lower case; reading uses TryParse ignoring case, so the value reads back.
			xml.SetAttribute("UnitType", mUnitType.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mDimensions = GeometryStep.ReadXml<IfcDimensionalExponents>(mDatabase, xml, "Dimensions");
			Enum.TryParse(xml.GetAttribute("UnitType"), true, out mUnitType);
		}
	}
	public partial class IfcSIUnit
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// Prefix is left out for NONE.
			if (mPrefix != IfcSIPrefix.NONE)
				obj["Prefix"] = mPrefix.ToString();
			obj["Name"] = mName.ToString();
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// A missing Prefix makes TryParse fail, which sets the field to the enum's zero value,
			// NONE, the same prefix that was left out on writing.
			Enum.TryParse(extractString(obj["Prefix"]), true, out mPrefix);
			Enum.TryParse(extractString(obj["Name"]), true, out mName);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (mPrefix != IfcSIPrefix.NONE)
				xml.SetAttribute("Prefix", mPrefix.ToString().ToLower());
			xml.SetAttribute("Name", mName.ToString().ToLower());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// As in JSON, a missing Prefix attribute yields NONE, the enum's zero value.
			Enum.TryParse(xml.GetAttribute("Prefix"), true, out mPrefix);
			Enum.TryParse(xml.GetAttribute("Name"), true, out mName);
		}
	}
	public partial class IfcConversionBasedUnit
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			obj["Name"] = mName;
			GeometryStep.SetJson(obj, "ConversionFactor", mConversionFactor, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Set through Name, so a null text becomes empty.
			Name = extractString(obj["Name"]);
			mConversionFactor = mDatabase.ParseJsonObject<IfcMeasureWithUnit>(obj["ConversionFactor"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			xml.SetAttribute("Name", mName);
			GeometryStep.AppendXml(xml, "ConversionFactor", mConversionFactor, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// GetAttribute gives an empty string when the attribute is absent.
			Name = xml.GetAttribute("Name");
			mConversionFactor = GeometryStep.ReadXml<IfcMeasureWithUnit>(mDatabase, xml, "ConversionFactor");
		}
	}
	public partial class IfcMeasureWithUnit
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// A null value is left out, and ParseValueJson then gives null for the missing key.
			if (mValueComponent != null)
				obj["ValueComponent"] = ParserIfc.ValueJson(mValueComponent);
			GeometryStep.SetJson(obj, "UnitComponent", mUnitComponent, this, options);
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mValueComponent = ParserIfc.ParseValueJson(obj["ValueComponent"]);
			mUnitComponent = mDatabase.ParseJsonObject<IfcUnit>(obj["UnitComponent"] as JObject);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			// The value goes in a child element typed by its class, not in an attribute.
			ParserIfc.AppendValueXml(xml, "ValueComponent", mValueComponent);
			GeometryStep.AppendXml(xml, "UnitComponent", mUnitComponent, this, processed);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mValueComponent = ParserIfc.ReadValueXml(xml, "ValueComponent");
			mUnitComponent = GeometryStep.ReadXml<IfcUnit>(mDatabase, xml, "UnitComponent");
		}
	}
	#endregion

	#region JSON and XML of lists, selects and predefined sets
	public partial class IfcDerivedUnitElement
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Unit", mUnit, this, options);
			obj["Exponent"] = mExponent;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mUnit = mDatabase.ParseJsonObject<IfcNamedUnit>(obj["Unit"] as JObject);
			// Without an Exponent key the exponent keeps its current value, 1 by default.
			if (obj["Exponent"] != null)
				mExponent = obj["Exponent"].Value<int>();
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Unit", mUnit, this, processed);
			xml.SetAttribute("Exponent", mExponent.ToString());
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mUnit = GeometryStep.ReadXml<IfcNamedUnit>(mDatabase, xml, "Unit");
			// Without the attribute the exponent keeps its current value, 1 by default; a present
			// one must be an integer or int.Parse throws.
			if (xml.HasAttribute("Exponent"))
				mExponent = int.Parse(xml.GetAttribute("Exponent"));
		}
	}
	public partial class IfcDerivedUnit
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			GeometryStep.SetJson(obj, "Elements", mElements, this, options);
			obj["UnitType"] = mUnitType.ToString();
			// UserDefinedType is written only when it is set.
			if (!string.IsNullOrEmpty(mUserDefinedType))
				obj["UserDefinedType"] = mUserDefinedType;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			// Elements read are added to any already held.
			mElements.AddRange(GeometryStep.ParseJson<IfcDerivedUnitElement>(mDatabase, obj["Elements"]));
			Enum.TryParse(extractString(obj["UnitType"]), true, out mUnitType);
			mUserDefinedType = extractString(obj["UserDefinedType"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			GeometryStep.AppendXml(xml, "Elements", mElements, this, processed);
			xml.SetAttribute("UnitType", mUnitType.ToString().ToLower());
			if (!string.IsNullOrEmpty(mUserDefinedType))
				xml.SetAttribute("UserDefinedType", mUserDefinedType);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			mElements.AddRange(GeometryStep.ReadXmlList<IfcDerivedUnitElement>(mDatabase, xml, "Elements"));
			Enum.TryParse(xml.GetAttribute("UnitType"), true, out mUnitType);
			// Without the attribute the field keeps its current value, empty by default.
			if (xml.HasAttribute("UserDefinedType"))
				mUserDefinedType = xml.GetAttribute("UserDefinedType");
		}
	}
	public partial class IfcMonetaryUnit
	{
		protected override void setJSON(JObject obj, BaseClassIfc host, SetJsonOptions options)
		{
			base.setJSON(obj, host, options);
			// An empty currency is left out.
			if (!string.IsNullOrEmpty(mCurrency))
				obj["Currency"] = mCurrency;
		}
		internal override void parseJObject(JObject obj)
		{
			base.parseJObject(obj);
			mCurrency = extractString(obj["Currency"]);
		}
		internal override void WriteXml(XmlElement xml, BaseClassIfc host, Dictionary<string, XmlElement> processed)
		{
			base.WriteXml(xml, host, processed);
			if (!string.IsNullOrEmpty(mCurrency))
				xml.SetAttribute("Currency", mCurrency);
		}
		internal override void ReadXml(XmlElement xml)
		{
			base.ReadXml(xml);
			// Without the attribute the currency keeps its current value, empty by default.
			if (xml.HasAttribute("Currency"))
				mCurrency = xml.GetAttribute("Currency");
		}
	}
	#endregion
}
