namespace Microsoft.AnalysisServices
{
	#region DimensionPermissionBody class

	//
	// class DimensionPermissionBody
	//
	//		Stores the real parts of a DimensionPermission object.
	//
	internal class DimensionPermissionBody : PermissionBody
	{
		// Constructor
		public DimensionPermissionBody(DimensionPermission parent)
			: base(parent)
		{
			// The collection is created with the DimensionPermission as its parent, not the body.
			attributePermissions = new AttributePermissionCollection(parent);
			// A new body starts with read access allowed.
			read = ReadAccess.Allowed;
		}

		// Items
		public AttributePermissionCollection attributePermissions;
	}

	#endregion
}
