// Stand-in for the AMO core (Microsoft.AnalysisServices): ClrAssembly, a .NET assembly kept in a database or on a server.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>A .NET assembly kept in a database or on a server.</summary>
    public sealed class ClrAssembly : Assembly, IMajorObject, ICloneable
    {
        /// <summary>Creates an object without ID and name.</summary>
        public ClrAssembly()
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        public ClrAssembly(string name, string id) : base(name, id)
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
        private ClrAssemblyBody Body
        {
            get { return (ClrAssemblyBody)base.Body; }
        }

        /// <summary>The files.</summary>
        public ClrAssemblyFileCollection Files
        {
            get { return Body.files; }
        }

        #endregion

        #region Copy
        /// <summary>Makes a copy without an owner: ID, name, description and annotations.</summary>
        protected internal override MajorObject Clone(bool forceBodyLoading)
        {
            MajorObject obj = new ClrAssembly();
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
            body = new ClrAssemblyBody(this);
        }
        #endregion
    }
}
