using System;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines object used for getting dimensions from OLAP.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterSecurityDimensions : OlapDataPortalParameterSecurityBase
	{
		#region _CollectionInfo
		/// <summary>
		/// Not filled by any constructor, so it is null until assigned.
		/// </summary>
		private CollectionInfo _CollectionInfo;
		#endregion
		#region _SecurityDimensionKind
		/// <summary>
		/// Fixed at construction. The parameterless constructor leaves the enum's zero value.
		/// </summary>
		private SecurityDimensionKind _SecurityDimensionKind;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityDimensions"/> instance.
		/// </summary>
		public OlapDataPortalParameterSecurityDimensions()
            : base()
		{
		}

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityDimensions"/> instance.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aDatabase">The database.</param>
		/// <param name="aCube">The cube.</param>
		public OlapDataPortalParameterSecurityDimensions(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, SecurityDimensionKind aSecurityDimensionKind) : base(aConnectionInfo, aDatabase, aCube)
		{
			// Database and Cube go to the base constructor; this class keeps only the dimension
			// kind.
			this._SecurityDimensionKind = aSecurityDimensionKind;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the collection info.
		/// </summary>
		/// <value>The collection info.</value>
		public CollectionInfo CollectionInfo
		{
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
		/// Gets the kind of the security dimension.
		/// </summary>
		/// <value>The kind of the security dimension.</value>
		public SecurityDimensionKind SecurityDimensionKind
		{
			get
			{
				return _SecurityDimensionKind;
			}
		}

		#endregion
	}
}
