using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

namespace Microsoft.AnalysisServices
{
	#region DatabasePermission class
	///<summary>
	/// Contains a set of permissions that define how a role can use a database.
	///</summary>
	[XmlRoot(Namespace="http://schemas.microsoft.com/analysisservices/2003/engine"), 
	GuidAttribute("E8FA45D6-EE84-4a08-A3F7-9B0BD13FC461")
	]
	public sealed class DatabasePermission : Permission, IComponent, IMajorObject, IModelComponent, INamedComponent, ICloneable, IDisposable
	{
		#region CTORs

		/// <summary>
		/// Creates an instance of <see cref="DatabasePermission"/>.
		/// </summary>
		public DatabasePermission() : base()
		{
		}
		
		/// <summary>
		/// Creates an instance of <see cref="DatabasePermission"/> with the specified name and id.
		/// </summary>
		/// <param name="roleId">ID of the role with which the database permission is associated.</param>
		/// <param name="name">Name of the <see cref="DatabasePermission"/>.</param>
		/// <param name="id">ID of the <see cref="DatabasePermission"/>.</param>
		public DatabasePermission(string roleId, string name, string id) : base(roleId, name, id)
		{
		}
		
		#endregion

		#region Public methods

		///<summary>
		/// Returns a copy of the permission.
		///</summary>
		public new DatabasePermission Clone()
		{
			// Goes through CopyTo(DatabasePermission), which forces body loading, so Administer is
			// always copied.
			return CopyTo(new DatabasePermission());
		}

		/// <summary>
		/// Lets the caller skip the body. When it is not loaded and forceBodyLoading is false,
		/// Administer keeps its default in the copy.
		/// </summary>
		protected internal override MajorObject Clone(bool forceBodyLoading)
		{
			DatabasePermission newObj = new DatabasePermission();
			CopyTo(newObj, forceBodyLoading);
			return newObj;
		}

		///<summary>
		/// Copies the contents of the specified <see cref="DatabasePermission"/> into the provided <see cref="DatabasePermission"/>.
		///</summary>
		///<param name="obj"><see cref="DatabasePermission"/> in which to copy the contents.</param>
		///<returns><i>obj</i>.</returns>
		public new DatabasePermission CopyTo(DatabasePermission obj)
		{
			CopyTo(obj, true);
			return obj;
		}

		protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
		{
			// The destination is checked before base.CopyTo, so a null or wrong-typed target fails
			// before any field is written.
			if (destination == null)
				throw new ArgumentNullException("destination");

			DatabasePermission dest = destination as DatabasePermission;
			if (dest == null)
				throw new ArgumentException(SR.Copy_InvalidDestination, "destination");

			//call base class
			base.CopyTo(destination, forceBodyLoading);

			// Administer is read through Body. It is copied only when the body is loaded or
			// loading is forced.
			if (IsLoaded || forceBodyLoading)
			{
				dest.Administer = Administer;
			}
		}

		void IMajorObject.CreateBody()
		{
			this.body = new DatabasePermissionBody(this);
		}

		/// <summary>
		/// The permission depends on its own database and server. Inside that database it depends
		/// only on the role it references, and never on objects in other databases.
		/// </summary>
		bool IMajorObject.DependsOn(IMajorObject obj)
		{
			if (obj == null)
				return false;
			if (Parent == obj || ParentServer == obj)
				return true;

			// Objects from another database, or with no database, cannot be dependencies past this
			// point.
			if (Parent != obj.ParentDatabase)
				return false;

			if (obj is Role)
				return RoleOrNull == obj;

			return false;
		}
		void IMajorObject.WriteRef(XmlWriter writer)
		{
			// ParentOrException throws when the permission has no database, so a detached
			// permission cannot write a reference. The database reference is written first, then
			// the permission ID.
			Database db = ParentOrException;
			((IMajorObject)db).WriteRef(writer);
			writer.WriteElementString("DatabasePermissionID", this.ID);
		}

		#endregion

		#region IClonable Members

		object ICloneable.Clone()
		{
			// Same as the public Clone: the body is forced, so Administer is copied.
			return CopyTo(new DatabasePermission());
		}

		#endregion

		#region Validation

