using System;

namespace OlapFramework.Business
{
	/// <summary>
	/// Resource key of the text shown for an enum member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class StringValueAttribute : Attribute
	{
		private readonly string _Value;

		public StringValueAttribute(string aValue) { _Value = aValue; }

		public string Value { get { return _Value; } }
	}
}
