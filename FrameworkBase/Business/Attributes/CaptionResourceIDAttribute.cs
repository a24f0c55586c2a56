using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Resource key of the caption shown for a property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class CaptionResourceIDAttribute : Attribute
	{
		private readonly string _ResourceID;

		public CaptionResourceIDAttribute(string aResourceID) { _ResourceID = aResourceID; }

		public string ResourceID { get { return _ResourceID; } }
	}
}
