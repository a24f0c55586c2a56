using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
#region PerspectiveHierarchyCollection

    /// <summary>
	/// The collection of hierarchies in a perspective.
	/// </summary>
	[Guid("1E13040E-067F-4189-B0D0-FBFC30F28B62")]
	public sealed class PerspectiveHierarchyCollection: ModelComponentCollection
	{
		/// <summary>
		/// Internal, so only code in this assembly creates the collection, always passing the
		/// owning perspective dimension.
		/// </summary>
		internal PerspectiveHierarchyCollection (PerspectiveDimension parent)
			: base (parent)
		{}
	
		#region Add

		/// <summary>
		/// Adds a PerspectiveHierarchy object to the collection.
		/// </summary>
		/// <returns>Index of the added hierarchy.</returns>
		public int Add(PerspectiveHierarchy item)
		{
			// Returns the position of the added item, whereas Add(string) returns the created
			// object.
			return base.Add(item);
		}

		/// <summary>
		/// Adds an object to the collection, based on its ID.
		/// </summary>
		/// <param name="hierarchyId">The ID of the new perspective hierarchy.</param>
		/// <returns>The newly added hierarchy.</returns>
		public PerspectiveHierarchy Add(string hierarchyId)
		{
			// The constructor trims the ID, so the key stored in the collection is the trimmed
			// form.
			PerspectiveHierarchy o = new PerspectiveHierarchy(hierarchyId);
			base.Add(o);
			return o;
		}
		#endregion // Add

		#region Contains
		/// <summary>
		/// Returns true if the specified object is in the collection.
		/// </summary>
		public bool Contains(PerspectiveHierarchy item)
		{
			return base.Contains(item);
		}

		/// <summary>
		/// Returns true if there is a hierarchy with the specified ID in the collection.
		/// </summary>
		public bool Contains(string hierarchyId)
		{
			return base.Contains(hierarchyId);
		}
		#endregion 
		
		#region Find

		/// <summary>
		/// Finds a hierarchy with the specified ID.
		/// Returns null if one is not found.
		/// </summary>
		public PerspectiveHierarchy Find(string hierarchyId)
		{
			// Same lookup as the string indexer, but with the flag false and no property name. The
			// summary says a miss gives null here.
			return (PerspectiveHierarchy)GetItem(hierarchyId, false, null);
		}
		#endregion// Find

		#region IndexOf

		/// <summary>
		/// Returns the 0-based index of the specified object in the collection.
		/// To check if an object is in the collection, use <see cref="Contains(PerspectiveHierarchy)"/>.
		/// </summary>
		/// <returns>Returns -1 if the item is not in the collection.</returns>
		public int IndexOf(PerspectiveHierarchy item)
		{
			return base.IndexOf(item);
		}

		/// <summary>
		/// Returns the 0-based index of the object in the collection with the specified ID.
		/// To check if an object is in the collection, use <see cref="Contains(string)"/>.
		/// </summary>
		/// <returns>Returns -1 if the object is not in the collection.</returns>
		public int IndexOf(string hierarchyId)
		{
			return base.IndexOf(hierarchyId);
		}
		#endregion // IndexOf

		#region Insert
		/// <summary>
		/// Inserts a PerspectiveHierarchy object at a specified 0-based index.
		/// </summary>
		public void Insert(int index, PerspectiveHierarchy item)
		{
			base.Insert(index, item);
		}

		/// <summary>
		/// Inserts a new PerspectiveHierarchy object at a specified 0-based index.
		/// </summary>
		/// <returns>The newly added hierarchy.</returns>
		public PerspectiveHierarchy Insert(int index, string hierarchyId)
		{
			// index may equal Count, which appends at the end. The range is checked before the
			// hierarchy is built, so no object is created for a bad index.
			if ((index < 0) || (index > Count))
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

			PerspectiveHierarchy item = new PerspectiveHierarchy(hierarchyId);
			base.Insert(index, item);
			return item;
		}
		#endregion // Insert

		#region Item[int index]
		/// <summary>
		/// Gets a PerspectiveHierarchy object.
		/// </summary>
		/// <param name="index">The 0-based index of the object.</param>
		/// <returns>
		/// The PerspectiveHierarchy object at the specified index in the collection.
		/// </returns>
		public new PerspectiveHierarchy this[int index]
		{
			get
			{
				return (PerspectiveHierarchy)base[index];
			}
		}
		#endregion // Item[int index]

		#region Item[string hierarchyId]
		/// <summary>
		/// The PerspectiveHierarchy object with the specified ID.
		/// </summary>
		public PerspectiveHierarchy this[string hierarchyId]
		{
			get
			{
				// Unlike Find, this passes the flag true and the property name "HierarchyID" to
				// the lookup.
				return (PerspectiveHierarchy)this.GetItem(hierarchyId, true, "HierarchyID");
			}
		}
		#endregion// Item[string hierarchyId]
			
		#region ItemsType
		/// <summary>
		/// The data type of the items in this collection, PerspectiveHierarchy.
		/// </summary>
		protected override Type ItemsType
		{
			// The typed members cast items to PerspectiveHierarchy, so this must stay in step with
			// them.
			get { return typeof(PerspectiveHierarchy); }
		}
		#endregion // ItemsType

		#region Move
		/// <summary>
		/// Moves an item in the collection to another location.
		/// </summary>
		public void Move(PerspectiveHierarchy item, int toIndex)
		{
			base.Move(item, toIndex);
		}

		/// <summary>
		/// Moves an item in the collection to another location.
		/// </summary>
		/// <param name="fromIndex">0-based index of the object to move.</param>
		/// <param name="toIndex">The new location of the item.</param>
		/// <returns>Returns the moved object.</returns>
		public PerspectiveHierarchy Move(int fromIndex, int toIndex)
		{
			return (PerspectiveHierarchy)base.Move(fromIndex, toIndex);
		}

		/// <summary>
		/// Moves an item in the collection to another location.
		/// </summary>
		/// <param name="hierarchyId">ID of the object to move.</param>
		/// <param name="toIndex">The new location of the item.</param>
		/// <returns>Returns the moved object.</returns>
		public PerspectiveHierarchy Move(string hierarchyId, int toIndex)
		{
			// Looks the item up by the same ID that KeyForCollection returns.
			return (PerspectiveHierarchy)base.Move(hierarchyId, toIndex);
		}
		#endregion// Move
					
		#region Remove

		/// <summary>
		/// Removes a PerspectiveHierarchy object from the collection.
		/// </summary>
		public void Remove(PerspectiveHierarchy item)
		{
			// The single-argument overloads always pass cleanUp as true; use the two-argument
			// overloads to choose.
			base.Remove(item, true);
		}

		/// <summary>
		/// Removes an object from the collection, based on its ID.
		/// </summary>
		public void Remove(string hierarchyId)
		{
			base.Remove(hierarchyId, true);
		}
		#endregion // Remove
		#region Remove with cleanUp

		/// <summary>
		/// Removes a PerspectiveHierarchy object from the collection.
		/// </summary>
		public void Remove(PerspectiveHierarchy item, bool cleanUp)
		{
			base.Remove(item, cleanUp);
		}

		/// <summary>
		/// Removes an object from the collection, based on its ID.
		/// </summary>
		public void Remove(string hierarchyId, bool cleanUp)
		{
			base.Remove(hierarchyId, cleanUp);
		}
		#endregion // Remove
	}
	#endregion // PerspectiveHierarchyCollection
}
