/*
 * Holds read-only name/value pairs. ScriptParameter gets both strings once from its constructor,
 * and ScriptParameterCollection is a list of them whose Add overload builds each pair.
 */
using System;
using System.Collections.Generic;

namespace InstallFramework.Business
{
	public class ScriptParameter
	{
		String _Name;
		String _Value;

		#region Constructors

		/// <summary>
		/// Leaves Name and Value null, and with no setters they stay null.
		/// </summary>
		public ScriptParameter()
		{
		}

		public ScriptParameter(String aName, String aValue)
		{
			_Name = aName;
			_Value = aValue;
		}

		#endregion Constructors

		#region Public Properties

		public String Name { get { return _Name; } }

		public String Value { get { return _Value; } }

		#endregion Public Properties
	}

	public class ScriptParameterCollection : System.Collections.Generic.List<ScriptParameter>
	{
		#region Public Methods

		public void Add(string aName, string aValue)
		{
			Add(new ScriptParameter(aName, aValue));
		}

		#endregion Public Methods
	}
}
