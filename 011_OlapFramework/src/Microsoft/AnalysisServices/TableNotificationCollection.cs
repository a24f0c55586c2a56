using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.AnalysisServices;

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// <para>Represents a typed collection of <see cref="TableNotification"/> objects. Inherits from <see cref="System.Collections.ICollection"/> and <see cref="System.Collections.IList"/>.</para>
	/// </summary>
	/// <remarks><para>All addition and insertion operations reject notifications that are already in the collection.</para>
	/// </remarks>
	[GuidAttribute("988B26EF-AB1F-4d5b-94E0-19FF93E44A76")]
	public sealed class TableNotificationCollection: ICollection, IList
	{
		// Data members
		private ArrayList items = new ArrayList();

		/// <summary>
		/// <para>Initializes a new instance of the <see cref="TableNotificationCollection"/> class.</para>
		/// </summary>
		public TableNotificationCollection()
		{
		}

		#region ICollection / IList implementation

		/// <summary>
		/// <para>Adds a <see cref="TableNotification"/> object to the end of the collection.</para>
		/// </summary>
		/// <param name="item"><para>The <see cref="TableNotification"/> object to be added to the end of the collection.</para></param>
		/// <returns><para>The zero-based index of the <see cref="TableNotification"/> object added to the collection.</para></returns>
		/// <exception cref="ArgumentException"><paramref name="item"/> is already in the collection.</exception>
		public int Add(TableNotification item)
		{
			// Nulls are rejected here and on every other path that stores an element. This lets
			// Contains, IndexOf and Remove answer a null argument at once without scanning.
			if(item == null)
				throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);

			// ArrayList.Contains compares with Equals in a linear scan, so each Add costs O(n) and
			// AddRange costs O(n*m).
			if(items.Contains(item))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");

			return items.Add(item);
		}

		/// <summary>
		/// <para>Adds all the <see cref="TableNotification"/> objects from a specified collection to the end of the collection.</para>
		/// </summary>
		/// <param name="items"><para>The <see cref="TableNotification"/> objects to be added to the end of the collection. The collection may be a <see cref="TableNotificationCollection"/> instance or an array of <see cref="TableNotification"/> objects.</para></param>
		public void AddRange(ICollection items)
		{
			if(items == null)
				throw new ArgumentNullException("items");

			// Each element is cast on enumeration, so a non-TableNotification element throws
			// InvalidCastException. A null or duplicate element fails inside Add. Elements added
			// before the failure stay in the collection.
			foreach (TableNotification item in items)
				Add(item);
		}

		/// <summary>
		/// <para>Removes all the <see cref="TableNotification"/> objects from the collection.</para>
		/// </summary>
		public void Clear()
		{
			items.Clear();
		}

		/// <summary>
		/// <para>Determines whether the collection contains the specified <see cref="TableNotification"/>.</para>
		/// </summary>
		/// <param name="item"><para>The <see cref="TableNotification"/> to be searched for in the collection.</para></param>
		/// <returns><para><b>True</b> if <paramref name="item"/> is found in the collection; otherwise <b>false</b>.</para></returns>
		public bool Contains(TableNotification item)
		{
			// No null is ever stored, so false needs no scan.
			if(item == null)
				return false;

			return items.Contains(item);
		}

		/// <summary>
		/// <para>Copies the entire collection to a specified one-dimensional array, starting at the specified index of the target array.</para>
		/// </summary>
		/// <param name="array"><para>The one-dimensional <see cref="Array"/> that is the destination of the elements copied from the collection.</para></param>
		/// <param name="index"><para>The zero-based index in <paramref name="array"/> at which copying begins.</para></param>
		public void CopyTo(Array array, int index)
		{
			items.CopyTo(array, index);
		}

		/// <summary>
		/// Deep copy used inside the library. The target ends up holding clones of this
		/// collection's items in the same order.
		/// </summary>
		internal void CopyTo(TableNotificationCollection col)
		{
			if(col == null)
				throw new ArgumentNullException("col");

			// The target's previous contents are dropped first. Each clone then goes through Add,
			// so the null and duplicate checks apply to the copies.
			col.Clear();

			//need to do a deep copy
			foreach(TableNotification item in this)
				col.Add(item.Clone());
		}

		/// <summary>
		/// <para>Returns an enumerator that can iterate through the collection.</para>
		/// </summary>
		/// <returns><para>An <see cref="IEnumerator"/> for the collection.</para></returns>
		IEnumerator IEnumerable.GetEnumerator()
		{
			// Enumerates the underlying ArrayList, which throws InvalidOperationException if the
			// collection is changed during enumeration.
			return items.GetEnumerator();
		}

		/// <summary>
		/// <para>As defined by the <see cref="IList.Add"/> interface.</para>
		/// </summary>
		int IList.Add(object value)
		{
			// The untyped IList path repeats the typed checks, because callers using IList bypass
			// the TableNotification signature.
			if(value == null)
				throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);

			// The type is checked before the duplicate scan, so the error names the type that was
			// offered.
			if(!(value is TableNotification))
				throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType((value as object).GetType().Name), "value");

			if(items.Contains(value))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");

			return items.Add(value);
		}

		/// <summary>
		/// <para>As defined by the <see cref="IList.Contains"/> interface.</para>
		/// </summary>
		bool IList.Contains(object value)
		{
			// A wrong type cannot be present, so the answer is false rather than an exception.
			if(value == null)
				return false;

			if(!(value is TableNotification))
				return false;

			return items.Contains(value);
		}

		/// <summary>
		/// <para>As defined by the <see cref="IList.IndexOf"/> interface.</para>
		/// </summary>
		int IList.IndexOf(object value)
		{
			// A null or wrong-typed value yields -1 instead of throwing, matching the typed
			// IndexOf.
			if(value == null)
				return -1;

			if(!(value is TableNotification))
				return -1;

			return items.IndexOf(value);
		}

		/// <summary>
		/// <para>As defined by the <see cref="IList.Insert"/> interface.</para>
		/// </summary>
		void IList.Insert(int index, object value)
		{
			if(value == null)
				throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);

			if(!(value is TableNotification))
				throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType((value as object).GetType().Name), "value");

			if(items.Contains(value))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");

			// ArrayList.Insert checks the range: index may equal Count to append, and anything
			// outside 0..Count throws ArgumentOutOfRangeException.
			items.Insert(index, value);
		}

		/// <summary>
		/// <para>As defined by the <see cref="IList.Remove"/> interface.</para>
		/// </summary>
		void IList.Remove(object value)
		{
			// Null or wrong-typed values are ignored silently, as in the typed Remove.
			if(value == null)
				return;

			if(!(value is TableNotification))
				return;

			items.Remove(value);
		}

		/// <summary>
		/// <para>Determines the index of a specific <see cref="TableNotification"/> in the collection.</para>
		/// </summary>
		/// <param name="item"><para>The <see cref="TableNotification"/> to locate in the collection.</para></param>
		/// <returns><para>The zero-based index of <paramref name="item"/> in the collection; otherwise <b>-1</b> if <paramref name="item"/> does not exist in the collection.</para></returns>
		public int IndexOf(TableNotification item)
		{			
			if(item == null)
				return -1;

			return items.IndexOf(item);
		}

		/// <summary>
		/// <para>Inserts a <see cref="TableNotification"/> object at the specified index in the collection.</para>
		/// </summary>
		/// <param name="index"><para>The zero-based index at which the <see cref="TableNotification"/> should be inserted.</para></param>
		/// <param name="item"><para>The <see cref="TableNotification"/> to be inserted into the collection.</para></param>
		public void Insert(int index, TableNotification item)
		{
			if(item == null)
				throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);

			if(items.Contains(item))
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");

			// Same range rule as the IList version: 0..Count, where Count appends.
			items.Insert(index, item);
		}	
		
		/// <summary>
		/// <para>Removes the first occurrence of a specific <see cref="TableNotification"/> object from the collection.</para>
		/// </summary>
		/// <param name="item"><para>The <see cref="TableNotification"/> object to be removed from the collection.</para></param>
		public void Remove(TableNotification item)
		{
			if(item == null)
				return ;

			items.Remove(item);
		}

		/// <summary>
		/// <para>Removes the <see cref="TableNotification"/> from the collection at the specified index.</para>
		/// </summary>
		/// <param name="index"><para>The zero-based index of the <see cref="TableNotification"/> to be removed.</para></param>
		public void RemoveAt(int index)
		{
			// An index outside 0..Count-1 throws ArgumentOutOfRangeException from ArrayList.
			items.RemoveAt(index);
		}

		/// <summary>
		/// <para>Gets the number of objects in the <see cref="ICollection"/>.</para>
		/// </summary>
		public int Count 
		{ 
			get 
			{ 
				return items.Count; 
			} 
		}

		/// <summary>
		/// <para>Gets or sets the element at the specified index.</para>
		/// </summary>
		public TableNotification this [int index] 
		{
			get 
			{
				// The cast cannot fail, because every path that stores an element requires a
				// TableNotification.
				return (TableNotification)items[index]; 
			} 
			set 
			{
				// Null is refused so the null short-circuits elsewhere stay valid.
				if(value == null)
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);

				items[index] = value;
			}
		}

		/// <summary>
		/// <para>Indicates whether access to the TableNotificationCollection is synchronized (thread-safe).</para>
		/// </summary>
		/// <remarks><para>This property is always set to <b>false</b>.</para></remarks>
		bool ICollection.IsSynchronized
		{
			// Not synchronized; callers that share the collection across threads must lock on
			// SyncRoot.
			get {return false;}
		}

		/// <summary>
		/// <para>Gets an object that can be used to synchronize access to the collection.</para>
		/// </summary>
		object ICollection.SyncRoot
		{
			// SyncRoot is the collection itself, so locking it and locking the instance are the
			// same lock.
			get {return this;}
		}

		/// <summary>
		/// <para>Indicates whether the <see cref="TableNotificationCollection"/> is of a fixed size.</para>
		/// </summary>
		bool IList.IsFixedSize
		{
			get {return false;}
		}

		/// <summary>
		/// <para>Indicates if the <see cref="TableNotificationCollection"/> is read-only.</para>
		/// </summary>
		bool IList.IsReadOnly
		{
			get {return false;}
		}

		/// <summary>
		/// <para>As defined by the <see cref="IList.this"/> interface.</para>
		/// </summary>
		object IList.this [int index] 
		{
			get 
			{
				return items[index]; 
			} 
			set 
			{
				// Applies the same null and type checks as the typed indexer, so the untyped
				// indexer cannot store anything else.
				if(value == null)
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);

				if(!(value is TableNotification))
					throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType((value as object).GetType().Name), "value");

				items[index] = value;
			}
		}
		#endregion

	}
}
