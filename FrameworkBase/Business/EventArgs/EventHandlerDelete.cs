namespace FrameworkBase.Business.EventArgs
{
	/// <summary>
	/// Raised when an XML business object is about to be deleted.
	/// </summary>
	public delegate void EventHandlerDelete(IBusinessObject aBusinessObject, XmlBusinessObjectEventArgs aEventArgs);
}
