// Stand-in for the AMO core (Microsoft.AnalysisServices): DataSourcePermissionCollection, the permissions of the roles on a data source.
namespace Microsoft.AnalysisServices
{
    using System;

    /// <summary>The permissions of the roles on a data source.</summary>
    public sealed class DataSourcePermissionCollection : MajorObjectCollection
    {
        /// <summary>Creates the collection owned by the parent.</summary>
        internal DataSourcePermissionCollection(DataSource parent) : base(parent)
        {
        }

        /// <summary>Adds the item at the end; returns its index.</summary>
        public new int Add(DataSourcePermission item)
        {
            return base.Add(item);
        }

        /// <summary>Makes a permission of the role with a new name and ID, and adds it.</summary>
        public new DataSourcePermission Add(string roleId)
        {
            return Add(roleId, GetNewName(), GetNewID());
        }

        /// <summary>Makes a permission of the role with the name and the ID, and adds it.</summary>
        public DataSourcePermission Add(string roleId, string name, string id)
        {
            DataSourcePermission item = new DataSourcePermission(roleId, name, id);
            base.Add(item);
            return item;
        }

        /// <summary>Tells whether the item is in the collection.</summary>
        public bool Contains(DataSourcePermission item)
        {
            return base.Contains(item);
        }

        /// <summary>The index of the item, or -1.</summary>
        public int IndexOf(DataSourcePermission item)
        {
            return base.IndexOf(item);
        }

        /// <summary>Removes the item.</summary>
        public void Remove(DataSourcePermission item)
        {
            base.Remove(item, true);
        }

        /// <summary>Removes the item with the ID.</summary>
        public new void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>The item at the index.</summary>
        public new DataSourcePermission this[int index]
        {
            get { return (DataSourcePermission)base[index]; }
        }

        /// <summary>The item with the ID, or null.</summary>
        public DataSourcePermission Find(string id)
        {
            return (DataSourcePermission)GetItem(id, false, null);
        }

        /// <summary>The item with the ID; an exception when there is none.</summary>
        public DataSourcePermission this[string id]
        {
            get { return (DataSourcePermission)GetItem(id, true, "ID"); }
        }

        /// <summary>The item with the name, or null.</summary>
        public DataSourcePermission FindByName(string name)
        {
            return (DataSourcePermission)BaseGetByName(name, false);
        }

        /// <summary>The item with the name; an exception when there is none.</summary>
        public DataSourcePermission GetByName(string name)
        {
            return (DataSourcePermission)BaseGetByName(name, true);
        }

        /// <summary>The permission of the role, or null.</summary>
        public DataSourcePermission FindByRole(string roleId)
        {
            foreach (DataSourcePermission item in this)
            {
                if (Utils.AreIDsEqual(item.RoleID, roleId))
                {
                    return item;
                }
            }
            return null;
        }

        protected override Type ItemsType
        {
            get { return typeof(DataSourcePermission); }
        }
    }
}
