using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
	#region DatabasePermissionCollection class

	/// <summary>
	/// Represents a list of database permissions in a database.
	/// </summary>
	/// <remarks>You retrieve instances of this class by accessing the <see cref="Database.DatabasePermissions"/> collection.</remarks>
	[GuidAttribute("7DF11866-31F5-48a8-BECA-8D16BF4F570F")]
	public sealed class DatabasePermissionCollection : MajorObjectCollection
	{
		#region CTOR

		/// <summary>
		/// Internal, so only code in this assembly, such as Database, can create the collection.
		/// </summary>
		internal DatabasePermissionCollection(Database parent) : base(parent)
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Adds a permission on a database.
		/// </summary>
		/// <param name="item">Permission
		/// on a database to add.</param>
		/// <returns>Position of the database permission into the list.</returns>
		/// <exception cref="ArgumentNullException"><i>item</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A DatabasePermission in the collection already has the same ID.</exception>
		public int Add(DatabasePermission item)
		{
			// Null and duplicate ID checks are left to the base Add.
			return base.Add(item);
		}

		/// <summary>
		/// Adds a new <see cref="DatabasePermission"/> to this DatabasePermission collection.
		/// </summary>
		/// <param name="roleId">ID of the role assigned to the database permission.</param>
		/// <returns>Newly added <see cref="DatabasePermission"/>.</returns>
		/// <exception cref="ArgumentNullException"><i>roleId</i> is a null reference (Nothing in Visual Basic).</exception>
		public DatabasePermission Add(string roleId)
		{
			// roleId is not checked here. Name and ID are generated, and the work goes through the
			// three-argument overload.
			return Add(roleId, GetNewName(), GetNewID());
		}

		/// <summary>
		/// Adds a new <see cref="DatabasePermission"/> to this DatabasePermission collection.
		/// </summary>
		/// <param name="roleId">ID of the role assigned to the database permission.</param>
		/// <param name="name">Name of the database permission to add.</param>
		/// <returns>Newly added <see cref="DatabasePermission"/>.</returns>
		/// <exception cref="ArgumentNullException"><i>roleId</i> or <i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		public DatabasePermission Add(string roleId, string name)
		{
			// The ID is derived from the given name.
			return Add(roleId, name, GetNewID(name));
		}

		/// <summary>
		/// Adds a new <see cref="DatabasePermission"/> to this DatabasePermission collection.
		/// </summary>
		/// <param name="roleId">ID of the role assigned to the database permission.</param>
		/// <param name="name">Name of the database permission to add.</param>
		/// <param name="id">ID of the database permission to add.</param>
		/// <returns>Newly added <see cref="DatabasePermission"/>.</returns>
		/// <exception cref="ArgumentNullException"><i>roleId</i> or <i>name</i> or <i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database in the collection already has the same ID.</exception>
		public DatabasePermission Add(string roleId, string name, string id)
		{
			// The permission is built before it is added. If base.Add throws on a duplicate ID,
			// the new object is discarded.
			DatabasePermission perm = new DatabasePermission(roleId, name, id);
			base.Add(perm);
			return perm;
		}

		/// <summary>
		/// Returns <c>true</c> if the collection contains a specified database permission, otherwise returns <c>false</c>.
		/// </summary>
		/// <param name="item"><see cref="DatabasePermission"/> to look for.</param>
		public bool Contains(DatabasePermission item)
		{
			// Matches this exact instance; use Contains(string) to test by ID.
			return base.Contains(item);
		}

		/// <summary>
		/// Returns <c>true</c> if the specified database permission is in the collection, otherwise returns <c>false</c>.
		/// </summary>
		/// <param name="id">ID of the <see cref="DatabasePermission"/> to find.</param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		public bool Contains(string id)
		{
			return base.Contains(id);
		}

		/// <summary>
		/// Finds a <see cref="DatabasePermission"/> in the collection and returns a reference to it.
		/// Returns <c>null</c> if the database permission cannot be found.
		/// </summary>
		/// <param name="id">ID of the <see cref="DatabasePermission"/> to find.</param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		public DatabasePermission Find(string id)
		{
			// Returns null when the ID is absent; the string indexer throws instead.
			return (DatabasePermission) GetItem(id);
		}

		/// <summary>
		/// Finds a <see cref="DatabasePermission"/> in the database permission collection and returns a reference to it.
		/// Returns <c>null</c> if the database permission cannot be found.
		/// </summary>
		/// <param name="name">Name of the <see cref="DatabasePermission"/> to find.</param>
		/// <exception cref="ArgumentNullException"><i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>name</i> is empty.</exception>
		public DatabasePermission FindByName(string name)
		{
			// Returns null when the name is absent, unlike GetByName.
			return (DatabasePermission) BaseGetByName(name);
		}

		/// <summary>
		/// Finds a <see cref="DatabasePermission"/> in the database permission collection and returns a reference to it.
		/// Returns <c>null</c> if there is no database permission with the specified role ID.
		/// </summary>
		/// <param name="roleId">ID of the Role assigned to the database permission to find.</param>
		public DatabasePermission FindByRole(string roleId)
		{
			// A null roleId returns null instead of throwing. The scan is linear and returns the
			// first match, so if several permissions share a role, only the earliest is found.
			if (roleId != null)
			{
				foreach(DatabasePermission perm in this)
					if (Utils.AreIDsEqual(perm.RoleID, roleId))
						return perm;
			}

			return null;
		}

		/// <summary>
		/// Gets the <see cref="DatabasePermission"/> of the specified name in the database permission collection.
		/// </summary>
		/// <param name="name">Name of the <see cref="DatabasePermission"/> to get.</param>
		/// <exception cref="ArgumentNullException"><i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>name</i> is an empty string.</exception>
		/// <exception cref="Microsoft.AnalysisServices.AmoException">The database permission of the specified name could not be found.</exception>
		public DatabasePermission GetByName(string name)
		{
			// The true argument makes a missing name throw AmoException instead of returning null.
			return (DatabasePermission) BaseGetByName(name, true);
		}

		/// <summary>
		/// Gets the <see cref="DatabasePermission"/> assigned to the specified role in the database permission collection.
		/// </summary>
		/// <param name="roleId">ID of the Role assigned to the database permission to get.</param>
		/// <exception cref="Microsoft.AnalysisServices.AmoException">The database permission of the specified role could not be found.</exception>
		public DatabasePermission GetByRole(string roleId)
		{
			// Same lookup as FindByRole, including a null roleId, but a miss throws instead of
			// returning null.
			if (roleId != null)
			{
				foreach(DatabasePermission perm in this)
					if (Utils.AreIDsEqual(perm.RoleID, roleId))
						return perm;
			}

			// Also reached for a null roleId, which gets the not-found exception, not
			// ArgumentNullException.
			throw Utils.CreateItemNotFoundException(roleId, "RoleID", typeof(DatabasePermission).Name);
		}

		/// <summary>
		/// Returns the position of the database permission into the specified collection,
		/// or -1 if the database permission is not in the database permission collection.
		/// </summary>
		/// <param name="item"><see cref="DatabasePermission"/> to look for.</param>
		public int IndexOf(DatabasePermission item)
		{
			// Matches this exact instance; use IndexOf(string) to look up by ID.
			return base.IndexOf(item);
		}

		/// <summary>
		/// Returns the position of the specified database permission into the database permission collection,
		/// or -1 if the database permission is not in the database permission collection.
		/// </summary>
		/// <param name="id">ID of the database permission to look for.</param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		public int IndexOf(string id)
		{
			return base.IndexOf(id);
		}


		/// <summary>
		/// Inserts an already built <see cref="DatabasePermission"/> into the database permission collection at the specified index.
		/// </summary>
		/// <param name="index">Index of the permission on a database to insert.</param>
		/// <param name="item">Permission on a database to insert.</param>
		/// <exception cref="ArgumentNullException"><i>item</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database permission in the collection already has the same ID.</exception>
		public void Insert(int index, DatabasePermission item)
		{
			// No range check here; an invalid index is left to the base Insert.
			base.Insert(index, item);
		}

		/// <summary>
		/// Inserts a new <see cref="DatabasePermission"/> into the database permission collection at the specified index.
		/// </summary>
		/// <param name="index">Index of the permission on a database to insert.</param>
		/// <param name="roleId">ID of the Role assigned to the permission on a database to insert.</param>
		/// <exception cref="ArgumentNullException"><i>roleId</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>roleId</i> is empty.</exception>
		/// <returns>Newly added <see cref="DatabasePermission"/>.</returns>
		public DatabasePermission Insert(int index, string roleId)
		{
			// The range is checked before a name and ID are generated. Index may equal Count,
			// which appends: with 2 permissions, valid values are 0 through 2.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			// The four-argument overload checks the index again.
			return Insert(index, roleId, GetNewName(), GetNewID());
		}

		/// <summary>
		/// Inserts a new <see cref="DatabasePermission"/> into the database permission collection at the specified index.
		/// </summary>
		/// <param name="index">Index of the permission on a database to insert.</param>
		/// <param name="roleId">ID of the Role assigned to the permission on a database to insert.</param>
		/// <param name="name">Name of the database permission to insert.</param>
		/// <exception cref="ArgumentNullException"><i>roleId</i> or <i>name</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database permission in the collection already has the same ID.</exception>
		/// <exception cref="ArgumentException"><i>roleId</i> is empty.</exception>
		/// <returns>Newly added <see cref="DatabasePermission"/>.</returns>
		public DatabasePermission Insert(int index, string roleId, string name)
		{
			// Same 0 to Count inclusive rule, checked before the ID is derived from the name.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			return Insert(index, roleId, name, GetNewID(name));
		}

		/// <summary>
		/// Inserts a new <see cref="DatabasePermission"/> into the database permission collection at the specified index.
		/// </summary>
		/// <param name="index">Index of the permission on a database to insert.</param>
		/// <param name="roleId">ID of the Role assigned to the permission on a database to insert.</param>
		/// <param name="name">Name of the database permission to insert.</param>
		/// <param name="id">ID of the database permission to insert.</param>
		/// <exception cref="ArgumentNullException"><i>roleId</i> or <i>name</i> or <i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException">A database permission in the collection already has the same ID.</exception>
		/// <exception cref="ArgumentException"><i>roleId</i> is empty.</exception>
		/// <returns>Newly added <see cref="DatabasePermission"/>.</returns>
		public DatabasePermission Insert(int index, string roleId, string name, string id)
		{
			// Checked again because callers can reach this overload directly.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			DatabasePermission perm = new DatabasePermission(roleId, name, id);
			// If this throws on a duplicate ID, the permission built above is discarded.
			base.Insert(index, perm);
			return perm;
		}

		/// <summary>
		/// Moves an item to a given index in the database permission collection.
		/// </summary>
		/// <param name="fromIndex">Index of the item to move.</param>
		/// <param name="toIndex">The new index of the item.</param>
		/// <returns>The moved permission on a database.</returns>
		public DatabasePermission Move(int fromIndex, int toIndex)
		{
			// The cast relies on the collection holding only DatabasePermission items, the type
			// ItemsType reports.
			return (DatabasePermission)base.Move(fromIndex, toIndex);
		}

		/// <summary>
		/// Moves an item to a given index in the database permission collection.
		/// </summary>
		/// <param name="item"><see cref="DatabasePermission"/> to move.</param>
		/// <param name="toIndex">The new index of the database permission.</param>
		/// <exception cref="ArgumentNullException"><i>item</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentOutOfRangeException"><i>toIndex</i> is < 0 or is > <see cref="Count"/>.</exception>
		public void Move(DatabasePermission item, int toIndex)
		{
			// Unlike the other Move overloads, this one does not return the item, since the caller
			// already holds it.
			base.Move(item, toIndex);
		}

		/// <summary>
		/// Moves a given <see cref="DatabasePermission"/> to a given index in the database permission collection.
		/// </summary>
		/// <param name="id">ID of the <see cref="DatabasePermission"/> to move.</param>
		/// <param name="toIndex">The new index of the database permission.</param>
		/// <returns>The moved database permission.</returns>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentOutOfRangeException"><i>toIndex</i> is < 0 or is > <see cref="Count"/>.</exception>
		/// <exception cref="AmoException">The database permission does not exist.</exception>
		public DatabasePermission Move(string id, int toIndex)
		{
			// A missing ID throws AmoException instead of returning null.
			return (DatabasePermission)base.Move(id, toIndex);
		}

		/// <summary>
		/// Removes the specified permission on a database from the database permission collection.
		/// </summary>
		/// <param name="item">The <see cref="DatabasePermission"/> to remove.</param>
		/// <exception cref="ArgumentNullException"><i>item</i> is an empty string.</exception>
		/// <exception cref="AmoException">The database permission does not exist.</exception>
		public void Remove(DatabasePermission item)
		{
			// Removes this instance; AmoException if it is not in the collection.
			base.Remove(item);
		}

		/// <summary>
		/// Removes the specified permission on a database from the database permission collection.
		/// </summary>
		/// <param name="id">ID of the permission on a database to remove.</param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		/// <exception cref="AmoException">The database permission does not exist.</exception>
		public void Remove(string id)
		{
			// Throws AmoException when no permission has this ID.
			base.Remove(id);
		}

        /// <summary>
        /// Removes the specified permission on a database from the database permission collection.
        /// </summary>
        /// <param name="item">The <see cref="DatabasePermission"/> to remove.</param>
        /// <param name="cleanUp">Specifies if unused implicit constructs should be removed.</param>
        /// <exception cref="ArgumentNullException"><i>item</i> is an empty string.</exception>
        /// <exception cref="AmoException">The database permission does not exist.</exception>
        public void Remove(DatabasePermission item, bool cleanUp)
        {
            // With cleanUp true, unused implicit constructs are also removed.
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes the specified permission on a database from the database permission collection.
        /// </summary>
        /// <param name="id">ID of the permission on a database to remove.</param>
        /// <param name="cleanUp">Specifies if unused implicit constructs should be removed.</param>
        /// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
        /// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
        /// <exception cref="AmoException">The database permission does not exist.</exception>
        public void Remove(string id, bool cleanUp)
        {
            // Same as Remove(string) but adds the cleanUp choice.
            base.Remove(id, cleanUp);
        }
        #endregion

		#region Indexers

		/// <summary>
		/// Gets the <see cref="DatabasePermission"/> with the specified index in the database permission collection.
		/// </summary>
		/// <param name="index">Index of the <see cref="DatabasePermission"/> object to get.</param>
		/// <exception cref="ArgumentOutOfRangeException"><i>index</i> is &lt 0 or is &gt= <see cref="Count"/>.</exception>
		public DatabasePermission this [int index]
		{
			get
			{
				// Valid indexes are 0 to Count - 1; one past the end throws, unlike Insert.
				return (DatabasePermission)base[index];
			}
		}

		/// <summary>
		/// Gets the <see cref="DatabasePermission"/> with the specified id in the database permission collection.
		/// </summary>
		/// <param name="id">ID of the <see cref="DatabasePermission"/> to get.</param>
		/// <exception cref="ArgumentNullException"><i>id</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentException"><i>id</i> is empty.</exception>
		/// <exception cref="Microsoft.AnalysisServices.AmoException">The database permission of the specified id could not be found.</exception>
		public DatabasePermission this [string id]
		{
			get
			{
				// The true argument makes a missing ID throw, where Find returns null.
				return (DatabasePermission) GetItem(id, true, "ID");
			}
		}

		#endregion

		#region IList Members

		/// <summary>
		/// Reports DatabasePermission as the item type the base collection works with.
		/// </summary>
		protected override Type ItemsType
		{
			get { return typeof(DatabasePermission); }
		}

		#endregion
	}
	#endregion
}
