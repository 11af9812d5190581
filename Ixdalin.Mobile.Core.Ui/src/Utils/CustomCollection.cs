/*
 * Wraps an IList<T>, either a new List<T> or one passed in, and routes every change through four
 * protected virtual hooks: ClearItems, InsertItem, RemoveItem and SetItem. A subclass can override
 * them to observe or alter each change. The public mutators first reject read-only lists and
 * out-of-range indexes, so the hooks only see valid calls. Reads such as Count, the getter,
 * Contains and enumeration go straight to Items. The non-generic IList members check null and type
 * compatibility, cast to T and then delegate to the generic members, so they reach the same hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Ixdalin.Mobile.Core.Ui.Utils;

/// <summary>  
///  Serializable list wrapper that honours read only lists and exposes virtual hooks for inserting, removing, setting and clearing items.  
/// </summary>  
[Serializable]
[System.Runtime.InteropServices.ComVisible(false)]
public class CustomCollection<T> : IList<T>, IList, IReadOnlyList<T>   
{
	#region Constructors  

	public CustomCollection()
	{
		this.Items = new List<T>();
	}

	/// <summary>
	/// The list is kept as given, not copied, so changes made through either reference show in the
	/// other.
	/// </summary>
	public CustomCollection(IList<T> list)
	{
		if (list == null)
		{
			throw new ArgumentNullException("list");
		}

		this.Items = list;
	}

	#endregion

	#region IList<T> Members  

	public int Count => this.Items.Count; 

	/// <summary>
	/// Subclasses may replace the backing list, but the hooks and all checks then act on the new
	/// one.
	/// </summary>
	protected IList<T> Items { get; set; } 

	public T this[int index] 
	{
		get { return this.Items[index]; }
		set
		{
			if (this.Items.IsReadOnly)
			{
				throw new NotSupportedException("Read only collection");
			}

			// Valid indexes for replacing an item are 0 to Count-1; with 3 items, index 3 throws.
			if (index < 0 || index >= this.Items.Count)
			{
				throw new ArgumentOutOfRangeException();
			}

			this.SetItem(index, value);
		}
	}

	public void Add(T item)
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		// Appending is an insert at position Count, so overrides of InsertItem see appends too.
		var index = this.Items.Count;

		this.InsertItem(index, item);
	}

	public void Clear()
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		this.ClearItems();
	}

	public void CopyTo(T[] array, int index)
		=> this.Items.CopyTo(array, index);

	public bool Contains(T item)
		=> this.Items.Contains(item);

	public IEnumerator<T> GetEnumerator() 
		=> this.Items.GetEnumerator();

	public int IndexOf(T item)
	{
		return this.Items.IndexOf(item);
	}

	public void Insert(int index, T item)
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		// Unlike the setter, index may equal Count here, which appends; with 3 items, index 3 is
		// allowed and 4 throws.
		if (index < 0 || index > this.Items.Count)
		{
			throw new ArgumentOutOfRangeException();
		}

		this.InsertItem(index, item);
	}

	public bool Remove(T item)
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		// Only the first matching item is removed; a missing item returns false without calling
		// RemoveItem.
		var index = this.Items.IndexOf(item);
		if (index < 0)
		{
			return false;
		}

		this.RemoveItem(index);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		if (index < 0 || index >= this.Items.Count)
		{
			throw new ArgumentOutOfRangeException();
		}

		this.RemoveItem(index);
	}
	#endregion

	#region IList Members  

	/// <summary>
	/// The protected virtual hooks below do the raw change on Items once the public members have
	/// checked it.
	/// </summary>
	protected virtual void ClearItems()
	{
		this.Items.Clear();
	}

	protected virtual void InsertItem(int index, T item)
	{
		this.Items.Insert(index, item);
	}

	protected virtual void RemoveItem(int index)
	{
		this.Items.RemoveAt(index);
	}

	protected virtual void SetItem(int index, T item)
	{
		this.Items[index] = item;
	}

	bool ICollection<T>.IsReadOnly
	{
		get { return this.Items.IsReadOnly; }
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return ((IEnumerable)this.Items).GetEnumerator();
	}

	bool ICollection.IsSynchronized
	{
		get { return false; }
	}

	[NonSerialized]
	private object _syncRoot;

	object ICollection.SyncRoot
	{
		get
		{
			// The field is not serialized, so after deserialization it is created again on first
			// use.
			if (this._syncRoot == null)
			{
				ICollection c = this.Items as ICollection;
				if (c != null)
				{
					// Shares the lock object of the backing collection, so code locking on either
					// one uses the same lock.
					this._syncRoot = c.SyncRoot;
				}
				else
				{
					// CompareExchange stores the new object only if the field is still null, so
					// concurrent first callers all end up with the same lock object.
					Interlocked.CompareExchange(ref this._syncRoot, new object(), null);
				}
			}
			return this._syncRoot;
		}
	}

	void ICollection.CopyTo(Array array, int index)
	{
		if (array == null)
		{
			throw new ArgumentNullException("array");
		}

		if (array.Rank != 1)
		{
			throw new NotSupportedException("Multi dimensions not supported");
		}

		if (array.GetLowerBound(0) != 0)
		{
			throw new ArgumentException("Non zero lower bound");
		}

		if (index < 0)
		{
			throw new ArgumentOutOfRangeException("index", "Index should be non negative");
		}

		if (array.Length - index < this.Count)
		{
			throw new ArgumentException("array length too small", "array");
		}

		T[] tArray = array as T[];
		if (tArray != null)
		{
			this.Items.CopyTo(tArray, index);
		}
		else
		{
			// 
			// Catch the obvious case assignment will fail. 
			// We can't find all possible problems by doing the check though. 
			// For example, if the element type of the Array is derived from T, 
			// we can't figure out if we can successfully copy the element beforehand. 
			// 
			Type targetType = array.GetType().GetElementType();
			Type sourceType = typeof(T);
			// For example, with T as int and a long[] target, neither type is assignable to the
			// other, so this throws.
			if (!(targetType.IsAssignableFrom(sourceType) || sourceType.IsAssignableFrom(targetType)))
			{
				throw new ArgumentException("Invalid array type");
			}

			// 
			// We can't cast array of value type to object[], so we don't support  
			// widening of primitive types here. 
			// 
			object[] objects = array as object[];
			// An array of value types such as int[] is not an object[], so it is rejected here.
			if (objects == null)
			{
				throw new ArgumentException("Invalid array type");
			}

			int count = this.Items.Count;
			try
			{
				for (int i = 0; i < count; i++)
				{
					objects[index++] = this.Items[i];
				}
			}
			catch (ArrayTypeMismatchException)
			{
				throw new ArgumentException("Invalid array type");
			}
		}
	}

	object IList.this[int index]
	{
		get { return this.Items[index]; }
		set
		{
			// A null value is refused unless T is a Nullable<> type; this applies to reference
			// types as well. A value of the wrong type fails in the cast.
			if (value == null && Nullable.GetUnderlyingType(typeof(T)) == null)
			{
				throw new ArgumentNullException();
			}

			this[index] = (T)value;
		}
	}

	bool IList.IsReadOnly
	{
		get { return this.Items.IsReadOnly; }
	}

	bool IList.IsFixedSize
	{
		get
		{
			// A backing IList reports its own fixed-size state; otherwise a read-only list counts
			// as fixed size.
			IList list = this.Items as IList;
			if (list != null)
			{
				return list.IsFixedSize;
			}

			return this.Items.IsReadOnly;
		}
	}

	int IList.Add(object value)
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		if (value == null && Nullable.GetUnderlyingType(typeof(T)) == null)
		{
			throw new ArgumentNullException();
		}

		this.Add((T)value);
		// Count - 1 is the position that Add appended the item to.
		return this.Count - 1;
	}

	bool IList.Contains(object value)
	{
		// Incompatible values give false, and IndexOf below gives -1, instead of throwing on the
		// cast.
		return IsCompatibleObject(value) && this.Contains((T)value);
	}

	int IList.IndexOf(object value)
		=> IsCompatibleObject(value) ? this.IndexOf((T)value) : -1;

	void IList.Insert(int index, object value)
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		if (value == null && Nullable.GetUnderlyingType(typeof(T)) == null)
		{
			throw new ArgumentNullException();
		}

		this.Insert(index, (T)value);
	}

	void IList.Remove(object value)
	{
		if (this.Items.IsReadOnly)
		{
			throw new NotSupportedException("Read only collection");
		}

		// Values that could never be in the list are ignored without an error.
		if (IsCompatibleObject(value))
		{
			this.Remove((T)value);
		}
	}

	/// <summary>
	/// Null counts as compatible when T can hold null, which covers reference types and
	/// Nullable&lt;&gt;.
	/// </summary>
	private static bool IsCompatibleObject(object value) 
		=> value is T || (value == null && default(T) == null);
	#endregion
}

/// <summary>
/// Carries the previous and new values of a property along with its name when a change is raised.
/// </summary>
public class PropertyChangedExtendedEventArgs<T> : System.ComponentModel.PropertyChangedEventArgs
{
	public virtual T OldValue { get; private set; }

	public virtual T NewValue { get; private set; }

	public PropertyChangedExtendedEventArgs(string propertyName, T oldValue, T newValue)
		: base(propertyName)
	{
		this.OldValue = oldValue;
		this.NewValue = newValue;
	}
}
