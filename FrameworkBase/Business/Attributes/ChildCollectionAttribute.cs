using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Marks a property holding the child collection of a business object; the argument is the child column that holds the parent ID.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class ChildCollectionAttribute : Attribute
	{
		private readonly string _ForeignKey;

		public ChildCollectionAttribute(string aForeignKey) { _ForeignKey = aForeignKey; }

		public string ForeignKey { get { return _ForeignKey; } }
	}
}
