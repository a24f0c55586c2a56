/*
 * Loads business objects through the collection's data portal and writes them back in one batch.
 * Fetch empties the collection, runs SelectSP with Params after any pre-execute requests, applies
 * the filters and turns each row into an item keyed by its ID. New keeps unsaved items under
 * negative keys. Save validates the items it must write, sends one request list, hands each item
 * its own result, then re-keys or drops items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Keyed collection of DataPortableBusinessObject items of ItemType, read by SelectSP with Params (one item per row,
	/// keyed by ID). Save writes the changed items in one transaction; with DeleteSP set, it first deletes all the
	/// records of Params and writes every item anew. With IsAutoFetched the first use of Values or Count fetches.
	/// </summary>
	[Serializable]
	public abstract class DataPortableBusinessCollection : CollectionBaseEx, IBusinessCollection, IList
	{
		#region Variables
		private readonly Type _ItemType;
		/// <summary>
		/// Shared by SelectSP and DeleteSP, so the same parameters choose the records that are read
		/// and the records a Save deletes before rewriting.
		/// </summary>
		private readonly DBParameterCollection _Params = new DBParameterCollection();
		/// <summary>
		/// Only Fetch uses these two lists: the actions' requests run in the same batch ahead of
		/// SelectSP, and the filters then change its result.
		/// </summary>
		private readonly List<IFilter> _Filters = new List<IFilter>();
		private readonly List<IPreExecuteAction> _PreExecuteActions = new List<IPreExecuteAction>();
		private readonly List<DataPortableBusinessObject> _NewItems = new List<DataPortableBusinessObject>();
		private string _SelectSP;
		private string _DeleteSP;
		private bool _IsAutoFetched = true;
		private bool _IsFetched;
		/// <summary>
		/// Decremented before each use, so New hands out keys -1, -2, -3 and so on; Fetch never
		/// resets it, so a key is not reused.
		/// </summary>
		private int _NewKey;
		#endregion

		protected DataPortableBusinessCollection(Type aItemType)
		{
			_ItemType = aItemType;
		}

		#region Properties
		public Type ItemType { get { return _ItemType; } }
		public DBParameterCollection Params { get { return _Params; } }
		public List<IFilter> Filters { get { return _Filters; } }
		public List<IPreExecuteAction> PreExecuteActions { get { return _PreExecuteActions; } }
		protected string SelectSP { get { return _SelectSP; } set { _SelectSP = value; } }
		protected string DeleteSP { get { return _DeleteSP; } set { _DeleteSP = value; } }
		public bool IsAutoFetched { get { return _IsAutoFetched; } set { _IsAutoFetched = value; } }
		public bool IsFetched { get { return _IsFetched; } set { _IsFetched = value; } }
		public virtual bool SupportsNewFeatures { get { return false; } }

		/// <summary>
		/// True when an item is new, changed or marked deleted (what Save would write).
		/// </summary>
		public bool IsDirty
		{
			get
			{
				// Goes through base.Values, so checking for changes never triggers an automatic
				// fetch.
				foreach (DataPortableBusinessObject tItem in base.Values) if (tItem.IsDirty || tItem.IsNew) return true;
				return false;
			}
		}

		/// <summary>
		/// Items made by New and not saved yet.
		/// </summary>
		public ICollection NewItems { get { return _NewItems.ToArray(); } }

		/// <summary>
		/// These hide the base members so that reading Values or Count fetches first when
		/// IsAutoFetched is set and nothing has been fetched yet.
		/// </summary>
		public new ICollection Values { get { FetchEnsure(); return base.Values; } }
		public new int Count { get { FetchEnsure(); return base.Count; } }

		object IList.this[int aIndex] { get { return ((IList)base.Values)[aIndex]; } set { throw new NotSupportedException(); } }

		private DataPortalBase DataPortal { get { return DataPortalFactory.DataPortalCreate(GetType()); } }
		#endregion

		#region Methods
		private void FetchEnsure()
		{
			if (_IsAutoFetched && !_IsFetched) Fetch();
		}

		/// <summary>
		/// Adds an item under aKey; the item learns its owner collection.
		/// </summary>
		public virtual void Add(int aKey, object aValue)
		{
			DataPortableBusinessObject tItem = aValue as DataPortableBusinessObject;
			if (tItem != null) tItem.OwnerCollection = this;
			base.Add(aKey, aValue);
		}

		/// <summary>
		/// A new item of ItemType, added under a temporary negative key until it is saved.
		/// </summary>
		public virtual BusinessObjectBase New()
		{
			DataPortableBusinessObject rItem = ItemCreate();
			_NewItems.Add(rItem);
			Add(--_NewKey, rItem);
			return rItem;
		}

		private DataPortableBusinessObject ItemCreate()
		{
			// Needs a constructor that takes the ID; it may be non-public. Each item is created
			// with NEW_ID.
			return (DataPortableBusinessObject)Activator.CreateInstance(_ItemType, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { BusinessObjectBase.NEW_ID }, null);
		}

		public virtual void Fetch()
		{
			Clear();
			_NewItems.Clear();
			// Set before the request, so a Fetch that throws is not retried by later Values or
			// Count calls, and the collection stays empty.
			_IsFetched = true;
			DataPortalResult tResult = DataPortableBusinessObject.Run(DataPortal, new DataPortalParameter(DataPortalCommand.Fetch, _SelectSP, CommandType.StoredProcedure, _Params, null), _Filters, _PreExecuteActions);
			foreach (object[] tRow in (object[])tResult.Rows)
			{
				DataPortableBusinessObject tItem = ItemCreate();
				tItem.RowLoad(tResult.ColumnNames, tRow);
				Add(tItem.ID, tItem);
			}
		}

		public virtual void Save()
		{
			List<DataPortableBusinessObject> tItems = new List<DataPortableBusinessObject>();
			List<DataPortalCommand> tCommands = new List<DataPortalCommand>();
			List<DataPortalParameter> tBatch = new List<DataPortalParameter>();
			List<int> tIndexes = new List<int>();
			// With DeleteSP the bulk delete goes first in the batch; deleted items are then
			// skipped, and every other item is marked new so it is inserted again.
			if (!string.IsNullOrEmpty(_DeleteSP))
				tBatch.Add(new DataPortalParameter(DataPortalCommand.Delete, _DeleteSP, CommandType.StoredProcedure, _Params, null));
			foreach (DataPortableBusinessObject tItem in base.Values)
			{
				DataPortalCommand tCommand;
				// Without DeleteSP, a deleted item that was never saved needs no request, while a
				// saved one gets its own delete.
				if (tItem.IsDeleted) { if (tItem.IsNew || !string.IsNullOrEmpty(_DeleteSP)) continue; tCommand = DataPortalCommand.Delete; }
				else if (tItem.IsDirty || tItem.IsNew || !string.IsNullOrEmpty(_DeleteSP))
				{
					if (!string.IsNullOrEmpty(_DeleteSP)) tItem.NewMark();
					tItem.ErrorMessagesClear();
					// Validation happens before anything is sent, so one invalid item stops the
					// whole Save and no request runs.
					if (!tItem.Validate()) throw new ExceptionFramework(tItem.GetType().Name + " is not valid.", ExceptionKind.User);
					tCommand = DataPortalCommand.Update;
				}
				else continue;
				int tIndex;
				DataPortalParameter[] tParameters = ((IDataPortableObject)tItem).DataPortalParametersGet(tCommand, out tIndex);
				// This is where the item's own request sits in the whole batch. For example, with
				// the DeleteSP request at 0, the first item's request sits at 1 and the second
				// item's at 2.
				tIndexes.Add(tBatch.Count + tIndex);
				tBatch.AddRange(tParameters);
				tItems.Add(tItem);
				tCommands.Add(tCommand);
			}
			// The batch can only be empty without DeleteSP; with DeleteSP the bulk delete runs
			// even when the collection holds no items.
			if (tBatch.Count == 0) return;
			DataPortalResult[] tResults = DataPortal.Execute(tBatch.ToArray());
			for (int i = 0; i < tItems.Count; i++) tItems[i].ProcessEnd(tCommands[i], tResults[tIndexes[i]]);
			// Deleted items leave the collection, and items made by New move from their negative
			// key to their ID after the save.
			foreach (object tKey in Keys)
			{
				DataPortableBusinessObject tItem = (DataPortableBusinessObject)this[tKey];
				if (tItem.IsDeleted) Remove(tKey);
				else if (_NewItems.Contains(tItem)) { Remove(tKey); Add(tItem.ID, tItem); }
			}
			_NewItems.Clear();
		}

		public void EditCancel()
		{
			// Only items made by New are dropped; edits to fetched items stay as they are.
			foreach (object tKey in Keys)
				if (_NewItems.Contains((DataPortableBusinessObject)this[tKey])) Remove(tKey);
			_NewItems.Clear();
		}

		/// <summary>
		/// Always runs on the portal "Default", whatever portal the collection itself uses.
		/// </summary>
		public static object ScalarExecute(string aCommandText, CommandType aCommandType, DBParameterCollection aParameters)
		{
			return DataPortableBusinessObject.ScalarExecute(aCommandText, aCommandType, aParameters);
		}
		#endregion
	}
}