		public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
		{
			if (!base.Validate(errors, includeDetailedErrors, serverEdition))
				return false;

			// Passing base validation is not enough: Allowed write access is rejected for a
			// database permission. One error is added and false is returned.
			if (this.Write == WriteAccess.Allowed)
			{
				errors.Add(this, ValidationSR.DatabasePermission_WriteCannotBeAllowed);
				return false;
			}
			return true;
		}

		#endregion
        #region Properties

		/// <summary>
		/// <c>true</c> if the role has administrator privileges on the database; otherwise <c>false</c>.
		/// </summary>
		[DefaultValue(false)]
		public bool Administer
		{
			// Reads through Body, so the value lives in DatabasePermissionBody, not on this
			// object.
			get { return Body.administer; }

			set
			{
				DatabasePermissionBody body = Body;
				body.administer = value;
			}
		}

		private DatabasePermissionBody Body
		{
			// The cast relies on CreateBody always creating a DatabasePermissionBody for this
			// type.
			get { return (DatabasePermissionBody)((MajorObject)this).Body; }
		}

        #endregion

		#region IMajorObject Members

		Type IMajorObject.BaseType
		{
			get
			{
				return typeof(DatabasePermission);
			}
		}

		ObjectReference IMajorObject.ObjectReference
		{
			get
			{
				// Returns null when there is no parent or the parent has no reference. Otherwise
				// the parent's reference object gets DatabasePermissionID set and is returned.
				IMajorObject p = this.Parent;
				if (p != null)
				{
					ObjectReference objRef = p.ObjectReference;
					if (objRef != null)
					{
						objRef.DatabasePermissionID = this.ID;
						return objRef;
					}
				}
				return null;
			}
		}

		Database IMajorObject.ParentDatabase
		{
			// Null when detached; a non-null parent is assumed to be a Database.
			get { return (Database)this.Parent; }
		}

		string IMajorObject.Path
		{
            get
            {
			    IMajorObject p = this.Parent;
				// With ID "DP1" and no parent the result is
				// "<DatabasePermissionID>DP1</DatabasePermissionID>"; with a parent, that parent's
				// path comes first.
				return (p == null ? string.Empty : p.Path) +
					"<DatabasePermissionID>" + 
					this.ID + 
					"</DatabasePermissionID>";
            }
         }

		#endregion

		#region ParentXXX properties

		/// <summary>
		/// Returns a reference to the database that contains this database permission, or <c>null</c> if the
		/// parent database is not available.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Database Parent
		{
			get
			{
				return ParentOrNull;
			}
		}

		/// <summary>
		/// Returns a reference to the database that contains this database permission, or throws an
		/// exception if the parent database is not available.
		/// </summary>
		/// <exception cref="AmoException">The parent database is not available.</exception>
		internal Database ParentOrException
		{
			get
			{
				// Throws instead of returning null, for callers that cannot continue without the
				// database.
				IModelComponent p = base.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
				return (Database) p;
			}
		}

		/// <summary>
		/// Returns a reference to the database that contains this database permission, or <c>null</c> if the parent
		/// database is not available.
		/// </summary>
		internal Database ParentOrNull
		{
			get
			{
				return (Database) base.Parent;
			}
		}

		/// <summary>
		/// Returns a reference to the server that contains <see cref="DatabasePermission"/>, or <c>null</c> if the
		/// parent database is not available.
		/// </summary>
		[XmlIgnore]
		[Browsable(false)]
		public Server ParentServer
		{
            get 
            { 
                return ParentServerOrNull;
            }
        }

        /// <summary>
        /// Returns a reference to the server that contains this database, or throws an
        /// exception if the parent server is not available.
        /// </summary>
        internal Server ParentServerOrException
        {
            get        
            {
				// Walks two levels, database then server, and the exception names whichever level
				// is missing.
				IModelComponent p = base.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Database));
                p = p.Parent;
				if (p == null)
					throw Utils.CreateParentMissingException(this, typeof(Server));
				return (Server) p;
            }
        }

        /// <summary>
        /// Returns a reference to the server that contains this database, or returns null
        /// if the parent server is not available.
        /// </summary>
        internal Server ParentServerOrNull
        {
            get        
            {
				// Returns null if either the database or its server is missing.
				IModelComponent p = base.Parent;
				if (p == null)
					return null;
				return (Server) p.Parent;
            }
        }

		#endregion
	}
	#endregion
}
