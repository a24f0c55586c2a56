// Stand-in for the AMO core (Microsoft.AnalysisServices): ModelComponent, the base of every object of the model.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Xml.Serialization;

    /// <summary>The base of every object of the model: parent, owning collection, annotations and validation.</summary>
    public abstract class ModelComponent : Component, IModelComponent
    {
        #region Fields
        internal IModelComponent parent;
        internal ModelComponentCollection owningCollection;
        private AnnotationCollection annotations;
        #endregion

        /// <summary>Creates an object without a parent.</summary>
        protected ModelComponent()
        {
            annotations = new AnnotationCollection();
        }

        /// <summary>The object that owns this one, or null.</summary>
        [Browsable(false), XmlIgnore]
        public IModelComponent Parent
        {
            get { return parent != null ? parent : (owningCollection != null ? owningCollection.Parent : null); }
        }

        /// <summary>The collection that holds this object, or null.</summary>
        [Browsable(false), XmlIgnore]
        public ModelComponentCollection ParentCollection
        {
            get { return owningCollection; }
        }

        /// <summary>The collection that holds this object, or null.</summary>
        internal ModelComponentCollection OwningCollection
        {
            get { return owningCollection; }
        }

        /// <summary>The annotations of the object.</summary>
        [XmlArray, XmlArrayItem("Annotation"), Browsable(false)]
        public AnnotationCollection Annotations
        {
            get { return annotations; }
        }

        /// <summary>The name shown to the user.</summary>
        protected internal abstract string FriendlyName { get; }

        /// <summary>The key of this object in its collection.</summary>
        protected internal abstract string KeyForCollection { get; }

        /// <summary>The friendly names from the top owner down to this object.</summary>
        [Browsable(false), XmlIgnore]
        public string FriendlyPath
        {
            get { return Parent == null ? FriendlyName : SR.FriendlyPath(Parent.FriendlyPath, FriendlyName); }
        }

        string IModelComponent.FriendlyName { get { return FriendlyName; } }
        string IModelComponent.KeyForCollection { get { return KeyForCollection; } }

        /// <summary>Copies the annotations to the destination.</summary>
        public ModelComponent CopyTo(ModelComponent obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            annotations.CopyTo(obj.annotations);
            return obj;
        }


        /// <summary>Checks the object; the base finds nothing wrong.</summary>
        public virtual bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition)
        {
            return true;
        }

        /// <summary>Checks the object without details, for the Enterprise edition.</summary>
        public bool Validate(ValidationErrorCollection errors)
        {
            return Validate(errors, false, ServerEdition.Enterprise);
        }

        /// <summary>Adds the design warnings of the object; the base has none.</summary>
        internal virtual void Validate(ValidationResultCollection results, ValidationOptions flags, ServerEdition serverEdition, DismissedValidationRuleCollection dismissedRules, DismissedValidationResultCollection dismissedResults)
        {
        }

        /// <summary>Adds the major objects this one refers to; the base refers to none.</summary>
        public virtual Hashtable GetReferences(Hashtable references, bool forMajorChildrenAlso)
        {
            return references == null ? new Hashtable() : references;
        }

        /// <summary>Registers the object in the designer's container.</summary>
        internal virtual void AddToContainer(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>Takes the object out of the designer's container.</summary>
        internal virtual void RemoveFromContainer(IContainer container)
        {
            container.Remove(this);
        }

        /// <summary>The design-time setting under the name and path, from the designer's dictionary service; the default without one.</summary>
        internal object GetConfigurationValue(string name, string[] path, object defaultValue)
        {
            IDictionaryService service = Site == null ? null : (IDictionaryService)Site.GetService(typeof(IDictionaryService));
            object value = service == null ? null : service.GetValue(name + "/" + string.Join("/", path));
            return value == null ? defaultValue : value;
        }

        /// <summary>Keeps the design-time setting under the name and path in the designer's dictionary service, when there is one.</summary>
        internal void SetConfigurationValue(string name, string[] path, object value)
        {
            IDictionaryService service = Site == null ? null : (IDictionaryService)Site.GetService(typeof(IDictionaryService));
            if (service != null)
            {
                service.SetValue(name + "/" + string.Join("/", path), value);
            }
        }

        /// <summary>Called before the object leaves its collection.</summary>
        protected internal virtual void BeforeRemove(bool cleanUp)
        {
        }

        /// <summary>Called after the object came into its collection at the index.</summary>
        protected internal virtual void AfterInsert(int index)
        {
        }

        /// <summary>Called after the object moved in its collection.</summary>
        protected internal virtual void AfterMove(int fromIndex, int toIndex)
        {
        }

        /// <summary>Sets the owning collection (null when the object leaves it).</summary>
        internal void SetParentCollection(ModelComponentCollection collection)
        {
            owningCollection = collection;
            parent = null;
        }
    }
}
