using System;

using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Utils;


namespace LorsaZo.Business.Filters
	{
	/// <summary>
	/// Filter to show the user only those roles that it can play.
	/// </summary>
	[Serializable]
	public class ADUserRoleFilter: IFilter
		{
		private string _WindowsDomain;
		private string _WindowsLogin;

		/// <summary>
		/// Parameters constructor
		/// </summary>
		/// <param name="aWindowsLogin">Windows login</param>
		/// <param name="aWindowsDomain">Windows domain</param>
		public
		ADUserRoleFilter(
			string aWindowsLogin,
			string aWindowsDomain
			)
			{
			_WindowsLogin = aWindowsLogin;
			_WindowsDomain = aWindowsDomain;
			}

		/// <summary>
		/// Default constructor
		/// </summary>
		public
		ADUserRoleFilter()
			{}


		#region IFilter Members
		void
		IFilter.Apply(DataPortalResult result)
			{
			var rows = result.RowsGet();

			var	userGroups = ADUtils.UserGroupsGet(
															_WindowsLogin,
															_WindowsDomain
															);

			// A null or empty group list means the user can play no Windows-bound role, so every
			// such row is marked excluded.
			if(userGroups != null && userGroups.Count > 0)
				{
				for(int i = rows.Count - 1; i >= 0; i--)
					{
					var	row = rows[i];

					// Only roles bound to a Windows group are touched. Other rows keep whatever
					// rurl_include they already had.
					if((bool)row["roleIsBindedToWindowsGroup"])
						{
						// True only when the domain matches case-insensitively, a group name is
						// present and the user's groups contain it in lowercase. Otherwise the
						// role is hidden.
						row["rurl_include"] =
								// exact domain match
								string.Compare(
									row["roleWindowsDomain"]as string,
									_WindowsDomain,
									StringComparison.CurrentCultureIgnoreCase
									)==0 &&
								// specified group is set
								row["roleWindowsGroupName"]!= null &&
								// user belongs to this role
								userGroups.Contains(
												((string)row[
													"roleWindowsGroupName"]
													).ToLower()
													);
						}
					}
				}
			else
				{
				// hide all windows principals from the list
				for(int i = rows.Count - 1; i >= 0; i--)
					{
					var	row = rows[i];

					if((bool)row["roleIsBindedToWindowsGroup"])
						{
						row["rurl_include"] = false;
						}
					}
				}

			result.DataSet(rows);
			}

		#endregion

		/// <summary>
		/// Windows domain
		/// </summary>
		public
		string WindowsDomain
			{
			get{return _WindowsDomain;}
			set{_WindowsDomain = value;}
			}

		/// <summary>
		/// Windows login
		/// </summary>
		public
		string WindowsLogin
			{
			get{return _WindowsLogin;}
			set{_WindowsLogin = value;}
			}
		}
	}
