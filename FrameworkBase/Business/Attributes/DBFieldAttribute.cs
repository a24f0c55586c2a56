using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Maps a business-object property to a column of the stored procedures (column name = parameter name without @).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class DBFieldAttribute : Attribute
	{
		private readonly string _FieldName;

		public DBFieldAttribute(string aFieldName) { _FieldName = aFieldName; }

		public string FieldName { get { return _FieldName; } }
	}
}
