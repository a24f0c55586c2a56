/*
 * Stands for one application role by its integer id. The id drives the name, equality and hash
 * code, so two roles with the same id compare equal.
 */
using System;
using LorsaZo.Business.MemberShip.Interfaces;

namespace LorsaZo.Business.MemberShip
{
	/// <summary>
	/// Represents a concrete role for a listed application.
	/// </summary>
	[Serializable]
	public class ApplicationRole:IApplicationRole
	{
		public ApplicationRole()
		{ }

		public ApplicationRole(int aID)
		{
			ID = aID;
		}

		#region IApplicationRole Members
		public int ID
		{
			get{return(_ID);}

			set{_ID = value;}
		}

		public string Name
		{
			// The name is the UserRole member with this id, or null when no member has that value.
			get { return Enum.GetName(typeof(UserRole), _ID); }        
		}

		#endregion

		#region Overrides
		public override bool Equals(object obj)
		{
			// Only ApplicationRole instances can be equal. Any other object, or null, gives false.
			ApplicationRole ar_obj = obj as ApplicationRole;

			if (ar_obj != null)
			{
				return ar_obj.ID == _ID;
			}

			return false;
		}

		public override int GetHashCode()
		{
			return (_ID);
		}
		#endregion


		#region Private Members
		private int _ID;
		#endregion
	}
}
