using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
	#region DatabaseCollection class

	/// <summary>
	/// Represents a list of databases in a server instance.
	/// </summary>
	/// <remarks>You retrieve instances of this class by accessing the <see cref="Server.Databases"/> collection.
	/// There is only one database collection per Server object.</remarks>
	[GuidAttribute("F4C66028-67C0-4a43-9169-1D53381162D6")]
	public sealed class DatabaseCollection : MajorObjectCollection
	{
		#region CTOR

		/// <summary>
		/// Internal, so only code in this assembly, such as Server, can create the collection.
		/// </summary>
		internal DatabaseCollection(Server parent) : base(parent)
        {
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Adds a new <see cref="Database"/> to the database collection.
		/// </summary>
		/// <returns>Newly added <see cref="Database"/>.</returns>
		public Database Add()
		{
			// Both the name and the ID are generated, so the caller does not need to supply
			// either.
			return Add(GetNewName(), GetNewID());
		}
		
		/// <summary>
		/// Adds an already built <see cref="Database"/> to the database collection.
		/// </summary>
		/// <param name="item"><see cref="Database"/> to add.</param>
		/// <exception cref="ArgumentNullException"><i>item</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <returns>Position of the <see cref="Database"/> into the list.</returns>
		/// <remarks><i>Item</i> id and name cannot be null, empty or duplicated in the collection.</remarks>
		public int Add(Database item)
		{
			// Null, empty or duplicate name and ID checks are left to the base Add.
			return base.Add(item);
		}

		/// <summary>
		/// Adds a <see cref="Database"/> to the database collection, with the specified name.
		/// </summary>
		/// <param name="name">Name of the <see cref="Database"/> to build.</param>
		/// <exception cref="ArgumentNullException"><i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database in the collection already has the same name.</exception>
		/// <returns>Newly added <see cref="Database"/>.</returns>
		public Database Add(string name)
		{
			// The ID is derived from the given name, so a name that is already in use fails in the
			// three-argument overload.
			return Add(name, GetNewID(name));
		}
		
		/// <summary>
		/// Adds a <see cref="Database"/> to the database collection, with the specified name and id.
		/// </summary>
		/// <param name="name">Name of the <see cref="Database"/> to build.</param>
		/// <param name="id">ID of the <see cref="Database"/> to build.</param>
		/// <exception cref="ArgumentNullException"><i>name</i> or <i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database in the collection already has the same name or the same ID.</exception>
		/// <returns>Newly added <see cref="Database"/>.</returns>
		public Database Add(string name, string id)
		{
			// The Database is built before it is added. If base.Add throws, for example on a
			// duplicate name or ID, the new object is never returned.
			Database db = new Database(name, id);
			base.Add(db);
			return db;
		}

		/// <summary>
		/// Returns <c>true</c> if the collection contains a specified database, otherwise returns <c>false</c>.
		/// </summary>
		/// <param name="item"><see cref="Database"/> to look for.</param>
		public bool Contains(Database item)
		{
			// Matches this exact instance; use Contains(string) to test by ID.
			return base.Contains(item);
		}

		/// <summary>
		/// Returns <c>true</c> if the specified database is in the database collection,
		/// otherwise returns <c>false</c>.
		/// </summary>
		/// <param name="id"> ID of the <see cref="Database"/> to find. </param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		public bool Contains(string id)
		{
			return base.Contains(id);
		}

  		/// <summary>
		/// Finds a <see cref="Database"/> in the db collection and returns a reference to it.
		/// Returns <c>null</c> if the database cannot be found.
		/// </summary>
		/// <param name="id"> ID of the <see cref="Database"/> to find. </param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		public Database Find(string id)
		{
			// Returns null when the ID is absent; the string indexer throws instead.
			return (Database) GetItem(id);
		}

		/// <summary>
		/// Finds a <see cref="Database"/> in the database collection and returns a reference to it.
		/// Returns <c>null</c> if the database cannot be found.
		/// </summary>
		/// <param name="name"> Name of the <see cref="Database"/> to find. </param>
		/// <exception cref="ArgumentNullException"><i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>name</i> is empty.</exception>
		public Database FindByName(string name)
		{
			// Returns null when the name is absent, unlike GetByName.
			return (Database) BaseGetByName(name);
		}

		/// <summary>
		/// Gets the <see cref="Database"/> of the specified name in the database collection.
		/// </summary>
		/// <param name="name">Name of the <see cref="Database"/> to get.</param>
		/// <exception cref="ArgumentNullException"><i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>name</i> is an empty string.</exception>
		/// <exception cref="Microsoft.AnalysisServices.AmoException">The database of the specified name could not be found.</exception>
		public Database GetByName(string name)
		{
			// The true argument makes a missing name throw AmoException instead of returning null.
			return (Database) BaseGetByName(name, true);
		}

		/// <summary>
		/// Returns the position of the database into the database collection
		/// or -1 if it is not in the database collection.
		/// </summary>
		/// <param name="item"><see cref="Database"/> to look for.</param>
		public int IndexOf(Database item)
		{
			return base.IndexOf(item);
		}

		/// <summary>
		/// Returns the position of the specified database into the database collection
		/// or -1 if the database is not in the database collection.
		/// </summary>
		/// <param name="id"> ID of the <see cref="Database"/> to look for. </param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		public int IndexOf(string id)
		{
			return base.IndexOf(id);
		}
		
		/// <summary>
		/// Inserts a new database into the database collection at the specified index.
		/// </summary>
		/// <returns>Newly added <see cref="Database"/></returns>
		public Database Insert(int index)
		{
			// The range is checked before a name and ID are generated. Index may equal Count,
			// which appends: with 3 items, valid values are 0 through 3.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			// Goes through the three-argument overload, which checks the index again.
			return Insert(index, GetNewName(), GetNewID());
		}
		
		/// <summary>
		/// Inserts an already built <see cref="Database"/> into the database collection at the specified index.
		/// </summary>
		/// <param name="item"><see cref="Database"/> to insert.</param>
		/// <exception cref="ArgumentNullException"><i>item</i> is a null reference (Nothing in Visual Basic).</exception>
		public void Insert(int index, Database item)
		{
			// No range check here; an invalid index is left to the base Insert.
			base.Insert(index, item);
		}

		/// <summary>
		/// Inserts a database into the database collection at the specified index, and sets the Name field of the database to <i>name</i>.
		/// </summary>
		/// <param name="name">Name of the <see cref="Database"/> to insert.</param>
		/// <exception cref="ArgumentNullException"><i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database in the collection already has the same name.</exception>
		/// <returns>Newly added <see cref="Database"/></returns>
		public Database Insert(int index, string name)
		{
			// Same rule as Insert(int): 0 to Count inclusive, checked before the ID is derived
			// from the name.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			return Insert(index, name, GetNewID(name));
		}
		
		/// <summary>
		/// Inserts a database into the database collection at the specified index, and sets the Name and the ID field of the database to the specified strings.
		/// </summary>
		/// <param name="name">Name of the <see cref="Database"/> to insert</param>
		/// <param name="id">ID of the <see cref="Database"/> to insert</param>
		/// <exception cref="ArgumentNullException"><i>name</i> or <i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database in the collection already has the same name or the same ID.</exception>
		/// <returns>Newly added <see cref="Database"/></returns>
		public Database Insert(int index, string name, string id)
		{
			// Checked again because callers can reach this overload directly. The Database is
			// built only after the index passes.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			Database db = new Database(name, id);
			// If this throws on a duplicate name or ID, the Database built above is discarded.
			base.Insert(index, db);
			return db;
		}
		
		/// <summary>
		/// Moves an item to a given index in the database collection.
		/// </summary>
		/// <param name="fromIndex">Index of the item to move.</param>
		/// <param name="toIndex">The new index of the item.</param>
		/// <returns>The moved database.</returns>
		public Database Move(int fromIndex, int toIndex)
		{
			// The cast relies on the collection holding only Database items, the type ItemsType
			// reports.
			return (Database)base.Move(fromIndex, toIndex);
		}
		
		/// <summary>
		/// Moves an item to a given index in the database collection.
		/// </summary>
		/// <param name="item"><see cref="Database"/> to move.</param>
		/// <param name="toIndex">The new index of the database.</param>
		/// <exception cref="ArgumentNullException"><i>item</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentOutOfRangeException"><i>toIndex</i> is < 0 or is > <see cref="Count"/>.</exception>
		public void Move(Database item, int toIndex)
		{
			// Unlike the other Move overloads, this one does not return the item, since the caller
			// already holds it.
			base.Move(item, toIndex);
		}

		/// <summary>
		/// Moves a given <see cref="Database"/> to a given index in the database collection.
		/// </summary>
		/// <param name="id">ID of the <see cref="Database"/> to move.</param>
		/// <param name="toIndex">The new index of the database.</param>
		/// <returns>The moved database.</returns>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentOutOfRangeException"><i>toIndex</i> is < 0 or is > <see cref="Count"/>.</exception>
		/// <exception cref="AmoException">The database does not exist.</exception>
		public Database Move(string id, int toIndex)
		{
			// A missing ID throws AmoException instead of returning null.
			return (Database)base.Move(id, toIndex);
		}

		/// <summary>
		/// Removes the specified database from the list.
		/// </summary>
		/// <param name="item">The <see cref="Database"/> to remove.</param>
		/// <exception cref="ArgumentNullException"><i>item</i> is an empty string.</exception>
		public void Remove(Database item)
		{
			// Removes this instance; use Remove(string) to remove by ID.
			base.Remove(item);
		}

		/// <summary>
		/// Removes the specified database from the list.
		/// </summary>
		/// <param name="id">ID of the <see cref="Database"/> to remove.</param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		/// <exception cref="AmoException">The database does not exist.</exception>
		/// <exception cref="AmoException">The database is not a root (<see cref="Database.ParentServer"/> is <c>null</c>.</exception>
		public void Remove(string id)
		{
			// Throws AmoException when no database has this ID.
			base.Remove(id);
		}

        /// <summary>
        /// Removes the specified database from the list.
        /// </summary>
        /// <param name="item">The <see cref="Database"/> to remove.</param>
        /// <param name="cleanUp">Specifies if unused implicit constructs should be removed.</param>
        /// <exception cref="ArgumentNullException"><i>item</i> is an empty string.</exception>
        public void Remove(Database item, bool cleanUp)
        {
            // With cleanUp true, unused implicit constructs are also removed.
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes the specified database from the list.
        /// </summary>
        /// <param name="id">ID of the <see cref="Database"/> to remove.</param>
        /// <param name="cleanUp">Specifies if unused implicit constructs should be removed.</param>
        /// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
        /// <exception cref="AmoException">The database does not exist.</exception>
        /// <exception cref="AmoException">The database is not a root (<see cref="Database.ParentServer"/> is <c>null</c>.</exception>
        public void Remove(string id, bool cleanUp)
        {
            // Same as Remove(string) but adds the cleanUp choice.
            base.Remove(id, cleanUp);
        }
        #endregion

		#region Indexers

		/// <summary>
		/// Gets the <see cref="Database"/> with the specified index in the database collection.
		/// </summary>
		/// <param name="index">Index of the <see cref="Database"/> to get.</param>
		/// <exception cref="ArgumentOutOfRangeException"><i>index</i> is &lt 0 or is &gt= <see cref="Count"/>.</exception>
		public Database this[int index]
		{
			get
			{
				// Valid indexes are 0 to Count - 1; one past the end throws, unlike Insert.
				return (Database) base[index];
			}
		}

		/// <summary>
		/// Gets the <see cref="Database"/> with the specified id in the database collection.
		/// </summary>
		/// <param name="id">ID of the <see cref="Database"/> to get.</param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		/// <exception cref="Microsoft.AnalysisServices.AmoException">The database of the specified id could not be found.</exception>
		public Database this[string id]
		{
			get
			{
				// The true argument makes a missing ID throw, where Find returns null. "ID" names
				// the key used in that error.
				return (Database) GetItem(id, true, "ID");
			}
		}

		#endregion

		#region IList Members

		/// <summary>
		/// Reports Database as the item type the base collection works with.
		/// </summary>
		protected override Type ItemsType
		{
			get { return typeof(Database); }
		}

		#endregion
	}
	#endregion
}
