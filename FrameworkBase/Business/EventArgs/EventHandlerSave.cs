namespace FrameworkBase.Business.EventArgs
{
	/// <summary>
	/// Raised when an XML business object is about to be saved.
	/// </summary>
	public delegate void EventHandlerSave(IBusinessObject aBusinessObject, XmlBusinessObjectEventArgs aEventArgs);
}
