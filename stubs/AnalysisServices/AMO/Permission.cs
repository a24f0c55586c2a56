// Stand-in for the AMO core (Microsoft.AnalysisServices): Permission, the base of the permissions of a role on an object.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>A permission of a role on the object that owns it: read, read definition, write and process.</summary>
    public abstract class Permission : MajorObject
    {
        /// <summary>Creates a permission without role.</summary>
        protected Permission()
        {
        }

        /// <summary>Creates the permission of the role, with the name and the ID.</summary>
        protected Permission(string roleId, string name, string id) : base(name, id)
        {
            RoleID = roleId;
        }

        private PermissionBody Body
        {
            get { return (PermissionBody)base.Body; }
        }

        /// <summary>The ID of the role.</summary>
        [LocalizedDescription("PropertyDescription_Permission_RoleID")]
        public string RoleID
        {
            get { return Body.roleID; }
            set { Body.roleID = Utils.Trim(value); }
        }

        /// <summary>The role, from the database the object lives in; null when it is not there.</summary>
        [Browsable(false), XmlIgnore]
        public Role Role
        {
            get { return RoleOrNull; }
        }

        /// <summary>The role, or null.</summary>
        internal Role RoleOrNull
        {
            get
            {
                Database database = ((IMajorObject)this).ParentDatabase;
                return database == null || RoleID == null ? null : database.Roles.Find(RoleID);
            }
        }

        /// <summary>Whether the role may process the object.</summary>
        public bool Process
        {
            get { return Body.process; }
            set { Body.process = value; }
        }

        /// <summary>Whether the role may read the object's definition.</summary>
        public ReadDefinitionAccess ReadDefinition
        {
            get { return Body.readDefinition; }
            set { Body.readDefinition = value; }
        }

        /// <summary>Whether the role may read the object.</summary>
        public ReadAccess Read
        {
            get { return Body.read; }
            set { Body.read = value; }
        }

        /// <summary>Whether the role may write the object.</summary>
        public WriteAccess Write
        {
            get { return Body.write; }
            set { Body.write = value; }
        }

        /// <summary>Copies role and access to the destination.</summary>
        protected internal override void CopyTo(MajorObject destination, bool forceBodyLoading)
        {
            base.CopyTo(destination, forceBodyLoading);
            Permission obj = (Permission)destination;
            if (IsLoaded || forceBodyLoading)
            {
                obj.RoleID = RoleID;
                obj.Process = Process;
                obj.ReadDefinition = ReadDefinition;
                obj.Read = Read;
                obj.Write = Write;
            }
        }

        /// <summary>Refers to the role.</summary>
        public override Hashtable GetReferences(Hashtable references, bool forMajorChildrenAlso)
        {
            references = base.GetReferences(references, forMajorChildrenAlso);
            Role role = RoleOrNull;
            if (role != null)
            {
                references[role] = null;
            }
            return references;
        }
    }
}
