/*
 * Keeps in a data portal result only the users who belong to a Windows group and sit in a given
 * domain. Apply asks ADUtils for the group's members. It then removes every failing row from the
 * first table of the DataSet held in the result's first row, and writes the rows back with
 * result.DataSet. If the group has no members or the result has no rows, all rows are cleared
 * instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Utils;


namespace LorsaZo.Business.Filters
	{
    /// <summary>
    /// Keeps only the users that belong to the given Windows group and domain
    /// </summary>
	[Serializable]
	public class ADUserFilterForDataSetGet: IFilter
		{
		private string _WindowsGroupName;
		private string _WindowsDomain;

		/// <summary>
		/// Parameters constructor
		/// </summary>
		/// <param name="aWindowsGroupName">Windows group name</param>
		/// <param name="aWindowsDomain">Windows domain</param>
		public
		ADUserFilterForDataSetGet(
			string aWindowsGroupName,
			string aWindowsDomain
			)
			{
			_WindowsGroupName = aWindowsGroupName;
			_WindowsDomain = aWindowsDomain;
			}

		/// <summary>
		/// Default constructor
		/// </summary>
		public
		ADUserFilterForDataSetGet()
			{}


		#region IFilter Members
		void
		IFilter.Apply(DataPortalResult result)
			{
			var	companyUsers = ADUtils.GroupUsersGet(
																WindowsGroupName,
																WindowsDomain
																);

			var	rows = result.RowsGet();

			// A null or empty member list hides everyone: the rows are cleared, not left
			// unfiltered. A first cell that is not a DataSet leaves the rows untouched.
			if(companyUsers != null && companyUsers.Count > 0 && rows.Count > 0)
				{
				var	dataSet = ((IList)rows[0])[0]as DataSet;

				if(dataSet != null)
					{
					// The loop walks backwards so that RemoveAt(i) only shifts rows that were
					// already checked.
					for(int i = dataSet.Tables[0].Rows.Count - 1; i >= 0; i--)
						{
						var	row				= dataSet.Tables[0].Rows[i];
						var	userDomain		= row["usrWindowsDomain"]as string;
						var	userWindowsLogin= row["usrWindowsLogin"]as string;

						// A row stays only if its login and domain are set, its domain equals
						// _WindowsDomain ignoring case, and the member list contains the
						// lower-cased login. For example, "JSmith" is looked up as "jsmith".
						if(	string.IsNullOrEmpty(userWindowsLogin) ||
							string.IsNullOrEmpty(userDomain) ||
							string.Compare(
											userDomain,
											_WindowsDomain,
											StringComparison.CurrentCultureIgnoreCase
											) != 0 ||
							!companyUsers.Contains(
												userWindowsLogin.ToLower()
												)
							)
							{
							dataSet.Tables[0].Rows.RemoveAt(i);
							}
						}
					}
				}
			else
				{
				rows.Clear();
				}

			result.DataSet(rows);
			}

		#endregion

		/// <summary>
		/// Windows group name
		/// </summary>
		public
		string WindowsGroupName
			{
			get{return _WindowsGroupName;}
			set{_WindowsGroupName = value;}
			}

		/// <summary>
		/// Windows domain
		/// </summary>
		public
		string WindowsDomain
			{
			get{return _WindowsDomain;}
			set{_WindowsDomain = value;}
			}
		}
	}
