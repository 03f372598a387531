using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZenviNia.Ifc
{
	/// <summary>
	/// Makes the entities of one database: duplicates from other databases and the shared
	/// entities (placements, units, contexts) that other files add to this class.
	/// </summary>
	public partial class FactoryIfc
	{
		internal DatabaseIfc mDatabase = null;
		public class GenerateOptions
		{
			private bool mGenerateOwnerHistory = true, mAngleUnitsInRadians = true;
			/// <summary>
			/// Whether new objects are given an owner history.
			/// </summary>
			public bool GenerateOwnerHistory { get { return mGenerateOwnerHistory; } set { mGenerateOwnerHistory = value; } }
			public bool AngleUnitsInRadians { get { return mAngleUnitsInRadians; } set { mAngleUnitsInRadians = value; } }
		}
		private GenerateOptions mOptions = new GenerateOptions();
		public GenerateOptions Options { get { return mOptions; } }
		/// <summary>
		/// For each entity of another database duplicated here, the instance number of its duplicate.
		/// </summary>
		internal class DuplicateMapping
		{
			private Dictionary<Guid, Dictionary<int, int>> mMapped = new Dictionary<Guid, Dictionary<int, int>>();
			/// <summary>
			/// 0 when e has no duplicate here.
			/// </summary>
			internal int FindMapped(BaseClassIfc e)
			{
				Dictionary<int, int> mapped = null;
				int result = 0;
				if (e != null && e.mDatabase != null && mMapped.TryGetValue(e.mDatabase.DatabaseId, out mapped))
					mapped.TryGetValue(e.StepId, out result);
				return result;
			}
			internal void AddMapping(BaseClassIfc e, int stepId)
			{
				if (e == null || e.mDatabase == null)
					return;
				Dictionary<int, int> mapped = null;
				if (!mMapped.TryGetValue(e.mDatabase.DatabaseId, out mapped))
					mMapped[e.mDatabase.DatabaseId] = mapped = new Dictionary<int, int>();
				mapped[e.StepId] = stepId;
			}
			internal void ClearReferences() { mMapped.Clear(); }
		}
		internal DuplicateMapping mDuplicateMapping = new DuplicateMapping();

		internal FactoryIfc(DatabaseIfc db) { mDatabase = db; }
		/// <summary>
		/// The node condition of the database that is rigid exactly in the directions given,
		/// else a new one: with fixity, a true flag is a fixed direction; without, a released one.
		/// </summary>
		internal IfcBoundaryNodeCondition FindOrCreateBoundaryNodeCondition(bool fixity, bool x, bool y, bool z, bool rx, bool ry, bool rz)
		{
			bool[] flags = new bool[] { x, y, z, rx, ry, rz }.Select(f => f == fixity).ToArray();
			Func<IfcTranslationalStiffnessSelect, bool, bool> same = (s, f) => s != null && double.IsNaN(s.mStiffness) && s.mRigid == f;
			IfcBoundaryNodeCondition found = mDatabase.OfType<IfcBoundaryNodeCondition>().FirstOrDefault(c => same(c.mTranslationalStiffnessX, flags[0]) && same(c.mTranslationalStiffnessY, flags[1]) && same(c.mTranslationalStiffnessZ, flags[2]) &&
				same(c.mRotationalStiffnessX, flags[3]) && same(c.mRotationalStiffnessY, flags[4]) && same(c.mRotationalStiffnessZ, flags[5]));
			return found ?? new IfcBoundaryNodeCondition(mDatabase, null, flags[0], flags[1], flags[2], flags[3], flags[4], flags[5]);
		}

		public T Duplicate<T>(T entity) where T : IBaseClassIfc
		{
			return Duplicate(entity, new DuplicateOptions(mDatabase.Tolerance));
		}
		/// <summary>
		/// The entity itself when it is of this database, else its duplicate here, made once
		/// (with what the options bring) and reused after.
		/// </summary>
		public T Duplicate<T>(T entity, DuplicateOptions options) where T : IBaseClassIfc
		{
			BaseClassIfc e = entity as BaseClassIfc;
			if (e == null || e.mDatabase == mDatabase)
				return entity;
			int mapped = mDuplicateMapping.FindMapped(e);
			if (mapped > 0)
			{
				BaseClassIfc existing = mDatabase[mapped];
				if (existing != null)
					return (T)(object)existing;
			}
			return (T)(object)construct(e, options);
		}
		/// <summary>
		/// A new copy even of an entity of this database or one duplicated before. A copied
		/// IfcRoot takes a new GlobalId: random when suffix is empty, else hashed from the original
		/// GlobalId and suffix.
		/// </summary>
		public BaseClassIfc ForcedDuplicate(BaseClassIfc entity, DuplicateOptions options, string suffix)
		{
			BaseClassIfc result = construct(entity, options);
			IfcRoot root = result as IfcRoot;
			if (root != null)
				root.GlobalId = string.IsNullOrEmpty(suffix) ? ParserIfc.EncodeGuid(Guid.NewGuid()) : ParserIfc.HashGlobalID(root.GlobalId + suffix);
			return result;
		}
		/// <summary>
		/// A product of the class named (any case, as IfcWall), in the host (or standing alone
		/// without one), with the placement and shape; null when the name is no product class.
		/// </summary>
		public IfcProduct ConstructProduct(string className, IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation)
		{
			Type type = string.IsNullOrEmpty(className) ? null : BaseClassIfc.GetType(className);
			if (type == null || type.IsAbstract || !typeof(IfcProduct).IsAssignableFrom(type))
				return null;
			if (host != null)
			{
				ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(IfcObjectDefinition), typeof(IfcObjectPlacement), typeof(IfcProductDefinitionShape) });
				if (constructor != null)
					return constructor.Invoke(new object[] { host, placement, representation }) as IfcProduct;
			}
			ConstructorInfo dbConstructor = type.GetConstructor(new Type[] { typeof(DatabaseIfc) });
			if (dbConstructor == null)
				return null;
			IfcProduct product = dbConstructor.Invoke(new object[] { mDatabase }) as IfcProduct;
			if (host is IfcSpatialElement spatial)
				spatial.AddElement(product);
			else if (host != null)
				host.AddAggregated(product);
			product.ObjectPlacement = placement;
			product.Representation = representation;
			return product;
		}
		/// <summary>
		/// A generic element (a building element proxy) of the object type named, in the host.
		/// </summary>
		public IfcProduct ConstructElement(string objectType, IfcObjectDefinition host, IfcObjectPlacement placement, IfcProductDefinitionShape representation)
		{
			IfcProduct product = ConstructProduct(typeof(IfcBuildingElementProxy).Name, host, placement, representation);
			if (!string.IsNullOrEmpty(objectType))
				product.ObjectType = objectType;
			return product;
		}
		/// <summary>
		/// The entity of this database that the document object stands for (the id of an object
		/// exported as a product is its GlobalId); null when there is none.
		/// </summary>
		internal BaseClassIfc GetObject(Rhino.DocObjects.ObjRef objRef)
		{
			string globalId = ParserIfc.EncodeGuid(objRef.ObjectId);
			return mDatabase.OfType<IfcRoot>().FirstOrDefault(x => string.Compare(x.GlobalId, globalId) == 0);
		}
		/// <summary>
		/// A new entity of the IFC class named (in any case) in this database, an IfcRoot with a new
		/// GlobalId; null when there is no such concrete class.
		/// </summary>
		public BaseClassIfc Construct(string className)
		{
			BaseClassIfc result = DatabaseIfc.Construct(className);
			if (result == null)
				return null;
			mDatabase.AddEntity(result);
			if (result is IfcRoot root)
				root.GlobalId = ParserIfc.EncodeGuid(Guid.NewGuid());
			return result;
		}
		/// <summary>
		/// Calls the class's copy constructor, (DatabaseIfc, the class, DuplicateOptions) or
		/// (DatabaseIfc, the class).
		/// </summary>
		private BaseClassIfc construct(BaseClassIfc e, DuplicateOptions options)
		{
			Type type = e.GetType();
			ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			ConstructorInfo constructor = constructors.FirstOrDefault(x => isCopyConstructor(x.GetParameters(), type, true));
			object[] arguments = new object[] { mDatabase, e, options };
			if (constructor == null)
			{
				constructor = constructors.FirstOrDefault(x => isCopyConstructor(x.GetParameters(), type, false));
				arguments = new object[] { mDatabase, e };
			}
			if (constructor == null)
				throw new NotImplementedException(type.Name + " can't be duplicated");
			mDatabase.mDuplicateDepth++;
			try
			{
				return constructor.Invoke(arguments) as BaseClassIfc;
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
			finally
			{
				mDatabase.mDuplicateDepth--;
			}
		}
		private static bool isCopyConstructor(ParameterInfo[] parameters, Type type, bool withOptions)
		{
			if (parameters.Length != (withOptions ? 3 : 2) || parameters[0].ParameterType != typeof(DatabaseIfc) || parameters[1].ParameterType != type)
				return false;
			return !withOptions || parameters[2].ParameterType == typeof(DuplicateOptions);
		}
	}
}
