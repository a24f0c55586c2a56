using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

#pragma warning disable 1591

namespace Microsoft.AnalysisServices
{
	#region DimensionPermissionCollection class

	/// <summary>
	/// Represents a collection of DimensionPermission objects.
	/// </summary>
	/// <pre>
	/// To delete a DimensionPermission object, invoke the <see cref="Remove(DimensionPermission)"/> method.
	/// </pre>
	[Guid("FFE90C91-DE8B-4583-A9F1-1741AF67702C")]
	public sealed class DimensionPermissionCollection : MajorObjectCollection
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		internal DimensionPermissionCollection(Dimension parent)
			: base(parent)
		{
		}

		#region List members

		/// <summary>
		/// Adds a DimensionPermission object to the end of the collection.
		/// </summary>
		/// <param name="item"><see cref="DimensionPermission"/></param>
		public int Add(DimensionPermission item)
		{
			return base.Add(item);
		}

		/// <summary>
		/// Adds a new DimensionPermission object to the end of the collection.
		/// </summary>
		public DimensionPermission Add(string roleId)
		{
			// Both name and ID are generated because the caller supplies neither.
			return Add(roleId, GetNewName(), GetNewID());
		}

		/// <summary>
		/// Adds a new DimensionPermission object to the end of the collection.
		/// </summary>
		public DimensionPermission Add(string roleId, string name)
		{
			// The ID is derived from the given name.
			return Add(roleId, name, GetNewID(name));
		}

		/// <summary>
		/// Adds a new DimensionPermission object to the end of the collection.
		/// </summary>
		public DimensionPermission Add(string roleId, string name, string id)
		{
			DimensionPermission item = new DimensionPermission(roleId, name, id);
			base.Add(item);
			return item;
		}

		/// <summary>
		/// Determines whether the collection contains the specified DimensionPermission object.
		/// </summary>
		/// <param name="item"><see cref="DimensionPermission"/></param>
		public bool Contains(DimensionPermission item)
		{
			return Contains((MajorObject)item);
		}

		/// <summary>
		/// Determines whether the collection contains a DimensionPermission object with the specified id.
		/// </summary>
		/// <param name="id">The ID of the component.</param>
		public bool Contains(string id)
		{
			return base.Contains(id);
		}

		/// <summary>
		/// Retrieves the DimensionPermission object with the specified id.
		/// </summary>
		/// <param name="id">The ID of the component being sought.</param>
		/// <returns>A <see cref="DimensionPermission"/> object, or <see langword="null"/> if no DimensionPermission object with the specified id is found in the collection.</returns>
		public DimensionPermission Find(string id)
		{
			// Returns null when the ID is not found, while the string indexer throws.
			return (DimensionPermission)GetItem(id, false, null);
		}

		/// <summary>
		/// Retrieves a DimensionPermission object with the specified <i>name</i>.
		/// </summary>
		/// <param name="name">The name of the object to retrieve.</param>
		/// <returns>A <see cref="DimensionPermission"/> object, or <see langword="null"/> if a DimensionPermission with the specified name is not found in the collection.</returns>
		public DimensionPermission FindByName(string name)
		{
			return (DimensionPermission)BaseGetByName(name, false);
		}

		/// <summary>
		/// Retrieves a DimensionPermission object with the specified <i>roleId</i>.
		/// </summary>
		/// <param name="roleId">The roleId of the object to retrieve.</param>
		/// <returns>A <see cref="DimensionPermission"/> object, or <see langword="null"/> if a DimensionPermission with the specified roleId is not found in the collection.</returns>
		public DimensionPermission FindByRole(string roleId)
		{
			// A null roleId returns null without scanning. Otherwise the first permission whose
			// RoleID matches is returned, and later duplicates are never seen.
			if (roleId != null)
			{
				foreach (DimensionPermission item in this)
				{
					if (Utils.AreIDsEqual(item.RoleID, roleId)) return item;
				}
			}
			return (null);
		}

		/// <summary>
		/// Retrieves a DimensionPermission object with the specified <i>name</i>.
		/// </summary>
		/// <param name="name">The name of the object to retrieve.</param>
		/// <returns>A <see cref="DimensionPermission"/> object.</returns>
		/// <exception cref="AmoException">If the specified DimensionPermission object is not found in the collection.</exception>
		public DimensionPermission GetByName(string name)
		{
			return (DimensionPermission)BaseGetByName(name, true);
		}

