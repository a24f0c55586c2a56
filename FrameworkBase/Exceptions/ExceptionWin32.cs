using System;
using System.ComponentModel;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// A failed Win32 call: the inner Win32Exception holds the last Win32 error code and its text.
	/// </summary>
	[Serializable]
	public class ExceptionWin32 : ExceptionFramework
	{
		public ExceptionWin32(string aMessage) : base(aMessage, new Win32Exception()) { }
	}
}
