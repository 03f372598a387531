/*
 * Stores structure objects in an array indexed directly by their ID, and Add never fills slot 0,
 * so stored IDs run from 1 to capacity. Add places objects by ID and grows the array as needed.
 * Lookup works by ID, by a linear name scan with a one-entry cache, or by an optional dictionary
 * built on demand. The advanced subclass creates missing objects on lookup and takes a new ID from
 * FirstFreeIndex when only a name is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZenviNia.Structure
{
	public class StructureArray<T> : IEnumerable<T>, IEnumerable, IStructureArray where T : class, IStructObj, IDisposable, new()
	{
		T[] findices = new T[0];
		/// <summary>
		/// Highest usable ID. The sized constructors and resize allocate capacity + 1 slots.
		/// </summary>
		int capacity;
		T lastFound;
		Dictionary<string, T> nameIndex;
		StructureModel model = StructureDefaults.DefaultModel;
		public StructureArray(int initSize)
		{
			capacity = Math.Max(0, initSize);
			findices = new T[capacity + 1];
		}
		internal StructureArray(StructureModel structureModel)
		{
			model = structureModel;
			capacity = 0;
			findices = new T[0];
		}
		public StructureArray(StructureModel m, int initSize)
		{
			model = m;
			capacity = Math.Max(0, initSize);
			findices = new T[capacity + 1];
		}
		public T this[int index]
		{
			get { return getByID(index); }
			set { Add(value); }
		}
		public T this[string name]
		{
			get
			{
				// Case-insensitive scan, unlike getByName, which compares names case-sensitively.
				for (int i = 1; i < capacity; i++)
				{
					T p = findices[i];
					if(p != null && String.Compare(p.Name, name, true) == 0)
						return p;
				}
				return null;
			}
			set
			{
				for (int i = 1; i < capacity; i++)
				{
					T p = findices[i];
					if (p != null && String.Compare(p.Name, null, true) == 0)
						Add(value);
				}
			}
		}
		public bool resize(int newSize)
		{
			if (newSize <= capacity)
				return false;
			T[] indicesCopy = new T[newSize + 1];
			// An empty array has nothing to carry over, so the copy is skipped.
			if (Last > 0)
				Array.Copy(findices, indicesCopy, capacity + 1);
			findices = indicesCopy;
			capacity = newSize;
			return true;
		}
		public T getByID(int ID)
		{
			if (ID > capacity || ID < 0)
				return null;
			return findices[ID];
		}
		public T getByName(string name)
		{
			if (nameIndex != null)
			{
				if (nameIndex.ContainsKey(name))
					return nameIndex[name];
			}
			// A repeated lookup of the same name returns the cached object without a scan.
			if (lastFound != null && String.Compare(lastFound.Name, name) == 0)
				return lastFound;
			int j = capacity;
			for (int i = 1; i <= j; i++)
			{
				T p = findices[i];
				if (p != null && String.Compare(p.Name, name) == 0)
				{
					lastFound = p;
					return p;
				}
			}
			return null;
		}
		/// <summary>
		/// Returns the first empty slot from max(1, start) up to capacity, otherwise the slot just
		/// past the end. For example, capacity 4 with IDs 1–4 filled and start 1 gives 5.
		/// </summary>
		internal int FirstFreeIndex(int start)
		{
			int j = capacity, i = Math.Max(1, start);
			if (j < 1)
				return Math.Max(1, i);
			for (int b = i; b <= j; b++)
			{
				if (findices[b] == null)
					return b;
			}
			return Math.Max(j + 1, i);
		}
		public T establishByID(int ID, T newObj)
		{
			T obj = getByID(ID);
			if (obj == null)
			{
				obj = newObj;
				Add(obj);
			}
			return obj;
		}
		internal void AddAll(StructureArray<T> other)
		{
			foreach(T p in other)
			{
				if (p != null)
					Add(p);
			}
		}
		public bool Add(T obj)
		{
			if (obj == null)
				return false;
			if (obj.ID < 1)
				return false;
			// Grows with 15% headroom: ID 20 on capacity 10 calls resize(23), giving 24 slots. An
			// object already stored under the same ID is replaced.
			if (obj.ID > capacity)
				resize((int)(obj.ID * 1.15));
			findices[obj.ID] = obj;
			return true;
		}
		/// <summary>
		/// Remove link
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="garb">should destroy document object</param>
		/// <returns>Structure object</returns>
		internal T RemoveByID(int id, bool garb)
		{
			if (id < 0 || id > capacity)
				return null;
			T s = findices[id];
			// With garb set, the object is also deleted from the active Rhino document when one is
			// open. The slot is cleared and the object is returned either way.
			if (s != null && garb)
			{
				if (s == lastFound)
					lastFound = null;
				Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
				if (doc != null)
					s.deleteObj(doc);
			}
			findices[id] = null;
			return s;
		}
		public int Count
		{
			get
			{
				int count = 0;
				for(int i = 1; i <= capacity; i++) 
				{
					if (findices[i] != null)
						count++;
				}
				return count;
			}
		}
		/// <summary>
		/// Highest occupied ID, or 0 when empty. resize uses this to decide whether to copy.
		/// </summary>
		public int Last
		{
			get
			{
				for (int i = capacity; i >= 0; i--)
				{
					if (i == 0)
						return 0; 
					if (findices[i] != null)
						return i;
				}
				return 0;
			}
		}
		IEnumerator<T> IEnumerable<T>.GetEnumerator()
		{
			for (int i = 1; i <= capacity; i++)
			{
				T t = findices[i];
				if (t != null)
					yield return t;
			}
		}
		IEnumerator IEnumerable.GetEnumerator() { return findices.GetEnumerator(); }
		/// <summary>
		/// Keeps the first object found for each non-empty name. Later Add or RemoveByID calls
		/// don't change the dictionary.
		/// </summary>
		internal void BuildNameIndex()
		{
			nameIndex = new Dictionary<string, T>();
			int j = capacity;
			for (int i = 1; i <= j; i++)
			{
				T t = findices[i];
				if (t != null && !string.IsNullOrEmpty(t.Name))
				{
					if(!nameIndex.ContainsKey(t.Name))
						nameIndex.Add(t.Name, t);
				}
			}
		}
		public List<T> GetAll()
		{
			List<T> ret = new List<T>();
			for (int i = 1; i < findices.Length; i++)
			{
				if (findices[i] != null)
					ret.Add(findices[i]);
			}
			return ret;
		}
		public List<int> GetAllIDs()
		{
			List<int> ret = new List<int>();
			for (int i = 1; i < findices.Length; i++)
			{
				if (findices[i] != null)
					ret.Add(findices[i].ID);
			}
			return ret;
		}
	}
	public class StructureArrayAdvanced<T> : StructureArray<T> where T : class, IStructObj, IDisposable, new()
	{
		internal StructureArrayAdvanced(StructureModel structureModel, int initSize) : base(structureModel, initSize) { }
		internal StructureArrayAdvanced(int initSize) : base(initSize) { }
		public T establishByID(int ID)
		{
			T obj = getByID(ID);
			// If ID is below 1, Add rejects it, so the new object is returned without being
			// stored.
			if (obj == null)
			{
				obj = new T();
				obj.ID = ID;
				Add(obj);
			}
			return obj;
		}
		public T establishByName(string name)
		{
			T obj = getByName(name);
			if (obj == null)
			{
				obj = new T();
				// Takes the lowest free ID, so new names fill gaps before the array is extended.
				obj.ID = FirstFreeIndex(1);
				obj.Name = name;
				Add(obj);
			}
			return obj;
		}
	}
}
