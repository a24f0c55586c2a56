	using System;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// A collection of hierarchies
    /// </summary>
    [GuidAttribute("3DE3E999-0938-48e8-B7C8-3BB62635EB66")]
    public sealed class HierarchyCollection 
        : NamedComponentCollection
    {
        internal HierarchyCollection(Dimension parent)
            : base(parent)
        {
        }

        #region methods..
        /// <summary>
        /// Add an item with a new default name and new ID to the collection. Name gets updated 
		/// according to the collection needs if new one conflicts with existing one.
        /// </summary>
        /// <returns>The added item.</returns>
        public Hierarchy Add()
        {
            // Both name and ID are generated. Per the summary, a clashing name is adjusted to fit
            // the collection.
            return this.Add(GetNewName(), GetNewID());
        }

        /// <summary>
        /// Adds a hierarchy to the given dimension
        /// </summary>
        /// <param name="item">the hierarchy to add</param>
        /// <returns>the index of the newly added item</returns>
		public int Add(Hierarchy item)
		{
            return base.Add(item);
		}

        /// <summary>
        /// Adds a hierarchy to the given dimension
        /// </summary>
        /// <param name="name">the name of the new hierarchy</param>
        /// <returns>the newly created hierarchy</returns>
        public Hierarchy Add(string name)
        {
            // The ID is generated from the given name.
            return this.Add(name, GetNewID(name));
        }
        //EOM Add(String)

        /// <summary>
        /// Adds a hierarchy to the given dimension
        /// </summary>
        /// <param name="name">the name of the new hierarchy</param>
        /// <param name="updateDependents">
        /// indicates whether to update the CubeDimension hierarchies.
        /// </param>
        /// <returns>the newly created hierarchy</returns>
        public Hierarchy Add(string name, bool updateDependents)
        {
            Hierarchy result = new Hierarchy(name, this.GetNewID(name));
            // updateDependents goes to the base Add, which decides whether cube dimension
            // hierarchies are updated.
            base.Add(result, updateDependents);
            return result;
        }

		/// <summary>
		/// Adds a hierarchy to the given dimension
		/// </summary>
		/// <param name="name">the name of the new hierarchy</param>
		/// <param name="id">the id of the new hierarchy</param>
		/// <returns>the newly created hierarchy</returns>
		public Hierarchy Add(string name, string id)
		{
			Hierarchy result = new Hierarchy(name, id);
			this.Add(result);
			return result;
		}
		//EOM Add(String, String)
		
        /// <summary>
        /// Determines whether the collection contains the given item.
        /// </summary>
        /// <returns>True if present, false otherwise.</returns>
		public bool Contains(Hierarchy item)
		{
            return base.Contains((IModelComponent)item);
		}

        /// <summary>
        /// Checks for existence of an item with a given ID.
        /// </summary>
        /// <param name="id">key</param>
        /// <returns>True if an item is present in the collection, false otherwise.</returns>
		public new bool Contains(string id)
		{
			return base.Contains(id);
		}
        /// <summary>
        /// Find the hierarchy with the given ID
        /// </summary>
        /// <param name="id">the id to search for</param>
        /// <returns>the matching hierarchy, or null if not found</returns>
        public Hierarchy Find(string id)
        {
            // Passing false makes an unknown ID return null, as the summary states. The string
            // indexer passes true instead.
            return (Hierarchy)GetItem(id, false, null);
        }
        /// <summary>
        /// Find the hierarchy with the given name
        /// </summary>
        /// <param name="name">the name to search for</param>
        /// <returns>the matching hierarchy, or null if not found</returns>
        public Hierarchy FindByName(string name)
        {
            // Returns null for an unknown name, where GetByName passes true and is documented to
            // throw ArgumentException.
            return (Hierarchy)this.BaseGetByName(name, false);
        }

        /// <summary>
        /// Gets the hierarchy in this collection with the matching name.
        /// </summary>
        /// <param name="name">Name of the item to lookup.</param>
        /// <returns>The item with the given name.</returns>
        /// <exception cref="ArgumentException">Item cannot be found in the collection.</exception>
        public Hierarchy GetByName(string name)
        {
            return (Hierarchy)this.BaseGetByName(name, true);
        }

        /// <summary>
        /// search for the item by its reference in the collection and 
        /// return the index.
        /// </summary>
        /// <param name="item">the item to search for</param>
        /// <returns>the index in the collection or -1 if not present</returns>
        public int IndexOf(Hierarchy item)
        {
            return base.IndexOf((IModelComponent)item);
        }

        /// <summary>
        /// Searches for an item in the collection by its ID and
        /// returns the index.
        /// </summary>
        /// <param name="id">id of the item to search for</param>
        /// <returns>the index in the collection or -1 if not found</returns>
        public new int IndexOf(string id)
        {
            return base.IndexOf(id);
        }

        /// <summary>
        /// Create and insert a new hierarchy at the specified position.
        /// The new hierarchy gets an automatic name & ID.
        /// </summary>
        /// <param name="index">position to insert at</param>
        /// <returns>the newly inserted hierarchy</returns>
        public Hierarchy Insert(int index)
        {
            // index may equal Count, which appends. The range is checked before any name or ID is
            // generated.
            if ((index < 0) || (index > this.Count))
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return this.Insert(index, GetNewName(), GetNewID());
        }

        /// <summary>
        /// insert an item at a specific index in the collection
        /// </summary>
        /// <param name="index">the position in the collection where the item needs to be placed at</param>
        /// <param name="item">the item to insert</param>
		public void Insert(int index, Hierarchy item)
		{
            base.Insert(index, item);
		}

        /// <summary>
        /// Create and insert a new hierarchy at the specified position.
        /// The new hierarchy gets an automatic ID.
        /// </summary>
        /// <param name="index">position to insert at</param>
        /// <param name="name">name of the new hierarchy</param>
        /// <returns>the newly inserted hierarchy</returns>
        public Hierarchy Insert(int index, string name)
        {
            // Same range rule as Insert(int): 0 through Count inclusive, checked before the ID is
            // generated from the name.
            if ((index < 0) || (index > this.Count))
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return this.Insert(index, name, GetNewID(name));
        }

        /// <summary>
        /// Create and insert a new hierarchy at the specified position.
        /// </summary>
        /// <param name="index">position to insert at</param>
        /// <param name="name">name of the new hierarchy</param>
        /// <param name="id">id of the new hierarchy</param>
        /// <returns>the newly inserted hierarchy</returns>
        public Hierarchy Insert(int index, string name, string id)
        {
            // Same range rule, checked before the hierarchy object is created.
            if ((index < 0) || (index > this.Count))
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            Hierarchy item = new Hierarchy(name, id);
            base.Insert(index, item);
            return item;
        }

        /// <summary>
        /// Checks validity of provided ID.
        /// </summary>
        /// <param name="id">An ID.</param>
        /// <param name="error">When method returns false, it can contain details of the error.</param>
        /// <returns>True if the name is valid, false otherwise.</returns>
        public override bool IsValidID(string id, out string error)
        {
            // IDs must first pass the general hierarchy rules. Within a dimension, a hierarchy ID
            // must also differ from every attribute ID.
            if (!base.IsValidID(id, typeof(Hierarchy), out error))
            {
                return false;
            }
            // Hierarchy IDs cannot be the same as attribute IDs.
            Dimension dimension = this.Parent as Dimension;
            // With no Dimension parent, only the base check applies.
            if (dimension != null && dimension.Attributes.Contains(id))
            {
                error = SR.HierarchyIDIsAlreadyUsedByAnAttribute;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks validity of provided name.
        /// </summary>
        /// <param name="name">A name.</param>
        /// <param name="error">When method returns false, it can contain details of the error.</param>
        /// <returns>True if the name is valid, false otherwise.</returns>
        public override bool IsValidName(string name, out string error)
        {
            // The general hierarchy name rules come first; the attribute check below only adds a
            // further restriction.
            if (!this.IsValidName(name, typeof(Hierarchy), out error))
            {
                return false;
            }
            Dimension dimension = this.Parent as Dimension;
            if (dimension != null)
            {
                // A name taken by an attribute blocks the hierarchy only when that attribute
                // exposes its own attribute hierarchy. An attribute with AttributeHierarchyEnabled
                // false leaves the name free.
                DimensionAttribute attr = dimension.Attributes.FindByName(name);
                if (attr != null)
                {
                    if (attr.AttributeHierarchyEnabled)
                    {
                        error = SR.HierarchyNameIsAlreadyUsedByAnAttribute;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Move an item from one position to another.
        /// </summary>
        /// <param name="item">The item to move.</param>
        /// <param name="toIndex">Index where to move item to.</param>
		public void Move(Hierarchy item, int toIndex)
		{
            base.Move((IModelComponent)item, toIndex);
		}

        /// <summary>
        /// Move an item from one position to another.
        /// </summary>
        /// <param name="fromIndex">Index from where to move item.</param>
        /// <param name="toIndex">Index where to move item to.</param>
        /// <returns>The item moved.</returns>
        public new Hierarchy Move(int fromIndex, int toIndex)
        {
            return (Hierarchy)base.Move(fromIndex, toIndex);
        }

        /// <summary>
        /// Move an item to a new position in the collection.
        /// </summary>
        /// <param name="id">The id of the item to move.</param>
        /// <param name="toIndex">Index where to move item to.</param>
        /// <returns>The item moved.</returns>
        public new Hierarchy Move(string id, int toIndex)
        {
            return (Hierarchy)base.Move(id, toIndex);
        }

        /// <summary>
        /// Removes the given item from the collection. 
        /// If the item is not in the collection then it will throw an exception.
        /// </summary>
        /// <param name="item">the item to remove</param>
		public void Remove(Hierarchy item)
		{
			// Defaults cleanUp to true, the only case in which Hierarchy.BeforeRemove removes the
			// hierarchy from cube dimensions.
			this.Remove(item, true);
		}
        //EOM Remove

        /// <summary>
		/// Removes the item with the given ID from the collection.
		/// </summary>
		/// <param name="id">the id of the item to remove</param>
		public new void Remove(string id)
		{
			// Defaults cleanUp to true, so removal by ID also reaches the cube dimensions through
			// Hierarchy.BeforeRemove.
			Remove(id, true);
		}

        /// <summary>
        /// Removes the given item from the collection.
        /// If the item is not in the collection then it will throw an exception.
        /// </summary>
        /// <param name="item">the item to remove</param>
        /// <param name="cleanUp">indicates whether to cleanup the object or not.</param>
		public void Remove(Hierarchy item, bool cleanUp)
		{
            // With cleanUp false, Hierarchy.BeforeRemove returns early and cube dimensions keep
            // the hierarchy.
            base.Remove((IModelComponent)item, cleanUp);
		}

        /// <summary>
        /// Removes the item with the given ID from the collection.
        /// </summary>
        /// <param name="id">the id of the item to remove</param>
        /// <param name="cleanUp">indicates whether to cleanup the object or not.</param>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }
		#endregion

        #region properties...
        /// <summary>
        /// Gets the item located in the collection at the given index.
        /// </summary>
        new public Hierarchy this[int index]
        {
            get
            {
                return (Hierarchy)base[index];
            }
        }

        /// <summary>
        /// Gets the item located in the collection with the given ID.
        /// </summary>
        public Hierarchy this[string id]
        {
            get
            {
				return (Hierarchy)GetItem(id, true, "ID");
            }
        }
        #endregion

        /// <summary>
        /// The type of object accepted by this collection.
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                return typeof(Hierarchy);
            }
        }
    }//EOF class HierarchyCollection
}