		/// <summary>
		/// Retrieves a DimensionPermission object with the specified <i>roleId</i>.
		/// </summary>
		/// <param name="roleId">The roleId of the object to retrieve.</param>
		/// <returns>A <see cref="DimensionPermission"/> object.</returns>
		/// <exception cref="AmoException">If the specified DimensionPermission object is not found in the collection.</exception>
		public DimensionPermission GetByRole(string roleId)
		{
			if (roleId != null)
			{
				foreach (DimensionPermission item in this)
				{
					if (Utils.AreIDsEqual(item.RoleID, roleId)) return item;
				}
			}
			// A null roleId also ends here and throws.
			throw Utils.CreateItemNotFoundException(roleId, "RoleID", typeof(DimensionPermission).Name);
		}

		/// <summary>
		/// Gets the position of the specified DimensionPermission object in the collection.
		/// </summary>
		/// <param name="item"><see cref="DimensionPermission"/></param>
		public int IndexOf(DimensionPermission item)
		{
			return base.IndexOf(item);
		}

		/// <summary>
		/// Gets the position of the object with the specified id in the collection.
		/// </summary>
		public int IndexOf(string id)
		{
			return base.IndexOf(id);
		}

		/// <summary>
		/// Inserts a DimensionPermission object into the collection at the specified location.
		/// </summary>
		/// <param name="index">The zero-based index where the new DimensionPermission object is inserted.</param>
		/// <param name="item"><see cref="DimensionPermission"/></param>
		public void Insert(int index, DimensionPermission item)
		{
			base.Insert(index, item);
		}

		/// <summary>
		/// Inserts a new DimensionPermission object into the collection at the specified location.
		/// </summary>
		/// <param name="index">The zero-based index location where <i>item</i> is inserted.</param>
		public DimensionPermission Insert(int index, string roleId)
		{
			// The index is checked before a name and ID are generated, so a bad index generates
			// nothing. Index == Count is allowed and appends.
			if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			return (Insert(index, roleId, GetNewName(), GetNewID()));
		}

		/// <summary>
		/// Inserts a new DimensionPermission object into the collection at the specified location.
		/// </summary>
		public DimensionPermission Insert(int index, string roleId, string name)
		{
			if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			return (Insert(index, roleId, name, GetNewID(name)));
		}

		/// <summary>
		/// Inserts a new DimensionPermission object into the collection at the specified location.
		/// </summary>
		public DimensionPermission Insert(int index, string roleId, string name, string id)
		{
			if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			DimensionPermission item = new DimensionPermission(roleId, name, id);
			base.Insert(index, item);
			return (item);
		}

		/// <summary>
		/// Moves a DimensionPermission object from its current position in the collection to another position.
		/// </summary>
		/// <param name="item">The object to be moved.</param>
		/// <param name="toIndex">The destination position of the object.</param>
		public void Move(DimensionPermission item, int toIndex)
		{
			base.Move(item, toIndex);
		}

		/// <summary>
		/// Moves a DimensionPermission object from its current position in the collection to another position.
		/// </summary>
		/// <param name="fromIndex">The position of the object to be moved.</param>
		/// <param name="toIndex">The destination position of the object.</param>
		public DimensionPermission Move(int fromIndex, int toIndex)
		{
			// The result is cast through object before it is converted to DimensionPermission.
			return (DimensionPermission)(object)base.Move(fromIndex, toIndex);
		}

		/// <summary>
		/// Moves a DimensionPermission object from its current position in the collection to another position.
		/// </summary>
		/// <param name="id">The ID of the object to be moved.</param>
		/// <param name="toIndex">The destination position of the object.</param>
		public DimensionPermission Move(string id, int toIndex)
		{
			return (DimensionPermission)(object)base.Move(id, toIndex);
		}

		/// <summary>
		/// Removes the specified DimensionPermission object from the collection.
		/// </summary>
		/// <param name="item"><see cref="DimensionPermission"/></param>
		public void Remove(DimensionPermission item)
		{
			// Removal without an explicit cleanUp flag always performs cleanup.
			base.Remove(item, true);
		}

		/// <summary>
		/// Removes the DimensionPermission object with the specified id from the collection.
		/// </summary>
		public void Remove(string id)
		{
			base.Remove(id, true);
		}

