using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Represents a collection of objects of <see cref="MiningStructure"/> type
	/// </summary>
    /// <remarks>
    /// <para>The MiningStructureCollection object belongs to a <see cref="Database"/> object and
    /// enables you to create a new data mining structure for the database, or gain access to an existing data
    /// mining structure within the database.</para>
    /// <para>The MiningStructureCollection object has an indexed list of data mining structures. To access a
    /// data mining structure, you can either use its unique identifier (<see cref="ModelComponent.ID"/>) or
    /// its position in the collection by using an index. You can also access a data mining structure by its
    /// name (<see cref="NamedComponent.Name"/>).</para>
    /// <para>You can verify whether or not a <see cref="MiningStructureCollection"/> object contains a data
    /// mining structure by using the <see cref="Contains(MiningStructure)"/> method.</para>
    /// </remarks>
    /// <example>This example connects to the Internet sales database and lists all the data mining structures
    /// for that database.
    /// <code>
    /// Server svr = new Server();
    /// svr.Connect(connectionString);
    /// Database db = svr.Databases.GetByName("Adventure Works");
    /// foreach (MiningStructure structure in db.MiningStructures) {
    ///     Trace.WriteLine(structure.Name + ", " + structure.ID);
    /// }
    /// svr.Disconnect();
    /// </code>
    /// </example>
	[Guid("48E822F6-5451-47bd-901C-4E9D8E88E17D")]
    public sealed class MiningStructureCollection : MajorObjectCollection
    {
        /// <summary>
        /// <para>You should never create an instance of this class. It is created internally by the <see cref="Database"/> object.</para>
        /// </summary>
        /// <param name="parent">The parent database</param>
        internal MiningStructureCollection(Database parent) : base(parent)
        {
        }
        
        /// <summary>
        /// Creates a new data mining structure and adds it to the end of the collection.
        /// </summary>
        /// <returns>The newly created data mining structure.</returns>
        /// <remarks>The name and <see cref="ModelComponent.ID"/> of the new data mining structure are generated automatically.</remarks>
		public MiningStructure Add()
        {
            // The ID comes from the parameterless GetNewID, not from the generated name as it does
            // in Add(string).
            return this.Add(GetNewName(), GetNewID());
        }
		
        /// <summary>
        /// Adds <see cref="MiningStructure"/> object to the collection.
        /// The new data mining structure is appended to the end of the collection.
        /// </summary>
        /// <param name="item">A data mining structure to add to the collection.</param>
        /// <returns>The position of the new data mining structure within the collection.</returns>
		public int Add(MiningStructure item)
		{
			// Unlike the other Add overloads, this one returns the position from the base
			// collection rather than the structure.
			return base.Add(item);
		}
		
        /// <summary>
        /// Adds a new data mining structure to the collection.
        /// The new data mining structure is appended to the end of the collection. 
        /// </summary>
        /// <param name="name">Name of the data mining structure to be added.</param>
        /// <returns>The newly created data mining structure.</returns>
		public MiningStructure Add(string name)
        {
            // The ID is derived from the supplied name rather than generated independently of it.
            return this.Add(name, GetNewID(name));
        }
		
        /// <summary>
        /// Adds a new data mining structure with a specified
        /// name and unique identifier to the collection.
        /// </summary>
        /// <param name="name">Name of the data mining structure to be added.</param>
        /// <param name="id">Unique identifier to be assigned to the new data mining structure <see cref="ModelComponent.ID"/>.</param>
        /// <returns>The newly added data mining structure.</returns>
        public MiningStructure Add(string name, string id)
        {
            MiningStructure structure = new MiningStructure(name, id);
            // The index returned by the base Add is discarded, and the caller gets the new
            // structure itself.
            base.Add(structure);
            return structure;
        }
        
        /// <summary>
        /// Adds a new object (a new data mining structure) to the collection, and expels any
        /// existing data mining structures that have the same <paramref name="key"/> value.
        /// </summary>
        /// <param name="key">Can be either the <see cref="NamedComponent.Name"/> or the unique identifier (<see cref="ModelComponent.ID"/>) of the data mining structure.</param>
        /// <returns>The newly added data mining structure.</returns>
		public MiningStructure AddNew(string key)
        {
			// The cast holds because typeof(MiningStructure) is the type the base AddNew is told
			// to create.
			return (MiningStructure)this.AddNew(key, typeof(MiningStructure));
        }
		
        /// <summary>
        /// Adds a new data mining structure to the collection (and expels any
        /// existing data mining structures that have the same name or unique identifier).
        /// </summary>
        /// <param name="name">Name of the data mining structure to be created.</param>
        /// <param name="key">Unique identifier (<see cref="ModelComponent.ID"/>) of the data mining structure to be created.</param>
        /// <returns>The newly added data mining structure.</returns>
		public MiningStructure AddNew(string name, string key)
        {
			// The name and key go to the base AddNew separately, so the new structure gets exactly
			// this ID.
			return (MiningStructure)this.AddNew(name, key, typeof(MiningStructure));
        }

        /// <summary>
        /// Checks whether the item can be added to the collection at the moment of call.
        /// </summary>
        /// <param name="item">Tested data mining structure.</param>
        /// <param name="error">If the check fails, contains an explanation why it has failed.</param>
        /// <returns>True if the item can be added.</returns>
        public override bool CanAdd(ModelComponent item, out string error)
		{
            // This is needed for the Deserializer to work well.
            if (((MiningStructure)item).internalState == MajorObjectState.Loading)
            {
                // A structure in the Loading state skips every check below, including the type,
                // parent and model checks. Deserialization can therefore add it before the rest of
                // the database is available.
                error = null;
                return true;
            }

            // The base checks run first. If they fail, their error text is passed out unchanged.
            if (!base.CanAdd(item, out error))
            {
                return false;
            }

            MiningStructure structure = item as MiningStructure;
            if (structure == null)
            {
                // The message names the runtime type of the rejected item.
                error = SR.Collections_AddingObjectOfInvalidType(item.GetType().Name);
                return false;
            }

            Database parent = (Database)this.Parent;
            if (parent == null)
            {
                // Without a parent database the item is refused, and error keeps whatever the base
                // check left in it.
                return false;
            }

            // The mining models of the new structure must be unique among the models
            // of the existing structures, so they are checked against the models
            // of the first usable structure in this collection.

            bool parentReady = parent.InternalState == MajorObjectState.Ready;
            // This stays null when the collection is empty or no structure qualifies. The model
            // checks are then skipped and the item is accepted.
            MiningModelCollection models= null;

            foreach (MiningStructure m in this) {
                // When the database is Ready, the first structure is used. Otherwise the first
                // structure with IsLoaded set is used.
                if (parentReady || m.IsLoaded) {
                    models = m.MiningModels;
                    break;
                }
            }
            if (models != null)
            {
                foreach (MiningModel model in structure.MiningModels)
                {
                    // The ID is checked before the name. The first model that fails either check
                    // stops the loop with that check's error.
                    if (!models.IsValidID(model.ID, out error)) {
                        return false;
                    }
                    if (!models.IsValidName(model.Name, out error)) {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Determines whether the collection contains a specific data mining structure.
        /// </summary>
        /// <param name="item">The data mining structure to look for.</param>
        /// <returns>True if the collection contains the data mining structure; otherwise, false.</returns>
		public bool Contains(MiningStructure item)
		{
			return base.Contains(item);
		}
		
		/// <summary>
        /// Determines whether a data mining structure with a supplied unique identifier
        /// <see cref="ModelComponent.ID"/> exists in the collection.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure.</param>
        /// <returns>True if the collection contains a data mining structure with the specified unique identifier.</returns>
		public bool Contains(string id)
		{
			return base.Contains(id);
		}
        
        /// <summary>
        /// Returns the data mining structure with the specified unique identifier within the collection.
        /// </summary>
        /// <param name="id">Unique identifier (<see cref="ModelComponent.ID"/>) of the data mining structure.</param>
        /// <returns>The data mining structure with the specified unique identifier, and null if it does not exist.</returns>
		public MiningStructure Find(string id)
        {
            // Passing false means an unknown ID yields null instead of raising an exception.
            return (MiningStructure) base.GetItem(id, false, null);
        }

        /// <summary>
        /// Finds the data mining structure with the specified <see cref="NamedComponent.Name"/>.
        /// </summary>
        /// <param name="name">The name of the data mining structure to find.</param>
        /// <returns>The data mining structure that has the specified name; null if no such data mining structure exists.</returns>
		public MiningStructure FindByName(string name)
        {
            // Passing false means an unknown name yields null.
            return (MiningStructure) this.BaseGetByName(name, false);
        }
        
        /// <summary>
        /// Finds a data mining structure in the collection by its name.
        /// </summary>
        /// <param name="name">The name of the data mining structure to find.</param>
        /// <returns>The data mining structure that has the specified name; exception raised if no such data mining structure exists.</returns>
		public MiningStructure GetByName(string name)
        {
            // Passing true means an unknown name raises an exception instead of returning null.
            return (MiningStructure) this.BaseGetByName(name, true);
        }
		
        /// <summary>
        /// Determines the index of a specific data mining structure in the
        /// <see cref="MiningStructureCollection"/> collection.
        /// </summary>
        /// <param name="item">The data mining structure to search for.</param>
        /// <returns>The index of a data mining structure, if found in the collection; otherwise -1.</returns>
		public int IndexOf(MiningStructure item)
		{
			return base.IndexOf(item);
		}
		
        /// <summary>
        /// Determines the position of the item within the collection by its identifier.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure.</param>
        /// <returns>The index of the data mining structure with the specified identifier value, or -1 if none found.</returns>
		public int IndexOf(string id)
		{
			return base.IndexOf(id);
		}
		
        /// <summary>
        /// Creates and inserts an empty data mining structure to the specified position within the collection.
        /// </summary>
        /// <param name="index">The position where new data mining structure is to be inserted.</param>
        /// <returns>The newly created data mining structure.</returns>
		public MiningStructure Insert(int index)
        {
            // An index equal to Count is allowed and appends at the end. The range is checked
            // before any name or ID is generated.
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            // The name and ID are generated independently, as in Add().
            return this.Insert(index, GetNewName(), GetNewID());
        }
		
        /// <summary>
        /// Inserts a data mining structure into the collection at the specified position.
        /// </summary>
        /// <param name="index">The position to insert the data mining structure at.</param>
        /// <param name="item">The data mining structure to be inserted.</param>
		public void Insert(int index, MiningStructure item)
        {
            // There is no range check here; handling of the index is left to the base Insert.
            base.Insert(index, item);
        }
		
        /// <summary>
        /// Creates and inserts a data mining structure to the specified position within the collection.
        /// </summary>
        /// <param name="index">The position where new data mining structure is to be inserted.</param>
        /// <param name="name">Value, which the name of the new data mining structure should have.</param>
        /// <returns>The newly created data mining structure.</returns>
		public MiningStructure Insert(int index, string name)
        {
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            // The ID is derived from the given name, as in Add(string).
            return this.Insert(index, name, GetNewID(name));
        }
		
        /// <summary>
        /// Creates a data mining structure, inserts it into the collection at the specified position.
        /// </summary>
        /// <param name="index">Position where new data mining structure is to be inserted.</param>
        /// <param name="name">The name of the new data mining structure.</param>
        /// <param name="id">The unique identifier (<see cref="ModelComponent.ID"/>) of the new data mining structure.</param>
        /// <returns>The newly created data mining structure.</returns>
		public MiningStructure Insert(int index, string name, string id)
        {
            // The range is checked again because this public overload can be called directly, not
            // only through the other Insert overloads.
            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            }
            MiningStructure ms = new MiningStructure(name, id);
            // The structure is created before insertion, so a failing base Insert leaves it
            // unattached.
            base.Insert(index, ms);
            return ms;
        }

        /// <summary>
        /// Moves a data mining structure to the specified position in the collection.
        /// </summary>
        /// <param name="item">The data mining structure to be moved to a new position.</param>
        /// <param name="toIndex">Index of the position to move the data mining structure to.</param>
        public void Move(MiningStructure item, int toIndex)
        {
            // The structure keeps its name and ID; only its position changes.
            base.Move(item, toIndex);
        }
        
        /// <summary>
        /// Moves a data mining structure from a specified index to a specified position.
        /// </summary>
        /// <param name="fromIndex">Index of the source data mining structure.</param>
        /// <param name="toIndex">Index of the position to move the data mining structure to.</param>
        /// <returns> A <see cref="MiningStructure"/> object that represents the moved data mining structure.</returns>
		public MiningStructure Move(int fromIndex, int toIndex)
        {
            // The base Move returns the moved item, which is cast back for callers.
            return (MiningStructure) base.Move(fromIndex, toIndex);
        }
		
        /// <summary>
        /// Moves a data mining structure with a specific unique identifier to a specific position.
        /// </summary>
        /// <param name="id">The source unique identifier (<see cref="ModelComponent.ID"/>) of the data mining structure.</param>
        /// <param name="toIndex">Index of the position to move the data mining structure to.</param>
        /// <returns>A <see cref="MiningStructure"/> object that represents the moved data mining structure.</returns>
		public MiningStructure Move(string id, int toIndex)
        {
            return (MiningStructure) base.Move(id, toIndex);
        }
		
        /// <summary>
        /// Removes a data mining structure from the collection.
        /// </summary>
        /// <param name="item">The data mining structure to be removed from the collection.</param>
		public void Remove(MiningStructure item)
        {
            // This overload always cleans up references. Use Remove(item, false) to skip that.
            base.Remove(item, true);
        }
        
        /// <summary>
        /// Removes the data mining structure with a specified unique identifier from the collection.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure to be removed from the collection.</param>
		public void Remove(string id)
        {
            // Like Remove(MiningStructure), this always cleans up references to the removed
            // structure.
            base.Remove(id, true);
        }
        
        /// <summary>
        /// Removes a data mining structure from the collection.
        /// </summary>
        /// <param name="item">The data mining structure to be removed from the collection.</param>
        /// <param name="cleanUp">If <b>true</b> references to the data mining structure are cleaned up as well.</param>
		public void Remove(MiningStructure item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes a data mining structure from the collection given its unique identifier.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure to be removed from collelction.</param>
        /// <param name="cleanUp">If <b>true</b> references to the data mining structure are cleaned up as well.</param>
		public void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>
        /// Returns the data mining structure at a specified index.
        /// </summary>
        /// <param name="index">Index of the data mining structure within the collection that is to be returned.</param>
        /// <returns>A <see cref="MiningStructure"/> object that represents the data mining structure at the specified index in the collection.</returns>
        public new MiningStructure this[int index]
		{ 
			get 
			{
				return (MiningStructure) base[index];
			}
		}
		
        /// <summary>
        /// Returns a data mining structure from within the collection by its unique identifier <see cref="ModelComponent.ID"/> value.
        /// </summary>
        /// <param name="id">Unique identifier of the data mining structure.</param>
        /// <returns>A <see cref="MiningStructure"/> object that represents the data mining structure with the specified identifier.</returns>
			public new MiningStructure this[string id] 
		{ 
			get 
			{
				// Passing true means an unknown ID raises an exception, unlike Find, which returns
				// null.
				return (MiningStructure) base.GetItem(id, true, "ID");
			}
		}
		
        /// <summary>
        /// Type of objects in the collection.
        /// </summary>
        /// <value>Always <see cref="MiningStructure"/>.</value>
        protected override Type ItemsType
		{
			get
			{ 
				// Reports MiningStructure as the single item type of this collection.
				return typeof(MiningStructure);
			}
		}

    }
}
