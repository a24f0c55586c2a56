using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Exceptions;

namespace FrameworkBase.Business
{
	/// <summary>
	/// Business object stored in SQL Server through stored procedures and the data portal of its DataPortalAttribute.
	/// The properties with DBFieldAttribute are the columns: read by SelectSP (parameter @ + ID column of DBTableAttribute),
	/// written by UpdateSP (one parameter @ + column per property, the scalar result is the record's ID), removed by DeleteSP.
	/// </summary>
	[Serializable]
	public abstract class DataPortableBusinessObject : BusinessObjectBase, IDataPortableObject
	{
		#region Variables
		private string _SelectSP;
		private string _UpdateSP;
		private string _DeleteSP;
		private string _DeletedCheckSP;
		private bool _IsFetched;
		[NonSerialized]
		private DataPortableBusinessCollection _OwnerCollection;
		#endregion

		protected DataPortableBusinessObject(int aID) : base(aID) { }

		#region Properties
		protected string SelectSP { get { return _SelectSP; } set { _SelectSP = value; } }
		protected string UpdateSP { get { return _UpdateSP; } set { _UpdateSP = value; } }
		protected string DeleteSP { get { return _DeleteSP; } set { _DeleteSP = value; } }
		protected string DeletedCheckSP { get { return _DeletedCheckSP; } set { _DeletedCheckSP = value; } }
		public bool IsFetched { get { return _IsFetched; } }

		/// <summary>
		/// The collection the object was fetched into or created by (null for a single object).
		/// </summary>
		public DataPortableBusinessCollection OwnerCollection { get { return _OwnerCollection; } internal set { _OwnerCollection = value; } }

		private DataPortalBase DataPortal { get { return DataPortalFactory.DataPortalCreate(GetType()); } }

		private DBParameter IDParameterGet()
		{
			DBTableAttribute tTable = (DBTableAttribute)Attribute.GetCustomAttribute(GetType(), typeof(DBTableAttribute), true);
			return new DBParameter("@" + (tTable == null || string.IsNullOrEmpty(tTable.IDFieldName) ? "ID" : tTable.IDFieldName), ID);
		}
		#endregion

		#region Mapping
		internal static string DBFieldGet(PropertyInfo aProperty)
		{
			DBFieldAttribute tField = (DBFieldAttribute)Attribute.GetCustomAttribute(aProperty, typeof(DBFieldAttribute));
			return tField == null ? null : tField.FieldName;
		}

		/// <summary>
		/// Sets the mapped properties (and the ID) from a row of aColumnNames; the object counts as fetched and unchanged.
		/// </summary>
		internal void RowLoad(string[] aColumnNames, object[] aValues)
		{
			string tIDField = IDParameterGet().Name.Substring(1);
			foreach (PropertyInfo tProperty in DataPropertiesGet())
			{
				int tIndex = Array.IndexOf(aColumnNames, DBFieldGet(tProperty));
				if (tIndex >= 0) tProperty.SetValue(this, ValueConvert(aValues[tIndex], tProperty.PropertyType), null);
			}
			int tIDIndex = Array.IndexOf(aColumnNames, tIDField);
			if (tIDIndex >= 0 && aValues[tIDIndex] != null) ID = Convert.ToInt32(aValues[tIDIndex]);
			StateSet(false, false, false);
			_IsFetched = true;
			OnAfterInit();
		}

		private static bool IsWritten(PropertyInfo aProperty, bool aIsNew)
		{
			UpdatableAttribute tUpdatable = (UpdatableAttribute)Attribute.GetCustomAttribute(aProperty, typeof(UpdatableAttribute));
			UpdateType tType = tUpdatable == null ? UpdateType.Insert | UpdateType.Update : tUpdatable.UpdateType;
			return (tType & (aIsNew ? UpdateType.Insert : UpdateType.Update)) != 0;
		}
		#endregion

		#region Data portal requests
		protected virtual DataPortalParameter[] FetchProcessBegin()
		{
			DBParameterCollection tParameters = new DBParameterCollection();
			tParameters.Add(IDParameterGet());
			return new DataPortalParameter[] { new DataPortalParameter(DataPortalCommand.Fetch, _SelectSP, CommandType.StoredProcedure, tParameters, null) };
		}

		protected virtual void FetchProcessEnd(DataPortalResult aResult)
		{
			object[] tRows = (object[])aResult.Rows;
			if (tRows.Length == 0) throw new ExceptionBusinessObjectNotExists(GetType().Name + " " + ID + " does not exist.");
			RowLoad(aResult.ColumnNames, (object[])tRows[0]);
		}

