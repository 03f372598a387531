using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZenviNia.STEP
{
	public interface ISTEPEntity
	{
		int StepId { get; }
	}
	/// <summary>
	/// An entity instance of a STEP physical file (ISO 10303-21), known by its instance number.
	/// </summary>
	[Serializable]
	public abstract class STEPEntity : ISTEPEntity
	{
		internal int mStepId = 0;
		public int StepId { get { return mStepId; } set { mStepId = value; } }
		/// <summary>
		/// Parameterless constructors found for class names, so reflection runs once per entity type.
		/// </summary>
		internal static ConcurrentDictionary<string, ConstructorInfo> mConstructors = new ConcurrentDictionary<string, ConstructorInfo>();
		private static ConcurrentDictionary<string, Dictionary<string, Type>> mTypes = new ConcurrentDictionary<string, Dictionary<string, Type>>();

		protected STEPEntity() { }
		/// <summary>
		/// The attributes of this instance, in schema order, as written between the parentheses.
		/// </summary>
		protected virtual string BuildStringSTEP() { return ""; }
		/// <summary>
		/// Finds the type of this assembly in the given namespace whose name matches className,
		/// ignoring case; null when there is none.
		/// </summary>
		internal static Type FindType(string className, string nameSpace)
		{
			Dictionary<string, Type> types = mTypes.GetOrAdd(nameSpace, x => typeof(STEPEntity).Assembly.GetTypes().Where(t => string.Compare(t.Namespace, x) == 0).OrderBy(t => t.IsNested).GroupBy(t => t.Name.ToUpper()).ToDictionary(g => g.Key, g => g.First()));
			Type type = null;
			types.TryGetValue(className.ToUpper(), out type);
			return type;
		}
	}
}
