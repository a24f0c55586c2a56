// Stand-in for the AMO core (Microsoft.AnalysisServices): DataSourcePermission, the permission of a role on a data source.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>The permission of a role on a data source.</summary>
    public sealed class DataSourcePermission : Permission, IMajorObject, ICloneable
    {
        /// <summary>Creates a permission without role.</summary>
        public DataSourcePermission()
        {
        }

        /// <summary>Creates the permission of the role, with the name and the ID.</summary>
        public DataSourcePermission(string roleId, string name, string id) : base(roleId, name, id)
        {
        }

        #region Properties
        /// <summary>The owner.</summary>
        [Browsable(false), XmlIgnore]
        public new DataSource Parent
        {
            get { return (DataSource)base.Parent; }
        }
        /// <summary>The owner, or null.</summary>
        internal DataSource ParentOrNull
        {
            get { return (DataSource)base.Parent; }
        }

        /// <summary>The owner; an exception when there is none.</summary>
        internal DataSource ParentOrException
        {
            get
            {
                if (base.Parent == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(DataSource));
                }
                return (DataSource)base.Parent;
            }
        }

        /// <summary>The database the object lives in.</summary>
        [Browsable(false), XmlIgnore]
        public Database ParentDatabase
        {
            get { return AncestorGet<Database>(); }
        }

        /// <summary>The server the object lives on.</summary>
        [Browsable(false), XmlIgnore]
        public Server ParentServer
        {
            get { return AncestorGet<Server>(); }
        }
        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new DataSourcePermission();
            CopyTo(obj, forceBodyLoading);
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone(true);
        }
        #endregion

        #region IMajorObject
        void IMajorObject.CreateBody()
        {
            body = new DataSourcePermissionBody(this);
        }
        #endregion
    }
}
