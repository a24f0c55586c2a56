using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Marks a property of an exception whose value <see cref="FrameworkBase.Utils.ExceptionUtils.ToString(Exception)"/>
	/// writes into the log text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ExceptionPropertyLogWriteAttribute : Attribute
	{
	}
}
