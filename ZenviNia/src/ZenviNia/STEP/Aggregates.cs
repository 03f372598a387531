using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZenviNia.STEP
{
	/// <summary>
	/// An ordered aggregate of EXPRESS; entities watch it through CollectionChanged to keep
	/// inverse attributes in step.
	/// </summary>
	[Serializable]
	public class LIST<T> : ObservableCollection<T>
	{
		public LIST() : base() { }
		public LIST(IEnumerable<T> items) : base() { AddRange(items); }
		public void AddRange(IEnumerable<T> items)
		{
			foreach (T item in items)
				Add(item);
		}
		public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter)
		{
			List<TOutput> result = new List<TOutput>(Count);
			foreach (T item in this)
				result.Add(converter(item));
			return result;
		}
	}
	/// <summary>
	/// An unordered aggregate of EXPRESS: a member is held once, adding it again does nothing.
	/// </summary>
	[Serializable]
	public class SET<T> : LIST<T>
	{
		public SET() : base() { }
		public SET(IEnumerable<T> items) : base(items) { }
		protected override void InsertItem(int index, T item)
		{
			if (!Contains(item))
				base.InsertItem(index, item);
		}
	}
}
