using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    ///     A collection of CubeAttibute objects.
    /// </summary>
    /// <seealso cref='CubeAttribute'/>
    /// <seealso cref='CubeDimension'/>
    [Guid("7AFAFBB0-E563-40ea-85CF-BF2B01272ABA")]
    public sealed class CubeAttributeCollection : ModelComponentCollection
    {
        /// <summary>
        /// Internal, so only library code creates this collection, and always with the owning
        /// CubeDimension as its parent.
        /// </summary>
        internal CubeAttributeCollection(CubeDimension parent) : 
                    base(parent)
        {
        }

        /// <summary>
        ///     Add an object to the end of the collection. (Inherited from ModelComponent.)
        /// </summary>
        /// <returns>
        ///     Returns the index of the new item in the sorted collection.
        /// </returns>
        /// <param name='item'>Instance of item to add</param>
        /// <seealso cref="ModelComponent"/>
        /// <seealso cref="ModelComponentCollection.Move(int,int)"/>
        /// <seealso cref="ModelComponentCollection.Move(IModelComponent,int)"/>
        /// <seealso cref="ModelComponentCollection.Insert(int,IModelComponent)"/>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	Collection already contains an item with the same ID.
        /// </exception>
        public new int Add(CubeAttribute item)
        {
            // Hides the base Add with a typed overload, so the compiler accepts only CubeAttribute
            // items here. The returned index is whatever the base reports.
            return base.Add(item);
        }

        /// <summary>
        ///     Create an attribute with a new ID and NameColumn and then add it to the collection.
        ///     Uses the default object initializer, binding the new object to the attributeId's column in a table with the same ID as the table containing the attributeID column.
        /// </summary>
        /// <returns>
        ///     Returns the new object.
        /// </returns>
        /// <param name='attributeId'>ID of table and column to bind to. ID should not contain a ':'.</param>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	attributeId was invalid.
        ///     o	attributeId contains a ':'.
        ///     o	Collection already contains an item with the same ID.
        /// </exception>
        public CubeAttribute Add(string attributeId)
        {
            // The attribute is built before it is added. The index from base.Add is discarded;
            // callers get the object back and can find its position with IndexOf.
            CubeAttribute attribute = new CubeAttribute(attributeId);
            base.Add(attribute);
            return attribute;
        }

        /// <summary>
        ///     Returns true if item was found in the collection, otherwise returns false.
        /// </summary>
        /// <param name='item'>Item to compare</param>
        public new bool Contains(CubeAttribute item)
        {
            return base.Contains(item);
        }

        /// <summary>
        ///     Returns true if item was found in the collection, otherwise returns false.
        /// </summary>
        /// <param name='attributeId'>item Key to look for</param>
        public bool Contains(string attributeId)
        {
            return base.Contains(attributeId);
        }

        /// <summary>
        ///     Returns the item with the specified AttributeID from the collection or null if it was not found.
        /// </summary>
        /// <param name='attributeId'>Id of the item</param>
        public CubeAttribute Find(string attributeId)
        {
            // Passing false asks for a lookup that returns null for an unknown ID. The string
            // indexer passes true with "AttributeID" instead.
            return (CubeAttribute)GetItem(attributeId, false, null);
        }

        /// <summary>
        ///     Get the index of an item with the same key as the specified object
        /// </summary>
        /// <param name='item'>Object with Key to look for</param>
        public new int IndexOf(CubeAttribute item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        ///     Get the index of an item with the specified attributeId.
        /// </summary>
        /// <param name='attributeId'>ID of object to look for</param>
        public int IndexOf(string attributeId)
        {
            return base.IndexOf(attributeId);
        }

        /// <summary>
        ///     Insert an object into the collection at the same index as the underlying item index.
        ///     This method should be used by Analysis Services engine and clients use the more consistent
        ///     AddNew or Add methods.
        /// </summary>
        /// <param name='item'>Item to add</param>
        /// <seealso cref="Add(CubeAttribute)"/>"/>
        /// <seealso cref="AddNew"/>"/>
        public new void Insert(int index, CubeAttribute item)
        {
            // The index goes straight to the base. Unlike Insert(int, string), this class makes no
            // range check of its own here.
            base.Insert(index, item);
        }

        /// <summary>
        ///     Insert an attribute with the specified attributeID at the specified index.
        ///     Uses the default object initializer, binding the new object to the attributeId's column in a table with the same ID as the table containing the attributeID column.
        /// </summary>
        /// <returns>
        ///     Returns the new object.
        /// </returns>
        /// <param name='index'>Index to add the new item at.</param>
        /// <param name='attributeId'>ID of table and column to bind to. ID should not contain a ':'.</param>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	attributeId was invalid.
        ///     o	attributeId contains a ':'.
        ///     o	Collection already contains an item with the same ID.
        /// </exception>
        public CubeAttribute Insert(int index, string attributeId)
        {
            // Checked before the attribute is constructed, so a bad index creates nothing and
            // leaves the collection unchanged. Index Count is valid and appends: with 3 items, 3
            // is accepted and 4 throws.
            if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            // Built from attributeId alone; the new object is returned so the caller can configure
            // it further.
            CubeAttribute attribute = new CubeAttribute(attributeId);
            base.Insert(index, attribute);
            return attribute;
        }

        /// <summary>
        ///     Move an item within the collection. (Inherited from ModelComponent.)
        /// </summary>
        /// <param name='item'>Instance of item to move</param>
        /// <param name='toIndex'>Index to move the item to</param>
        /// <seealso cref="ModelComponent"/>
        public new void Move(CubeAttribute item, int toIndex)
        {
            base.Move(item, toIndex);
        }

        /// <summary>
        ///     Move an item within the collection.
        /// </summary>
        /// <returns>
        ///     Returns the moved item.
        /// </returns>
        /// <param name='fromIndex'>Index of item to move</param>
        /// <param name='toIndex'>Index to move the item to</param>
        /// <seealso cref="ModelComponent"/>
        public new CubeAttribute Move(int fromIndex, int toIndex)
        {
            return (CubeAttribute)base.Move(fromIndex, toIndex);
        }

        /// <summary>
        ///     Move an item within the collection.
        /// </summary>
        /// <returns>
        ///     Returns the moved item.
        /// </returns>
        /// <param name='attributeId'>ID of item to move</param>
        /// <param name='toIndex'>Index to move the item to</param>
        /// <seealso cref="ModelComponent"/>
        public CubeAttribute Move(string attributeId, int toIndex)
        {
            return (CubeAttribute)base.Move(attributeId, toIndex);
        }

        /// <summary>
        ///     Remove an object from the collection and calls a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='item'>Item to remove</param>
        /// <seealso cref="Remove(int) "/>
        /// <seealso cref="Remove(IModelComponent, bool)"/>
        /// <seealso cref="Remove(string, bool)"/>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	Collection is read only.
        /// </exception>
        public new void Remove(CubeAttribute item)
        {
            // This overload always passes cleanUp true, so the removed attribute has its
            // references cleared. Use Remove(item, false) to skip that step.
            base.Remove(item, true);
        }
 
        /// <summary>
        ///     Remove an object from the collection and calls a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='attributeId'>ID of item to remove</param>
        /// <seealso cref="Remove(int) "/>
        /// <seealso cref="Remove(IModelComponent, bool)"/>
        /// <seealso cref="Remove(string, bool)"/>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	Collection is read only.
        /// </exception>
        public void Remove(string attributeId)
        {
            // Same as Remove(CubeAttribute): cleanUp is always true here.
            base.Remove(attributeId, true);
        }

        /// <summary>
        ///     Remove an object from the collection, optionally call a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='item'>Item to remove</param>
        /// <param name='cleanUp'>Call CleanUp</param>
        /// <seealso cref="Remove(int) "/>
        public new void Remove(CubeAttribute item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>
        ///     Remove an object from the collection, optionally call a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='attributeId'>ID of item to remove</param>
        /// <param name='cleanUp'>Call CleanUp</param>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	Collection is read only.
        /// </exception>
        public void Remove(string attributeId, bool cleanUp)
        {
            base.Remove(attributeId, cleanUp);
        }

        /// <summary>
        ///    Indexer to get items by ordinal index.
        /// </summary>
        new public CubeAttribute this[int index]
        {
            get
            {
                // The cast matches ItemsType, which declares CubeAttribute as this collection's
                // item type.
                return (CubeAttribute)base[index];
            }
        }

        /// <summary>
        ///    Indexer to get items by ID.
        /// </summary>
        public CubeAttribute this[string attributeId]
        {
            get
            {
                // Unlike Find, this passes true, so a missing ID is not returned as null.
                // "AttributeID" names the key for the base lookup.
                return (CubeAttribute)GetItem(attributeId, true, "AttributeID");
            }
        }


        /// <summary>
        ///     Implementation of abstract property from MajorObjectCollection as type specific property.
        ///     Type of items in this collection.
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                // The base collection uses this to know which item type it holds.
                return typeof(CubeAttribute);
            }
        }
    }
}
