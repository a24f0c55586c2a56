using System;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines object used for getting databases from OLAP.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterSecurityDatabases : OlapDataPortalParameterSecurityBase
	{
		#region _CollectionInfo
		/// <summary>
		/// Null until assigned. The connection-only constructor passes null for both Database and
		/// Cube, so only the connection is set.
		/// </summary>
		private CollectionInfo _CollectionInfo;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityDatabases"/> instance.
		/// </summary>
		public OlapDataPortalParameterSecurityDatabases()
            : base()
		{
		}

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityDatabases"/> instance.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		public OlapDataPortalParameterSecurityDatabases(OlapConnectionInfo aConnectionInfo) : base(aConnectionInfo, null, null)
		{
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the collection info.
		/// </summary>
		/// <value>The collection info.</value>
		public CollectionInfo CollectionInfo
		{
			// The settable value carried by this request; nothing in the class fills it.
			get
			{
				return _CollectionInfo;
			}

			set
			{
				_CollectionInfo = value;
			}
		}

		#endregion
	}
}
