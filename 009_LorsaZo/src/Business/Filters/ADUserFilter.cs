/*
 * Narrows a user result set to members of a Windows group. It fetches the group's members in the
 * filter's domain, then removes every row whose login or domain is empty, whose domain differs
 * from the filter's domain, or whose lowercased login is not in the member list. When the lookup
 * returns null or no members, all rows are dropped. The remaining rows are written back into the
 * result.
 */
using System;
using System.Data;
using FrameworkBase.Business;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Utils;

namespace LorsaZo.Business.Filters
{
    [Serializable]
    public class ADUserFilter : IFilter
    {
        private string _WindowsGroupName;
        private string _WindowsDomain;

        public ADUserFilter()
        { }

        public ADUserFilter(string aWindowsGroupName, string aWindowsDomain) 
        {
            _WindowsGroupName = aWindowsGroupName;
            _WindowsDomain = aWindowsDomain;
        }

        public string WindowsGroupName
        {
            get { return _WindowsGroupName; }
            set { _WindowsGroupName = value; }
        }

        public string WindowsDomain
        {
            get { return _WindowsDomain; }
            set { _WindowsDomain = value; }
        }


        #region IFilter Members

        void IFilter.Apply(DataPortalResult aResult)
        {
            string lWindowsGroup = _WindowsGroupName;
            var lActiveDirectoryUsers = ADUtils.GroupUsersGet(lWindowsGroup, _WindowsDomain);
            var lRows = aResult.RowsGet();

            if (lActiveDirectoryUsers != null && lActiveDirectoryUsers.Count > 0)
            {
                // The loop walks backwards so that RemoveAt does not shift rows that have not been
                // checked yet.
                for (int i = lRows.Count - 1; i >= 0; i--)
                {
                    var lRow = lRows[i];
                    string lUserWindowsDomain = lRow["usrWindowsDomain"] as string;
                    string lUserWindowsLogin = lRow["usrWindowsLogin"] as string;
                    // The domain test ignores case under the current culture, so "CORP" matches
                    // "corp". The login is lowercased before Contains, so a match needs the member
                    // list to hold that lowercase form.
                    if (string.IsNullOrEmpty(lUserWindowsLogin) || string.IsNullOrEmpty(lUserWindowsDomain) 
                        || string.Compare(lUserWindowsDomain, _WindowsDomain, StringComparison.CurrentCultureIgnoreCase) != 0 
                        || !lActiveDirectoryUsers.Contains(lUserWindowsLogin.ToLower()))
                        lRows.RemoveAt(i);
                }
            }
            else
            {
                // An unknown or empty group yields no users at all, rather than leaving the rows
                // unfiltered.
                lRows.Clear();
            }
            aResult.DataSet(lRows);
        }

        #endregion
    }
}
