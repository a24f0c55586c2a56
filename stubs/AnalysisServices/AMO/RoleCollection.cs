// Stand-in for the AMO core (Microsoft.AnalysisServices): RoleCollection, the roles of a database or a server.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The roles of a database or a server.</summary>
    public sealed class RoleCollection : MajorObjectCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal RoleCollection(IModelComponent parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public new int Add(Role item)
        {
            return base.Add(item);
        }

        /// <summary>Makes an item with a new ID and the name, and adds it.</summary>
        public new Role Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        /// <summary>Makes an item with the name and the ID, and adds it.</summary>
        public Role Add(string name, string id)
        {
            Role item = new Role(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(Role item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(Role item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(Role item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new Role this[int index]
        {
            get { return (Role)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public Role Find(string id)
        {
            return (Role)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public Role this[string id]
        {
            get { return (Role)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public Role FindByName(string name)
        {
            return (Role)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public Role GetByName(string name)
        {
            return (Role)BaseGetByName(name, true);
        }

        protected override Type ItemsType
        {
            get { return typeof(Role); }
        }
    }
}