		/// <summary>
		/// Removes the specified DimensionPermission object from the collection.
		/// </summary>
		/// <param name="item"><see cref="DimensionPermission"/></param>
		/// <param name="cleanUp">Specifies whether to perform cleanup after the deletion.</param>
		public void Remove(DimensionPermission item, bool cleanUp)
		{
			base.Remove(item, cleanUp);
		}

		/// <summary>
		/// Removes the DimensionPermission object with the specified id from the collection.
		/// </summary>
		/// <param name="cleanUp">Specifies whether to perform cleanup after the deletion.</param>
		public void Remove(string id, bool cleanUp)
		{
			base.Remove(id, cleanUp);
		}

		#endregion

		#region IList members

		/// <summary>
		/// Gets the DimensionPermission object at the specified position.
		/// </summary>
		/// <param name="index">The position of the object.</param>
		/// <returns><see cref="DimensionPermission"/></returns>
		new public DimensionPermission this[int index]
		{
			get
			{
				return (DimensionPermission)(object)base[index];
			}
		}

		/// <summary>
		/// Gets the DimensionPermission object with the specified id.
		/// </summary>
		public new DimensionPermission this[string id]
		{
			get
			{
				// Throws when the ID is not found, unlike Find.
				return (DimensionPermission)GetItem(id, true, "ID");
			}
		}

		#endregion

