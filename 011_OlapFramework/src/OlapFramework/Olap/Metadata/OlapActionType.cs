namespace OlapFramework.Olap.Metadata
{
	/// <summary>
	/// Kind of an action; the values are the ACTION_TYPE bits of the MDSCHEMA_ACTIONS rowset, oatAll asks for every kind.
	/// </summary>
	public enum OlapActionType
	{
		oatAll = 0,
		oaURL = 1,
		oaRowset = 16,
		oaReport = 128,
		oaDrillthrough = 256,
	}
}
