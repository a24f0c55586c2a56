/*
 * Typed wrapper over MajorObjectCollection that holds the assemblies of a Database or a Server.
 * Each member either forwards to the base collection or casts its untyped result to Assembly. The
 * overloads that take only a name, or nothing at all, build a ClrAssembly and fill the missing
 * name and ID from GetNewName and GetNewID before adding or inserting it. Items are addressed by
 * ID in Contains, Find, IndexOf, Move, Remove and the string indexer, and by name only in
 * FindByName and GetByName.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    [Guid("33C44057-2AED-4991-B2F3-A3ED6550C67C")]
    public sealed class AssemblyCollection : MajorObjectCollection
    {
        internal AssemblyCollection(Database parent) : base(parent)
        {
        }

        internal AssemblyCollection(Server parent) : base(parent)
        {
        }

        /// <summary>
        /// The name is generated first and a separate new ID after it, and the pair is then handed
        /// to Add(string, string).
        /// </summary>
        public ClrAssembly Add()
        {
            string name = GetNewName();
            return Add(name, GetNewID());
        }

        /// <summary>
        /// Accepts any Assembly, not only a ClrAssembly, and returns the index that the base
        /// collection reports.
        /// </summary>
        public int Add(Assembly item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// Here the ID comes from GetNewID called with the given name, while the parameterless Add
        /// calls GetNewID with no argument.
        /// </summary>
        public ClrAssembly Add(string name)
        {
            return Add(name, GetNewID(name));
        }

        public ClrAssembly Add(string name, string id)
        {
            ClrAssembly assembly = new ClrAssembly(name, id);
            base.Add(assembly);
            return assembly;
        }

        public bool Contains(Assembly item)
        {
            return base.Contains(item);
        }

        public bool Contains(string id)
        {
            return base.Contains(id);
        }

        /// <summary>
        /// Passes false as the second argument and null as the third, where the string indexer
        /// passes true and "ID".
        /// </summary>
        public Assembly Find(string id)
        {
            return (Assembly)GetItem(id, false, null);
        }

        /// <summary>
        /// FindByName and GetByName differ only in the flag they pass to BaseGetByName: false here,
        /// true in GetByName.
        /// </summary>
        public Assembly FindByName(string name)
        {
            return (Assembly)BaseGetByName(name, false);
        }

        public Assembly GetByName(string name)
        {
            return (Assembly)BaseGetByName(name, true);
        }

        public int IndexOf(Assembly item)
        {
            return base.IndexOf(item);
        }

        public int IndexOf(string id)
        {
            return base.IndexOf(id);
        }

        /// <summary>
        /// An index equal to Count is accepted and places the item at the end. The range is checked
        /// before any name or ID is generated.
        /// </summary>
        public ClrAssembly Insert(int index)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return Insert(index, GetNewName(), GetNewID());
        }

        /// <summary>
        /// This overload does no range check of its own and passes the index straight to the base
        /// Insert.
        /// </summary>
        public void Insert(int index, Assembly item)
        {
            base.Insert(index, item);
        }

        public ClrAssembly Insert(int index, string name)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return Insert(index, name, GetNewID(name));
        }

        public ClrAssembly Insert(int index, string name, string id)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            ClrAssembly assembly = new ClrAssembly(name, id);
            base.Insert(index, assembly);
            return assembly;
        }

        public void Move(Assembly item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        public Assembly Move(int fromIndex, int toIndex)
        {
            return (Assembly)base.Move(fromIndex, toIndex);
        }

        public Assembly Move(string id, int toIndex)
        {
            return (Assembly)base.Move(id, toIndex);
        }

        /// <summary>
        /// The removal overloads without an explicit flag pass cleanUp as true.
        /// </summary>
        public void Remove(Assembly item)
        {
            base.Remove(item, true);
        }

        public void Remove(string id)
        {
            base.Remove(id, true);
        }

        public void Remove(Assembly item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        public void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        public Assembly this[int index]
        {
            get { return (Assembly)base[index]; }
        }

        public Assembly this[string id]
        {
            get { return (Assembly)GetItem(id, true, "ID"); }
        }

        protected override Type ItemsType
        {
            get { return typeof(Assembly); }
        }
    }
}
