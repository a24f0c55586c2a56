// Stand-in for the AMO core (Microsoft.AnalysisServices): Role, a role of a database or a server.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A role of a database or a server.</summary>
    public sealed class Role : MajorObject, ICloneable
    {
        #region Fields
        internal RoleMemberCollection members = new RoleMemberCollection();
        #endregion

        /// <summary>Creates an object without ID and name.</summary>
        public Role()
        {
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        public Role(string name) : base(name)
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public Role(string name, string id) : base(name, id)
        {
        }

        #region Properties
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
        /// <summary>The members.</summary>
        public RoleMemberCollection Members
        {
            get { return members; }
        }

        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new Role();
            CopyTo(obj, forceBodyLoading);
            return obj;
        }

        object ICloneable.Clone()
        {
            return Clone(true);
        }
        #endregion
    }
}
