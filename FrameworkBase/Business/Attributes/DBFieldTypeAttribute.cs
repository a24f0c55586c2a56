using System;
using System.Data;
namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Database type sent for a mapped property instead of the one read off its CLR type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class DBFieldTypeAttribute : Attribute
	{
		private readonly DbType _DbType;

		public DBFieldTypeAttribute(DbType aDbType) { _DbType = aDbType; }

		public DbType DbType { get { return _DbType; } }
	}
}
