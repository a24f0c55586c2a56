using System;
using System.ComponentModel;
using System.Xml;
using System.Runtime.InteropServices;
using System.Xml.Serialization;


namespace Microsoft.AnalysisServices
{
	/// <summary>
	/// Represents a permission of a role for a specific cube.
	/// </summary>
    [Guid("2913B084-53E2-4cc4-85C2-CDB7437D983A"), XmlRoot(Namespace = "http://schemas.microsoft.com/analysisservices/2003/engine")]
	public sealed class CubePermission : Permission, IDisposable, IModelComponent, INamedComponent, IMajorObject, IComponent, ICloneable
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="CubePermission"/> class.
        /// </summary>
		public CubePermission()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="CubePermission"/> class.
        /// </summary>
        /// <param name="roleId">The role ID.</param>
        /// <param name="name">The name of the new object.</param>
        /// <param name="id">The ID of the new object.</param>
        public CubePermission(string roleId, string name, string id)
            : base(roleId, name, id)
        {
        }

        /// <summary>
        /// Explicit interface implementation.
        /// </summary>
        object ICloneable.Clone()
        {
            // The explicit clone forces the body to load, so the copy always carries the dimension
            // permissions, cell permissions and ReadSourceData.
            return CopyTo(new CubePermission());
        }

        ///<summary>
        /// Creates a copy of this CubePermission object without parent.
        ///</summary>
        public CubePermission Clone()
        {
            // Same as the ICloneable clone: the body is always copied, and the copy has no parent.
            return CopyTo(new CubePermission());
        }

        /// <summary>
        /// Copies the metadata of this CubePermission instance, without parent, into the
        /// specified CubePermission instance.
        /// </summary>
        /// <param name="obj">The CubePermission instance to copy into.</param>
		public CubePermission CopyTo(CubePermission obj)
		{
			// Passing true copies the body even when this object is not loaded, which makes the
			// copy complete rather than metadata only.
			this.CopyTo(obj, true);
			return obj;
		}

