namespace Microsoft.AnalysisServices
{
	using System;
	using System.Collections;
	using System.Xml.Serialization;
    using System.Runtime.InteropServices;
    using System.Data.OleDb;
	
	/// <summary>
	/// Represents a read-write collection 
	/// of data items.
	/// </summary>
    [GuidAttribute("289E8AED-7BE3-4220-B096-5FF2E81986A7")]
	public sealed class DataItemCollection : ICollection, IList
	{
		#region Private data members
			/// <summary>
			/// Owner given at construction and never reassigned here; the constructor rejects null.
			/// </summary>
			internal ModelComponent parent = null;
			ArrayList items = new ArrayList();
		#endregion Private data members
		
		#region Constructors
			internal DataItemCollection(ModelComponent parent)
			{
				// Validate the parameter:
				if (parent == null) 
				{
					throw new ArgumentNullException("parent");
				}
				
				this.parent = parent;
			}
		#endregion Constructors

		#region ICollection Interface Implementation
			void ICollection.CopyTo(Array array, int index)
			{
				this.items.CopyTo(array, index);
			}

			bool ICollection.IsSynchronized
			{
				get 
				{
					return false;
				}
			}

			object ICollection.SyncRoot
			{
				get 
				{
					// The collection itself serves as the lock object; it takes no lock of its
					// own, so IsSynchronized is false.
					return this;
				}
			}
		#endregion ICollection Interface Implementation

		#region Collection Methods and Properties			

			/// <summary>
			/// Adds a new data item to the collection.
			/// </summary>
			/// <param name="item">data item to be added to the collection.</param>
			/// <returns>position in the collection of the added data item.</returns>
			public int Add(DataItem item)
			{
				// Validate the parameter:
				if (item == null) 
				{
					// A null item is rejected before any owner reference is touched.
					throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
				}
				
				// Update the object references:
				DataItem.ChangeValue(this, null, item);

				// Add the item to the collection
				return items.Add(item);
			}
			/// <summary>
			/// These overloads build the item, add it through Add(DataItem) and return the new item
			/// rather than its index.
			/// </summary>
			public DataItem Add(String tableName, String columnName)
			{
				DataItem dataItem = new DataItem(tableName, columnName);
				Add(dataItem);
				return dataItem;
			}

			public DataItem Add(String tableName, String columnName, OleDbType dataType)
			{
				DataItem dataItem = new DataItem(tableName, columnName, dataType);
				Add(dataItem);
				return dataItem;
			}

			public DataItem Add(String tableName, String columnName, OleDbType dataType, Int32 dataSize)
			{
				DataItem dataItem = new DataItem(tableName, columnName, dataType, dataSize);
				Add(dataItem);
				return dataItem;
			}

			/// <summary>
			/// Removes all elements from the collection.
			/// </summary>
			public void Clear()
			{
				// The list is not changed inside the loop, so the cached count stays valid. The
				// owner references are released before the list is emptied.
				int count = this.items.Count;

				// Update the references:
				for(int i=0; i < count; i++)
				{
					// Each item is passed as the old value with null as the new one, which
					// detaches it from this collection.
					DataItem.ChangeValue(this, this[i], null);
				}

				// Clear the collection
				items.Clear();
			}

			/// <summary>
			/// Determines wether a data item is in the collection.
			/// </summary>
			/// <param name="item">data item to be searched.</param>
			/// <returns>true if data item is found in the collection, false if not found.</returns>
			public bool Contains(DataItem item)
			{
				// Membership is judged by OwningCollection, not by scanning the list, so every
				// path that changes the list goes through DataItem.ChangeValue first. A null item
				// gives false.
				return 
					item != null &&
					// A data item can only be contained in one data item collection which is defined by its OwningCollection property:
					(Object) item.OwningCollection == (Object) this;
			}

			/// <summary>
			/// Copies a DataItemCollection to another one.
			/// </summary>
			/// <param name="dest">Collection of dataItems to copy to.</param>
			internal void CopyTo(DataItemCollection dest)
			{
				// Validate the parameter:
				if (dest == null) 
				{
					throw new ArgumentNullException("dest");
				}

				// Only copy if the source/destination are not  the same.
				if (dest != this)
				{					
					// Without the dest != this check this Clear would empty the source before the
					// loop reads it.
					dest.Clear();

					// Loop for each DataItem in the collection:
					int count = this.Count;
					for(int i=0; i < count; i++)
					{
						// Each item is cloned because an item belongs to at most one collection.
						// The originals stay in this collection.
						DataItem Item = this[i];

						// Clone the DataItem and add it to the destination collection:
						dest.Add(Item.Clone());
					}
				}
			}
			
			/// <summary>
			/// Copies a DataItemCollection to another one.
			/// </summary>
			/// <param name="array">Collection of dataItems to copy to.</param>
			/// <param name="index">Index value where copy must start.</param>
			public void CopyTo(Array array, Int32 index)
			{
				// Unlike the internal overload, this copies the item references into the array and
				// does not clone them.
				this.items.CopyTo(array, index);
			}

