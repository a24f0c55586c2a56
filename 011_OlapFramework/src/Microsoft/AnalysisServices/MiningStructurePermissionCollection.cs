/*
 * Holds the permissions defined on one mining structure and exposes typed wrappers over the base
 * major-object collection. The Add and Insert overloads that take a role ID build a new
 * permission, generating a name and ID when they are not given. Lookups work by ID, by name or by
 * role. The role lookups scan the items in order and return the first one whose RoleID matches.
 */
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Runtime.InteropServices; // for GuidAttribute

    [
    Guid("FDBC5786-386B-4371-8C83-9182698FDF87"),
    ]
    public sealed class MiningStructurePermissionCollection : MajorObjectCollection
    {
        internal MiningStructurePermissionCollection(MiningStructure parent) : base(parent) { }

        public int Add(MiningStructurePermission item) { return base.Add(item); }
        /// <summary>
        /// Both the name and the ID are generated. The two-argument overload instead derives the ID
        /// from the given name.
        /// </summary>
        public MiningStructurePermission Add(string roleId) { return Add(roleId, GetNewName(), GetNewID()); }
        public MiningStructurePermission Add(string roleId, string name) { return Add(roleId, name, GetNewID(name)); }
        public MiningStructurePermission Add(string roleId, string name, string id)
        {
            MiningStructurePermission item = new MiningStructurePermission(roleId, name, id);
            base.Add(item);
            return item;
        }
        public bool Contains(MiningStructurePermission item) { return Contains((IModelComponent) item); }
        public bool Contains(string id) { return base.Contains(id); }
        public MiningStructurePermission Find(string id) { return (MiningStructurePermission) this.GetItem(id, false, null); }
        public MiningStructurePermission FindByName(string name) { return (MiningStructurePermission) base.BaseGetByName(name, false); }
        /// <summary>
        /// Returns null when roleId is null or no item matches. IDs are compared with
        /// Utils.AreIDsEqual rather than plain string equality.
        /// </summary>
        public MiningStructurePermission FindByRole(string roleId) 
        { 
            if (null != roleId)
            {
                foreach (MiningStructurePermission miningStructurePermission in this)
                {
                    if (Utils.AreIDsEqual(miningStructurePermission.RoleID, roleId))
                    {
                        return miningStructurePermission;
                    }
                }
            }
            return null;
        }
        public MiningStructurePermission GetByName(string name) { return (MiningStructurePermission) base.BaseGetByName(name, true); }
        /// <summary>
        /// Uses the same scan as FindByRole, but a missing match, including a null roleId, throws
        /// an item-not-found exception naming RoleID.
        /// </summary>
        public MiningStructurePermission GetByRole(string roleId) 
        { 
            if (null != roleId)
            {
                foreach (MiningStructurePermission miningStructurePermission in this)
                {
                    if (Utils.AreIDsEqual(miningStructurePermission.RoleID, roleId))
                    {
                        return miningStructurePermission;
                    }
                }
            }
            throw Utils.CreateItemNotFoundException(roleId, "RoleID", typeof(MiningStructurePermission).Name);
        }
        public int IndexOf(MiningStructurePermission item) { return IndexOf((IModelComponent) item); }
        public int IndexOf(string id) { return base.IndexOf(id); }
        public void Insert(int index, MiningStructurePermission item) { base.Insert(index, item); }
        /// <summary>
        /// The index may equal Count, which appends. The range is checked before a name and ID are
        /// generated, so a bad index fails here without generating either.
        /// </summary>
        public MiningStructurePermission Insert(int index, string roleId) { if ((index < 0) || (index > this.Count)) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException); return Insert(index, roleId, GetNewName(), GetNewID()); }
        public MiningStructurePermission Insert(int index, string roleId, string name) { if ((index < 0) || (index > this.Count)) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException); return Insert(index, roleId, name, GetNewID(name)); }
        /// <summary>
        /// The range is checked again because this overload can be called directly.
        /// </summary>
        public MiningStructurePermission Insert(int index, string roleId, string name, string id) 
        {
            if ((index < 0) || (index > this.Count))
            {
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException); 
            }

            MiningStructurePermission miningStructurePermission = new MiningStructurePermission(roleId, name, id);
            base.Insert(index, miningStructurePermission);
            return miningStructurePermission;
        }
        public void Move(MiningStructurePermission item, int toIndex) { base.Move(item, toIndex); }
        public MiningStructurePermission Move(int fromIndex, int toIndex) { return (MiningStructurePermission) base.Move(fromIndex, toIndex); }
        public MiningStructurePermission Move(string id, int toIndex) { return (MiningStructurePermission) base.Move(id, toIndex); }
        /// <summary>
        /// The overloads without a cleanUp argument pass true to the base Remove.
        /// </summary>
        public void Remove(MiningStructurePermission item) { base.Remove(item, true); }
        public void Remove(string id) { base.Remove(id, true); }
        public void Remove(MiningStructurePermission item, bool cleanUp) { base.Remove(item, cleanUp); }
        public void Remove(string id, bool cleanUp) { base.Remove(id, cleanUp); }

        public MiningStructurePermission this[int index] { get { return (MiningStructurePermission) base[index]; } }
        /// <summary>
        /// Unlike Find, this indexer passes true and the "ID" label to GetItem.
        /// </summary>
        public MiningStructurePermission this[string id] { get { return (MiningStructurePermission) this.GetItem(id, true, "ID"); } }

        /// <summary>
        /// Tells the base collection which element type its items have.
        /// </summary>
        protected override System.Type ItemsType { get { return typeof(MiningStructurePermission); } }
    }
}
