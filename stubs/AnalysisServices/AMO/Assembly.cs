// Stand-in for the AMO core (Microsoft.AnalysisServices): Assembly, an assembly kept in a database or on a server.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>An assembly kept in a database or on a server.</summary>
    public abstract class Assembly : MajorObject, IMajorObject
    {
        /// <summary>Creates an object without ID and name.</summary>
        protected Assembly()
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        protected Assembly(string name, string id) : base(name, id)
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
        #endregion

        /// <summary>Assemblies of every kind are scripted and referenced as Assembly.</summary>
        Type IMajorObject.BaseType
        {
            get { return typeof(Assembly); }
        }
    }
}
