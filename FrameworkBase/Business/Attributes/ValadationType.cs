namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Kind of format check of ValidationInfoAttribute.
	/// </summary>
	public enum ValadationType
	{
		/// <summary>The value must match the attribute's regular expression.</summary>
		RegEx,
		/// <summary>The value must be an e-mail address.</summary>
		Email,
		/// <summary>The value must hold no markup or control characters.</summary>
		PureString,
	}
}
