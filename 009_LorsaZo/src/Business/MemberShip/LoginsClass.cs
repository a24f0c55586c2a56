/*
 * Loads the LoginClass rows that match a login by running sprLogins_SelectAll through the Logon
 * data portal, with parameters chosen by the constructor. A login and password pair is sent with
 * the password encoded. A Windows login is split into domain and user name, and Fetch may then add
 * one extra report-user entry.
 */
using System;
using FrameworkBase.Utils;
using FrameworkBase.Business.Attributes;

namespace LorsaZo.Business.MemberShip
{
    [Serializable()]
    [DataPortal("Logon")]
    public class LoginsClass:BATBusinessCollectionBase
    {
        #region Fields

        private string _windowsLogin;
        private string _windowsDomain;

        #endregion
		
        #region .ctor

        public LoginsClass():base(typeof (LoginClass))
        {
            SelectSP = "sprLogins_SelectAll";
        }

        public LoginsClass(string aLogin, string aPassword):this()
        {
            Params.Add("@usrLogin", aLogin);
            Params.Add("@usrPassword", PasswordUtils.Encode(aPassword));
        }

        /// <summary>
        /// The value must have the form Domain\Login, since loginParts[0] is read as the domain and
        /// loginParts[1] as the user; a value with no backslash throws here.
        /// </summary>
        public LoginsClass(string aWindowsLogin):this()
        {
            string[] loginParts = aWindowsLogin.Split('\\');
            Params.Add("@usrLogin", (_windowsLogin = loginParts[1]));
            Params.Add("@usrDomain", (_windowsDomain = loginParts[0]));
        }

        #endregion

        public override void Fetch()
        {
            base.Fetch();
            if(!string.IsNullOrEmpty(_windowsLogin) && !string.IsNullOrEmpty(_windowsDomain)) 
            {
                // This runs after the stored procedure rows are loaded. The added entry has ID -1,
                // key -1 and the urReportUser role.
                if (UserInfoClass.RoleExists(_windowsLogin, _windowsDomain))
                {
                    LoginClass tmpLoginClass = new LoginClass(-1);
                    tmpLoginClass.Login = _windowsLogin;
                    tmpLoginClass.Role = UserRole.urReportUser;
                    Add(-1, tmpLoginClass);
                }
            }
        }
    }
}
