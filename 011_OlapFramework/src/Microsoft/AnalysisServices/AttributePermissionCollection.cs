/*
 * Typed collection of AttributePermission objects, owned by a CubeDimensionPermission or a
 * DimensionPermission and keyed by attribute ID. Members forward to ModelComponentCollection and
 * cast its results to AttributePermission. The overloads that take an attribute ID construct the
 * AttributePermission themselves. No overload generates an ID, since the key is the attribute ID
 * the caller supplies.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    [Guid("3517FE9E-6FB8-47f2-ADB3-AAE9F15D865B")]
    public sealed class AttributePermissionCollection : ModelComponentCollection
    {
        internal AttributePermissionCollection(CubeDimensionPermission parent) : base(parent)
        {
        }

        internal AttributePermissionCollection(DimensionPermission parent) : base(parent)
        {
        }

        public int Add(AttributePermission item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// The new permission receives its AttributeID in the constructor, before it joins the
        /// collection, so the AttributeID setter's in-collection guard does not apply to it.
        /// </summary>
        public AttributePermission Add(string attributeId)
        {
            AttributePermission permission = new AttributePermission(attributeId);
            base.Add(permission);
            return permission;
        }

        public bool Contains(AttributePermission item)
        {
            return base.Contains(item);
        }

        public bool Contains(string attributeId)
        {
            return base.Contains(attributeId);
        }

        /// <summary>
        /// Passes false and no property name, where the string indexer passes true and
        /// "AttributeID".
        /// </summary>
        public AttributePermission Find(string attributeId)
        {
            return (AttributePermission)GetItem(attributeId, false, null);
        }

        public int IndexOf(AttributePermission item)
        {
            return base.IndexOf(item);
        }

        public int IndexOf(string attributeId)
        {
            return base.IndexOf(attributeId);
        }

        /// <summary>
        /// This overload does no range check of its own and passes the index straight to the base
        /// Insert.
        /// </summary>
        public void Insert(int index, AttributePermission item)
        {
            base.Insert(index, item);
        }

        /// <summary>
        /// An index equal to Count places the item at the end. The range is checked before the
        /// permission is created, so an out-of-range index creates nothing.
        /// </summary>
        public AttributePermission Insert(int index, string attributeId)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            AttributePermission permission = new AttributePermission(attributeId);
            base.Insert(index, permission);
            return permission;
        }

        public void Move(AttributePermission item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        public AttributePermission Move(int fromIndex, int toIndex)
        {
            return (AttributePermission)base.Move(fromIndex, toIndex);
        }

        public AttributePermission Move(string attributeId, int toIndex)
        {
            return (AttributePermission)base.Move(attributeId, toIndex);
        }

        /// <summary>
        /// The removal overloads without an explicit flag pass cleanUp as true.
        /// </summary>
        public void Remove(AttributePermission item)
        {
            base.Remove(item, true);
        }

        public void Remove(string attributeId)
        {
            base.Remove(attributeId, true);
        }

        public void Remove(AttributePermission item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        public void Remove(string attributeId, bool cleanUp)
        {
            base.Remove(attributeId, cleanUp);
        }

        public AttributePermission this[int index]
        {
            get { return (AttributePermission)base[index]; }
        }

        public AttributePermission this[string attributeId]
        {
            get { return (AttributePermission)GetItem(attributeId, true, "AttributeID"); }
        }

        /// <summary>
        /// Tells the base collection which element type it holds.
        /// </summary>
        protected override Type ItemsType
        {
            get { return typeof(AttributePermission); }
        }
    }
}
