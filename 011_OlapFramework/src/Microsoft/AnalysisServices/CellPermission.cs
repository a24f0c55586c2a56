using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// This class defines cell level read or read-write rights to the cubes in order to limit access to subsets on the multi-dimensional space of the cube.
    /// </summary>
    /// <see cref="CellPermissionAccess"/>
    [Guid("C6E2F586-DB91-4b1f-B6FC-EFD81498CFF6")]
    public sealed class CellPermission : ModelComponent, ICloneable
    {


        /// <summary>
        /// access is also the collection key (see KeyForCollection), which is why its setter
        /// refuses changes while the object is in a collection.
        /// </summary>
        private CellPermissionAccess access;
        private string description;
        private string expression;

        /// <summary>
        /// Initializes a new instance of the CellPermission class.
        /// </summary>
        public CellPermission()
        {
        }
        /// <summary>
        /// Initializes a new instance of the CellPermission class.
        /// </summary>
        /// <param name="access">cell permission access type.</param>
        public CellPermission(CellPermissionAccess access) 
        {
            // Goes through the setter. A new object has no owning collection yet, so the
            // collection check cannot throw here.
            Access = access; 
        }
        /// <summary>
        /// Initializes a new instance of the CellPermission class.
        /// </summary>
        /// <param name="access">cell permission access type.</param>
        /// <param name="expression">Boolean MDX expression that returns true if read (or read write) is permitted.</param>
        public CellPermission(CellPermissionAccess access, string expression) 
        {
            Access = access;
            Expression = expression;
        }

        #region Clone/CopyTo

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public CellPermission Clone()
        {
            return CopyTo(new CellPermission());
        }

        /// <summary>
        /// Copies the ModelComponent into the new object.
        /// </summary>
        /// <returns>The copied object.</returns>
        public CellPermission CopyTo(CellPermission obj)
        {
            // Copies the ModelComponent state first, then the CellPermission fields.
            base.CopyTo((ModelComponent) obj);

			// Uses the Access setter, so obj must not belong to a collection unless its access
			// already equals this one; otherwise this throws partway through the copy.
			obj.Access = Access;
			obj.Description = Description;
			obj.Expression = Expression;
			return obj;
        }

        /// <summary>
        /// Explicit ICloneable form. It produces the same copy as the typed Clone, returned as
        /// object.
        /// </summary>
        object ICloneable.Clone() 
        {
            return CopyTo(new CellPermission());
        } 

        #endregion
        /// <summary>
        /// Gets and sets the type of access available to the portion of the multi-dimensional space defined by the CellPermission.
        /// </summary>
        public CellPermissionAccess Access
        {
            get
            {
                return access;
            }

            set
            {
                // Assigning the current value is a no-op, even while the object is in a
                // collection.
                if (value == access)
                    return;

                // Access is the collection key, so it may only change while the object has no
                // owning collection. Remove it first, change it, then re-add it.
                if (OwningCollection != null)
                    throw new InvalidOperationException(SR.PropertyCannotBeChangedForObjectInCollection("Access", typeof(CellPermission).Name));

                access = value;
            }
        }

        /// <summary>
		/// Gets and sets the description.
		/// </summary>
        [XmlElement(IsNullable=false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }
 
        /// <summary>
		/// Gets and sets the expression.
		/// </summary>
        [XmlElement(IsNullable=false)]
        public string Expression
        {
            get
            {
                return expression;
            }
            set
            {
                expression = value;
            }
        }

        #region ModelComponent

        /// <summary>
        /// Returns a simple string description for the object.
        /// </summary>
        protected internal override string FriendlyName
        {
            get
            {
                // This is the enum name of the access value, the same text used as the collection
                // key.
                return access.ToString();
            }
        }

        /// <summary>
        /// Gets the key string to store the object in a collection.
        /// </summary>
        protected internal override string KeyForCollection
        {
            get
            {
                // The key is Access.ToString(). CellPermissionCollection converts a
                // CellPermissionAccess the same way when it looks items up, so the two must stay
                // in step.
                return Access.ToString();
            }
        }

        #endregion

        #region Parent Stuff

        /// <summary>
        /// Gets the parent of this component.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        new public CubePermission Parent
        {
            get
            {
                // The public parent accessors return null when detached; the OrException variants
                // throw instead.
                return ParentOrNull;
            }
        }

        /// <summary>
        /// Gets the Cube object.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        new public Cube ParentCube
        {
            get
            {
                return ParentCubeOrNull;
            }
        }

        internal Cube ParentCubeOrException
        {
            get
            {
                // Expected chain: CellPermission, then CubePermission, then Cube. Each missing
                // link throws an error that names the type expected at that level.
                IModelComponent p = base.Parent;
				if (p == null) 
					throw Utils.CreateParentMissingException(this, typeof(CubePermission));
				else 
				{
					p = p.Parent;
					if (p == null) 
                        throw Utils.CreateParentMissingException(this, typeof(Cube));
					else 
						return (Cube) p;
				}
            }
        }

        internal Cube ParentCubeOrNull
        {
            get
            {
                IModelComponent p = base.Parent;
                // A missing link at either level yields null, because a null p.Parent casts to
                // null without throwing.
                if (p == null)
                    return null;
                else
                    return (Cube) p.Parent;
            }
        }

        /// <summary>
        /// Gets the Database object.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        new public Database ParentDatabase
        {
            get
            {
                return ParentDatabaseOrNull;
            }
        }

        internal Database ParentDatabaseOrException
        {
            get
            {
                // Walks three levels: CubePermission, Cube, Database. A missing level throws and
                // names the type that should be there.
                IModelComponent p = base.Parent;
				if (p == null) 
					throw Utils.CreateParentMissingException(this, typeof(CubePermission));
				else 
				{
					p = p.Parent;
					if (p == null) 
                        throw Utils.CreateParentMissingException(this, typeof(Cube));
					else 
					{
                        p = p.Parent;
                        if (p == null) 
                            throw Utils.CreateParentMissingException(this, typeof(Database));
                        else 
                            return (Database) p;
					}
				}
            }
        }

        internal Database ParentDatabaseOrNull
        {
            get
            {
                // Returns null if any of the three levels is missing; the final cast passes a null
                // through.
                IModelComponent p = base.Parent;
                if (p == null)
                    return null;
                else
                {
                    p = p.Parent;
                        if (p == null) 
                            return null;
                        else 
                            return (Database) p.Parent;
                }
            }
        }

        internal CubePermission ParentOrException
        {
            get
            {
                IModelComponent p = base.Parent;
				if (p == null) 
					throw Utils.CreateParentMissingException(this, typeof(CubePermission));
				else 
                    return (CubePermission) p;
            }
        }

        internal CubePermission ParentOrNull
        {
            get
            {
                // A plain cast: null stays null, but a parent of another type throws
                // InvalidCastException.
                return (CubePermission) base.Parent;
            }
        }

        /// <summary>
        /// Gets the Server object.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        new public Server ParentServer
        {
			get 
			{
                return ParentServerOrNull;
			}
		}

        internal Server ParentServerOrException
        {
            get
            {
                // Walks four levels: CubePermission, Cube, Database, Server. The first missing one
                // throws and names its type.
                IModelComponent p = base.Parent;
				if (p == null) 
					throw Utils.CreateParentMissingException(this, typeof(CubePermission));
				else 
				{
					p = p.Parent;
					if (p == null) 
                        throw Utils.CreateParentMissingException(this, typeof(Cube));
					else 
					{
                        p = p.Parent;
                        if (p == null) 
                            throw Utils.CreateParentMissingException(this, typeof(Database));
                        else 
                        {
                            p = p.Parent;
                            if (p == null) 
                                throw Utils.CreateParentMissingException(this, typeof(Server));
                            else 
                                return (Server) p;
                        }
					}
				}
            }
        }

        internal Server ParentServerOrNull
        {
            get
            {
                // Returns null as soon as any level of the four-step chain is missing.
                IModelComponent p = base.Parent;
                if (p == null)
                    return null;
                else
                {
                    p = p.Parent;
                        if (p == null) 
                            return null;
                        else 
                        {
                            p = p.Parent;
                            if (p == null) 
                                return null;
                            else 
                                return (Server) p.Parent;
                        }
                }
            }
        }
        #endregion
    }
}
