// Stand-in for the AMO core (Microsoft.AnalysisServices): MajorObjectCollection, the base of the collections of major objects.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>A collection of major objects; new items are made from the item type.</summary>
    public abstract class MajorObjectCollection : NamedComponentCollection
    {
        /// <summary>Creates a collection owned by the parent.</summary>
        protected MajorObjectCollection(IModelComponent parent) : base(parent)
        {
        }

        /// <summary>Tells whether the items may be read before their bodies.</summary>
        protected virtual bool Preloadable
        {
            get { return false; }
        }

        /// <summary>Makes an item of the type whose ID and name are the key, and adds it.</summary>
        protected MajorObject AddNew(string key, Type type)
        {
            return AddNew(key, key, type);
        }

        /// <summary>Makes an item of the type with the name and the key as ID, and adds it.</summary>
        protected MajorObject AddNew(string name, string key, Type type)
        {
            MajorObject item = (MajorObject)Activator.CreateInstance(type);
            item.name = name;
            item.id = key;
            base.Add(item);
            return item;
        }

        /// <summary>Removes the item with cleanUp.</summary>
        public void Remove(MajorObject item)
        {
            base.Remove(item, true);
        }
    }
}
