/*
 * Defines the permission a role holds on a mining structure, adding one flag, AllowDrillThrough,
 * to the common permission data. The flag lives in a separate body object that
 * IMajorObject.CreateBody creates and the private Body property reads. Copying moves the flag only
 * when the body is loaded or loading is forced. The object sits under a mining structure, which
 * sits under a database and then a server. The parent helpers walk that chain: the OrNull forms
 * return null at a missing level and the OrException forms throw for it, and dependency checks,
 * references, paths and XML references all build on that chain.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Xml;
    using System.Runtime.InteropServices; // for GuidAttribute

    [
    Guid("DAC3E52D-C480-48d9-8D89-23691EA32029"),
    ]
    public sealed class MiningStructurePermission : Permission, IComponent, IMajorObject, IModelComponent, INamedComponent, ICloneable, IDisposable
    {
        public MiningStructurePermission() { }

        public MiningStructurePermission(string roleId, string name, string id)
            : base(roleId, name, id) { }


        /// <summary>
        /// Copies through CopyTo(MiningStructurePermission), which forces body loading, so the
        /// clone always carries AllowDrillThrough.
        /// </summary>
        public MiningStructurePermission Clone()
        {
            return (MiningStructurePermission) CopyTo(new MiningStructurePermission());
        }

        /// <summary>
        /// Lets the caller decide whether the body is copied. With forceBodyLoading false and the
        /// body not loaded, the clone gets only what base.CopyTo copies.
        /// </summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject clone = new MiningStructurePermission();
            CopyTo(clone, forceBodyLoading);
            return clone;
        }

        public new MiningStructurePermission CopyTo(MiningStructurePermission obj)
        {
            CopyTo(obj, true);
            return obj;
        }
        
        /// <summary>
        /// The destination must be a non-null MiningStructurePermission. The type check runs before
        /// base.CopyTo, so a wrong destination is rejected before anything is written to it.
        /// </summary>
        protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
        {
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            MiningStructurePermission miningStructurePermission = destination as MiningStructurePermission;
            if (miningStructurePermission == null)
            {
                throw new ArgumentException(SR.Copy_InvalidDestination, "destination");
            }

            base.CopyTo(destination, forceBodyLoading);
            // AllowDrillThrough is read through the body, so it is copied only when this object's
            // body is loaded or the caller forces loading.
            if (this.IsLoaded || forceBodyLoading)
            {
                miningStructurePermission.AllowDrillThrough = this.AllowDrillThrough;
            }
        }

        /// <summary>
        /// Adds the referenced role as a key with a null value to whatever the base adds. When no
        /// role resolves, the table comes back with only the base entries.
        /// </summary>
        public override Hashtable GetReferences(Hashtable references, bool forMajorChildrenAlso)
        {
            references = base.GetReferences(references, forMajorChildrenAlso);

            Role role = this.RoleOrNull;
            if (role != null)
                references[role] = null;

            return references;
        }

        // IMajorObject implementation
        void IMajorObject.CreateBody() { this.body = new MiningStructurePermissionBody(this); }
        /// <summary>
        /// A permission depends on its own mining structure, database and server. For any other
        /// object, it depends only on a Role in the same database that is the same object as the
        /// role this permission points at.
        /// </summary>
        bool IMajorObject.DependsOn(IMajorObject obj)
        {
            if (obj == null)
                return false;

            MiningStructure miningStructure = this.Parent;
            if (miningStructure == obj || this.ParentDatabase == obj || this.ParentServer == obj)
                return true;

            // Objects from another database are never depended on, which also rules out a role
            // with a matching ID elsewhere.
            if (this.ParentDatabase != obj.ParentDatabase)
                return false;

            if (obj is Role)
                return this.RoleOrNull == obj;

            return false;
        }
        /// <summary>
        /// The parent's reference is written first and this ID element after it, so the result
        /// identifies the permission inside its mining structure. With no parent, ParentOrException
        /// throws.
        /// </summary>
        void IMajorObject.WriteRef(XmlWriter writer)
        {
            ((IMajorObject) this.ParentOrException).WriteRef(writer);
            writer.WriteElementString("MiningStructurePermissionID", this.ID);
        }
        
        object System.ICloneable.Clone()
        {
            return CopyTo(new MiningStructurePermission());
        }

        // Properties:
        [DefaultValue(false)]
        public bool AllowDrillThrough
        {
            get { return this.Body.allowDrillThrough; }
            set { this.Body.allowDrillThrough = value; }
        }
        

        // Internal Properties
        //
        private MiningStructurePermissionBody Body { get { return (MiningStructurePermissionBody) ((MajorObject) this).Body; } }

        // Explicit IMajorObject implementation:
        Type IMajorObject.BaseType { get { return typeof(MiningStructurePermission); } }

        /// <summary>
        /// Takes the parent's object reference and sets this ID on it. With no parent, or a parent
        /// with no reference, the result is null.
        /// </summary>
        ObjectReference IMajorObject.ObjectReference
        {
            get
            {
                IMajorObject parent = this.Parent;
                if (parent != null)
                {
                    ObjectReference parentRef = parent.ObjectReference;
                    if (parentRef != null)
                    {
                        parentRef.MiningStructurePermissionID = this.ID;
                        return parentRef;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Appends this ID element to the parent's path. Without a parent, the path is just that
        /// element; for ID P1 it is
        /// &lt;MiningStructurePermissionID&gt;P1&lt;/MiningStructurePermissionID&gt;.
        /// </summary>
        string IMajorObject.Path { get { IMajorObject parent = this.Parent; return ((parent == null ? String.Empty : parent.Path) + "<MiningStructurePermissionID>" + this.ID + "</MiningStructurePermissionID>"); } }

        [System.ComponentModel.Browsable(false), System.Xml.Serialization.XmlIgnore]
        public MiningStructure Parent { get { return this.ParentOrNull; } }
        
        [System.ComponentModel.Browsable(false), System.Xml.Serialization.XmlIgnore]
        public Database ParentDatabase { get { return this.ParentDatabaseOrNull; } }
        /// <summary>
        /// Throws naming the first missing level: MiningStructure if there is no parent, Database
        /// if the parent has no parent.
        /// </summary>
        internal Database ParentDatabaseOrException
        { 
            get
            {
                // Database is the grandparent.
                IModelComponent parent = base.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(MiningStructure));
                
                parent = parent.Parent;
                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));

                return (Database) parent;                    
            }
        }
        /// <summary>
        /// Returns null only when there is no parent. Otherwise it returns the parent's parent cast
        /// to Database, which may itself be null.
        /// </summary>
        internal Database ParentDatabaseOrNull
        { 
            get
            {
                // Database is the grandparent.

                IModelComponent parent = base.Parent;

                if (parent == null)
                    return null;
                
                return (Database) parent.Parent;                    
            }
        }


        internal MiningStructure ParentOrException
        {
            get
            {
                IModelComponent parent = base.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(MiningStructure));
                
                return (MiningStructure) parent;                    
            }
        }
        internal MiningStructure ParentOrNull
        {
            get
            {                
                return (MiningStructure) base.Parent;
            }
        }
        
        [System.ComponentModel.Browsable(false), System.Xml.Serialization.XmlIgnore]
        public Server ParentServer { get { return this.ParentServerOrNull; } }
        /// <summary>
        /// Walks three levels up and throws with the type of the first level found missing.
        /// </summary>
        internal Server ParentServerOrException
        {
            get
            {
                // Server is the great grandparent.
                IModelComponent parent = base.Parent;

                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(MiningStructure));
                
                parent = parent.Parent;
                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Database));

                parent = parent.Parent;
                if (parent == null)
                    throw Utils.CreateParentMissingException(this, typeof(Server));

                return (Server) parent;
            }
        }
        /// <summary>
        /// Returns null at the first missing level of the three.
        /// </summary>
        internal Server ParentServerOrNull
        {
            get
            {
                // Server is the great grandparent.

                IModelComponent parent = base.Parent;

                if (parent == null)
                    return null;
                
                parent = parent.Parent;
                if (parent == null)
                    return null;

                return (Server) parent.Parent;
            }
        }
    }
}