		#region Overrides
		/// <summary>
		/// Returns the type of the items in the collection.
		/// </summary>
		protected override Type ItemsType
		{
			get
			{
				return typeof(DimensionPermission);
			}
		}
		#endregion
	}

	#endregion

	#region DimensionPermission class

	/// <summary>
	/// Controls access to the dimension.
	/// </summary>
	[Guid("67E4FF55-C379-4dd4-B5BF-67FE43509B70")]
	public sealed class DimensionPermission : Permission, IMajorObject, ICloneable
	{

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public DimensionPermission() : base()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public DimensionPermission(string roleId, string name, string id)
			: base(roleId, name, id)
		{
		}

		#endregion

		#region Methods

		#region IMajorObject members

		void IMajorObject.CreateBody()
		{
			body = new DimensionPermissionBody(this);
		}

		/// <summary>
		/// True for the owning dimension, database or server. A role counts only when it is in the
		/// same database and is this permission's own role. Any other object in that database gives
		/// false.
		/// </summary>
		bool IMajorObject.DependsOn(IMajorObject obj)
		{
			if (obj != null)
			{
				// Read once and used for both the direct comparison and the same-database check.
				Database parentDatabase = this.ParentDatabaseOrNull;
				if (ParentOrNull == obj || parentDatabase == obj ||	ParentServerOrNull == obj) return true;

				if (parentDatabase == obj.ParentDatabase)
				{
					if (obj is Role) return RoleOrNull == obj;
				}
			}
			return false;
		}

		/// <summary>
		/// The parent dimension's reference is written first and this ID is appended after it.
		/// ParentOrException throws when the permission is detached.
		/// </summary>
		void IMajorObject.WriteRef(XmlWriter writer)
		{
			((IMajorObject)ParentOrException).WriteRef(writer);
			writer.WriteElementString("DimensionPermissionID", ID);
		}
		#endregion

		#region ICloneable members

		/// <summary>
		/// Implements the <see cref="System.ICloneable.Clone()"/> method, which allows
		/// the DimensionPermission object to be cloned.
		/// </summary>
		/// <returns>A clone of this object.</returns>
		object System.ICloneable.Clone()
		{
			// Always a full copy, like Clone(); only Clone(bool) lets the caller skip body
			// loading.
			return CopyTo(new DimensionPermission());
		}

		#endregion

		/// <summary>
		/// Clones the object, overriding the default behavior of MajorObject, and optionally forcing
		/// loading of the objects being cloned.
		/// </summary>
		/// <returns>A clone of this object.</returns>
		protected internal override MajorObject Clone(bool forceBodyLoading)
		{
			MajorObject clone = new DimensionPermission();
			this.CopyTo(clone, forceBodyLoading);
			return clone;
		}

		/// <summary>
		/// Creates a new DimensionPermission object and copies this object into it.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public DimensionPermission Clone()
		{
			return CopyTo(new DimensionPermission());
		}

		/// <summary>
		/// Implements the <see cref="Microsoft.AnalysisServices.MajorObject.CopyTo(Microsoft.AnalysisServices.MajorObject,bool)"/> method,
		/// which allows the current DimensionPermission to be copied to another object.
		/// </summary>
		protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
		{
			// Both argument checks run before base.CopyTo, so a destination of the wrong type is
			// never partly overwritten.
			if (destination == null) throw new ArgumentNullException("destination");

			DimensionPermission clone = destination as DimensionPermission;
			if (clone == null) throw new ArgumentException(Microsoft.AnalysisServices.SR.Copy_InvalidDestination, "destination");

			base.CopyTo(destination, forceBodyLoading);

            // Attribute permissions are copied only when this body is loaded or loading is forced.
            // Otherwise the destination's collection is left untouched.
            if (IsLoaded || forceBodyLoading)
            {
				this.AttributePermissions.CopyTo(clone.AttributePermissions);
			}
		}

		/// <summary>
		/// Copies the current DimensionPermission, including its body, to the specified object.
		/// </summary>
		/// <returns>The <see cref="DimensionPermission"/> object that was copied to.</returns>
		public DimensionPermission CopyTo(DimensionPermission obj)
		{
			// The public overload always forces body loading, so the copy includes attribute
			// permissions.
			CopyTo(obj, true);
			return obj;
		}

		/// <summary>
		/// Method used for collecting the objects referenced by this object.
		/// </summary>
		/// <param name="references">Object references that are being collected.</param>
		/// <param name="forMajorChildrenAlso">Specifies whether the referenced objects for major children are obtained as well.</param>
		/// <returns>The referenced objects.</returns>
		public override System.Collections.Hashtable GetReferences(System.Collections.Hashtable references, bool forMajorChildrenAlso)
		{
			references = base.GetReferences(references, forMajorChildrenAlso);

			Role role = this.RoleOrNull;
			// The Hashtable is used as a set: the role is the key and the value is null. Adding a
			// role that is already present overwrites it and creates no duplicate.
			if (role != null) references[role] = null;

			return (references);
		}

		/// <summary>
		/// Overrides the default behavior of MajorObject, and checks that the required
		/// properties are set and that the properties are valid.
		/// </summary>
		/// <returns><see langword="true"/> if this instance is valid, <see langword="false"/> if this instance is not valid.</returns>
		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			// When the base checks fail, the attribute permissions and the access rules below are
			// not checked at all.
			if (!base.Validate(errors, includeDetailedErrors, serverEdition)) return false;

			// Only errors added from here on decide the result, so errors already in the
			// collection before this call do not make this instance invalid.
			int numErrorsStart = errors.Count;

			foreach (AttributePermission attr in this.AttributePermissions)
			{
				// The return value of each attribute check is ignored. Any error it adds is caught
				// by the count comparison at the end.
				attr.Validate(errors, includeDetailedErrors, serverEdition);
			}

			// Write access needs read access. With read allowed, any attribute permission that has
			// an AllowedSet or DeniedSet adds a single error, however many attributes have one.
			if (Write == WriteAccess.Allowed)
			{
				if (Read != ReadAccess.Allowed)
				{
					errors.Add(this, ValidationSR.DimensionPermission_WriteAccessRequiresRead);
				}
				else
				{
					foreach (AttributePermission attr in this.AttributePermissions)
					{
						if (!string.IsNullOrEmpty(attr.AllowedSet) || !string.IsNullOrEmpty(attr.DeniedSet))
						{
							errors.Add(this, ValidationSR.DimensionPermission_WriteAccessRequiresNoAllowedOrDeniedSets);
							break;
						}
					}
				}
			}
			else if (Write == WriteAccess.None && Read == ReadAccess.None)
			{
				// Starts true, so a dimension with no attributes passes this rule.
				bool aggregatableAttributes = true;

				foreach (DimensionAttribute attribute in this.ParentOrException.Attributes)
				{
					if (!attribute.IsAggregatable)
					{
						aggregatableAttributes = false;
						break;
					}
				}

				if (!aggregatableAttributes)
				{
					errors.Add(this, ValidationSR.DimensionPermission_AccessNoneRequiresAllAttributesAggregatable);
				}
			}

			return (numErrorsStart == errors.Count);
		}

		#endregion

		#region Internal members

		/// <summary>
		/// The owner chain is Dimension, then Database, then Server. The OrException variants name
		/// the first missing level, and the OrNull variants return null instead.
		/// </summary>
		internal Dimension ParentOrException
		{
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Dimension));

                return (Dimension)parent;
            }
		}

		internal Dimension ParentOrNull
		{
			get
			{
				return (Dimension)base.Parent;
			}
		}

		internal Database ParentDatabaseOrException
		{
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Dimension));

                parent = parent.Parent;

                if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Database));

                return (Database)parent;
            }
		}

		internal Database ParentDatabaseOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;
                // A dimension with no parent passes through as null from the cast on the next
                // line.
                if (parent == null) return null;

				return (Database)parent.Parent;
			}
		}

		internal Server ParentServerOrException
		{
            get
            {
				IModelComponent parent = base.Parent;

                if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Dimension));

				parent = parent.Parent;

                if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Database));

				parent = parent.Parent;

                if (parent == null) throw Utils.CreateParentMissingException(this, typeof(Server));

				return (Server)parent;
            }
		}

		internal Server ParentServerOrNull
		{
			get
			{
				IModelComponent parent = base.Parent;

                if (parent == null) return null;

                parent = parent.Parent;
				// Null when either the dimension or the database is missing.
				return (parent != null ? (Server)(parent.Parent) : null);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the collection of attribute permissions.
		/// </summary>
		[XmlArray]
		public AttributePermissionCollection AttributePermissions
		{
			get
			{
				return (Body.attributePermissions);
			}
		}
		#endregion

		#region Overrides
		
		System.Type IMajorObject.BaseType
		{
			get
			{
				return (typeof(DimensionPermission));
			}
		}
		
		/// <summary>
		/// Builds on the parent's reference by setting DimensionPermissionID on it. Returns null
		/// when there is no parent or the parent gives no reference.
		/// </summary>
		ObjectReference IMajorObject.ObjectReference
		{
			get
			{
				IMajorObject parent = this.Parent;
				if (parent != null)
				{
					ObjectReference objectReference = parent.ObjectReference;
					if (objectReference != null)
					{
						objectReference.DimensionPermissionID = this.ID;
						return objectReference;
					}
				}
				return null;
			}
		}
		
		Database IMajorObject.ParentDatabase
		{
			get
			{
				return (ParentDatabaseOrNull);
			}
		}
		
		Server IMajorObject.ParentServer
		{
			get
			{
				return (ParentServerOrNull);
			}
		}
		
		/// <summary>
		/// The parent's path is followed by this element. For a parent path "P" and ID "dp1", the
		/// result is "P&lt;DimensionPermissionID&gt;dp1&lt;/DimensionPermissionID&gt;". Without a
		/// parent, only the element is returned.
		/// </summary>
		string IMajorObject.Path
		{
			get
			{
				IMajorObject parent = this.Parent;
				return (parent != null ? parent.Path : string.Empty) +
					string.Format(CultureInfo.InvariantCulture, "<DimensionPermissionID>{0}</DimensionPermissionID>", this.ID);
			}
		}

        private DimensionPermissionBody Body
		{
			get
			{
				return ((DimensionPermissionBody)((MajorObject)this).Body);
			}
		}

		/// <summary>
		/// Gets an <see cref="Microsoft.AnalysisServices.IModelComponent"/> object representing the parent of this object.
		/// </summary>
		/// <value>An <see cref="Microsoft.AnalysisServices.IModelComponent"/> object representing the Dimension that is the parent
		/// of this instance.</value>
		[XmlIgnore]
		[Browsable(false)]
		public new Dimension Parent
		{
			get
			{
				return ParentOrNull;
			}
		}

		/// <summary>
		/// Gets the <see cref="Microsoft.AnalysisServices.IModelComponent"/> that is the parent of this object.
		/// </summary>
		/// <value>An <see cref="Microsoft.AnalysisServices.IModelComponent"/> object representing the database that is the parent
		/// of this instance.</value>
		[XmlIgnore]
		[Browsable(false)]
		public new Database ParentDatabase
		{
			get
			{
				return ParentDatabaseOrNull;
			}
		}

		/// <summary>
		/// Gets an <see cref="Microsoft.AnalysisServices.IModelComponent"/> object representing the parent of this object.
		/// </summary>
		/// <value>An <see cref="Microsoft.AnalysisServices.IModelComponent"/> object representing the server that is
		/// the parent of this instance.</value>
		[XmlIgnore]
		[Browsable(false)]
		public new Server ParentServer
		{
			get
			{
				return ParentServerOrNull;
			}
		}
		
		#endregion

	}
	#endregion

}

#pragma warning restore 1591
