using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace Microsoft.AnalysisServices
{
	#region Group

	// REMARK: No factory methods because don't want Group to be a child of Server or Database
	/// <summary>
	/// Represents an Analysis Services server group who can log into an Analysis Services server and potentially perform some actions.
	/// </summary>
	[Guid("5F977A7C-9B76-4f84-87F4-82F7A7A0D49D")]
	public sealed class Group : ICloneable
	{
		#region Private fields
		private string name;
		/// <summary>
		/// Initialized here because Members has no setter, so this instance is the only one a Group
		/// ever has.
		/// </summary>
		private StringCollection members = new StringCollection();
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public Group()
		// REMARK: Default implementation
		{
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Clone this group.
		/// </summary>
		/// <returns>A clone of this group</returns>
		public Group Clone()
		{
			// Cloning goes through CopyTo, so copying and cloning use the same field-by-field
			// code.
			return this.CopyTo(new Group());
		}

		/// <summary>
		/// Copy the contents of this group to another group.
		/// </summary>
		/// <param name="obj">The other group.</param>
		/// <returns><paramref name="obj"/></returns>
		public Group CopyTo(Group obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			// Strings are immutable, so sharing the reference with the target is enough.
			obj.Name = this.Name;
			Utils.Copy(this.Members, obj.Members);

			return obj;
		}
		#endregion

		#region ICloneable
		object ICloneable.Clone()
		{
			return this.Clone();
		}
		#endregion
		
		#region Public properties
		/// <summary>
		/// With no setter, XmlSerializer fills this existing collection on deserialization rather
		/// than replacing it. Each string is written as a Member element.
		/// </summary>
		[XmlArray, XmlArrayItem("Member")]
		public StringCollection Members
		{
			get { return this.members; }
		}

		/// <summary>
		/// The name of this group.
		/// </summary>
		[XmlElement(IsNullable=false)]
		public string Name
		{ 
			// With IsNullable=false on this element, the serializer leaves the element out when
			// the name is null instead of writing it as nil.
			get { return this.name; }
			set { this.name = value; }
		}
		#endregion
	}

	#endregion

	#region GroupCollection

	/// <summary>
	/// Represents a collection of <see cref="Group"/> objects.
	/// </summary>
	[Guid("710BF53B-DBF3-4e4c-B8B5-6C13BD730DD4")]
	public sealed class GroupCollection : ICollection, IList
	{
		private ArrayList items = new ArrayList();

		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public GroupCollection()
		// REMARK: Default implementation
		{
		}
		#endregion

		#region Public methods
		/// <summary>
		///Copies the contents of this collection to another <see cref="GroupCollection"/> object.
		/// </summary>
		/// <remarks>
		/// This method adds clones of the members, created with <see cref="Group.Clone"/>.
		/// </remarks>
		/// <param name="col">The collection to which the contents of this collection should be copied.</param>
		internal void CopyTo(GroupCollection col)
		{
			if (col == null)
			{
				throw new ArgumentNullException("col");
			}

			// Clearing first makes the target end up with exactly this collection's groups, in the
			// same order, even if it held other groups before.
			col.Clear();
			// REMARKS: We could keep the old ones, but what if we remove groups from this instance?
			foreach (Group obj in this)
			{
				// Each clone is a new object, so the duplicate check in Add never rejects it.
				col.Add(obj.Clone());
			}
		}
		#endregion
		
		#region IEnumerable

		IEnumerator IEnumerable.GetEnumerator()
		{
			// The ArrayList enumerator throws InvalidOperationException if the collection changes
			// while it is being enumerated, including from the foreach in CopyTo.
			return this.items.GetEnumerator();
		}

		#endregion

		#region ICollection
		/// <summary>
		/// Copies the elements of the <see cref="GroupCollection"/> to an Array, starting at a particular index.
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the Group objects copied from GroupCollection. The Array must have zero-based indexing. </param>
		/// <param name="index">The zero-based index in array at which copying begins. </param>
		public void CopyTo(Array array, int index)
		{
			this.items.CopyTo(array, index);
		}

		/// <summary>Gets the number of Group objects in the collection.</summary>
		/// <value>The number of Group objects in the collection.</value>
		public int Count
		{
			get { return this.items.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			// The collection itself serves as the lock object, so anyone locking this instance
			// shares the lock.
			get { return this; }
		}
		#endregion

		#region IList

		int IList.Add(object value)
		{
			switch (value)
			{
				case null:
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				case Group v:
					// Duplicates are found with ArrayList.Contains, which uses Equals. Group does
					// not override Equals, so this is reference identity: two distinct Group
					// objects with the same name are both accepted.
					if (this.items.Contains(value))
					{
						throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
					}
					else
					{
						// Returns the index of the new item, which equals the previous Count.
						// Adding to a collection of 3 returns 3.
						return this.items.Add(value);
					}
				default:
					throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
			}
		}

		bool IList.Contains(object value)
		{
			// A null value does not match the Group pattern, so both null and other types give
			// false rather than an exception.
			switch (value)
			{
				case Group v:
					return this.items.Contains(value);
				default:
					return false;
			}
		}

		int IList.IndexOf(object value)
		{
			switch (value)
			{
				case Group v:
					return this.items.IndexOf(value);
				default:
					return -1;
			}
		}

		void IList.Insert(int index, object value)
		{
			switch (value)
			{
				case null:
					throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
				case Group v:
					if (this.items.Contains(value))
					{
						throw new ArgumentException(SR.Collections_ItemAlreadyExists, "value");
					}
					else
					{
						// ArrayList accepts an index equal to Count, which appends. A larger or
						// negative index throws ArgumentOutOfRangeException.
						this.items.Insert(index, value);
					}
					break;
				default:
					throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
			}
		}

		void IList.Remove(object value)
		{
			// Null and non-Group values are ignored silently, the same as a Group that is not in
			// the list.
			switch (value)
			{
				case Group v:
					this.items.Remove(value);
					break;
				default:
					break;			
			}
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		object IList.this[int index]
		{
			get { return this.items[index]; }
			set
			{
				switch (value)
				{
					case null:
						throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
					case Group v:
						this.items[index] = value;
                        break;
					default:
						throw new ArgumentException(SR.Collections_AddingObjectOfInvalidType(value.GetType().Name), "value");
				}
			}
		}
		#endregion

		#region Strongly-typed members

		/// <summary>
		/// Gets or sets the <see cref="Group"/> object at the specified index.
		/// </summary>
		public Group this[int index]
		{
			get { return (Group)this.items[index]; }
			set
			{
				switch (value)
				{
					case null:
						throw new ArgumentNullException("value", SR.Collections_CannotAddANullItem);
					default:
						this.items[index] = value;
                        break;
				}
			}
		}

		/// <summary>
		/// Add a <see cref="Group"/> to the end of the collection.
		/// </summary>
		/// <param name="item">The <see cref="Group"/> to add to the end of the collection.</param>
		/// <returns>The position into which the new element was inserted.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="item"/> already exists in the collection.</exception>
		public int Add(Group item)
		{
			// The parameter is already typed, so only null and an instance that is already present
			// are rejected.
			switch (item)
			{
				case null:
					throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
				default:
					if (this.items.Contains(item))
					{
						throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
					}
					else
					{
						return this.items.Add(item);
					}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="GroupCollection"/> contains a specific <see cref="Group"/>.
		/// </summary>
		/// <param name="item">The <see cref="Group"/> to locate in the <see cref="GroupCollection"/>.</param>
		/// <returns>
		/// <b>true</b> if item is found in the <see cref="GroupCollection"/>;
		/// otherwise, <b>false</b>.
		/// </returns>
		public bool Contains(Group item)
		{
			switch (item)
			{
				case null:
					return false;
				default:
					return this.items.Contains(item);
			}
		}
		
		/// <summary>
		/// Searches for the specified <see cref="Group"/> and returns the zero-based 
		/// index of the first occurrence within the range of elements in the <see cref="GroupCollection"/>.
		/// </summary>
		/// <param name="item">The <see cref="Group"/> to locate in the <see cref="GroupCollection"/>.</param>
		/// <returns>The zero-based index of the first occurrence of value within the range of elements in the <see cref="GroupCollection"/>, if found; otherwise, -1.</returns>
		public int IndexOf(Group item)
		{
			switch (item)
			{
				case null:
					return -1;
				default:
					return this.items.IndexOf(item);
			}
		}

		/// <summary>
		/// Inserts a <see cref="Group"/> into the <see cref="GroupCollection"/> at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which group should be inserted.</param>
		/// <param name="item">The <see cref="Group"/> to insert. </param>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="item"/> already exists in the collection.</exception>
		public void Insert(int index, Group item)
		{
			switch (item)
			{
				case null:
					throw new ArgumentNullException("item", SR.Collections_CannotAddANullItem);
				default:
					if (this.items.Contains(item))
					{
						throw new ArgumentException(SR.Collections_ItemAlreadyExists, "item");
					}
					else
					{
						this.items.Insert(index, item);
					}
					break;
			}
		}

		/// <summary>
		/// Removes the first occurrence of a specific <see cref="Group"/> from the <see cref="GroupCollection"/>.
		/// </summary>
		/// <param name="item">The <see cref="Group"/> to remove from the <see cref="GroupCollection"/>.</param>
		public void Remove(Group item)
		{
			switch (item)
			{
				case null:
					break;
				default:
					this.items.Remove(item);
					break;
			}
		}

		/// <summary>
		/// Removes the <see cref="Group"/> at the specified index of the <see cref="GroupCollection"/>.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="Group"/> to remove.</param>
		public void RemoveAt(int index)
		{
			this.items.RemoveAt(index);
		}

		/// <summary>
		/// Copies the elements of an <see cref="ICollection"/> to the end of the collection.
		/// </summary>
		/// <param name="items">The collection to copy to to the end of the collection.</param>
		public void AddRange(ICollection items)
		{
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}

			// Each element is cast to Group, so a non-Group element throws InvalidCastException. A
			// null element or a duplicate throws from Add. In every case the items added before
			// the failure stay in the collection.
			foreach (Group item in items)
			{
				this.Add(item);
			}
		}

		/// <summary>
		/// Removes all groups from the <see cref="GroupCollection"/>.
		/// </summary>
		public void Clear()
		{
			this.items.Clear();
		}
		#endregion
	}
	#endregion
}
