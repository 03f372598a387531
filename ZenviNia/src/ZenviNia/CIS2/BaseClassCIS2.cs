/*
 * Base of the parsed CIS2 entities. CreateEntity finds a type by class name, caches its
 * parameterless constructor in the shared STEPEntity.mConstructors table, builds the instance,
 * then hands the whole definition text to its ParseArguments override. Subclass overrides call the
 * base override first, so each level reads its own fields in order from the same advancing
 * position.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNia.Ifc;
using ZenviNia.STEP;

namespace ZenviNia.CIS2
{
	public abstract class BaseClassCIS2 : STEPEntity
	{
		internal DatabaseCIS2 database;
		/// <summary>
		/// Reads this entity's fields from str starting at pos, moving pos past each field; len
		/// bounds the text.
		/// </summary>
		internal abstract void ParseArguments(string str, ref int pos, int len);
		public DatabaseCIS2 Database
		{
			get { return database; }
		}
		public BaseClassCIS2() { }
		/// <summary>
		/// Registers the new entity with db through AddEntity; a null db leaves it unregistered.
		/// </summary>
		protected BaseClassCIS2(DatabaseCIS2 db)
		{
			if (db != null)
				db.AddEntity(this);
		}
		protected virtual void parseFields(List<string> arrFields, ref int ipos) { }
		internal virtual void Initialize() { }
		internal static Type FindStepType(string className)
		{
			return STEPEntity.FindType(className, StringTable.DecodeString(11510));
		}
		internal static BaseClassCIS2 CreateEntity(string className, string definition)
		{
			ConstructorInfo constructor = null;
			// Constructors are cached by class name, so the type search and reflection run once
			// per class; TryAdd keeps whichever entry was added first.
			if (!STEPEntity.mConstructors.TryGetValue(className, out constructor))
			{
				Type type = STEPEntity.FindType(className, StringTable.DecodeString(11456));
				if (type == null)
					return null;
				// Both public and non-public constructors are searched, since the subclass
				// constructors are internal.
				constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				STEPEntity.mConstructors.TryAdd(className, constructor);
			}
			// The result is cast, so a type found outside this hierarchy gives null instead of an
			// entity.
			BaseClassCIS2 entity = constructor.Invoke(new object[0]) as BaseClassCIS2;
			if (entity == null)
				return null;
			int pos = 0;
			entity.ParseArguments(definition, ref pos, definition.Length);
			return entity;
		}
		protected override string BuildStringSTEP()
		{
			return "";
		}
		/// <summary>
		/// TRUE and FALSE map directly; every other value becomes UNKNOWN.
		/// </summary>
		internal IfcLogicalEnum ConvertLogical(logical value)
		{
			if (value == logical.TRUE)
				return IfcLogicalEnum.TRUE;
			if (value == logical.FALSE)
				return IfcLogicalEnum.FALSE;
			return IfcLogicalEnum.UNKNOWN;
		}
	}
}
