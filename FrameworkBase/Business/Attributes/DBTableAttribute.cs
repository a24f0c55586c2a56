/*
 * Read by reflection off a business class or its base classes. The ID column name, prefixed with
 * @, becomes the parameter by which a record is selected, deleted or checked.
 */
using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Table of a business object and its ID column.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class DBTableAttribute : Attribute
	{
		private readonly string _TableName;
		private readonly string _IDFieldName;

		public DBTableAttribute() : this(string.Empty, string.Empty) { }

		public DBTableAttribute(string aTableName, string aIDFieldName)
		{
			_TableName = aTableName;
			_IDFieldName = aIDFieldName;
		}

		public string TableName { get { return _TableName; } }
		public string IDFieldName { get { return _IDFieldName; } }
	}
}
