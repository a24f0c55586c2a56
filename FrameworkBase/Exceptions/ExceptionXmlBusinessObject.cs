using System;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// An XML business object could not be read or written.
	/// </summary>
	[Serializable]
	public class ExceptionXmlBusinessObject : ExceptionFramework
	{
		public ExceptionXmlBusinessObject(string aMessage, Exception aInnerException) : base(aMessage, aInnerException) { }

		/// <summary>
		/// True when the cause is not a known file problem (missing, locked, not XML), so the caller
		/// rethrows instead of showing the message.
		/// </summary>
		public bool IsUnknown
		{
			get { return !(InnerException is System.IO.IOException || InnerException is UnauthorizedAccessException || InnerException is System.Xml.XmlException); }
		}
	}
}
