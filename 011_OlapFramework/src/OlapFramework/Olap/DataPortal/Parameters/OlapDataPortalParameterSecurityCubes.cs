using System;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines object used for getting cubes from OLAP.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterSecurityCubes : OlapDataPortalParameterSecurityBase
	{
		#region _CollectionInfo
		/// <summary>
		/// Not filled by any constructor, so it is null until assigned.
		/// </summary>
		private CollectionInfo _CollectionInfo;
		#endregion
		#region _ContainedSharedDimension
		private string _ContainedSharedDimension;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityCubes"/> instance.
		/// </summary>
		public OlapDataPortalParameterSecurityCubes()
            : base()
		{
		}

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityCubes"/> instance.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aDatabase">The database.</param>
		/// <param name="aCube">The cube.</param>
		/// <param name="aContainedSharedDimension">The contained shared dimension.</param>
		public OlapDataPortalParameterSecurityCubes(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aContainedSharedDimension) : base(aConnectionInfo, aDatabase, aCube)
		{
			// Stored as given, with no null check; the parameterless constructor leaves it null.
			this._ContainedSharedDimension = aContainedSharedDimension;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the collection info.
		/// </summary>
		/// <value>The collection info.</value>
		public CollectionInfo CollectionInfo
		{
			// Database and Cube come from the base constructor. This class adds only the
			// shared-dimension name and the collection.
			get
			{
				return _CollectionInfo;
			}

			set
			{
				_CollectionInfo = value;
			}
		}

		/// <summary>
		/// Gets the contained shared dimension.
		/// </summary>
		public string ContainedSharedDimension
		{
			get
			{
				return _ContainedSharedDimension;
			}
		}

		#endregion
	}
}
