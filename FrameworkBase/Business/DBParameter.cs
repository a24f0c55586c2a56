using System;
using System.Data;

namespace FrameworkBase.Business
{
	/// <summary>
	/// One stored-procedure parameter: name (with or without the leading @), direction, database type and value.
	/// </summary>
	[Serializable]
	public class DBParameter
	{
		#region Variables
		private string _Name;
		private ParameterDirection _Direction = ParameterDirection.Input;
		private DbType _DbType;
		private bool _IsDbTypeSet;
		private object _Value;
		#endregion

		#region Construction
		public DBParameter(string aName, object aValue)
		{
			_Name = aName;
			_Value = aValue;
		}

		public DBParameter(string aName, ParameterDirection aDirection, DbType aDbType) : this(aName, aDirection, aDbType, null) { }

		public DBParameter(string aName, ParameterDirection aDirection, DbType aDbType, object aValue)
		{
			_Name = aName;
			_Direction = aDirection;
			_DbType = aDbType;
			_IsDbTypeSet = true;
			_Value = aValue;
		}
		#endregion

		#region Properties
		public string Name { get { return _Name; } set { _Name = value; } }
		public ParameterDirection Direction { get { return _Direction; } set { _Direction = value; } }
		public object Value { get { return _Value; } set { _Value = value; } }

		public DbType DbType
		{
			get { return _DbType; }
			set { _DbType = value; _IsDbTypeSet = true; }
		}

		/// <summary>
		/// False while the database type is left to be read off the value.
		/// </summary>
		public bool IsDbTypeSet { get { return _IsDbTypeSet; } }
		#endregion
	}
}
