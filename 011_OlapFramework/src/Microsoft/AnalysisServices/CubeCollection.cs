using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    ///     Strongly typed collection of Cube objects.
    /// </summary>
    [Guid("82327F54-5B82-44ee-A417-FE0CB6C54324")]
    public sealed class CubeCollection : MajorObjectCollection
    {
        /// <summary>
        /// Internal; the parent is always the owning Database, which the validation methods below
        /// cast Parent back to.
        /// </summary>
        internal CubeCollection(Database parent) :
            base(parent)
        {
        }

        /// <summary>
        ///     Create an object with a new ID and Name (both guaranteed to be unique in the collection) and add it to the collection.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>Returns the new object.</returns>
        public Cube Add()
        {
            // The name and ID are generated separately. Note the argument order of Add(name, id):
            // name comes first.
            string name = GetNewName();
            return Add(name, GetNewID());
        }

        /// <summary>
        ///     Add an object to the end of the collection. (Inherited from ModelComponent.)
        /// </summary>
        /// <returns>Returns the index of the new item in the collection.</returns>
        public new int Add(Cube item)
        {
            return base.Add(item);
        }

        /// <summary>
        ///     Create an object with a new ID and the specified Name and add it to the collection.
        ///     Both the ID and name must be unique to the collection.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>Returns the new object.</returns>
        public new Cube Add(string name)
        {
            // The ID is derived from the given name through GetNewID(name), not generated
            // independently.
            return Add(name, GetNewID(name));
        }

        /// <summary>
        ///     Create an object with the specified ID and Name and add it to the collection.
        ///     Both the ID and name must be unique to the collection.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>Returns the new object.</returns>
        public Cube Add(string name, string id)
        {
            // The index from base.Add is discarded and the new cube is returned instead.
            Cube item = new Cube(name, id);
            base.Add(item);
            return item;
        }

        /// <summary>
        ///     Create an object with a new ID and name (same as the key) and add it to the collection.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>Returns the new object.</returns>
        public new Cube AddNew(string key)
        {
            // typeof(Cube) tells the base which type to create, which makes the cast safe to rely
            // on.
            return (Cube)AddNew(key, typeof(Cube));
        }

        /// <summary>
        ///     Create an object with a new ID and the specified Name and add it to the collection.
        ///     Both the ID and name must be unique to the collection.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>Returns the new object.</returns>
        public new Cube AddNew(string name, string key)
        {
            return (Cube)AddNew(name, key, typeof(Cube));
        }

        /// <summary>
        ///     Check whether an object can be added or not.
        /// </summary>
        /// <returns>Returns true if object can be added, otherwise returns false.</returns>
        /// <seealso cref="CanAdd(ModelComponent, out string)"/>
        public override bool CanAdd(ModelComponent item, out string error)
        {
            Cube cube = item as Cube;
            // A cube still loading is accepted before any base or perspective check, with no
            // error. This lets script restore add objects that are not complete yet.
            if (cube != null && cube.internalState == MajorObjectState.Loading)
            {   // script restore does not check 
                error = null;
                return true;
            }
            // The base checks run before the type test, so their error message wins when both
            // would fail.
            if (!base.CanAdd(item, out error))
            {
                return false;
            }
            if (cube == null)
            {
                error = SR.Collections_AddingObjectOfInvalidType(item.GetType().Name);
                return false;
            }
            // With no parent database, the perspective checks are skipped and the item is
            // accepted.
            Database database = (Database)Parent;
            if (database != null)
            {
                // Accepted while the database itself is loading; error keeps what base.CanAdd set.
                if (database.internalState == MajorObjectState.Loading)
                {   // script restore does not check 
                    return true;
                }
                // The reference set is the first cube's PerspectiveCollection. An empty database
                // yields null, so there is nothing to compare against.
                PerspectiveCollection perspectives = database == null ? null : (database.Cubes.Count == 0 ? null : database.Cubes[0].Perspectives);
                if (perspectives == null)
                {   // server will evaluate on sync 
                    return true;
                }
                // Each perspective of the incoming cube must pass both the ID check and the name
                // check of that collection. The first failure stops the loop, and error holds its
                // reason.
                foreach (Perspective perspective in cube.Perspectives)
                {
                    if (!perspectives.IsValidID(perspective.ID, out error))
                    {
                        return false;
                    }
                    if (!perspectives.IsValidName(perspective.Name, out error))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///     Returns true if item was found in the collection, otherwise returns false.
        /// </summary>
        /// <param name='item'>Item to compare</param>
        public new bool Contains(Cube item)
        {
            return base.Contains(item);
        }

        /// <summary>
        ///     Returns true if item was found in the collection, otherwise returns false.
        /// </summary>
        /// <param name='id'>item Key to look for</param>
        public bool Contains(string id)
        {
            return base.Contains(id);
        }

        /// <summary>
        ///     Returns the item with the specified ID from the collection or null if it was not found.
        /// </summary>
        public Cube Find(string id)
        {
            return (Cube)GetItem(id, false, null);
        }

        /// <summary>
        ///     Returns the item with the specified Name from the collection or null if it was not found.
        /// </summary>
        public Cube FindByName(string name)
        {
            return (Cube)BaseGetByName(name, false);
        }

        /// <summary>
        ///     Returns the item with the specified Name from the collection. Throws an exception if the name was not found.
        /// </summary>
        public Cube GetByName(string name)
        {
            return (Cube)BaseGetByName(name, true);
        }

        /// <summary>
        ///     Get the index of an item with the same ID as the specified object
        /// </summary>
        /// <param name='item'>Object with Key to look for</param>
        public new int IndexOf(Cube item)
        {
            return base.IndexOf(item);
        }

        /// <summary>
        ///     Get the index of an item with the specified id.
        /// </summary>
        /// <param name='ID'>ID of object to look for</param>
        public int IndexOf(string id)
        {
            return base.IndexOf(id);
        }

        /// <summary>
        ///     Insert a cube at the specified index.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>
        ///     Returns the new object.
        /// </returns>
        /// <param name='index'>Index to add the new item at.</param>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	Collection already contains an item with the same ID.
        /// </exception>
        public Cube Insert(int index)
        {
            // The three-argument Insert checks the range again. This earlier check keeps
            // GetNewName and GetNewID from running for an index that will be refused anyway.
            if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return Insert(index, GetNewName(), GetNewID());
        }

        /// <summary>
        ///     Insert an object into the collection at the same index as the underlying item index.
        ///     This method should be used by Analysis Services engine and clients use the more consistent
        ///     AddNew or Add methods.
        /// </summary>
        /// <param name='item'>Item to add</param>
        /// <seealso cref="Add(Cube)"/>"/>
        /// <seealso cref="AddNew"/>"/>
        public new void Insert(int index, Cube item)
        {
            base.Insert(index, item);
        }
        
        /// <summary>
        ///     Insert a cube with the specified name at the specified index.
        ///     Uses the DataItem's internal naming if both the ID and Name are already in use.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>
        ///     Returns the new object.
        /// </returns>
        /// <param name='index'>Index to add the new item at.</param>
        /// <param name='name'>Name of the new item</param>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	Collection already contains an item with the same ID.
        /// </exception>
        public Cube Insert(int index, string name)
        {
            // Checked here for the same reason, before GetNewID(name) runs.
            if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            return Insert(index, name, GetNewID(name));
        }

        /// <summary>
        ///     Insert an cube with the specified name and id at the specified index.
        ///     Uses the default object initializer.
        /// </summary>
        /// <returns>
        ///     Returns the new object.
        /// </returns>
        /// <param name='index'>Index to add the new item at.</param>
        /// <param name='name'>Name of the new item</param>
        /// <param name='id'>ID of the new item</param>
        /// <exception cref='ArgumentExcpetion'>
        ///     o	Collection already contains an item with the same ID.
        /// </exception>
        public Cube Insert(int index, string name, string id)
        {
            // The valid range is 0 to Count inclusive, and Count appends. The cube is constructed
            // only after this passes.
            if (index < 0 || index > Count) throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
            Cube item = new Cube(name, id);
            base.Insert(index, item);
            return item;
        }

        /// <summary>
        ///     Check whether an object's ID is unique in the collection
        /// </summary>
        /// <returns>Returns true if the object's ID is valid for this collection, otherwise returns false.</returns>
        /// <seealso cref="IsValidID(string, out string)"/>
        public override bool IsValidID(string id, out string error)
        {
            // id is replaced by its Utils.Trim result before every check below, including the text
            // of the error message.
            id = Utils.Trim(id);
            // The generic per-type ID check runs first; the perspective scan happens only if it
            // passes.
            if (!IsValidID(id, typeof(Cube), out error))
            {
                return false;
            }
            Database database = (Database)Parent;
            if (database != null)
            {
                // Evaluated once for the whole scan. When the database is Ready every cube is
                // checked; otherwise only cubes already loaded are checked, so partly restored
                // cubes are skipped.
                bool ready = database.InternalState == MajorObjectState.Ready;
                foreach (Cube cube in database.Cubes)
                {
                    if (ready || cube.IsLoaded)
                    {   // script restore does not check 
                        // A cube ID must not equal a perspective ID in any checked cube. The error
                        // names the cube that owns the clashing perspective.
                        if (cube.Perspectives.Contains(id))
                        {
                            error = SR.CubeIDIsAlreadyUsedByAPerspective(id, cube.Name);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///     Check whether an object's name is unique in the collection.
        /// </summary>
        /// <returns>Returns true if the object's Name is unique in the collection, otherwise returns false.</returns>
        /// <seealso cref="IsValidName(string, out string)"/>
        public override bool IsValidName(string name, out string error)
        {
            // Trimmed the same way as IDs before every check.
            name = Utils.Trim(name);
            if (!IsValidName(name, typeof(Cube), out error))
            {
                return false;
            }
            Database database = (Database)Parent;
            if (database != null)
            {
                // Same rule as IsValidID: all cubes when the database is Ready, otherwise only
                // loaded ones.
                bool ready = database.InternalState == MajorObjectState.Ready;
                foreach (Cube cube in database.Cubes)
                {
                    if (ready || cube.IsLoaded)
                    {   // script restore does not check 
                        // A cube name must not equal a perspective name in any checked cube;
                        // ContainsName compares names, not IDs.
                        if (cube.Perspectives.ContainsName(name))
                        {
                            error = SR.CubeNameIsAlreadyUsedByAPerspective(name, cube.Name);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        ///     Move an item within the collection. (Inherited from ModelComponent.)
        /// </summary>
        /// <param name='item'>Instance of item to move</param>
        /// <param name='toIndex'>Index to move the item to</param>
        /// <seealso cref="ModelComponent"/>
        public new void Move(Cube item, int toIndex)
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
        public new Cube Move(int fromIndex, int toIndex)
        {
            return (Cube)base.Move(fromIndex, toIndex);
        }

        /// <summary>
        ///     Move an item within the collection.
        /// </summary>
        /// <returns>
        ///     Returns the moved item.
        /// </returns>
        /// <param name='id'>ID of item to move</param>
        /// <param name='toIndex'>Index to move the item to</param>
        /// <seealso cref="ModelComponent"/>
        public Cube Move(string id, int toIndex)
        {
            return (Cube)base.Move(id, toIndex);
        }

        /// <summary>
        ///     Remove an object from the collection and calls a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='item'>Item to remove</param>
        /// <seealso cref="Remove(int) "/>
        /// <seealso cref="Remove(IModelComponent, bool)"/>
        /// <seealso cref="Remove(string, bool)"/>
        public new void Remove(Cube item)
        {
            // cleanUp is always true here. Use Remove(item, false) to keep the cube's references.
            base.Remove(item, true);
        }

        /// <summary>
        ///     Remove an object from the collection and calls a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='id'>ID of item to remove</param>
        /// <seealso cref="Remove(int) "/>
        /// <seealso cref="Remove(IModelComponent, bool)"/>
        /// <seealso cref="Remove(string, bool)"/>
        public void Remove(string id)
        {
            // Same as Remove(Cube): cleanUp is always true here.
            base.Remove(id, true);
        }

        /// <summary>
        ///     Remove an object from the collection, optionally call a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='item'>Item to remove</param>
        /// <param name='cleanUp'>Call CleanUp</param>
        /// <seealso cref="Remove(int) "/>
        public new void Remove(Cube item, bool cleanUp)
        {
            base.Remove(item, cleanUp);
        }

        /// <summary>
        ///     Remove an object from the collection, optionally call a clean up function on the object to remove any references.
        /// </summary>
        /// <param name='id'>ID of item to remove</param>
        /// <param name='cleanUp'>Call CleanUp</param>
        public void Remove(string id, bool cleanUp)
        {
            base.Remove(id, cleanUp);
        }

        /// <summary>
        ///    Indexer to get items by ordinal index.
        /// </summary>
        new public Cube this[int index]
        {
            get
            {
                return (Cube)base[index];
            }
        }

        /// <summary>
        ///    Indexer to get items by ID.
        /// </summary>
        public Cube this[string id]
        {
            get
            {
                // Unlike Find, this passes true, so an unknown ID does not come back as null. "ID"
                // names the key for the base lookup.
                return (Cube)GetItem(id, true, "ID");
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
                // The base collection uses this to know it holds Cube items.
                return typeof(Cube);
            }
        }             
    }
}
