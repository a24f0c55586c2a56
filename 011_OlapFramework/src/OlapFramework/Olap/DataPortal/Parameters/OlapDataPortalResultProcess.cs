namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Receives the table a metadata request returned (see OlapDataPortalBase.MetadataDiscover).
	/// </summary>
	public delegate void OlapDataPortalResultProcess(OlapFramework.Olap.DataPortal.OlapDataPortalResultTable aResult);
}
