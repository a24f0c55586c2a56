using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Format check of a string property: a regular expression, an e-mail address or plain text.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class ValidationInfoAttribute : Attribute
	{
		private readonly ValadationType _ValidationType;
		private readonly string _Pattern;

		public ValidationInfoAttribute(ValadationType aValidationType) : this(aValidationType, null) { }

		public ValidationInfoAttribute(ValadationType aValidationType, string aPattern)
		{
			_ValidationType = aValidationType;
			_Pattern = aPattern;
		}

		public ValadationType ValidationType { get { return _ValidationType; } }
		public string Pattern { get { return _Pattern; } }
	}
}
