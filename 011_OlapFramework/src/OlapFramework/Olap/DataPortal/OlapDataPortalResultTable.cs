/*
 * Serializable tabular result holding column names, optional column types, rows as object arrays,
 * a failure flag and optional MD data set bytes. The constructor sizes the name and row arrays.
 * DataSet then replaces the rows, either as given or cleaned, with types inferred when
 * AutoDetectTypesAndSkipNulls is set. RowGet reads one row back by column name, so ColumnNames
 * must be filled before it is used.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using FrameworkBase;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalResultTable. Serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	[Serializable]
	public class OlapDataPortalResultTable : FrameworkBase.Data.XmlSerializableBase
	{
		#region Manual

		#region variables

		private bool _AutoDetectTypesAndSkipNulls;

		/// <summary>
		/// Fixed by the constructor; DataSet and RowGet size each row from it.
		/// </summary>
		private int _columnsCount;

		private string[] _ColumnNames;

		private Type[] _ColumnTypes;

		private bool _Failed;

		private bool _IsMembers = false;

		private byte[] _MDDataSet;

		private object[] _Rows;

		#endregion // variables

		#region Construction

		/// <summary>
		/// Empty table: zero rows and columns, not failed, and no column types.
		/// </summary>
		public OlapDataPortalResultTable() : this(0, 0, false)
		{
		} // OlapDataPortalResultTable.OlapDataPortalResultTable

		public OlapDataPortalResultTable(int aRowsCount, int aColumnsCount, bool aFailed) : this(aRowsCount, aColumnsCount, false, aFailed)
		{
		} // OlapDataPortalResultTable.OlapDataPortalResultTable

		/// <summary>
		/// Column types are allocated only when aCreateTypes is set. Otherwise ColumnTypes stays
		/// null until DataSet runs with auto-detection.
		/// </summary>
		public OlapDataPortalResultTable(int aRowsCount, int aColumnsCount, bool aCreateTypes, bool aFailed)
		{
			this._columnsCount = aColumnsCount;
			this._ColumnNames = new string[this._columnsCount];
			if (aCreateTypes)
			{
				this._ColumnTypes = new Type[this._columnsCount];
			}
			this._Rows = new object[aRowsCount];
			this._Failed = aFailed;
		} // OlapDataPortalResultTable.OlapDataPortalResultTable

		#endregion // Construction

		#region GetSet.read
		public bool AutoDetectTypesAndSkipNulls {get {return _AutoDetectTypesAndSkipNulls;} set {_AutoDetectTypesAndSkipNulls = value;}}
		public string[] ColumnNames {get {return _ColumnNames;}}
		public Type[] ColumnTypes {get {return _ColumnTypes;}}
		public bool Failed {get {return _Failed;}}
		public bool IsMembers {get {return _IsMembers;} set {_IsMembers = value;}}
		public byte[] MDDataSet {get {return _MDDataSet;} set {_MDDataSet = value;}}
		public object[] Rows {get {return _Rows;}}

		/// <summary>
		/// Member results report -1; every other table uses the base class level.
		/// </summary>
		protected override int CompressionLevel 
		{get {return this.IsMembers ? -1 : base.CompressionLevel;}}
		#endregion // GetSet read: CompressionLevel

		/// <summary>
		/// AutoDetectTypesAndSkipNulls must be set before this call, because it picks the path.
		/// With detection on, each input row must have at least as many entries as the column
		/// count, or the index throws.
		/// </summary>
		public void DataSet(ArrayList aData)
		{
			this._Rows = new object[aData.Count];
			// Without detection the rows are copied by reference, and ColumnTypes keeps whatever
			// it held.
			if (!AutoDetectTypesAndSkipNulls)
			{
				aData.CopyTo(this._Rows);
				return;
			}
			this._ColumnTypes = new Type[this._columnsCount];
			for (int r=0; r<aData.Count; r++)
			{
				object[] i = (object[]) aData[r];
				object[] l = new object[this._columnsCount];
				this._Rows[r] = l;
				for (int c=0; c<this._columnsCount; c++)
				{
					l[c] = i[c] == System.DBNull.Value ? null : i[c];

					// Null values never decide a type, and a column already set to object stays
					// object. For example, values 1, DBNull and 2 give Int32; values 1 and "a"
					// give object; a column of only nulls keeps a null type.
					if (this._ColumnTypes[c] == FrameworkBaseDefs.TYPE_OBJECT || l[c] == null) continue;
					if (this._ColumnTypes[c] == null)
						this._ColumnTypes[c] = l[c].GetType();
					else if (this._ColumnTypes[c] != l[c].GetType())
						this._ColumnTypes[c] = FrameworkBaseDefs.TYPE_OBJECT;
				}
			}
		}

		/// <summary>
		/// Column names become the keys, so a null or repeated name makes Dictionary.Add throw. An
		/// aIndex out of range throws from the array.
		/// </summary>
		public Dictionary<string, object> RowGet(int aIndex)
		{
			Dictionary<string, object> rRow = new Dictionary<string, object>(this._columnsCount);
			object[] tRows = this.Rows;
			object[] tResultRow = (object[])tRows[aIndex];
			for (int t = 0; t < this._columnsCount; t++)
			{
				rRow.Add(this.ColumnNames[t], tResultRow[t]);
			}
			return rRow;
		} // OlapDataPortalResultTable.RowGet

		#endregion // Manual
	}
}
