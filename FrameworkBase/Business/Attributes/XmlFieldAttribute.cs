using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Maps a property of an XML business object to an element of its XML file.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class XmlFieldAttribute : Attribute
	{
		private readonly string _FieldName;

		public XmlFieldAttribute(string aFieldName) { _FieldName = aFieldName; }

		public string FieldName { get { return _FieldName; } }
	}
}
