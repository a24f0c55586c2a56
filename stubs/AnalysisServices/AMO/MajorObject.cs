// Stand-in for the AMO core (Microsoft.AnalysisServices): MajorObject, the base of the objects the server creates, alters and drops on their own.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// A major object: ID and name, a body of properties made on first use, and Update and Drop,
    /// which go to the server the object belongs to.
    /// </summary>
    public abstract class MajorObject : NamedComponent, IMajorObject
    {
        #region Fields
        internal MajorObjectBody body;
        internal MajorObjectState internalState;
        #endregion

        #region Constructors
        /// <summary>Creates an object without ID and name.</summary>
        protected MajorObject()
        {
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        protected MajorObject(string name) : base(name, name)
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        protected MajorObject(string name, string id) : base(name, id)
        {
        }
        #endregion

        #region Properties
        /// <summary>The body, made on first use.</summary>
        internal MajorObjectBody Body
        {
            get
            {
                if (body == null)
                {
                    ((IMajorObject)this).CreateBody();
                }
                return body;
            }
        }

        /// <summary>Tells whether the body is there.</summary>
        [Browsable(false), XmlIgnore]
        public bool IsLoaded
        {
            get { return body != null; }
        }

        /// <summary>The load state.</summary>
        internal MajorObjectState InternalState
        {
            get { return internalState; }
        }

        #endregion

        #region Methods
        /// <summary>Makes a copy without a parent.</summary>
        protected internal abstract MajorObject Clone(bool forceBodyLoading);

        /// <summary>Copies ID, name, description and annotations; the derived classes copy their bodies.</summary>
        protected internal virtual void CopyTo(MajorObject destination, bool forceBodyLoading)
        {
            base.CopyTo((NamedComponent)destination);
        }

        /// <summary>Adds the objects that must be created before this one.</summary>
        protected internal virtual void GetCreateReferences(Hashtable createReferences, bool considerPermissions, bool considerPartitions)
        {
        }

        /// <summary>Adds the objects that depend on this one.</summary>
        public virtual Hashtable GetDependents(Hashtable dependents)
        {
            return dependents == null ? new Hashtable() : dependents;
        }

        /// <summary>Adds the objects that must be altered or dropped with this one.</summary>
        protected internal virtual void GetDropDependents(Hashtable dependentsToAlter, Hashtable dependentsToDrop)
        {
        }

        /// <summary>The server this object belongs to; an exception when there is none.</summary>
        internal Server ServerOrException
        {
            get
            {
                Server server = this as Server;
                if (server == null)
                {
                    server = ((IMajorObject)this).ParentServer;
                }
                if (server == null)
                {
                    throw Utils.CreateParentMissingException(this, typeof(Server));
                }
                return server;
            }
        }

        /// <summary>The nearest owner of the type, or null.</summary>
        internal T AncestorGet<T>() where T : class
        {
            for (IModelComponent item = Parent; item != null; item = item.Parent)
            {
                T found = item as T;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>The owner's reference with this object's ID under the element name; null without an owner.</summary>
        internal ObjectReference ReferenceGet(string element)
        {
            IMajorObject parent = Parent as IMajorObject;
            ObjectReference reference = parent == null ? null : parent.ObjectReference;
            if (reference != null)
            {
                reference[element] = ID;
            }
            return reference;
        }

        /// <summary>The owner's path followed by this object's ID element.</summary>
        internal string PathGet(string element)
        {
            IMajorObject parent = Parent as IMajorObject;
            return (parent == null ? string.Empty : parent.Path) + "<" + element + ">" + ID + "</" + element + ">";
        }

        /// <summary>Writes the owner's reference and this object's ID element.</summary>
        internal void RefWrite(System.Xml.XmlWriter writer, string element)
        {
            IMajorObject parent = Parent as IMajorObject;
            if (parent == null)
            {
                throw Utils.CreateParentMissingException(this, typeof(Database));
            }
            parent.WriteRef(writer);
            writer.WriteElementString(element, ID);
        }

        /// <summary>The element that holds the object's ID in references and paths, e.g. "CubeID".</summary>
        private string IDElement
        {
            get { return ((IMajorObject)this).BaseType.Name + "ID"; }
        }

        /// <summary>Sends the object's definition to the server.</summary>
        public void Update()
        {
            ServerOrException.ObjectUpdate(this);
        }

        /// <summary>Drops the object on the server; the options say what happens to its dependents.</summary>
        public void Drop(DropOptions options)
        {
            ServerOrException.ObjectDrop(this, options);
        }
        #endregion

        #region IMajorObject
        void IMajorObject.CreateBody()
        {
            body = this is ProcessableMajorObject ? new ProcessableMajorObjectBody((ProcessableMajorObject)this) : new MajorObjectBody(this);
        }

        bool IMajorObject.DependsOn(IMajorObject obj)
        {
            IMajorObject self = this;
            return obj != null && (obj == Parent || obj == self.ParentDatabase || obj == self.ParentServer);
        }

        void IMajorObject.WriteRef(System.Xml.XmlWriter writer)
        {
            RefWrite(writer, IDElement);
        }

        Type IMajorObject.BaseType
        {
            get { return GetType(); }
        }

        ObjectReference IMajorObject.ObjectReference
        {
            get { return ReferenceGet(IDElement); }
        }

        Database IMajorObject.ParentDatabase
        {
            get { return AncestorGet<Database>(); }
        }

        Server IMajorObject.ParentServer
        {
            get { return this as Server ?? AncestorGet<Server>(); }
        }

        string IMajorObject.Path
        {
            get { return PathGet(IDElement); }
        }
        #endregion
    }
}
