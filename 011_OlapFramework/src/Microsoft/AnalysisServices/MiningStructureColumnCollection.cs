using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents a base definition of an indexed and named collection of <see cref="MiningStructureColumn"/> objects.
    /// </summary>
    /// <remarks>
    /// <para>A mining structure has a table-based column collection. The table-based column collection
    /// includes all of nested tables as well as the scalar columns in the tables.</para>
    /// <para>The MiningStructureColumnCollection object has an indexed list of MiningStructureColumn
    /// objects. To access a column, you either use its unique identifier (<see cref="ModelComponent.ID"/>) or
    /// its position in the collection by using an index. You can also access a column by its
    /// name (<see cref="NamedComponent.Name"/>).</para>
    /// <para>You can verify whether or not a MiningStructureColumnCollection object contains a column by
    /// using the Contains methods. </para>
    /// </remarks>
	[Guid("E59C00C9-ED0B-49ec-97E3-7D543D1D190D")]
    public sealed class MiningStructureColumnCollection : NamedComponentCollection
    {
        /// <summary>
        /// This collection holds the top-level columns of a structure.
        /// </summary>
        internal MiningStructureColumnCollection(MiningStructure parent) : base(parent)
        {}

        /// <summary>
        /// This collection holds the nested columns of a table column. Those columns have the table
        /// column, not the structure, as their parent.
        /// </summary>
        internal MiningStructureColumnCollection(MiningStructureColumn parent) : base(parent)
        {}
        
        /// <summary>
        /// Creates a new data mining structure column and adds it to the end of the collection.
        /// </summary>
        /// <returns>The newly created data mining structure column.</returns>
        /// <remarks>The <see cref="NamedComponent.Name"/> and <see cref="ModelComponent.ID"/> of the new data mining structure column are generated automatically.</remarks>
		public ScalarMiningStructureColumn Add()
        {
            // This always creates a ScalarMiningStructureColumn. Among these overloads, table
            // columns can be added only through Add(MiningStructureColumn) or Insert(int,
            // MiningStructureColumn).
            return this.Add(GetNewName(), GetNewID());
        }		

        /// <summary>
        /// Adds <see cref="MiningStructureColumn"/> object to the collection.
        /// The new data mining structure column is appended to the end of the collection.
        /// </summary>
        /// <param name="item">MiningStructureColumn object to add.</param>
        /// <returns>The position of the new data mining structure column within the collection.</returns>
		public new int Add(MiningStructureColumn item)
		{
			// Any MiningStructureColumn subclass is accepted, including table columns, and its
			// position is returned.
			return base.Add(item);
		}
		
        /// <summary>
        /// Adds a new data mining structure column to the collection.
        /// </summary>
        /// <param name="name">Name of the data mining structure column to be added.</param>
        /// <returns>The newly created data mining structure column.</returns>
		public ScalarMiningStructureColumn Add(string name)
        {
            // The ID is derived from the given name rather than generated independently of it.
            return this.Add(name, GetNewID(name));
        }
		
        /// <summary>
        /// Adds a new data mining structure column with a specified
        /// name and unique identifier to the collection.
        /// </summary>
        /// <param name="name">Name of the data mining structure column to be added.</param>
        /// <param name="id">Unique identifier to be assigned to the new data mining structure column <see cref="ModelComponent.ID"/>.</param>
        /// <returns>The newly added data mining structure column.</returns>
        public ScalarMiningStructureColumn Add(string name, string id)
        {
            ScalarMiningStructureColumn column = new ScalarMiningStructureColumn(name, id);
            // The index returned by the base Add is discarded, and the new column is returned
            // instead.
            base.Add(column);
            return column;
        }

        /// <summary>
        /// Determines whether the collection contains a specific data mining structure column.
        /// </summary>
        /// <param name="item">The data mining structure column to look for.</param>
        /// <returns>true if the collection contains the data mining structure column; otherwise, false.</returns>
		public bool Contains(MiningStructureColumn item)
		{
			// This matches the instance, not a column with an equal name or ID.
			return base.Contains(item);
		}
		
		/// <summary>
        /// Determines whether a data mining structure column with a supplied unique identifier
        /// <see cref="ModelComponent.ID"/> exists in the collection.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure column.</param>
        /// <returns>True if the collection contains a data mining structure column with the specified unique identifier.</returns>
		public new bool Contains(string id)
		{
			return base.Contains(id);
		}
        
        /// <summary>
        /// Returns the data mining structure column with the specified unique identifier within the collection.
        /// </summary>
        /// <param name="id">Unique identifier (<see cref="ModelComponent.ID"/>) of the data mining structure column.</param>
        /// <returns>The data member with the specified unique identifier, and null if it does not exist.</returns>
		public new MiningStructureColumn Find(string id)
        {
            // Passing false means an unknown ID yields null instead of raising an exception.
            return (MiningStructureColumn) base.GetItem(id, false, null);
        }

        /// <summary>
        /// Finds the data mining structure column with the specified <see cref="NamedComponent.Name"/>.
        /// </summary>
        /// <param name="name">Name of the data mining structure column to find.</param>
        /// <returns>The data mining structure column that has the specified name; null if no such item exists.</returns>
		public new MiningStructureColumn FindByName(string name)
        {
            // Passing false means an unknown name yields null.
            return (MiningStructureColumn) base.BaseGetByName(name, false);
        }
        
        /// <summary>
        /// Finds a data mining structure column in the collection by its name.
        /// </summary>
        /// <param name="name">Name of the data mining structure column to find.</param>
        /// <returns>The data mining structure column that has the specified name; exception raised if no such item exists.</returns>
		public new MiningStructureColumn GetByName(string name)
        {
            // Passing true means an unknown name raises an exception instead of returning null.
            return (MiningStructureColumn) base.BaseGetByName(name, true);
        }
		
        /// <summary>
        /// Determines the index of a specific data mining structure column in the
        /// <see cref="MiningStructureColumnCollection"/> collection.
        /// </summary>
        /// <param name="item">The data mining structure column to search for.</param>
        /// <returns>The index of a data mining structure column, if found in the collection; otherwise -1.</returns>
		public int IndexOf(MiningStructureColumn item)
		{
			return base.IndexOf(item);
		}
		
        /// <summary>
        /// Determines the position of the item within the collection by its identifier.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure column.</param>
        /// <returns>The index of the data mining structure column with the specified identifier value, or -1 if none found.</returns>
		public new int IndexOf(string id)
		{
			return base.IndexOf(id);
		}
		
        /// <summary>
        /// Creates and inserts an empty data mining structure column to the specified position within the collection.
        /// </summary>
        /// <param name="index">The position where new data mining structure column is to be inserted.</param>
        /// <returns>The newly created data mining structure column.</returns>
		public ScalarMiningStructureColumn Insert(int index)
        {
            // An index equal to Count is allowed and appends at the end. An invalid index throws
            // before any name or ID is generated.
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            // The name and ID are generated independently, as in Add().
            return this.Insert(index, GetNewName(), GetNewID());
        }
		
        /// <summary>
        /// Inserts a data mining structure column into the collection at the specified position.
        /// </summary>
        /// <param name="index">The position to insert the data mining structure column at.</param>
        /// <param name="item">The data mining structure column to be inserted.</param>
        public void Insert(int index, MiningStructureColumn item)
        {
            // There is no range check here; the base Insert handles the index.
            base.Insert(index, item);
        }
        
        /// <summary>
        /// Creates and inserts a data mining structure column to the specified position within the collection.
        /// </summary>
        /// <param name="index">The position where new data mining structure column is to be inserted.</param>
        /// <param name="name">Value, which the name of the new data mining structure column should have.</param>
        /// <returns>The newly created data mining structure column.</returns>
		public ScalarMiningStructureColumn Insert(int index, string name)
        {
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            // The ID is derived from the given name, as in Add(string).
            return this.Insert(index, name, GetNewID(name));
        }
		
        /// <summary>
        /// Creates a data mining structure column, inserts it into the collection at the specified position.
        /// </summary>
        /// <param name="index">Position where new data mining structure column is to be inserted.</param>
        /// <param name="name">The name of the new data mining structure column.</param>
        /// <param name="id">The unique identifier (<see cref="ModelComponent.ID"/>) of the new data mining structure column.</param>
        /// <returns>The newly created data mining structure column.</returns>
		public ScalarMiningStructureColumn Insert(int index, string name, string id)
        {
            // The range is checked here as well because this public overload can be called
            // directly.
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            // Like the other creating overloads, this always produces a scalar column.
            ScalarMiningStructureColumn column = new ScalarMiningStructureColumn(name, id);
            base.Insert(index, column);
            return column;
        }

        /// <summary>
        /// Moves a data mining structure column to the specified position in the collection.
        /// </summary>
        /// <param name="item">The data mining structure column to be moved to a new position.</param>
        /// <param name="toIndex">Index of the position to move the data mining structure column to.</param>
        public void Move(MiningStructureColumn item, int toIndex)
        {
            // The column keeps its name and ID; only its position changes.
            base.Move(item, toIndex);
        }
        
        /// <summary>
        /// Moves a data mining structure column from a specified index to a specified position.
        /// </summary>
        /// <param name="fromIndex">Index of the source data mining structure column.</param>
        /// <param name="toIndex">Index of the position to move the data mining structure column to.</param>
        /// <returns> A <see cref="MiningStructureColumn"/> object that represents the moved data mining structure column.</returns>
		public MiningStructureColumn Move(int fromIndex, int toIndex)
        {
            // The base Move returns the moved item, which is cast back for callers.
            return (MiningStructureColumn) base.Move(fromIndex, toIndex);
        }
		
        /// <summary>
        /// Moves a data mining structure column with a specific unique identifier to a specific position.
        /// </summary>
        /// <param name="id">The source unique identifier (<see cref="ModelComponent.ID"/>) of the data mining structure column.</param>
        /// <param name="toIndex">Index of the position to move the data mining structure column to.</param>
        /// <returns>A <see cref="MiningStructureColumn"/> object that represents the moved data mining structure column.</returns>
		public MiningStructureColumn Move(string id, int toIndex)
        {
            return (MiningStructureColumn) base.Move(id, toIndex);
        }
		
        /// <summary>
        /// Removes a data mining structure column from the collection.
        /// </summary>
        /// <param name="item">The data mining structure column to be removed from the collection.</param>
		public void Remove(MiningStructureColumn item)
        {
            // cleanUp defaults to true, so references to the column are removed as in Remove(item,
            // true).
            base.Remove(item, true);
        }
        
        /// <summary>
        /// Removes the data mining structure column with a specified unique identifier from the collection.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure column to be removed from the collection.</param>
		public void Remove(string id)
        {
            // Like Remove(MiningStructureColumn), this always removes references to the column.
            base.Remove(id, true);
        }
        
        /// <summary>
        /// Removes a data mining structure column from the collection.
        /// </summary>
        /// <param name="item">The data mining structure column to be removed from the collection.</param>
        /// <param name="cleanUp">If <b>true</b> references to the data mining structure column are removed as well.</param>
		public void Remove(MiningStructureColumn item, bool cleanUp)
        {
            // With cleanUp false, ClassifiedColumns lists and model columns that point at this
            // column are left untouched.
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes a data mining structure column from the collection given its unique identifier.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure column to be removed from collection.</param>
        /// <param name="cleanUp">If <b>true</b> references to the data mining structure column are removed as well.</param>
		public void Remove(string id, bool cleanUp)
        {
            // With cleanUp false, references are left in place, as in
            // Remove(MiningStructureColumn, bool).
            base.Remove(id, cleanUp);
        }

        /// <summary>
        /// Returns the data mining structure column at a specified index.
        /// </summary>
        /// <param name="index">Index of the data mining structure column within the collection that is to be returned.</param>
        /// <returns>A <see cref="MiningStructureColumn"/> object that represents the data mining structure column at the specified index in the collection.</returns>
		public new MiningStructureColumn this[int index]
		{ 
			get 
			{
				return (MiningStructureColumn) base[index];
			}
		}
		
        /// <summary>
        /// Returns a data mining structure column from within the collection by its unique identifier <see cref="ModelComponent.ID"/> value.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure column.</param>
        /// <returns>A <see cref="MiningStructureColumn"/> object that represents the data mining structure column with the specified identifier.</returns>
		public new MiningStructureColumn this[string id] 
		{ 
			get 
			{
				// Passing true means an unknown ID raises an exception, unlike Find, which returns
				// null.
				return (MiningStructureColumn) base.GetItem(id, true, "ID");
			}
		}
		
        /// <summary>
        /// Type of objects in the collection.
        /// </summary>
        /// <value>Always <see cref="MiningStructureColumn"/>.</value>
        protected override Type ItemsType
		{
			get
			{ 
				// Reports the abstract base type, so both scalar and table columns fit this
				// collection.
				return typeof(MiningStructureColumn);
			}
		}
    }
}
