namespace FrameworkBase.Business.EventArgs
{
	/// <summary>
	/// Raised when an XML business object is about to be fetched.
	/// </summary>
	public delegate void EventHandlerFetch(IBusinessObject aBusinessObject, XmlBusinessObjectEventArgs aEventArgs);
}
