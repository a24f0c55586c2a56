using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Marks a property whose value is kept encrypted.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class UseEncryptionAttribute : Attribute
	{
		public UseEncryptionAttribute() { }
	}
}
