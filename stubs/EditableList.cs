// Stand-in for BLToolkit.EditableObjects.EditableList<T> (the BLToolkit package is not served by
// any registry): a BindingList<T> with the members that the library in src/ calls.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BLToolkit.EditableObjects
{
	[Serializable]
	public class EditableList<T> : BindingList<T>
	{
		/// <summary>While false, no ListChanged is raised.</summary>
		public bool NotifyChanges
		{
			get { return RaiseListChangedEvents; }
			set { RaiseListChangedEvents = value; }
		}

		/// <summary>Sorts ascending by the named public properties, in order.</summary>
		public void Sort(params string[] names)
		{
			IOrderedEnumerable<T> sorted = null;
			foreach (string name in names)
			{
				PropertyInfo property = typeof(T).GetProperty(name);
				Func<T, object> key = item => property.GetValue(item);
				sorted = sorted == null ? this.OrderBy(key) : sorted.ThenBy(key);
			}
			if (sorted == null)
				return;

			T[] items = sorted.ToArray();
			bool notify = NotifyChanges;
			NotifyChanges = false;
			try
			{
				for (int i = 0; i < items.Length; i++)
					this[i] = items[i];
			}
			finally
			{
				NotifyChanges = notify;
			}
			if (notify)
				ResetBindings();
		}

		public int FindIndex(Predicate<T> match)
		{
			for (int i = 0; i < Count; i++)
				if (match(this[i]))
					return i;
			return -1;
		}
	}
}
