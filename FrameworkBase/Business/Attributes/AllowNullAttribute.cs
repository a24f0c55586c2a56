using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Whether a business-object property may stay empty (null, empty string, DBNull); false makes it required.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class AllowNullAttribute : Attribute
	{
		private readonly bool _IsAllowed;

		public AllowNullAttribute(bool aIsAllowed) { _IsAllowed = aIsAllowed; }

		public bool IsAllowed { get { return _IsAllowed; } }
	}
}