			/// <summary>
			/// Searches for the argument item in the collection, and returns the index position.
			/// </summary>
			/// <param name="item">data item to be searched.</param>
			/// <returns>The index of the item.</returns>
			public int IndexOf(DataItem item)
			{
				// Null or foreign items give -1 without a scan; the list is searched only for
				// items this collection owns.
				return 
					item != null &&
						// A data item can only be contained in one data item collection which is defined by its OwningCollection property:
						(Object) item.OwningCollection == (Object) this ?
						this.items.IndexOf(item) :
						-1;
			}

			/// <summary>
			/// Inserts a new data item into the specified position withing the collection.
			/// </summary>
			/// <param name="index">index where the item must be inserted.</param>
			/// <param name="item">item to insert.</param>
			public void Insert(int index, DataItem item)
			{
				// Validate the parameters:
				if (item == null) 
				{
					throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
				}
				// An index equal to Count is allowed and appends at the end.
				if (index < 0 || index > this.items.Count) 
				{
					throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
				}

				// Update the object references.
				// The null is the previous value of the list in that position (since it's an insertion to the list, there is no previous value).
				DataItem.ChangeValue(this, null, item);

				// Perform the insertion in the list:
				this.items.Insert(index, item);
			}

			/// <summary>
			/// Removes an element of the collection.
			/// </summary>
			/// <param name="item">item to remove.</param>
			public void Remove(DataItem item)
			{
				// Verify the object to remove is contained in the collection:
				// we do not want to allow removing objects belonging to a different collection.
				if (!Contains(item)) 
				{
					// A null item also fails Contains, so it ends here with
					// InvalidOperationException rather than ArgumentNullException.
					throw new InvalidOperationException(SR.Collections_RemoveInexistentObject(typeof(DataItemCollection).Name));
				}
				
				// Update the object references.
				// The null is the new value of the list in that position (since it's the removal of the item, the new value will be null).
				DataItem.ChangeValue(this, item, null);

				// Perform the removal from the list:
				this.items.Remove(item);
			}

			/// <summary>
			/// Removes an element of the collection.
			/// </summary>
			/// <param name="index">index of the item to remove.</param>
			public void RemoveAt(int index)
			{
				// Update the references:
				DataItem.ChangeValue(this, this[index], null);

				// An out-of-range index already throws in this[index] above, before any owner
				// reference changes.
				this.items.RemoveAt(index);
			}

			/// <summary>
			/// Gets the number of elements of the collection.
			/// </summary>
			public int Count
			{
				get {return this.items.Count;}
			}

			/// <summary>
			/// Gets or sets a data item from a given index in the collection.
			/// </summary>
			public DataItem this[int index]
			{
				get { return (DataItem)items[index];}
				set 
				{
					// Validate the parameter:
					if (value == null)
					{
						// Null cannot be stored; use RemoveAt or Remove to take an item out.
						throw new ArgumentNullException("value");
					}
					
					// Update the references:
					DataItem.ChangeValue(this, (DataItem) items[index], value);

					// Stored only after the old item is detached and the new one attached.
					items[index] = value;
				}
			}
		#endregion //Collection Methods and Properties

			#region IEnumerable Members

			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable)items).GetEnumerator();
			}
			#endregion
			#region IList Members

			int IList.Add(object value)
			{
				// Validate the parameter:
				if (value == null) 
				{
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				}

				DataItem item =  value as DataItem;
				if (item == null)
				{
					throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
				}

				// The untyped IList members check the type and then delegate, so they keep the
				// same ownership rules.
				return Add(item);
			}

			bool IList.Contains(object value)
			{
				// Objects that are not data items give false instead of throwing.
				DataItem item = value as DataItem;
				return 
					item == null ?
					false :
					Contains(item);
			}

			int IList.IndexOf(object value)
			{
				DataItem item = value as DataItem;
				return 
					item == null ?
					-1 :
					IndexOf(item);
			}

			void IList.Insert(int index, object value)
			{
				// Validate the parameter:
				if (value == null) 
				{
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				}

				DataItem item =  value as DataItem;
				if (item == null)
				{
					throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
				}

				this.Insert(index, item);
			}

			void IList.Remove(object value)
			{
				// Validate the parameter:
				if (value == null) 
				{
					// Unlike the typed Remove, a null value here raises ArgumentNullException.
					throw new ArgumentNullException("value", SR.Collections_RemoveNullObject(typeof(DataItemCollection).Name));
				}

				DataItem item = value as DataItem;
				if (item == null)
				{
					throw new ArgumentException(SR.Collections_RemoveObjectOfInvalidType(typeof(DataItemCollection).Name, value.GetType().Name));
				}

				this.Remove(item);
			}

			bool IList.IsFixedSize
			{
				get
				{
					return false;
				}
			}

			bool IList.IsReadOnly
			{
				get
				{
					return false;
				}
			}

			object IList.this[int index]
			{
				get
				{
					return this.items[index];
				}
				set
				{
					// Validate the parameter:
					if (value == null) 
					{
						throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
					}

					DataItem item = value as DataItem;
					if (item == null)
					{
						throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
					}

					this[index] = item;
				}
			}
			#endregion
	}
}
