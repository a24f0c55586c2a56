using System;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
	/// MiningModelCollection class.
	/// </summary>
    [Guid("F4204852-3D11-4e7f-AB20-3B8B482C5A6C")]
    public sealed class MiningModelCollection : MajorObjectCollection
    {
        // Constructors

		#region Constructors

        internal MiningModelCollection(MiningStructure parent)
            : base(parent)
        {
        }
        #endregion
        // Operations

        #region Operators

		/// <summary>
		/// Add a new MiningModel object with a generated ID and Name
		/// </summary>
		/// <returns></returns>
		public MiningModel Add()
		{
			return Add(GetNewName(), GetNewID());
		}
		
	    /// <summary>
		/// Add an existing MiningModel object, with the existing ID and Name. 
		/// If Name/ID is invalid, it will be corrected.
		/// </summary>
		/// <param name="item"></param>
		/// <returns>position where the object is added</returns>
		public new int Add(MiningModel item)
		{
			return base.Add(item);
		}
		
	    /// <summary>
		/// Add a new MiningModel object with a generated ID and specified name. 
		/// If Name is invalid, it will be corrected.
		/// ID = Name
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public MiningModel Add(string name)
		{
			// The ID is generated from the given name, whereas the parameterless Add generates
			// name and ID independently.
			return Add(name, GetNewID(name));
		}
		
		/// <summary>
		/// Add a new MiningModel object with specified Name and ID. 
		/// If Name/ID are invalid, they will be corrected.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="id"></param>
		/// <returns></returns>
		public MiningModel Add(string name, string id)
		{
			MiningModel item = new MiningModel(name, id);
			// The position returned by the base Add is discarded; this overload returns the new
			// object instead.
			base.Add(item);
			return item;
		}
		
		/// <summary>
		/// Return true if the specified MiningModel is contained in the collection.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Contains(MiningModel item)
		{
			return base.Contains(item);
		}
		
		/// <summary>
		/// Return true if ID is contained in the collection.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public bool Contains(string id)
		{
			return base.Contains(id);
		}
		
		/// <summary>
		/// Find a MiningModel object in a collection by specified ID. 
		/// If the ID does not exist, null will be returned.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public MiningModel Find(string id)
		{
			return (MiningModel)GetItem(id, false, null);
		}
		
		/// <summary>
		/// Find a MiningModel object in a collection by specified name. 
		/// If the name does not exist, null will be returned.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public MiningModel FindByName(string name)
		{
			return (MiningModel)BaseGetByName(name, false);
		}
		
		/// <summary>
		/// Find a MiningModel object in a collection by specified name. 
		/// If the name does not exist, an ArgumentException will be thrown.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public MiningModel GetByName(string name)
		{
			return (MiningModel)BaseGetByName(name, true);
		}
		
		/// <summary>
		/// Returns the index of the specified MiningModel.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public int IndexOf(MiningModel item)
		{
			return base.IndexOf(item);
		}
		
		/// <summary>
		/// Returns the index of the item with the given ID.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public int IndexOf(string id)
		{
			return base.IndexOf(id);
		}
		
		/// <summary>
		/// Insert a new ID/Name pair at specified position. 
		/// Missing Name/ID will be generated.
		/// </summary>
		/// <param name="index"></param>
		public MiningModel Insert(int index)
		{
			// The index is checked before GetNewName and GetNewID run, so a bad index fails
			// without generating a name or ID. Valid positions are 0 through Count inclusive, and
			// Count appends at the end.
			if (index < 0 || index > this.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			}
			return Insert(index, GetNewName(), GetNewID());
		}
		
		/// <summary>
		/// Insert a new, existing MiningModel item at specified position. 
		/// If Name/ID is invalid, it will be corrected.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="index"></param>
		public void Insert(int index, MiningModel item)
		{
			base.Insert(index, item);
		}
		
		/// <summary>
		/// Insert a new ID/Name pair at specified position. 
		/// Missing ID will be generated.
		/// If Name/ID is invalid, it will be corrected.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="index"></param>
		public MiningModel Insert(int index, string name)
		{
			// The index is checked before GetNewID(name) runs, with the same 0 to Count inclusive
			// range.
			if (index < 0 || index > this.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			}
			return Insert(index, name, GetNewID(name));
		}
		
		/// <summary>
		/// Insert a new ID/Name pair at specified position. 
		/// If Name/ID is invalid, it will be corrected.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="id"></param>
		/// <param name="index"></param>
		public MiningModel Insert(int index, string name, string id)
		{
			// The index is checked before the MiningModel is constructed, so a bad index creates
			// no object. The two shorter overloads repeat this check only so it happens before ID
			// and name generation.
			if (index < 0 || index > this.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, SR.Collections_IndexOutOfRangeException);
			}
			MiningModel item = new MiningModel(name, id);
			base.Insert(index, item);
			return item;
		}
		
		/// <summary>
		/// Returns true if ID is valid.  If the ID is invalid, the error 
		/// message will be returned in the error parameter.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		public override bool IsValidID(string id, out string error)
		{
			Type itemType = typeof(MiningModel);
			// The generic ID rules are checked first. If they fail, their error text is returned
			// and the cross-structure search never runs.
			if (!IsValidID(id, itemType, out error))
			{
				return false;
			}
            MiningStructure structure = Parent as MiningStructure;
            if (structure != null)
            {
                bool isStructureReady = structure.InternalState == MajorObjectState.Ready;
                Database database = structure.ParentOrNull;
                // With no parent database, only the generic ID check above has run, so an ID
                // already used in another structure still passes.
                if (database == null)
                {
                    // We are in detached mode
                    // Can't check for valid ID at db scope, since no parent database.
                    return true;
                }

                foreach (MiningStructure otherStructure in database.MiningStructures)
                {
                    // Model ID uniqueness is checked across the whole database, not just this
                    // collection: every other structure's MiningModels is searched. When this
                    // structure is not in the Ready state, structures that are not loaded are
                    // skipped, so a clash with one of them is not reported here.
                    if (!object.ReferenceEquals(otherStructure, structure)
                        && (isStructureReady || otherStructure.IsLoaded)
                        && otherStructure.MiningModels.Contains(id))
                    {
                        error = SR.MiningModelIDIsAlreadyUsedInAnotherStructure(id, otherStructure.Name);
                        return false;
                    }
                }
            }
            return true;
		}
		
		/// <summary>
		/// Returns true if Name is valid.  If the Name is invalid, the error 
		/// message will be returned in the error parameter.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="error"></param>
		/// <returns></returns>
		public override bool IsValidName(string name, out string error)
		{
			Type itemType = typeof(MiningModel);
			if (!IsValidName(name, itemType, out error))
			{
				return false;
			}
            MiningStructure structure = Parent as MiningStructure;
            if (structure != null)
            {
                bool isStructureReady = structure.InternalState == MajorObjectState.Ready;
                Database database = structure.ParentOrNull;
                // With no parent database, only the generic name check above has run, so a name
                // used in another structure still passes.
                if (database == null)
                {
                    // We are in detached mode
                    // Can't check for unique collection at db scope, since no parent database.
                    return true;
                }

                foreach (MiningStructure otherStructure in database.MiningStructures)
                {
                    // This is the same database-wide scan as IsValidID, but on names, and the
                    // Ready/IsLoaded filter applies in the same way.
                    if (!object.ReferenceEquals(otherStructure, structure)
                        && (isStructureReady || otherStructure.IsLoaded)
                        && otherStructure.MiningModels.ContainsName(name))
                    {
                        error = SR.MiningModelNameIsAlreadyUsedInAnotherStructure(name, otherStructure.Name);
                        return false;
                    }
                }
            }
            return true;
		}
		
		/// <summary>
		/// Move a MiningModel to a specified position
		/// </summary>
		/// <param name="item"></param>
		/// <param name="toIndex"></param>
		public void Move(MiningModel item, int toIndex)
		{
			base.Move(item, toIndex);
		}
		
		/// <summary>
		/// Moves an item in the collection.
		/// </summary>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		/// <returns>The MiningModel that was moved.</returns>
		public MiningModel Move(int fromIndex, int toIndex)
		{
			return (MiningModel)base.Move(fromIndex, toIndex);
		}
		
		/// <summary>
		/// Move the specified MiningModel to a specified position
		/// </summary>
		/// <param name="id"></param>
		/// <param name="toIndex"></param>
		/// <returns>The MiningModel that was moved</returns>
		public MiningModel Move(string id, int toIndex)
		{
			return (MiningModel)base.Move(id, toIndex);
		}
		
		/// <summary>
		/// Remove a MiningModel object from a collection.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(MiningModel item)
		{
			// Both one-argument Remove overloads always pass cleanUp as true.
			base.Remove(item, true);
		}
		
		/// <summary>
		/// Remove the specified MiningModel from a collection.
		/// </summary>
		/// <param name="id"></param>
		public void Remove(string id)
		{
			base.Remove(id, true);
		}
		
		/// <summary>
		/// Remove a MiningModel object from a collection.
		/// </summary>
		/// <param name="item"></param>
		public void Remove(MiningModel item, bool cleanUp)
		{
			base.Remove(item, cleanUp);
		}
		
		/// <summary>
		/// Remove the specified MiningModel from a collection.
		/// </summary>
		/// <param name="id"></param>
		public void Remove(string id, bool cleanUp)
		{
			base.Remove(id, cleanUp);
		}
		#endregion

        #region Indexers

		/// <summary>
		/// Returns the item at the specified index.
		/// </summary>
		public MiningModel this[int index]
		{
			get { return (MiningModel)base[index]; }
		}

		/// <summary>Indexer for Collections. </summary>
		public MiningModel this[string id]
		{
			// This indexer passes true where Find passes false, and Find is the lookup that
			// returns null for a missing ID.
			get { return (MiningModel)GetItem(id, true, "ID"); }
		}
		#endregion

        #region Protected Properties

        /// <summary>
        /// Return the type of the underlying items.
        /// </summary>
        protected override Type ItemsType
        {
            // The base collection uses this type for its items; the MiningModel casts throughout
            // this class depend on it.
            get { return typeof(MiningModel); }
        }

        #endregion
    }
}
