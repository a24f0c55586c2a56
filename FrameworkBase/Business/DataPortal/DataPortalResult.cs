using System;
using System.Collections;
using System.Collections.Generic;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// What one request returned: the column names and rows (object[] of object[] values), the scalar value,
	/// and the parameters with their output values.
	/// </summary>
	[Serializable]
	public class DataPortalResult
	{
		#region Row
		/// <summary>
		/// A row's values, readable and writable by column name.
		/// </summary>
		[Serializable]
		public class Row : ArrayList
		{
			private readonly string[] _ColumnNames;

			public Row(string[] aColumnNames, object[] aValues) : base(aValues)
			{
				_ColumnNames = aColumnNames;
			}

			public object this[string aColumnName]
			{
				get { return base[Array.IndexOf(_ColumnNames, aColumnName)]; }
				set { base[Array.IndexOf(_ColumnNames, aColumnName)] = value; }
			}
		}
		#endregion

		#region Variables
		private string[] _ColumnNames = new string[0];
		private object _Rows = new object[0];
		private DBParameterCollection _DBParameters;
		private int _RecordsAffected;
		#endregion

		#region Construction
		public DataPortalResult(DBParameterCollection aDBParameters)
		{
			_DBParameters = aDBParameters;
		}
		#endregion

		#region Methods
		/// <summary>
		/// The rows as a list that filters may change; DataSet writes the list back.
		/// </summary>
		public List<Row> RowsGet()
		{
			List<Row> rResult = new List<Row>();
			foreach (object[] tValues in (object[])_Rows) rResult.Add(new Row(_ColumnNames, tValues));
			return rResult;
		}

		/// <summary>
		/// Replaces the rows with aRows (as RowsGet gave them, possibly changed).
		/// </summary>
		public void DataSet(List<Row> aRows)
		{
			object[] tRows = new object[aRows.Count];
			for (int i = 0; i < tRows.Length; i++) tRows[i] = aRows[i].ToArray();
			_Rows = tRows;
		}
		#endregion

		#region Properties
		public string[] ColumnNames { get { return _ColumnNames; } set { _ColumnNames = value; } }

		/// <summary>
		/// object[] of rows, each an object[] in the order of ColumnNames.
		/// </summary>
		public object Rows { get { return _Rows; } set { _Rows = value; } }

		/// <summary>
		/// First value of the first row, or null (also for DBNull).
		/// </summary>
		public object Scalar
		{
			get
			{
				object[] tRows = (object[])_Rows;
				if (tRows.Length == 0 || ((object[])tRows[0]).Length == 0) return null;
				object tValue = ((object[])tRows[0])[0];
				return tValue is DBNull ? null : tValue;
			}
		}

		public DBParameterCollection DBParameters { get { return _DBParameters; } }
		public int RecordsAffected { get { return _RecordsAffected; } set { _RecordsAffected = value; } }
		#endregion
	}
}
