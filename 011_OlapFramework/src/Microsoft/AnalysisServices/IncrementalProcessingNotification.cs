/*
 * Defines a query notification that also carries a table ID and a processing query, plus a list
 * type that holds such notifications. The notification extends QueryNotification: it passes the
 * query to the base constructor and copies base state through base.CopyTo before copying its own
 * two fields. The collection wraps a private ArrayList. Its typed and untyped add and insert paths
 * reject null and reject an item already present, and the untyped paths also reject objects of
 * other types. Lookups and removals instead return false, -1 or nothing for null or foreign
 * values.
 */
using System;
using System.Runtime.InteropServices;
using System.Data.Common;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Represents a strongly-typed IQN.
	/// </summary>
	[System.Runtime.InteropServices.GuidAttribute("4F28BDB9-2D17-4AD0-B049-A638BE8E48D4")]
	public sealed class IncrementalProcessingNotification : QueryNotification
	{
		private string tableID;
		private string processingQuery;

		public IncrementalProcessingNotification()
		{
		}

		public IncrementalProcessingNotification(string query, string tableId, string processingQuery)
			: base(query)
		{
			// Values go through the property setters, so tableId passes through Utils.Trim just as
			// a later assignment to TableID would.
			TableID = tableId;
			ProcessingQuery = processingQuery;
		}

		[XmlElement(IsNullable=false)]
		public string TableID
		{
			get {return tableID;}
			set 
			{
				tableID = Utils.Trim(value);
			}
		}

		[XmlElement(IsNullable=false)]
		public string ProcessingQuery
		{
			get {return processingQuery;}
			set {processingQuery = value;} 
		}

		public override QueryNotification Clone()
		{
			return CopyTo(new IncrementalProcessingNotification());
		}

		public IncrementalProcessingNotification CopyTo(IncrementalProcessingNotification obj)
		{
			// Base state is copied first, then the two fields of this type, and the TableID setter
			// applies Utils.Trim again to the stored value. Returning obj lets Clone hand back the
			// filled instance.
			base.CopyTo(obj);
			obj.TableID = TableID;
			obj.ProcessingQuery = ProcessingQuery;
			return obj;
		}
	}

	[System.Runtime.InteropServices.GuidAttribute("D795FE63-852D-48d4-82CB-0E44B83775D7")]
	public sealed class IncrementalProcessingNotificationCollection : System.Collections.IList
	{
		/// <summary>
		/// Backing store for every member; the interface implementations all forward to it.
		/// </summary>
		private System.Collections.ArrayList items = new System.Collections.ArrayList();

		public IncrementalProcessingNotificationCollection()
		{
		}

		public int Add(IncrementalProcessingNotification item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
			}
			
			// Duplicate detection uses ArrayList.Contains, which compares with Equals, so two
			// distinct notifications count as duplicates only if Equals treats them as equal.
			if (items.Contains(item))
			{
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
			}

			return items.Add(item);
		}
                
		public void AddRange(System.Collections.ICollection items)
		{
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}
			
			// The foreach casts each element, so a foreign object throws InvalidCastException;
			// items added before the failing one stay in the list, because each goes through Add
			// separately.
			foreach(IncrementalProcessingNotification item in items)
			{
				Add(item);
			}
		}

		public void Clear()
		{
			items.Clear();
		}

		public bool Contains(IncrementalProcessingNotification item)
		{
			if (null == item)
			{
				return false;
			}
			
			return items.Contains(item);
		}

		internal void CopyTo(IncrementalProcessingNotificationCollection col)
		{
			if (col == null)
			{
				throw new ArgumentNullException("col");
			}
			
			// The target is emptied first and then filled with clones, so it ends up holding
			// copies that are independent of this list's objects. The cast is needed because Clone
			// is declared to return QueryNotification.
			col.Clear();
			foreach(IncrementalProcessingNotification item in this)
			{
				col.Add((IncrementalProcessingNotification)item.Clone());
			}
		}

		public void CopyTo(System.Array array, int index)
		{
			items.CopyTo(array, index);
		}

		public int IndexOf(IncrementalProcessingNotification item)
		{
			if (null == item)
			{
				return -1;
			}
			
			return items.IndexOf(item);
		}

		public void Insert(int index, IncrementalProcessingNotification item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
			}
			
			if (items.Contains(item))
			{
				throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
			}
			
			items.Insert(index, item);
		}

		public void Remove(IncrementalProcessingNotification item)
		{
			if (null == item)
			{
				return;
			}
			
			items.Remove(item);
		}

		public void RemoveAt(int index)
		{
			items.RemoveAt(index);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		int System.Collections.IList.Add(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
			}
			
			if (value is IncrementalProcessingNotification)
			{
				if (items.Contains(value))
				{
					throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
				}

				return items.Add(value);
			}
			else
			{
				// Example: adding a string reaches this branch, and the message names its type,
				// String.
				throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
			}
		}

		bool System.Collections.IList.Contains(object value)
		{
			if (null == value)
			{
				return false;
			}
			
			if (value is IncrementalProcessingNotification)
			{
				return items.Contains(value);
			}
			
			return false;
		}

		int System.Collections.IList.IndexOf(object value)
		{
			if (null == value)
			{
				return -1;
			}
			
			if (value is IncrementalProcessingNotification)
			{
				return items.IndexOf(value);
			}
			
			return -1;
		}

		void System.Collections.IList.Insert(int index, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
			}
			
			if (value is IncrementalProcessingNotification)
			{
				if (items.Contains(value))
				{
					throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
				}

				items.Insert(index, value);
				return;
			}
			else
			{
				throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
			}
		}

		void System.Collections.IList.Remove(object value)
		{
			if (null == value)
			{
				return;
			}
			
			if (value is IncrementalProcessingNotification)
			{
				items.Remove(value);
			}
		}

		public int Count
		{
			get { return items.Count; }
		}
		
		public IncrementalProcessingNotification this[int index]
		{
			// An out-of-range index surfaces as the ArgumentOutOfRangeException thrown by
			// ArrayList.
			get { return (IncrementalProcessingNotification)items[index]; }
			set
			{
				if (value == null) 
				{
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				}
				items[index] = value;
			}
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get {return false;}
		}
		/// <summary>
		/// Returns the collection itself, and IsSynchronized is false, so code that shares the list
		/// across threads has to lock on this object itself.
		/// </summary>
		object System.Collections.ICollection.SyncRoot
		{
			get {return (object)this;}
		}
		bool System.Collections.IList.IsFixedSize
		{
			get {return false;}
		}
		bool System.Collections.IList.IsReadOnly
		{
			get {return false;}
		}
		object System.Collections.IList.this[int index]
		{
			get {return items[index];}
			set
			{
				if (value == null) 
				{
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				}
				
				if (value is IncrementalProcessingNotification)
				{
					items[index] = value;
					return;
				}
				else
				{
					throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
				}
			}
		}
	}
}
