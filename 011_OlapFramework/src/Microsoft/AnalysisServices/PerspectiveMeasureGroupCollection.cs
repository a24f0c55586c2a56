using System;
using System.Runtime.InteropServices;


namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Collection of PerspectiveMeasureGroup objects.</summary>
	[Guid("4CD5DD96-2BC0-497b-BA28-13EB66790535")]
	public sealed class PerspectiveMeasureGroupCollection : ModelComponentCollection
	{
        /// <summary>
        /// Items resolve their cube through this perspective's parent.
        /// </summary>
        internal PerspectiveMeasureGroupCollection(Perspective parent): base(parent){}

		/// <summary>
		/// Adds a PerspectiveMeasureGroup object to the collection at the end.</summary>
		/// <param name="item">PerspectiveMeasureGroup object to be added to the collection.</param>
        /// <returns>Index at which the object was placed.</returns>
		public int Add(PerspectiveMeasureGroup item)
		{
			// Returns the index, unlike Add(string), which returns the new object.
			return base.Add(item);
		}

        ///<overloads>Adds an object to the collection at the end.</overloads>
        /// <summary>
        /// Adds a PerspectiveMeasureGroup object with specified ID to the collection at the end.</summary>
        /// <param name="measureGroupId">Measure group ID to be added to the collection.</param>
        /// <returns>The added object.</returns>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public PerspectiveMeasureGroup Add(string measureGroupId)
        {
            // The new object is detached when its ID is set, so the setter cannot throw here. The
            // ID is trimmed before the object is added.
            PerspectiveMeasureGroup obj = new PerspectiveMeasureGroup(measureGroupId);
            Add(obj);
            return obj;
        }

        /// <overloads>Determines whether the collection contains a PerspectiveMeasureGroup object.</overloads>
		/// <summary>
		/// Determines whether the collection contains a specific PerspectiveMeasureGroup object.</summary>
		/// <param name="item">PerspectiveMeasureGroup object to be found.</param>
		/// <returns>
		/// True, if the object exists in the collection, false otherwise.</returns>
		public bool Contains(PerspectiveMeasureGroup item)
		{
			return base.Contains(item);
		}

        /// <summary>
        /// Determines whether the collection contains a PerspectiveMeasureGroup object with a specific ID.</summary>
        /// <param name="measureGroupId">Measure group ID of a PerspectiveMeasureGroup object to be found.</param>
        /// <returns>
        /// True, if the object exists in the collection, false otherwise.</returns>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public bool Contains(string measureGroupId)
        {
            // Matches on the collection key, which is the item's MeasureGroupID.
            return base.Contains(measureGroupId);
        }

        /// <overloads>Returns the PerspectiveMeasureGroup object with specified identifier, or null if the object does not exist.</overloads>
        /// <summary>
        /// Returns the PerspectiveMeasureGroup object with specified identifier, or null if the object does not exist.</summary>
        /// <param name="measureGroupId">Measure group ID of a PerspectiveMeasureGroup object to be found.</param>
        /// <returns>
        /// Found PerspectiveMeasureGroup object, or null if the object does not exist.</returns>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public PerspectiveMeasureGroup Find(string measureGroupId)
        {
            // False makes a missing ID return null instead of throwing, as documented. The indexer
            // taking an ID passes true.
            return (PerspectiveMeasureGroup)this.GetItem(measureGroupId, false, null);
        }

        /// <overloads>Returns zero-based index of a PerspectiveMeasureGroup object, or -1 if the object does not exist.</overloads>
        /// <summary>
        /// Returns zero-based index of a PerspectiveMeasureGroup object, or -1 if the object does not exist.</summary>
        /// <param name="item">PerspectiveMeasureGroup object to be found.</param>
        /// <returns>
        /// Zero-based index of a PerspectiveMeasureGroup object, or -1 if the object does not exist.</returns>
        public int IndexOf(PerspectiveMeasureGroup item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        /// Returns zero-based index of a PerspectiveMeasureGroup object with specified ID, or -1 if the object does not exist.</summary>
        /// <param name="measureGroupId">Measure group ID of a PerspectiveMeasureGroup object to be found.</param>
        /// <returns>
        /// Zero-based index of a PerspectiveMeasureGroup object, or -1 if the object does not exist.</returns>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public int IndexOf(string measureGroupId)
        {
            return base.IndexOf(measureGroupId);
        }

        /// <summary>
        /// Inserts a PerspectiveMeasureGroup object to the collection at the specified index.</summary>
        /// <param name="index">Index of the new object.</param>
        /// <param name="item">PerspectiveMeasureGroup object to be inserted.</param>
        public void Insert(int index, PerspectiveMeasureGroup item)
        {
            base.Insert(index, item);
        }

        ///<overloads>Inserts an object to the collection at the specified index.</overloads>
        /// <summary>
        /// Inserts a PerspectiveMeasureGroup object with specified ID to the collection at the specified index.</summary>
        /// <param name="index">Index of the new object.</param>
        /// <param name="measureGroupId">Measure group ID to be inserted.</param>
        /// <returns>The inserted object.</returns>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public PerspectiveMeasureGroup Insert(int index, string measureGroupId)
        {
            // Valid range is 0 to Count inclusive, and Count appends at the end. The check runs
            // before any object is created, so a bad index builds nothing.
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

            PerspectiveMeasureGroup obj = new PerspectiveMeasureGroup(measureGroupId);
            Insert(index, obj);
            return obj;
        }

        ///<overloads>Moves an existing item to a new position within the collection.</overloads>
        /// <summary>
        /// Moves an existing PerspectiveMeasureGroup object to a new position within the collection.</summary>
        /// <param name="item">PerspectiveMeasureGroup object to be moved.</param>
        /// <param name="toIndex">The zero-based index that represents the new position for the item.</param>
        public void Move(PerspectiveMeasureGroup item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        /// <summary>
        /// Moves an existing PerspectiveMeasureGroup object to a new position within the collection.</summary>
        /// <param name="fromIndex">The zero-based index that represents the position of the item to move.</param>
        /// <param name="toIndex">The zero-based index that represents the new position for the item.</param>
        /// <returns>PerspectiveMeasureGroup object which was moved.</returns>
        public PerspectiveMeasureGroup Move(int fromIndex, int toIndex)
        {
            return (PerspectiveMeasureGroup)base.Move(fromIndex, toIndex);
        }

        /// <summary>
        /// Moves an existing PerspectiveMeasureGroup object with specified ID to a new position within the collection.</summary>
        /// <param name="measureGroupId">Measure group ID of a PerspectiveMeasureGroup object to be moved.</param>
        /// <param name="toIndex">The zero-based index that represents the new position for the item.</param>
        /// <returns>PerspectiveMeasureGroup object which was moved.</returns>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public PerspectiveMeasureGroup Move(string measureGroupId, int toIndex)
        {
            return (PerspectiveMeasureGroup)base.Move(measureGroupId, toIndex);
        }

        /// <overloads>Removes a PerspectiveMeasureGroup object from the collection.</overloads>
        /// <summary>
        /// Removes a PerspectiveMeasureGroup object from the collection.</summary>
        /// <param name="item">PerspectiveMeasureGroup object to be removed from the collection.</param>
        public void Remove(PerspectiveMeasureGroup item)
        {
            // This overload always cleans up children. Use the overload with cleanUp set to false
            // to keep them.
            base.Remove(item, true);
        }

        /// <summary>
        /// Removes a PerspectiveMeasureGroup object with specified ID from the collection.</summary>
        /// <param name="measureGroupId">Measure group ID of a PerspectiveMeasureGroup object to be removed.</param>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public void Remove(string measureGroupId)
        {
            // Like the item overload, removal by ID always cleans up children.
            base.Remove(measureGroupId, true);
        }

        /// <summary>
        /// Removes a PerspectiveMeasureGroup object from the collection, optionally without removing children.</summary>
        /// <param name="item">PerspectiveMeasureGroup object to be removed from the collection.</param>
        /// <param name="cleanUp">False to avoid cleanup of children, true otherwise.</param>
        public void Remove(PerspectiveMeasureGroup item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes a PerspectiveMeasureGroup object with specified ID from the collection, optionally without removing children.</summary>
        /// <param name="measureGroupId">Measure group ID of a PerspectiveMeasureGroup object to be removed.</param>
        /// <param name="cleanUp">False to avoid cleanup of children, true otherwise.</param>
        /// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
        public void Remove(string measureGroupId, bool cleanUp)
        {
            base.Remove(measureGroupId, cleanUp);
        }

        /// <overloads>Indexer.</overloads>
		/// <summary>
		/// PerspectiveMeasureGroup object at specified index.</summary>
		public new PerspectiveMeasureGroup this[int index]
		{
			get
			{
				// The cast relies on stored items being of the type reported by ItemsType.
				return (PerspectiveMeasureGroup)base[index];
			}
		}

		/// <summary>
		/// PerspectiveMeasureGroup object with specified ID.</summary>
		/// <remarks>
        /// This API does not have an alternative without the ID.</remarks>
		public new PerspectiveMeasureGroup this[string measureGroupId]
		{
			get
			{
				// True makes a missing ID throw, and "MeasureGroupID" names the key in that error.
				return (PerspectiveMeasureGroup)GetItem(measureGroupId, true, "MeasureGroupID");
			}
		}

		/// <summary>
		/// Allowed type for items in a collection</summary>
		protected override Type ItemsType
		{
			get 
			{ 
				// Restricts items to PerspectiveMeasureGroup, which is what the typed casts in
				// this class depend on.
				return typeof(PerspectiveMeasureGroup);
			}
		}
	}
}
