// Stand-in for the AMO core (Microsoft.AnalysisServices): NamedComponentCollection, a collection of objects with unique IDs and names.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A collection of named objects: unique IDs and names, and new ones made from the type name.</summary>
    public abstract class NamedComponentCollection : ModelComponentCollection
    {
        /// <summary>Creates a collection owned by the parent.</summary>
        protected NamedComponentCollection(IModelComponent parent) : base(parent)
        {
        }

        /// <summary>Tells whether the ID is free and well formed.</summary>
        public virtual bool IsValidID(string id, out string error)
        {
            return IsValidID(id, ItemsType, out error);
        }

        /// <summary>Tells whether the ID is free and well formed for an item of the type.</summary>
        protected bool IsValidID(string id, Type type, out string error)
        {
            error = null;
            if (id == null || id.Trim().Length == 0)
            {
                error = SR.Collections_KeyIsNull("ID", ItemsType.Name);
                return false;
            }
            if (IndexOf(id) >= 0)
            {
                error = SR.Collections_IDIsNotUnique(id, ItemsType.Name);
                return false;
            }
            return true;
        }

        /// <summary>Tells whether the name is free and well formed.</summary>
        public virtual bool IsValidName(string name, out string error)
        {
            return IsValidName(name, ItemsType, out error);
        }

        /// <summary>Tells whether the name is free and well formed for an item of the type.</summary>
        protected bool IsValidName(string name, Type type, out string error)
        {
            if (!Utils.IsSyntacticallyValidName(name, type, out error))
            {
                return false;
            }
            if (ContainsName(name))
            {
                error = SR.Collections_NameIsNotUnique(name, ItemsType.Name);
                return false;
            }
            return true;
        }

        /// <summary>Checks ID and name as well.</summary>
        public override bool CanAdd(ModelComponent item, out string error)
        {
            if (!base.CanAdd(item, out error))
            {
                return false;
            }
            NamedComponent named = item as NamedComponent;
            if (named != null && named.name != null && BaseGetByName(named.name, false) != null)
            {
                error = SR.Collections_NameIsNotUnique(named.name, ItemsType.Name);
                return false;
            }
            return true;
        }

        /// <summary>Tells whether an item has the name (case does not count).</summary>
        public bool ContainsName(string name)
        {
            return BaseGetByName(name, false) != null;
        }

        /// <summary>The item with the name, or null.</summary>
        protected NamedComponent BaseGetByName(string name)
        {
            return BaseGetByName(name, false);
        }

        /// <summary>The item with the name; null or an exception when there is none.</summary>
        protected NamedComponent BaseGetByName(string name, bool throwIfNotFound)
        {
            foreach (NamedComponent item in this)
            {
                if (string.Compare(item.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return item;
                }
            }
            if (throwIfNotFound)
            {
                throw Utils.CreateItemNotFoundException(name, "Name", ItemsType.Name);
            }
            return null;
        }

        /// <summary>A name not yet used, made from the item type's name.</summary>
        public string GetNewName()
        {
            return GetNewName(ItemsType.Name);
        }

        /// <summary>A name not yet used, made from the prefix.</summary>
        public string GetNewName(string prefix)
        {
            StringGenerator generator = new StringGenerator(prefix, 100);
            string name = prefix;
            while (BaseGetByName(name, false) != null)
            {
                name = generator.Next;
            }
            return name;
        }

        /// <summary>An ID not yet used, made from the item type's name.</summary>
        public string GetNewID()
        {
            return GetNewID(ItemsType.Name);
        }

        /// <summary>An ID not yet used, made from the name.</summary>
        public string GetNewID(string name)
        {
            string prefix = Utils.GetSyntacticallyValidID(name == null ? ItemsType.Name : name);
            StringGenerator generator = new StringGenerator(prefix, 100);
            string id = prefix;
            while (IndexOf(id) >= 0)
            {
                id = generator.Next;
            }
            return id;
        }
    }
}
