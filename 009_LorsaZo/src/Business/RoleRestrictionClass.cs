/*
 * Holds one role's restriction text for one cube, loaded from the database when the object is
 * built and written back or removed through stored procedures keyed by the role ID and the cube
 * ID. Build it with the role-and-cube constructor: the other constructor leaves the role and the
 * cube unset, so every database method and CubeName would fail on them. Restrictions and
 * RestrictionsExist report the cached text, which each update or delete also changes.
 */
namespace LorsaZo.Business
{
	using System;

	using System.Data;

	using LorsaZo.Olap;
	using FrameworkBase.Business;
	using FrameworkBase.Business.Attributes;

	///<summary>Rola - ogranicznik</summary>
	[Serializable]
	[DBTable()]
	public class RoleRestrictionClass: BATNonEditableBOBase
	{
		#region Fields

		private CubeClass _Cube;

		private string _Restrictions;

		private RoleClass _Role;

		#endregion

		#region Constructors

		public RoleRestrictionClass(Int32 aID)
			: base(aID)
		{

		}

		/// <summary>
		/// The object's own ID is taken from the cube, so within one role each restriction is
		/// identified by its cube.
		/// </summary>
		public RoleRestrictionClass(RoleClass aRole, CubeClass aCube)
			: this(aCube.ID)
		{
			_Role = aRole;
			_Cube = aCube;

			// Loaded at once, so Restrictions and RestrictionsExist are meaningful straight after
			// construction without any further call.
			_Restrictions = GetRestrictions();
		}

		#endregion
		#region Methods

		private string GetRestrictions()
		{
			DBParameterCollection paramsObj = new DBParameterCollection
			                                  {
			                                  	{"@roleID", this._Role.ID},
			                                  	{"@cubeID", this._Cube.ID}
			                                  };
			// The stored procedure's single scalar result is cast straight to string.
			return (string)ScalarExecute("sprRoleRestrictions_Select", CommandType.StoredProcedure, paramsObj);
		}

		public void RoleRestrictionsDelete()
		{
			DBParameterCollection paramsObj = new DBParameterCollection
			                                  {
			                                  	{"@roleID", this._Role.ID},
			                                  	{"@cubeID", this._Cube.ID}
			                                  };
			NonQueryExecute("sprRoleRestrictions_Delete", CommandType.StoredProcedure, paramsObj);

			// Cleared after the delete so that RestrictionsExist turns false without another
			// database read.
			_Restrictions = null;
		}

		public void RoleRestrictionsUpdate(string aRestrictions)
		{
			DBParameterCollection paramsObj = new DBParameterCollection
			                                  {
			                                  	{"@roleID", this._Role.ID},
			                                  	{"@cubeID", this._Cube.ID},
			                                  };
			// The assignment inside the call updates the cached text and passes the same value as
			// the parameter.
			paramsObj.Add("@restrictions", _Restrictions = aRestrictions);

			NonQueryExecute("sprRoleRestrictions_Update", CommandType.StoredProcedure, paramsObj);
		}

		#endregion
		#region Properties

		public CubeClass Cube
		{
			get
			{
				return _Cube;
			}
		}

		public string CubeName
		{
			get
			{
				return _Cube.Alias;
			}
		}

		public string Restrictions
		{
			get
			{
				return _Restrictions;
			}
		}

		public bool RestrictionsExist
		{
			get
			{
				// Null and an empty string both count as having no restrictions.
				return !string.IsNullOrEmpty(_Restrictions);
			}
		}

		public RoleClass Role
		{
			get
			{
				return _Role;
			}
		}

		#endregion
	}
}
