/*
 * Runs a batch of data-portal requests against SQL Server on one connection and one transaction,
 * turning each request into a SqlCommand and its answer into a DataPortalResult. Requests run in
 * array order, so the scalar result of an earlier request can fill a foreign-key parameter of a
 * later one. Non-database actions are answered too: logon actions use a session list shared by
 * every instance, and the other actions are Active Directory lookups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// Data portal that reaches SQL Server itself (System.Data.SqlClient, values always as parameters).
	/// </summary>
	public class DataPortalLocal : DataPortalBase
	{
		#region Variables
		/// <summary>
		/// Sessions registered by lpaUserLogon (compared with Equals of the parameter object).
		/// </summary>
		private static readonly List<object> _Sessions = new List<object>();
		#endregion

		public DataPortalLocal(DataPortalDescription aDescription) : base(aDescription) { }

		#region Methods
		public override DataPortalResult[] Execute(DataPortalParameter[] aParameters)
		{
			DataPortalResult[] rResults = new DataPortalResult[aParameters.Length];
			using (SqlConnection tConnection = new SqlConnection(Description.ConnectionString))
			{
				tConnection.Open();
				// All requests share this transaction. If any request throws, Commit is skipped
				// and disposing the transaction rolls back the whole batch.
				using (SqlTransaction tTransaction = tConnection.BeginTransaction())
				{
					for (int i = 0; i < aParameters.Length; i++)
						rResults[i] = ParameterExecute(tConnection, tTransaction, aParameters, rResults, i);
					tTransaction.Commit();
				}
			}
			return rResults;
		}

		/// <summary>
		/// Turns a business value into a value SqlClient accepts: null-like values become DBNull, a
		/// ZipString becomes its bytes, and an enum becomes its underlying integer (an int-backed
		/// enum value 2 is sent as 2).
		/// </summary>
		private static object DbValueGet(object aValue)
		{
			if (BusinessObjectBase.IsNullValue(aValue)) return DBNull.Value;
			if (aValue is ZipString) return ((ZipString)aValue).BytesGet();
			if (aValue is Enum) return Convert.ChangeType(aValue, Enum.GetUnderlyingType(aValue.GetType()));
			return aValue;
		}

		private DataPortalResult ParameterExecute(SqlConnection aConnection, SqlTransaction aTransaction, DataPortalParameter[] aParameters, DataPortalResult[] aResults, int aIndex)
		{
			DataPortalParameter tParameter = aParameters[aIndex];
			// Each foreign key takes the Scalar of its master's result, found by the master's
			// position in the batch. The master must come earlier, because later slots of aResults
			// are still null.
			foreach (KeyValuePair<string, DataPortalParameter> tForeignKey in tParameter.ForeignKeys)
				tParameter.DBParameters.Add(tForeignKey.Key, aResults[Array.IndexOf(aParameters, tForeignKey.Value)].Scalar);

			using (SqlCommand tCommand = new SqlCommand(tParameter.CommandText, aConnection, aTransaction))
			{
				tCommand.CommandType = tParameter.CommandTextType;
				tCommand.CommandTimeout = Description.Timeout;
				List<KeyValuePair<SqlParameter, DBParameter>> tOutputs = new List<KeyValuePair<SqlParameter, DBParameter>>();
				foreach (DictionaryEntry tEntry in tParameter.DBParameters)
				{
					DBParameter tDBParameter = (DBParameter)tEntry.Value;
					SqlParameter tSqlParameter = tCommand.CreateParameter();
					// Accepts names with or without the prefix, so "Id" and "@Id" both become
					// "@Id".
					tSqlParameter.ParameterName = tDBParameter.Name.StartsWith("@") ? tDBParameter.Name : "@" + tDBParameter.Name;
					if (tDBParameter.IsDbTypeSet) tSqlParameter.DbType = tDBParameter.DbType;
					tSqlParameter.Direction = tDBParameter.Direction;
					tSqlParameter.Value = DbValueGet(tDBParameter.Value);
					if (tDBParameter.Direction != ParameterDirection.Input)
					{
						// Size -1 is SqlClient's "max" size, so string and binary output values
						// are not cut off.
						if (tDBParameter.IsDbTypeSet && (tDBParameter.DbType == DbType.String || tDBParameter.DbType == DbType.Binary)) tSqlParameter.Size = -1;
						tOutputs.Add(new KeyValuePair<SqlParameter, DBParameter>(tSqlParameter, tDBParameter));
					}
					tCommand.Parameters.Add(tSqlParameter);
				}

				// The result holds the request's own parameter collection, so the output values
				// copied back below can be read through the result.
				DataPortalResult rResult = new DataPortalResult(tParameter.DBParameters);
				switch (tParameter.Command)
				{
					case DataPortalCommand.Delete:
					case DataPortalCommand.ExecuteNonQuerry:
						rResult.RecordsAffected = tCommand.ExecuteNonQuery();
						break;
					case DataPortalCommand.DataSetGet:
						DataSet tDataSet = new DataSet();
						new SqlDataAdapter(tCommand).Fill(tDataSet);
						// A single unnamed column with a single row lets Scalar return the
						// DataSet.
						rResult.ColumnNames = new string[] { string.Empty };
						rResult.Rows = new object[] { new object[] { tDataSet } };
						break;
					default:
						using (SqlDataReader tReader = tCommand.ExecuteReader())
						{
							string[] tColumnNames = new string[tReader.FieldCount];
							for (int i = 0; i < tColumnNames.Length; i++) tColumnNames[i] = tReader.GetName(i);
							List<object> tRows = new List<object>();
							while (tReader.Read())
							{
								object[] tValues = new object[tReader.FieldCount];
								tReader.GetValues(tValues);
								// DBNull becomes null, so callers and Scalar test only for null.
								for (int i = 0; i < tValues.Length; i++) if (tValues[i] is DBNull) tValues[i] = null;
								tRows.Add(tValues);
							}
							// Reads past any further result sets so that every statement of the
							// batch runs; only the first result set becomes rows.
							while (tReader.NextResult()) { }
							rResult.ColumnNames = tColumnNames;
							rResult.Rows = tRows.ToArray();
							rResult.RecordsAffected = tReader.RecordsAffected;
						}
						break;
				}
				// This runs after the reader is disposed, because SqlClient fills output
				// parameters only once the reader is closed.
				foreach (KeyValuePair<SqlParameter, DBParameter> tOutput in tOutputs)
					tOutput.Value.Value = tOutput.Key.Value is DBNull ? null : tOutput.Key.Value;
				return rResult;
			}
		}

		public override object NonDbQueryExecute(object aAction, object aParameters)
		{
			string[] tStrings = aParameters as string[];
			if (aAction is LogonPortalAction)
			{
				switch ((LogonPortalAction)aAction)
				{
					case LogonPortalAction.lpaUserLogon:
						// Logon is idempotent: the same parameter object, compared by Equals, is
						// stored once. Logout returns false when no matching session was stored.
						lock (_Sessions) { if (!_Sessions.Contains(aParameters)) _Sessions.Add(aParameters); }
						return true;
					case LogonPortalAction.lpaUserLogout:
						lock (_Sessions) { return _Sessions.Remove(aParameters); }
					case LogonPortalAction.lpaUserVerify:
						lock (_Sessions) { return _Sessions.Contains(aParameters); }
					case LogonPortalAction.lpaUserNameCheck:
						// These actions expect aParameters to be a string array of name and
						// domain. Any failure inside the lookup comes back wrapped by
						// ActiveDirectoryCall.
						return ActiveDirectoryCall(delegate { return ADUtils.UserGroupsGet(tStrings[0], tStrings[1]) != null; });
					case LogonPortalAction.lpaDomainUserGroupsGet:
						return ActiveDirectoryCall(delegate { return ADUtils.UserGroupsGet(tStrings[0], tStrings[1]); });
					case LogonPortalAction.lpaDomainUserInfoGet:
						return ActiveDirectoryCall(delegate { return ADUtils.UserInfoGet(tStrings[0], tStrings[1]); });
				}
			}
			else if (aAction is DataPortalAction)
			{
				switch ((DataPortalAction)aAction)
				{
					case DataPortalAction.dpaDomainGroupCheck:
						return ActiveDirectoryCall(delegate { return ADUtils.GroupUsersGet(tStrings[0], tStrings[1]) != null; });
					case DataPortalAction.dpaDomainUserNameCheck:
						return ActiveDirectoryCall(delegate { return ADUtils.UserGroupsGet(tStrings[0], tStrings[1]) != null; });
				}
			}
			// Actions of other types, and enum values without a case, end here.
			throw new ExceptionFramework("Data portal action '" + aAction + "' is not supported.", ExceptionKind.Error);
		}

		/// <summary>
		/// Runs an Active Directory lookup; its failures reach the caller as ExceptionActiveDirectory.
		/// </summary>
		private static object ActiveDirectoryCall(Func<object> aCall)
		{
			// An ExceptionActiveDirectory is rethrown unchanged so it is not wrapped twice.
			try { return aCall(); }
			catch (ExceptionActiveDirectory) { throw; }
			catch (Exception e) { throw new ExceptionActiveDirectory(e.Message, e); }
		}
		#endregion
	}
}