		/// <summary>
		/// The requests of a save; aIndex is the index of the object's own request (whose scalar result is its ID).
		/// </summary>
		protected virtual DataPortalParameter[] UpdateProcessBegin(out int aIndex)
		{
			DBParameterCollection tParameters = new DBParameterCollection();
			tParameters.Add(IDParameterGet());
			foreach (PropertyInfo tProperty in DataPropertiesGet())
			{
				string tField = DBFieldGet(tProperty);
				if (tField == null || !IsWritten(tProperty, IsNew)) continue;
				DBParameter tParameter = new DBParameter("@" + tField, tProperty.GetValue(this, null));
				DBFieldTypeAttribute tFieldType = (DBFieldTypeAttribute)Attribute.GetCustomAttribute(tProperty, typeof(DBFieldTypeAttribute));
				if (tFieldType != null) tParameter.DbType = tFieldType.DbType;
				tParameters.Add(tParameter);
			}
			aIndex = 0;
			return new DataPortalParameter[] { new DataPortalParameter(DataPortalCommand.Update, _UpdateSP, CommandType.StoredProcedure, tParameters, null) };
		}

		protected virtual void UpdateProcessEnd(DataPortalResult aResult)
		{
			if (IsNew && aResult.Scalar != null) ID = Convert.ToInt32(aResult.Scalar);
			StateSet(false, false, false);
		}

		protected virtual DataPortalParameter[] DeleteProcessBegin()
		{
			DBParameterCollection tParameters = new DBParameterCollection();
			tParameters.Add(IDParameterGet());
			return new DataPortalParameter[] { new DataPortalParameter(DataPortalCommand.Delete, _DeleteSP, CommandType.StoredProcedure, tParameters, null) };
		}

		protected virtual object DeleteProcessEnd(DataPortalResult aDataPortalResult)
		{
			StateSet(false, false, true);
			return null;
		}

		DataPortalParameter[] IDataPortableObject.DataPortalParametersGet(DataPortalCommand aCommand, out int aIndex)
		{
			aIndex = 0;
			if (aCommand == DataPortalCommand.Delete) return DeleteProcessBegin();
			if (aCommand == DataPortalCommand.Fetch) return FetchProcessBegin();
			return UpdateProcessBegin(out aIndex);
		}

		/// <summary>
		/// Takes the result of the object's own request of a batch it was part of.
		/// </summary>
		internal void ProcessEnd(DataPortalCommand aCommand, DataPortalResult aResult)
		{
			if (aCommand == DataPortalCommand.Delete) DeleteProcessEnd(aResult);
			else if (aCommand == DataPortalCommand.Fetch) FetchProcessEnd(aResult);
			else UpdateProcessEnd(aResult);
		}
		#endregion

		#region Fetch, save, delete
		public override void Fetch()
		{
			FetchProcessEnd(DataPortal.Execute(FetchProcessBegin())[0]);
		}

		/// <summary>
		/// Deletes an object marked deleted, otherwise writes a new or changed object after validating it (throws when
		/// invalid; the messages are in ErrorMessagesGet), then saves its child collections.
		/// </summary>
		public override void Save()
		{
			if (IsDeleted) { if (!IsNew) Delete(); return; }
			if (IsDirty || IsNew)
			{
				ErrorMessagesClear();
				if (!ValidationCheck()) throw new ExceptionFramework(GetType().Name + " is not valid.", ExceptionKind.User);
				int tIndex;
				DataPortalParameter[] tParameters = UpdateProcessBegin(out tIndex);
				UpdateProcessEnd(DataPortal.Execute(tParameters)[tIndex]);
			}
			ChildCollectionsSave();
		}

