using System;





namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines object used for getting tuples from OLAP.
	/// </summary>
	[Serializable]
	public abstract class OlapDataPortalParameterSecurityBase : OlapDataPortalParameterBase
	{
		#region _Cube
		/// <summary>
		/// Read-only; set only by the three-argument constructor and null otherwise.
		/// </summary>
		private string _Cube;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new instance of <see cref="OlapDataPortalParameterSecurityBase"/>.
		/// </summary>
		public OlapDataPortalParameterSecurityBase()
            : base()
		{
		}

		/// <summary>
		/// Constructs a new instance of <see cref="OlapDataPortalParameterSecurityBase"/>.
		/// </summary>
		/// <param name="aConnectionInfo">The connection info.</param>
		/// <param name="aDatabase">The database.</param>
		/// <param name="aCube">The cube.</param>
		public OlapDataPortalParameterSecurityBase(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube) : base(aConnectionInfo, aDatabase)
		{
			this._Cube = aCube;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets the cube.
		/// </summary>
		public string Cube
		{
			get
			{
				return _Cube;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is security information.
		/// </summary>
		/// <value><c>true</c> if this instance is security information; otherwise, <c>false</c>.</value>
		public override bool IsSecurity
		{
			// Every derived request reports as a security request. Only the getter is overridden,
			// so an assignment reaches the base setter and has no effect.
			get
			{
				return true;
			}
		}

		#endregion
	}
}
