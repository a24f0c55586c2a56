namespace FrameworkBase.Business.EventArgs
{
	/// <summary>
	/// Arguments of the save, delete and fetch events of an XML business object.
	/// </summary>
	public class XmlBusinessObjectEventArgs : System.EventArgs
	{
		private bool _UseFile = true;

		/// <summary>
		/// True (default): the object reads, writes or deletes its own file; a handler sets false when the object
		/// lives inside its owner's file.
		/// </summary>
		public bool UseFile { get { return _UseFile; } set { _UseFile = value; } }
	}
}