		private void ChildCollectionsSave()
		{
			foreach (PropertyInfo tProperty in GetType().GetProperties())
			{
				ChildCollectionAttribute tChild = (ChildCollectionAttribute)Attribute.GetCustomAttribute(tProperty, typeof(ChildCollectionAttribute));
				if (tChild == null || !IsWritten(tProperty, false)) continue;
				DataPortableBusinessCollection tCollection = tProperty.GetValue(this, null) as DataPortableBusinessCollection;
				if (tCollection == null) continue;
				foreach (PropertyInfo tItemProperty in tCollection.ItemType.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
					if (DBFieldGet(tItemProperty) == tChild.ForeignKey)
						foreach (DataPortableBusinessObject tItem in tCollection.Values) tItemProperty.SetValue(tItem, ValueConvert(ID, tItemProperty.PropertyType), null);
				tCollection.Save();
			}
		}

		public override void Delete()
		{
			if (IsNew) { StateSet(true, false, true); return; }
			DeleteProcessEnd(DataPortal.Execute(DeleteProcessBegin())[0]);
		}

		/// <summary>
		/// True when the record is gone: asks DeletedCheckSP (a non-zero scalar means deleted) when it is set.
		/// </summary>
		public override bool DeletedCheck()
		{
			if (IsNew || string.IsNullOrEmpty(_DeletedCheckSP)) return IsDeleted;
			DBParameterCollection tParameters = new DBParameterCollection();
			tParameters.Add(IDParameterGet());
			object tResult = ScalarExecute(_DeletedCheckSP, CommandType.StoredProcedure, tParameters);
			return IsDeleted || (tResult != null && Convert.ToBoolean(tResult));
		}
		#endregion

		#region Static execution (portal "Default")
		private static DataPortalResult Run(DataPortalCommand aCommand, string aCommandText, CommandType aCommandType, DBParameterCollection aParameters, IFilter[] aFilters, IPreExecuteAction[] aPreExecuteActions)
		{
			return Run(DataPortalFactory.DataPortalCreate(DataPortalFactory.DEFAULT_ID), new DataPortalParameter(aCommand, aCommandText, aCommandType, aParameters, null), aFilters, aPreExecuteActions);
		}

		/// <summary>
		/// Runs the pre-execute actions' requests and aParameter in one batch, lets the actions see their results and applies the filters.
		/// </summary>
		internal static DataPortalResult Run(DataPortalBase aDataPortal, DataPortalParameter aParameter, IEnumerable aFilters, IEnumerable aPreExecuteActions)
		{
			List<DataPortalParameter> tBatch = new List<DataPortalParameter>();
			List<int> tCounts = new List<int>();
			if (aPreExecuteActions != null)
				foreach (IPreExecuteAction tAction in aPreExecuteActions)
				{
					DataPortalParameter[] tActionParameters = tAction.PreExecuteActionGet();
					tBatch.AddRange(tActionParameters);
					tCounts.Add(tActionParameters.Length);
				}
			tBatch.Add(aParameter);
			DataPortalResult[] tResults = aDataPortal.Execute(tBatch.ToArray());
			if (aPreExecuteActions != null)
			{
				int tStart = 0, i = 0;
				foreach (IPreExecuteAction tAction in aPreExecuteActions)
				{
					DataPortalResult[] tActionResults = new DataPortalResult[tCounts[i++]];
					Array.Copy(tResults, tStart, tActionResults, 0, tActionResults.Length);
					tStart += tActionResults.Length;
					tAction.ResultsProcess(tActionResults);
				}
			}
			DataPortalResult rResult = tResults[tResults.Length - 1];
			if (aFilters != null) foreach (IFilter tFilter in aFilters) tFilter.Apply(rResult);
			return rResult;
		}

		public static DataSet DataSetGet(string aCommandText, CommandType aCommandType, DBParameterCollection aParameters)
		{
			return DataSetGet(aCommandText, aCommandType, aParameters, null, null);
		}

		public static DataSet DataSetGet(string aCommandText, CommandType aCommandType, DBParameterCollection aParameters, IFilter[] aFilters, IPreExecuteAction[] aPreExecuteActions)
		{
			object[] tRows = (object[])Run(DataPortalCommand.DataSetGet, aCommandText, aCommandType, aParameters, aFilters, aPreExecuteActions).Rows;
			return tRows.Length == 0 ? new DataSet() : (DataSet)((IList)tRows[0])[0];
		}

		/// <summary>
		/// As DataSetGet; aExtra is the extra object a portal may send with the data (none with the portals of this framework).
		/// </summary>
		public static DataSet DataSetGet(string aCommandText, CommandType aCommandType, DBParameterCollection aParameters, out object aExtra)
		{
			aExtra = null;
			return DataSetGet(aCommandText, aCommandType, aParameters);
		}

		public static object ScalarExecute(string aCommandText, CommandType aCommandType, DBParameterCollection aParameters)
		{
			return ScalarExecute(aCommandText, aCommandType, aParameters, null, null);
		}

		/// <summary>
		/// First value of the first row (null when there is none), after the filters.
		/// </summary>
		public static object ScalarExecute(string aCommandText, CommandType aCommandType, DBParameterCollection aParameters, IFilter[] aFilters, IPreExecuteAction[] aPreExecuteActions)
		{
			return Run(DataPortalCommand.ExecuteScalar, aCommandText, aCommandType, aParameters, aFilters, aPreExecuteActions).Scalar;
		}

		/// <summary>
		/// Runs a statement without rows; returns the number of rows it changed.
		/// </summary>
		public static int NonQueryExecute(string aCommandText, CommandType aCommandType, DBParameterCollection aParameters)
		{
			return Run(DataPortalCommand.ExecuteNonQuerry, aCommandText, aCommandType, aParameters, null, null).RecordsAffected;
		}

		/// <summary>
		/// Non-database request (DataPortalAction to portal "Default", LogonPortalAction to portal "Logon").
		/// </summary>
		public static object NonDbQueryExecute(object aAction, object aParameters)
		{
			return DataPortalFactory.DataPortalCreate(aAction is LogonPortalAction ? "Logon" : DataPortalFactory.DEFAULT_ID).NonDbQueryExecute(aAction, aParameters);
		}

		/// <summary>
		/// Runs the TransactionStep items of aSteps in one transaction, then hands each business object its result.
		/// </summary>
		public static void TransactionExecute(ArrayList aSteps)
		{
			List<DataPortalParameter> tBatch = new List<DataPortalParameter>();
			foreach (TransactionStep tStep in aSteps) tBatch.AddRange(tStep.Parameters);
			DataPortalResult[] tResults = DataPortalFactory.DataPortalCreate(DataPortalFactory.DEFAULT_ID).Execute(tBatch.ToArray());
			foreach (TransactionStep tStep in aSteps)
			{
				DataPortableBusinessObject tObject = tStep.Object as DataPortableBusinessObject;
				if (tObject != null) tObject.ProcessEnd(tStep.Command, tResults[tBatch.IndexOf(tStep.MainParameter)]);
			}
		}
		#endregion
	}
}
