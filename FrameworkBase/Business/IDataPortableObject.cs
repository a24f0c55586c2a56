using FrameworkBase.Business.DataPortal;

namespace FrameworkBase.Business
{
	/// <summary>
	/// An object that can give the data-portal requests of one command, so it can take part in a transaction.
	/// </summary>
	public interface IDataPortableObject
	{
		/// <summary>
		/// The requests of aCommand; aIndex is the index of the request whose result carries the object's own ID.
		/// </summary>
		DataPortalParameter[] DataPortalParametersGet(DataPortalCommand aCommand, out int aIndex);
	}
}
