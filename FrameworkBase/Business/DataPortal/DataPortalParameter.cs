using System;
using System.Collections.Generic;
using System.Data;

namespace FrameworkBase.Business.DataPortal
{
	/// <summary>
	/// One data-portal request: the command, the statement or stored procedure with its parameters, and the
	/// foreign keys that take the ID produced by an earlier request of the same batch.
	/// </summary>
	[Serializable]
	public class DataPortalParameter
	{
		#region Variables
		private DataPortalCommand _Command;
		private string _CommandText;
		private CommandType _CommandTextType;
		private DBParameterCollection _DBParameters;
		private object _Tag;
		private readonly List<KeyValuePair<string, DataPortalParameter>> _ForeignKeys = new List<KeyValuePair<string, DataPortalParameter>>();
		#endregion

		#region Construction
		public DataPortalParameter(DataPortalCommand aCommand, string aCommandText, CommandType aCommandTextType, DBParameterCollection aDBParameters, object aTag)
		{
			_Command = aCommand;
			_CommandText = aCommandText;
			_CommandTextType = aCommandTextType;
			_DBParameters = aDBParameters ?? new DBParameterCollection();
			_Tag = aTag;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Before this request runs, its parameter aParameterName gets the ID that aMaster returned (its scalar result).
		/// aMaster must come earlier in the same batch.
		/// </summary>
		public void ForeignKeySet(string aParameterName, DataPortalParameter aMaster)
		{
			_ForeignKeys.Add(new KeyValuePair<string, DataPortalParameter>(aParameterName, aMaster));
		}
		#endregion

		#region Properties
		public DataPortalCommand Command { get { return _Command; } set { _Command = value; } }
		public string CommandText { get { return _CommandText; } set { _CommandText = value; } }
		public CommandType CommandTextType { get { return _CommandTextType; } set { _CommandTextType = value; } }
		public DBParameterCollection DBParameters { get { return _DBParameters; } }

		/// <summary>
		/// Any object the caller sends along with the request; the portal does not read it.
		/// </summary>
		public object Tag { get { return _Tag; } set { _Tag = value; } }

		internal List<KeyValuePair<string, DataPortalParameter>> ForeignKeys { get { return _ForeignKeys; } }
		#endregion
	}
}
