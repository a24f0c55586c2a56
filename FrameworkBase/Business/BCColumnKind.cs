namespace FrameworkBase.Business
{
	/// <summary>
	/// Kind of a business-collection column: a plain value or a reference to another business object.
	/// </summary>
	public enum BCColumnKind
	{
		Normal,
		BusinessObject,
	}
}
