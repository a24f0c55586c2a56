/*
 * Holds a cube permission's body data: dimension and cell permission collections, plus
 * read-source-data access, which starts at None.
 */
using System.ComponentModel.Design;

namespace Microsoft.AnalysisServices
{
	internal class CubePermissionBody : PermissionBody
	{
	    public CubeDimensionPermissionCollection dimensionPermissions;
		public CellPermissionCollection cellPermissions;
		public ReadSourceDataAccess readSourceData = ReadSourceDataAccess.None;

		public CubePermissionBody(CubePermission parent) 
			: base(parent)
		{
			// Both collections get the owning CubePermission as parent, so their items belong to
			// it, not to this body.
			this.dimensionPermissions = new CubeDimensionPermissionCollection(parent);
			this.cellPermissions = new CellPermissionCollection(parent);
		}
	}
}
