// Stand-in for the AMO core (Microsoft.AnalysisServices): NamedComponent, a model object with an ID, a Name and a Description.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>A model object with an ID, a Name and a Description; its key in the collection is the ID.</summary>
    public abstract class NamedComponent : ModelComponent, INamedComponent
    {
        #region Fields
        internal string id;
        internal string name;
        internal string description;
        #endregion

        /// <summary>Creates an object without ID and name.</summary>
        protected NamedComponent()
        {
        }

        /// <summary>Creates an object with the name; the ID is the name.</summary>
        protected NamedComponent(string name) : this(name, name)
        {
        }

        /// <summary>Creates an object with the name and the ID.</summary>
        protected NamedComponent(string name, string id)
        {
            this.name = name;
            this.id = id;
        }

        /// <summary>The identifier, unique in the parent collection.</summary>
        [LocalizedDescription("PropertyDescription_NamedComponent_ID")]
        public string ID
        {
            get { return id; }
            set
            {
                string error;
                value = Utils.Trim(value);
                if (owningCollection != null && id != value && !((NamedComponentCollection)owningCollection).IsValidID(value, out error))
                {
                    throw new InvalidOperationException(error);
                }
                if (owningCollection != null)
                {
                    owningCollection.KeyChange(this, id, value);
                }
                id = value;
            }
        }

        /// <summary>The name, unique in the parent collection.</summary>
        [LocalizedDescription("PropertyDescription_NamedComponent_Name")]
        public string Name
        {
            get { return name; }
            set
            {
                string error;
                if (owningCollection != null && name != value && !((NamedComponentCollection)owningCollection).IsValidName(value, out error))
                {
                    throw new InvalidOperationException(error);
                }
                name = value;
            }
        }

        /// <summary>The description.</summary>
        [LocalizedDescription("PropertyDescription_NamedComponent_Description")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>The name shown to the user.</summary>
        protected internal override string FriendlyName
        {
            get { return name; }
        }

        /// <summary>The key in the collection: the ID.</summary>
        protected internal override string KeyForCollection
        {
            get { return id; }
        }

        /// <summary>Copies ID, name, description and annotations.</summary>
        public NamedComponent CopyTo(NamedComponent obj)
        {
            base.CopyTo(obj);
            obj.id = id;
            obj.name = name;
            obj.description = description;
            return obj;
        }

        /// <summary>Checks that ID and name are set.</summary>
        public override bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(name))
            {
                errors.Add(this, SR.Collections_KeyIsNull(string.IsNullOrEmpty(id) ? "ID" : "Name", GetType().Name));
                return false;
            }
            return true;
        }

        /// <summary>The name.</summary>
        public override string ToString()
        {
            return name;
        }
    }
}