        /// <summary>
        /// Protected, internal copy handler.  Copies to a new object.
        /// </summary>
        /// <remarks>
        ///   This is needed so MajorObject.Clone() can call user code (with a known signature)
        ///   which results in a new instance of the appropriate subtype.
        /// </remarks>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject newObj = new CubePermission();
            CopyTo(newObj, forceBodyLoading);
            return newObj;
        }

        /// <summary>
        /// Protected, internal copy handler.  Copies to an existing object.
        /// </summary>
        /// <remarks>
        ///   This is needed so MajorObject.MoveTo() can call user code, e.g. for serialization.
        /// </remarks>
        protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
        {
            // The destination must be a CubePermission. A sibling type is rejected before anything
            // is written, so a failed call leaves the destination unchanged.
            if (destination == null)
                throw new ArgumentNullException("destination");
            CubePermission destCastedToType = destination as CubePermission;
            if (destCastedToType == null)
                throw new ArgumentException(SR.Copy_InvalidDestination, "destination");
            // The base part is copied first. The body fields below are copied only when the body
            // is loaded or loading is forced.
            base.CopyTo(destination, forceBodyLoading);
            // When neither holds, the destination keeps its own ReadSourceData and permission
            // collections, and only the base metadata changes.
            if (this.IsLoaded || forceBodyLoading)
            {
                destCastedToType.ReadSourceData = this.ReadSourceData;
                this.DimensionPermissions.CopyTo(destCastedToType.DimensionPermissions);
                this.CellPermissions.CopyTo(destCastedToType.CellPermissions);
            }
        }

        /// <summary>
        /// A fresh body starts with empty dimension and cell permission collections and
        /// ReadSourceData set to None.
        /// </summary>
        void IMajorObject.CreateBody()
		{
			this.body = new CubePermissionBody(this);
		}

		/// <summary>
		/// An object is a dependency if it is one of this permission's ancestors, a dimension named
		/// by one of its dimension permissions, or its role.
		/// </summary>
		bool IMajorObject.DependsOn(IMajorObject obj)
		{
			// A null object is never a dependency.
			if (obj == null)
				return false;

			if (this.Parent == obj ||
				this.ParentDatabase == obj ||
				this.ParentServer == obj)
				return true;


			// A dimension or role from another database is never a dependency, so the scans below
			// can skip it.
			if (this.ParentDatabase != obj.ParentDatabase)
				return false;

            if (obj is Dimension)
            {
                foreach (CubeDimensionPermission cdp in this.DimensionPermissions)
                {
                    // A dimension permission whose dimension cannot be resolved gives null here,
                    // which never equals the non-null obj, so it adds no dependency.
                    if (cdp.DimensionOrNull == obj)
                        return true;
                }
            }
            else if (obj is Role)
            {
                if (this.RoleOrNull == obj)
                    return true;
            }

			return false;
		}

		/// <summary>
		/// The parent cube writes its reference first and this ID is appended after it. Without a
		/// parent cube, ParentOrException throws before anything is written.
		/// </summary>
		void IMajorObject.WriteRef(XmlWriter writer)
		{
			((IMajorObject)this.ParentOrException).WriteRef(writer);
			writer.WriteElementString("CubePermissionID", this.ID);
		}

        /// <summary>
        /// Validates the CubePermission instance.
        /// </summary>
        /// <param name="errors">Additional error message from the validation process. Can be null.</param>
        /// <param name="includeDetailedErrors">Should detailed error messages be included in the <u>details</u> parameter.</param>
        /// <param name="serverEdition">The server edition.</param>
		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			// If the base checks fail, the method returns at once and the dimension permissions
			// are not validated.
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
				return false;

			// Success means no new errors were added, or, without a collection, that every check
			// passed. Every dimension permission is still validated after one fails, so all their
			// errors are collected.
			int errorCount = (errors != null) ? errors.Count : 0;
			bool isValid = true;

			foreach(CubeDimensionPermission cubeDimPerm in this.DimensionPermissions)
			{
				if (!cubeDimPerm.Validate(errors, includeDetailedErrors, serverEdition))
					isValid = false;
			}

			return (errors != null) ? (errorCount == errors.Count) : isValid;
		}

        #region Properties

        /// <summary>
        /// The cast relies on the body having been created by CreateBody as a CubePermissionBody.
        /// </summary>
        private CubePermissionBody Body
		{
			get
			{
				return (CubePermissionBody)base.Body;
			}
		}

		/// <summary>
		/// The cell permissions.
		/// </summary>
		[XmlArray,XmlArrayItem("CellPermission")]
		public CellPermissionCollection CellPermissions
		{
			get
			{
				return this.Body.cellPermissions;
			}
		}

		/// <summary>
		/// The dimension permissions.
		/// </summary>
		[XmlArray,XmlArrayItem("DimensionPermission")]
		public CubeDimensionPermissionCollection DimensionPermissions
		{
			get
			{
				return this.Body.dimensionPermissions;
			}
		}
		Type IMajorObject.BaseType
		{
			get
			{
				return typeof(CubePermission);
			}
		}

		ObjectReference IMajorObject.ObjectReference
		{
			get
			{
				// Without a parent cube, or if the cube gives no reference, the result is null.
				IMajorObject parent = this.Parent;
				if (parent != null)
				{
					// The cube's reference is extended with this permission's ID, so it identifies
					// the permission and not the cube.
					ObjectReference cubePermRef = parent.ObjectReference;
					if (cubePermRef != null)
					{
						cubePermRef.CubePermissionID = this.ID;
						return cubePermRef;
					}
				}

				return null;
			}
		}

		string IMajorObject.Path
		{
			get
			{
				IMajorObject parent = this.Parent;

				// For example, parent path P and ID "CP1" give P +
				// "<CubePermissionID>CP1</CubePermissionID>". With no parent, only the element is
				// returned.
				return (parent != null ? parent.Path : string.Empty) + "<CubePermissionID>" + this.ID + "</CubePermissionID>";
			}
		}

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
		[XmlIgnore,Browsable(false)]
		public Cube Parent
		{
			get
			{
				return this.ParentOrNull;
			}
		}

        /// <summary>
        /// Gets the parent database.
        /// </summary>
        /// <value>The parent database.</value>
		[XmlIgnore,Browsable(false)]
		public Database ParentDatabase
		{
			get
			{
				return this.ParentDatabaseOrNull;
			}
		}

        /// <summary>
        /// Gets the parent database or exception.
        /// </summary>
        /// <value>The parent database or exception.</value>
        internal Database ParentDatabaseOrException
		{
			get
			{
				// Walks up two levels, cube then database. The exception names the level that is
				// missing.
				IModelComponent p = base.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				p = p.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
				return (Database)p;
			}
		}

        /// <summary>
        /// Gets the parent database or null.
        /// </summary>
        /// <value>The parent database or null.</value>
		internal Database ParentDatabaseOrNull
		{
			get
			{
				IModelComponent p = base.Parent;
				if (p == null)
					return null;
				// Null when there is no cube. Otherwise this is the cube's parent, which may
				// itself be null.
				return (Database)(p.Parent);
			}
		}

        /// <summary>
        /// Gets the parent or exception.
        /// </summary>
        /// <value>The parent or exception.</value>
        internal Cube ParentOrException
		{
			get
			{
				IModelComponent p = base.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				return (Cube)p;
			}
		}

        /// <summary>
        /// Gets the parent or null.
        /// </summary>
        /// <value>The parent or null.</value>
        internal Cube ParentOrNull
		{
			get
			{
				return (Cube)(base.Parent);
			}
		}

        /// <summary>
        /// Gets the parent server.
        /// </summary>
        /// <value>The parent server.</value>
		[XmlIgnore,Browsable(false)]
		public Server ParentServer
		{
			get
			{
				return this.ParentServerOrNull;
			}
		}

        /// <summary>
        /// Gets the parent server or exception.
        /// </summary>
        /// <value>The parent server or exception.</value>
        internal Server ParentServerOrException
		{
			get
			{
				// Walks up three levels, cube, database and server, and reports the first level
				// that is missing.
				IModelComponent p = base.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Cube));
				p = p.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
				p = p.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Server));
				return (Server)p;
			}
		}

        /// <summary>
        /// Gets the parent server or null.
        /// </summary>
        /// <value>The parent server or null.</value>
        internal Server ParentServerOrNull
		{
			get
			{
				// Returns null at the first missing level instead of throwing.
				IModelComponent p = base.Parent;
				if (p == null)
					return null;
				p = p.Parent;
				if (p == null)
					return null;
				return (Server)(p.Parent);
			}
		}

		/// <summary>
		/// Read data permission.
		/// </summary>
		public ReadSourceDataAccess ReadSourceData
		{
			get
			{
				return this.Body.readSourceData;
			}
			set
			{
				CubePermissionBody body = this.Body;
				body.readSourceData = value;
			}
		}

        #endregion
    }












	/// <summary>
	/// Represents the structure of permissions of a role for a specific cube.
	/// </summary>
	[Guid("BDBCE8F7-6617-4fe0-97D4-9B4C7ECDD30C")]
	public sealed class CubePermissionCollection : MajorObjectCollection
	{
		/// <summary>
		/// Internal, so only a Cube creates this collection and becomes its parent.
		/// </summary>
		internal CubePermissionCollection(Cube parent)
			: base(parent)
		{
		}

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        /// <returns>The index of the new element.</returns>
        public int Add(CubePermission item)
		{
			return base.Add(item);
		}

        /// <summary>
        /// Adds a new CubePermission based on role id. NOTE: only works for olap server permissions.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <returns>The newly added CubePermission.</returns>
        public CubePermission Add(string roleId)
		{
			// Both the name and the ID are generated by the collection.
			return this.Add(roleId, this.GetNewName(), this.GetNewID());
		}

        /// <summary>
        /// Adds a new CubePermission based on role id and name. NOTE: only works for olap server permissions.
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <param name="name">The name.</param>
        /// <returns>The newly added CubePermission.</returns>
        public CubePermission Add(string roleId, string name)
		{
			// The ID is derived from the given name by GetNewID.
			return this.Add(roleId, name, this.GetNewID(name));
		}

		/// <summary>
		/// Adds a new CubePermission based on role id, name and id. NOTE: only works for olap server permissions.
		/// </summary>
		/// <param name="roleId">The role id.</param>
		/// <param name="name">The name.</param>
		/// <param name="id">The id.</param>
		/// <returns>The newly added CubePermission.</returns>
		public CubePermission Add(string roleId, string name, string id)
        {
            // Returns the new object, not its index, so callers can go on to fill in its
            // permissions.
            CubePermission cubePerm = new CubePermission(roleId, name, id);
            base.Add(cubePerm);
			return cubePerm;
		}

        /// <summary>
        /// Determines whether the collection contains the specified item.
        /// </summary>
        /// <param name="item">The item to find.</param>
        /// <returns>
        /// <c>true</c> if the item is in the collection; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(CubePermission item)
		{
			return base.Contains(item);
		}

        /// <summary>
        /// Determines whether the collection contains the item with the specified ID.
        /// </summary>
        /// <param name="id">The ID of the item to find.</param>
        /// <returns>
        ///     <c>true</c> if the item is in the collection; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(string id)
		{
			return base.Contains(id);
		}

        /// <summary>
        /// Finds the cube permission in this collection with the specified ID.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The object or null</returns>
        public CubePermission Find(string id)
		{
			// Returns null when the ID is not found, unlike the string indexer, which throws.
			return (CubePermission) this.GetItem(id, false, null);
		}

        /// <summary>
        /// Finds the CubePermission with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The object or null</returns>
        public CubePermission FindByName(string name)
		{
			// Returns null when nothing matches, unlike GetByName, which throws.
			return (CubePermission) this.BaseGetByName(name, false);
		}

		/// <summary>
		/// Finds the CubePermission with the specified role id. 
		/// </summary>
		/// <param name="roleId">The role id.</param>
		/// <returns>The object or null.</returns>
		public CubePermission FindByRole(string roleId)
		{
			// A null role ID returns null without a scan. IDs are compared with Utils.AreIDsEqual,
			// and if several permissions share a role, the first in collection order wins.
			if (roleId != null)
			{
				foreach(CubePermission cubePerm in this)
				{
					if (Utils.AreIDsEqual(cubePerm.RoleID, roleId))
						return cubePerm;
				}
			}
			return null;
		}

        /// <summary>
        /// Gets the cube permission with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The object</returns>
        public CubePermission GetByName(string name)
		{
			return (CubePermission)this.BaseGetByName(name, true);
		}

        /// <summary>
        /// Gets the CubePermission with the specified role id. 
        /// </summary>
        /// <param name="roleId">The role id.</param>
        /// <returns>The object.</returns>
        public CubePermission GetByRole(string roleId)
		{
			// A null role ID skips the scan and ends in the not-found exception.
			if (roleId != null)
			{
				foreach(CubePermission cubePerm in this)
				{
					if (Utils.AreIDsEqual(cubePerm.RoleID, roleId))
						return cubePerm;
				}
			}

			throw Utils.CreateItemNotFoundException(roleId, "RoleID", typeof(CubePermission).Name);
		}

        /// <summary>
        /// Searches for the specified item and returns the index of the first occurrence.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>The index, if the item is found, otherwise -1.</returns>
        public int IndexOf(CubePermission item)
		{
			return base.IndexOf(item);
		}

        /// <summary>
        /// Searches for the item with the specified ID and returns the index of the first occurrence.
        /// </summary>
        /// <param name="id">The ID to search for.</param>
        /// <returns>The index, if the item is found, otherwise -1.</returns>
        public int IndexOf(string id)
		{
			return base.IndexOf(id);
		}

        /// <summary>
        /// Inserts a CubePermission before the item specified.
        /// </summary>
        /// <param name="index">The index to insert at.</param>
        /// <param name="item">The item to insert.</param>
        public void Insert(int index, CubePermission item)
		{
			base.Insert(index, item);
		}

        /// <summary>
        /// Inserts a CubePermission.
        /// </summary>
        /// <param name="index">The position in the collections to insert in.</param>
        /// <param name="roleId">The new role id.</param>
        /// <returns>The new CubePermission</returns>
        public CubePermission Insert(int index, string roleId)
		{
			// An index equal to Count is allowed and appends. A bad index fails before a name or
			// ID is generated.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

			return this.Insert(index, roleId, this.GetNewName(), this.GetNewID());
		}

		/// <summary>
		/// Inserts a CubePermission.
		/// </summary>
		/// <param name="index">The position in the collections to insert in.</param>
		/// <param name="roleId">The new role id.</param>
		/// <param name="name">The new name.</param>
		/// <returns>The new CubePermission</returns>
		public CubePermission Insert(int index, string roleId, string name)
		{
			// Same bounds check as above, made before the ID is derived from the name.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

			return this.Insert(index, roleId, name, this.GetNewID(name));
		}

        /// <summary>
        /// Inserts a CubePermission.
        /// </summary>
        /// <param name="index">The position in the collections to insert in.</param>
        /// <param name="roleId">The new role id.</param>
        /// <param name="name">The new name.</param>
        /// <param name="id">The new ID.</param>
        /// <returns>The new CubePermission</returns>
        public CubePermission Insert(int index, string roleId, string name, string id)
		{
			// This overload is public, so it checks the index itself instead of relying on the
			// overloads above.
			if (index < 0 || index > this.Count)
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

			CubePermission cubePerm = new CubePermission(roleId, name, id);
			base.Insert(index, cubePerm);
            return cubePerm;
		}

        /// <summary>
        /// Moves the specified object.
        /// </summary>
        /// <param name="item">The object to move.</param>
        /// <param name="toIndex">To index.</param>
        public void Move(CubePermission item, int toIndex)
		{
			base.Move(item, toIndex);
		}

        /// <summary>
        /// Moves the item at the specified index one position up or down (toIndex = fromIndex +/- 1).
        /// </summary>
        /// <param name="fromIndex">The index of item to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        /// <returns>The item being moved.</returns>
        public new CubePermission Move(int fromIndex, int toIndex)
		{
			return (CubePermission) base.Move(fromIndex, toIndex);
		}

        /// <summary>
        /// Moves the object with the specified ID one position up or down (toIndex = fromIndex +/- 1).
        /// </summary>
        /// <param name="id">The id of item to move.</param>
        /// <param name="toIndex">The index to move to.</param>
        /// <returns>The item being moved.</returns>
        public new CubePermission Move(string id, int toIndex)
		{
			return (CubePermission) base.Move(id, toIndex);
		}

        /// <summary>
        /// Removes the specified object from the collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <remarks>
        /// Remove does not perform any operations on the dependents of the removed object.
        /// </remarks>
        public void Remove(CubePermission item)
		{
			// This overload always asks for references to be cleaned up after removal.
			base.Remove(item, true);
		}

        /// <summary>
        /// Removes the object in the collection with the specified ID.
        /// </summary>
        /// <param name="id">The id of the item to remove.</param>
        /// <remarks>
        /// Remove does not perform any operations on the dependents of the removed object.
        /// </remarks>
        public void Remove(string id)
		{
			// This overload always asks for references to be cleaned up after removal.
			base.Remove(id, true);
		}

        /// <summary>
        /// Removes the specified object from the collection.
        /// </summary>
        /// <param name="item">The object to remove.</param>
        /// <param name="cleanUp">If <c>true</c>, references are updated/cleaned-up after the operation.</param>
        /// <remarks>
        /// Remove does not perform any operations on the dependents of the removed object.
        /// </remarks>
        public void Remove(CubePermission item, bool cleanUp)
		{
			base.Remove(item, cleanUp);
		}

        /// <summary>
        /// Removes the object in the collection with the specified ID.
        /// </summary>
        /// <param name="id">The id of the item to remove.</param>
        /// <param name="cleanUp">If <c>true</c>, references are updated/cleaned-up after the operation.</param>
        /// <remarks>
        /// Remove does not perform any operations on the dependents of the removed object.
        /// </remarks>
        public void Remove(string id, bool cleanUp)
		{
			base.Remove(id, cleanUp);
		}

        /// <summary>
        /// Gets the cube permission with the specified index.
        /// </summary>
        public new CubePermission this[int index]
		{
			get
			{
				return (CubePermission)base[index];
			}
		}

        /// <summary>
        /// Gets the cube permission with the specified ID.
        /// </summary>
        public new CubePermission this[string id]
		{
			get
			{
				// Throws when no item has this ID, reporting the key as "ID".
				return (CubePermission)this.GetItem(id, true, "ID");
			}
		}

		/// <summary>
		/// Tells the base collection which item type it holds.
		/// </summary>
		protected override Type ItemsType	{ get { return typeof(CubePermission); } }
	}
}
