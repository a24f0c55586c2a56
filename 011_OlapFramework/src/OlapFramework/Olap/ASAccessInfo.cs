/*
 * Holds the roles, effective user name and LCID used for access, all supplied through its
 * constructors. Roles and EffectiveUserName can be changed later, but LCID is read-only after
 * construction.
 */
using System;

namespace OlapFramework.Olap
{
	[Serializable]
	public class ASAccessInfo
	{
		public ASAccessInfo() : this(null, null)
		{
		}
		public ASAccessInfo(string aRoles, string aEffectiveUserName)
		{
			_Roles = aRoles;
			_EffectiveUserName = aEffectiveUserName;
		}
		/// <summary>
		/// Leaves Roles and EffectiveUserName null.
		/// </summary>
		public ASAccessInfo(Int32 aLCID)
		{
			_LCID = aLCID;
		}
		public ASAccessInfo(string aRoles, string aEffectiveUserName, Int32 aLCID)
		{
			_Roles = aRoles;
			_EffectiveUserName = aEffectiveUserName;
			_LCID = aLCID;
		}

		private string _EffectiveUserName;
		/// <summary>
		/// Stays 0 unless one of the constructors that take an LCID is used.
		/// </summary>
		private int _LCID;
		private string _Roles;

		public string EffectiveUserName
		{
			get
			{
				return _EffectiveUserName;
			}
			set
			{
				_EffectiveUserName = value;
			}
		}

		public int LCID
		{
			get
			{
				return _LCID;
			}
		}


		public string Roles
		{
			get
			{
				return _Roles;
			}
			set
			{
				_Roles = value;
			}
		}

		/// <summary>
		/// Reports only Roles and EffectiveUserName; LCID is not included.
		/// </summary>
		public override String ToString()
		{
			return "Roles=" + _Roles + " EffectiveUserName=" + _EffectiveUserName;
		}
	}
}
