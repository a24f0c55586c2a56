using System;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// The definitions of cell level read/write/read-write, and expression based rights to the cubes<see cref="CubePermission.CellPermissions"/> property.
    /// </summary>
    [Guid("6EDCDAFE-1E72-405b-9AA5-1494A78A207E")]
    public sealed class CellPermissionCollection : ModelComponentCollection
    {
        /// <summary>
        /// Only a CubePermission can create this collection. Items are keyed by the string form of
        /// their Access, the same as CellPermission.KeyForCollection.
        /// </summary>
        internal CellPermissionCollection(CubePermission parent) : base(parent) { }

        /// <summary>
        /// Adds a CellPermission to the end of the collection.
        /// </summary>
        /// <param name="item">The CellPermission to be added to the end of the collection.</param>
        /// <returns>the zero based index of the location where item was placed in the collection</returns>
        /// <seealso cref="Insert"/>
        public int Add(CellPermission item)
        {
            return base.Add(item);
        }

        /// <summary>
        /// Adds and returns a CellPermission to the end of the collection.
        /// </summary>
        /// <param name="access">One of the CellPermissionAccess enumeration values.</param>
        /// <returns>The CellPermission to be added to the end of the collection.</returns>
        /// <seealso cref="Add"/>
        /// <seealso cref="Insert"/>
        public CellPermission Add(CellPermissionAccess access) 
        {
            CellPermission cellPermission = new CellPermission(access);
            // Routes through the typed Add so the same rules apply. The returned index is dropped
            // in favour of the created object.
            Add(cellPermission);
            return  cellPermission;        
        }

        /// <summary>
        /// Determines whether a specific CellPermission item is contained in the collection.
        /// </summary>
        /// <param name="item">The CellPermission object to locate in the collection.</param>
        /// <returns>true if item is found in the collection; otherwise, false.</returns>
        public new bool Contains(CellPermission item)
        {
            // Hides the untyped base member to give a typed signature. The behaviour is the
            // base's, as it is for the other new members here.
            return base.Contains(item);
        }

        /// <summary>
        /// Determines whether a specific CellPermissionAccess object is contained in the collection.
        /// </summary>
        /// <param name="access">One of the CellPermissionAccess enumeration values to locate in the collection.</param>
        /// <returns>true if item is found in the collection; otherwise, false.</returns>
        /// <seealso cref="Item(CellPermissionAccess)"/>
        public bool Contains(CellPermissionAccess access)
        {
            // Lookups by access use the key string access.ToString(), matching how each item
            // reports its key.
            return Contains(access.ToString());
        }

        /// <summary>
        /// Searches for the specified CellPermission object and returns the first corresponding item.
        /// </summary>
        /// <param name="access">One of the CellPermissionAccess enumeration values to locate in the collection.</param>
        /// <returns>The CellPermission if found, <see langword="null"/> if not found.</returns>
        /// <seealso cref="Item(CellPermissionAccess)"/>
        public CellPermission Find(CellPermissionAccess access)
        {
            // False makes a missing access return null instead of throwing. The access indexer
            // passes true, so the two differ here.
            return (CellPermission) GetItem(access.ToString(), false, null);
        }

        /// <summary>
        /// Searches for the specified item and returns the zero-based index of the first occurrence within.
        /// </summary>
        /// <param name="item">The CellPermission object to locate in the collection.</param>
        /// <returns>The zero-based index of item in the collection if found; otherwise, -1.</returns>
        public new int IndexOf(CellPermission item)
        {
            return base.IndexOf(item);
        }
        
        /// <summary>
        /// Searches for the specified CellPermissionAccess object and returns the zero-based index of the first occurrence within.
        /// </summary>
        /// <param name="access">One of the CellPermissionAccess enumeration values to locate in the collection.</param>
        /// <returns>The zero-based index of item in the collection if found; otherwise, -1.</returns>
        /// <seealso cref="Item(CellPermissionAccess)"/>
        public int IndexOf(CellPermissionAccess access)
        {
            return IndexOf(access.ToString());
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="item">The CellPermission object to insert.</param>
        /// <seealso cref="Add"/>
        public new void Insert(int index, CellPermission item)
        {
            base.Insert(index, item);
        }

        /// <summary>
        /// Adds and returns a CellPermissionAccess object to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="access">One of the CellPermissionAccess enumeration values to insert.</param>
        /// <returns>The CellPermissionAccess object that was added to the collection</returns>
        /// <seealso cref="Add"/>
        /// <seealso cref="Insert"/>
        public CellPermission Insert(int index, CellPermissionAccess access) 
        {
            // The bounds are checked before the CellPermission is created. Count is allowed and
            // appends: with 2 items, index 2 is valid and 3 throws.
            if (index < 0 || index > Count) 
                throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);

            CellPermission cellPermission = new CellPermission(access);
            // A newly created item has no owning collection, so setting Access in its constructor
            // never conflicts with this insert.
            Insert(index, cellPermission);
            return cellPermission;
        }

        /// <summary>
        /// Moves the specified CellPermission to a new location within the collection given its item object.
        /// </summary>
        /// <param name="item">The CellPermission to be moved within the collection</param>
        /// <param name="toIndex">The destination zero based index of the CellPermission being moved.</param>
        public new void Move(CellPermission item, int toIndex) 
        {
            base.Move(item, toIndex);
        }
        /// <summary>
        /// Moves the CellPermission at the specified location in the collection to a new location
        /// </summary>
        /// <param name="fromIndex">The index of the CellPermission to move</param>
        /// <param name="toIndex">The destination zero based index of the CellPermission being moved.</param>
        /// <returns>The object that was moved</returns>
        public new CellPermission Move(int fromIndex, int toIndex) 
        {
            return (CellPermission) base.Move(fromIndex, toIndex);
        }

        /// <summary>
        /// Moves the specified CellPermission to a new location within the collection given its CellPermissionAccess enum value.
        /// </summary>
        /// <param name="access">One of the CellPermissionAccess enumeration values.</param>
        /// <param name="toIndex">The destination zero based index of the CellPermission being moved.</param>
        /// <returns>The object that was moved</returns>
        /// <seealso cref="Item(CellPermissionAccess)"/>
        public CellPermission Move(CellPermissionAccess access, int toIndex) 
        {
            string str = access.ToString();
            // No string overload is declared in this class, so this calls the base Move by key;
            // the cast relies on ItemsType.
            return (CellPermission) Move(str, toIndex);
        }

        /// <summary>
        /// Removes the specified CellPermission from the collection.
        /// </summary>
        /// <param name="item">The CellPermission to be removed</param>
        public new void Remove(CellPermission item) 
        {
            // Single-argument removals always request clean-up of dependent referenced objects.
            // Use the two-argument overloads to choose.
            Remove(item, true);
        } 

        /// <summary>
        /// Removes the CellPermission from the collection that is the definition for the CellPermissionAccess enumeration value
        /// </summary>
        /// <param name="access">One of the CellPermissionAccess enumeration values.</param>
        public void Remove(CellPermissionAccess access) 
        {
            // Removes the item by key, converting the enum to its string name, with clean-up
            // requested.
            Remove(access.ToString(), true);
        } 

        /// <summary>
        /// Removes the specified CellPermission from the collection.
        /// </summary>
        /// <param name="item">The CellPermission to be removed.</param>
        /// <param name="cleanUp">Whether to clean up dependent referenced objects upon object removal from a collection.</param>
        public new void Remove(CellPermission item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>
        /// Removes the specified CellPermissionAccess from the collection.
        /// </summary>
        /// <param name="access">One of the CellPermissionAccess enumeration values.</param>
        /// <param name="cleanUp">Whether to clean up dependent referenced objects upon object removal from a collection.</param>
        public void Remove(CellPermissionAccess access, bool cleanUp) 
        {
            // Converts the enum to the same key string that CellPermission.KeyForCollection
            // produces.
            string str = access.ToString();
            Remove(str, cleanUp);
        } 

        #region Properties

        /// <summary>
        /// Gets the CellPermission at the specified index.
        /// </summary>
        new public CellPermission this[int index]
        {
            get
            {
                return (CellPermission) base[index];
            }
        }

        /// <summary>
        /// Gets the CellPermission by searching the collection for the matching CellPermissionAccess object.
        /// </summary>
        /// <returns>The CellPermission if found; otherwise <see langword="null"/></returns>
        /// <seealso cref="Contains(CellPermissionAccess)"/>
        /// <seealso cref="IndexOf(CellPermissionAccess)"/>
        /// <seealso cref="Add(CellPermissionAccess)"/>
        /// <seealso cref="Insert(int, CellPermissionAccess)"/>
        /// <seealso cref="Remove(CellPermissionAccess)"/>
        /// <seealso cref="Move(CellPermission, int)"/>
        public CellPermission this[CellPermissionAccess access] 
        {
            get 
            {
                // Passes true where Find passes false, so the indexer and Find differ on a missing
                // access. "Access" names the key property.
                return (CellPermission) GetItem(access.ToString(), true, "Access");
            }
        }

        /// <summary>
        /// Declares the item type for the base collection. It must agree with the casts to
        /// CellPermission in this class.
        /// </summary>
        protected override Type ItemsType
        {
            get
            {
                return typeof(CellPermission);
            }
        }
        #endregion
    }
}
