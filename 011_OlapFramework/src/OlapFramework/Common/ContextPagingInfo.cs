/*
 * Holds the navigation state for paging through members: the current member and its neighbours on
 * either side, each paired with its own list of parent members. The class is a plain holder with
 * no checks, so every property stays null until a caller sets it.
 */
#region using

using System.Collections.Generic;
using OlapFramework.Data;

#endregion

namespace OlapFramework.Common
{
	public class ContextPagingInfo
	{
		public const string CALCULATED_MEMBER_NAME = "[!!!%%%CM%%%!!!]";

		public ContextPagingInfo()
		{
		}


		public MemberItem CurrentMember
		{
			get { return this._CurrentMember; }
			set { this._CurrentMember = value; }
		}

		/// <summary>
		/// Parent lists are stored by reference, so later changes the caller makes to an assigned
		/// list are visible through this property.
		/// </summary>
		public List<MemberItem> CurrentParents
		{
			get { return this._CurrentParents; }
			set { this._CurrentParents = value; }
		}

		public MemberItem NextMember
		{
			get { return this._NextMember; }
			set { this._NextMember = value; }
		}

		public List<MemberItem> NextMemberParents
		{
			get { return this._NextMemberParents; }
			set { this._NextMemberParents = value; }
		}

		public MemberItem PreviousMember
		{
			get { return this._PreviousMember; }
			set { this._PreviousMember = value; }
		}

		public List<MemberItem> PreviousMemberParents
		{
			get { return this._PreviousMemberParents; }
			set { this._PreviousMemberParents = value; }
		}

		#region Приватные члены класса OlapFramework.Common.ContextPagingInfo

		private MemberItem _CurrentMember;
		private List<MemberItem> _CurrentParents;
		private MemberItem _NextMember;
		private List<MemberItem> _NextMemberParents;
		private MemberItem _PreviousMember;
		private List<MemberItem> _PreviousMemberParents;

		#endregion
	}
}
