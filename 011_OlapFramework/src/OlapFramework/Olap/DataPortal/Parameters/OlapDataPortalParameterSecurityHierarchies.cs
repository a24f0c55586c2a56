using System;
using OlapFramework.Olap.Security;

namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines object used for getting hierarchies from OLAP.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterSecurityHierarchies : OlapDataPortalParameterSecurityBase
	{
		#region _CollectionInfo
		/// <summary>
		/// Not filled by any constructor, so it is null until assigned.
		/// </summary>
		private CollectionInfo _CollectionInfo;
		#endregion
		#region _Dimension
		/// <summary>
		/// Read-only, and null when the parameterless constructor is used.
		/// </summary>
		private string _Dimension;
		#endregion
		#region _SecurityHierarchyKind
		/// <summary>
		/// Fixed at construction. The parameterless constructor leaves the enum's zero value.
		/// </summary>
		private SecurityHierarchyKind _SecurityHierarchyKind;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityHierarchies"/> instance.
		/// </summary>
		public OlapDataPortalParameterSecurityHierarchies()
            : base()
		{
		}

		/// <summary>
		/// Constructs a new <see cref="OlapDataPortalParameterSecurityHierarchies"/> instance.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aDatabase">The database.</param>
		/// <param name="aCube">The cube.</param>
		/// <param name="aDimension">The dimension.</param>
		/// <param name="aSecurityHierarchyKind">Kind of the security hierarchy.</param>
		public OlapDataPortalParameterSecurityHierarchies(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, string aDimension, SecurityHierarchyKind aSecurityHierarchyKind) : base(aConnectionInfo, aDatabase, aCube)
		{
			// The dimension unique name is stored as given, with no null or empty check.
			this._Dimension = aDimension;
			// The hierarchy kind cannot change after this point, since the property has no setter.
			this._SecurityHierarchyKind = aSecurityHierarchyKind;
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
		/// Gets the dimension unique name.
		/// </summary>
		public string Dimension
		{
			get
			{
				return _Dimension;
			}
		}

		/// <summary>
		/// Gets the kind of the security hierarchy.
		/// </summary>
		/// <value>The kind of the security hierarchy.</value>
		public SecurityHierarchyKind SecurityHierarchyKind
		{
			get
			{
				return _SecurityHierarchyKind;
			}
		}

		#endregion
	}
}
