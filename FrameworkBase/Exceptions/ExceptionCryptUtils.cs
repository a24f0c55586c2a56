using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// A cryptographic operation of CryptUtils or DPAPI failed.
	/// </summary>
	[Serializable]
	public class ExceptionCryptUtils : ExceptionFramework
	{
		public ExceptionCryptUtils(string aMessage, Exception aInnerException) : base(aMessage, aInnerException) { }
	}
}
