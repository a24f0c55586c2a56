using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Represents a collection of <see cref="Command"/> objects.
	/// </summary>
	[Guid("96BAC2E7-D849-4146-8100-A7BF3C0A9617")]
	public sealed class CommandCollection : ICollection, IList
	{
		/// <summary>
		/// Every add and insert path keeps this list to non-null Command objects.
		/// </summary>
		ArrayList items = new ArrayList();

		/// <summary>
		///  Constructor.
		///  Creates an empty instance.
		/// </summary>
		public CommandCollection() { }

		#region Public Members

		/// <summary>
		/// Adds a <see cref="Command"/> object to the end of the collection.
		/// </summary>
		/// <param name="item">The <see cref="Command"/> to be added to the collection. The value can't be undefined.</param>
		/// <returns>The index to which the <see cref="Command"/> was added.</returns>
		public int Add(Command item)
		{
			if (item == null)
				throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);

			// Duplicates are judged by ArrayList.Contains, which compares entries with Equals, so
			// the check costs a linear scan on every add.
			if (items.Contains(item))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");

			return items.Add(item);
		}

		/// <summary>
		/// Adds a collection of <see cref="Command"/> objects to the end of the collection.
		/// </summary>
		public void AddRange(ICollection items)
		{
			if (items == null)
				throw new ArgumentNullException("items");

			// Each element is cast to Command as it is reached, so a wrong-typed element throws
			// InvalidCastException. A null or duplicate element is rejected by Add. Elements added
			// before the failing one stay in the collection.
			foreach(Command a in items)
				Add(a);
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public void Clear()
		{
			this.items.Clear();
		}

		/// <summary>
		/// Returns a value indicating whether the collection contains the specified command.
		/// </summary>
		/// <param name="item">The command to locate in the collection.</param>
		/// <returns><b>true</b> if the item is found in the collection, otherwise <b>false</b>.</returns>
		public bool Contains(Command item)
		{
			// A null argument reports false without a search, matching the rule that nulls are
			// never stored.
			if (item == null)
				return false;
			else
				return this.items.Contains(item);
		}

		internal void CopyTo(CommandCollection col)
		{
			if (col == null)
				throw new ArgumentNullException("col");

			// The target's previous contents are discarded, not merged.
			col.Clear();
			// The target receives a.Clone() rather than a itself, so the two collections do not
			// share entries.
			foreach (Command a in this)
				col.Add(a.Clone());
		}

		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional array, starting at the specified index of the target array.
		///  </summary>
		/// <param name="array">The one-dimensional <b>Array</b> that is the destination of the elements copied from collection. The <b>Array</b> must have zero-based indexing. </param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(Array array, int index)
		{
			this.items.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the zero-based index of the specified <see cref="Command"/> object.
		/// </summary>
		/// <param name="item">The <see cref="Command"/> object to locate in the collection.</param>
		/// <returns>The zero-based index of <paramref name="item"/> within the collection if found; otherwise, -1.</returns>
		public int IndexOf(Command item)
		{
			// A null argument gives -1 instead of searching.
			if (item != null)
				return this.items.IndexOf(item);
			else
				return -1;
		}

		/// <summary>
		/// Adds a command to the collection at the specified index. Other commands are shifted to occupy the new item.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert the command.</param>
		/// <param name="item">The command to be inserted in the collection.</param>
		public void Insert(int index, Command item)
		{
			if (item == null)
				throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);

			if (items.Contains(item))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");

			// An index equal to Count appends. A negative index or one above Count makes ArrayList
			// throw ArgumentOutOfRangeException.
			items.Insert(index, item);
		}

		/// <summary>
		/// Removes the specified <see cref="Command"/> object from the collection.
		/// </summary>
		/// <param name="item">The <see cref="Command"/> to be removed from the collection.</param>
		public void Remove(Command item)
		{
			// Removing a null or absent command is silently ignored.
			if (item != null)
				this.items.Remove(item);
		}

		/// <summary>
		/// Removes the <see cref="Command"/> object that is located at the specified index.
		/// </summary>
		/// <param name="index">The index of the object to be removed.</param>
		public void RemoveAt(int index)
		{
			// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
			this.items.RemoveAt(index);
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>An enumerator that iterates through the collection.</returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// The ArrayList enumerator throws InvalidOperationException if the collection changes
			// during enumeration.
			return items.GetEnumerator();
		}

		#endregion

		#region IList Members

		int IList.Add(object value)
		{
			if (value == null)
				throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
			// The null check comes first so that value.GetType() in the message is never called on
			// null.
			if (!(value is Command))
				throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
			// The type check precedes this so only Command objects are ever searched for or
			// stored.
			if (items.Contains(value))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");

			return items.Add(value);
		}

		bool IList.Contains(object value)
		{
			// Non-Command values cannot be stored, so they are reported absent without a search.
			if (value != null && value is Command)
				return items.Contains(value);
			else
				return false;
		}

		int IList.IndexOf(object value)
		{
			if (value != null && value is Command)
				return items.IndexOf(value);
			else
				return -1;
		}

		void IList.Insert(int index, object value)
		{
			if (value == null)
				throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
			if (!(value is Command))
				throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
			if (items.Contains(value))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");

			items.Insert(index, value);
		}

		void IList.Remove(object value)
		{
			// Values that are null or not a Command are ignored rather than rejected.
			if (value != null && value is Command)
				items.Remove(value);
		}

		/// <summary>
		/// Gets a value indicating whether the collection has a fixed size.
		/// </summary>
		/// <value><b>true</b> if the collection has a fixed size, otherwise <b>false</b>. This property always returns false.</value>
		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the collection is read-only. 
		/// </summary>
		/// <value><b>true</b> if the collection is read-only, otherwise <b>false</b>. This property always returns false.</value>
		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		#endregion 

		#region ICollection Members

		/// <summary>
		/// Gets the number of elements contained in the collection.
		/// </summary>
		/// <value>The number of elements contained in the collection.</value>
		public int Count
		{
			get
			{
				return this.items.Count;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether access to the collection is synchronized (thread safe).
		/// </summary>
		/// <value><b>true</b> if access to the ArrayList is synchronized (thread safe); otherwise, <b>false</b>. The default is <b>false</b>.</value>
		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		/// <value>An object that can be used to synchronize access to the collection.</value>
		object ICollection.SyncRoot
		{
			get
			{
				// Callers that need thread safety must lock on this object themselves, because the
				// collection does no locking of its own.
				return this;
			}
		}

		#endregion

		/// <summary>
		/// Gets the command at the specified index position in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the command to locate in the collection.</param>
		/// <value>The command at the specified index position in the collection.</value>
		public Command this[int index]
		{
			get
			{
				return (Command)this.items[index];
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				this.items[index] = value;
			}
		}

		/// <summary>
		/// Gets an item at the specified index location.
		/// </summary>
		/// <param name="index">The zero-based index location of the item in the collection.</param>
		/// <value>The item at the specified index location.</value>
		object IList.this[int index]
		{
			get
			{
				return this.items[index];
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				if (!(value is Command))
					throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
				this.items[index] = value;
			}
		}

	}
}
