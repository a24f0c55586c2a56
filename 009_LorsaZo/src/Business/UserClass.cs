using System;
using System.Text;
using System.ComponentModel;
using System.Security.Authentication;
using System.Windows.Forms;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using FrameworkBase;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.DataPortal;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;


using LorsaZo.Log;
using LorsaZo.Utils;

namespace LorsaZo.Business
{
    /// <summary>
    /// Represents User entity within the RMS, and provides an ability to manipulate User information.
    /// </summary>
    [Serializable]
    [DBTable("tblUsers", "usrID")]
    public class UserClass : BATLoggedBOBase
    {
        #region Static Read-Only Fields

        /// <summary>
        /// Update SQL Query to validate maximum allowed user count
        /// </summary>
        private static readonly string UPDATE_SQL_TEMPLATE;

        #endregion

        #region Constants
        
        /// <summary>
        /// Column names shared with the DBField attributes below.
        /// </summary>
        public const string USR_WINDOWS_LOGIN = "usrWindowsLogin";

        public const string USR_WINDOWS_DOMAIN = "usrWindowsDomain"; 
        
        /// <summary>
        /// SQL '%error%' constant for Update query formatting
        /// </summary>
        private const string SQL_ERROR = "%error%";

        /// <summary>
        /// SQL '%foreign%' constant for Update query formatting
        /// </summary>
        private const string SQL_FOREIGN_KEY = "%foreign%";

        /// <summary>
        /// SQL '%maxCount%' constant for Update query formatting
        /// </summary>
        private const string SQL_MAX_USER_COUNT = "%maxCount%";

        /// <summary>
        /// SQL '%sp%' constant for Update query formatting
        /// </summary>
        private const string SQL_STORED_PROC = "%sp%";

        /// <summary>
        /// SQL '%table%' constant for Update query formatting
        /// </summary>
        private const string SQL_TABLE = "%table%";

        /// <summary>
        /// String Template used to build the Login + full name presentation of the User
        /// </summary>
        private const string LOGIN_WITH_FULL_NAME_MASK = "{0} ({1} {2})";

        #endregion

        #region Fields

        private string _Email;
        private bool _IsBindedToWindowsAccount;        
        private string _Login;
        private string _NameLast;
        private string _NameFirst;
        private string _Notes;
        private string _Password;
        private string _PasswordConfirmation;
        private string _Phone;        
        /// <summary>
        /// New users start active unless loaded otherwise.
        /// </summary>
        private UserStatus _Status = UserStatus.usActive;
        private bool _UpdateOwnInfoCan;
        private string _WindowsLogin;
        private string _WindowsDomain;
        #endregion

        #region Constructors

        /// <summary>
        /// Base Constructor.
        /// </summary>
        /// <param name="aID"></param>
        public UserClass(int aID) : base(aID)
        {
            // Names of the procedures the base class uses for delete, select and update.
            DeleteSP = "sprUser_Delete";

            SelectSP = "sprUser_Select";

            UpdateSP = "sprUser_Update";
        }

        #endregion

        #region Static Constructors

        /// <summary>
        /// A static constructor used to initialize all static read-only fields
        /// </summary>
        static UserClass()
        {
            // Builds a batch that runs the update inside a transaction, then counts rows joining
            // tblUsers to the given table on the foreign key with usrStatus 2 or 3. If the count
            // exceeds the maximum, the batch rolls back and raises a severity 16 error so the
            // failure reaches the client; otherwise it commits. The %...% placeholders are filled
            // in by DataPortalParameterModify.
            UPDATE_SQL_TEMPLATE = string.Format("BEGIN TRANSACTION\r\nEXEC {0}\r\nIF (SELECT COUNT(1) FROM tblUsers RIGHT OUTER JOIN {1} on {2} = usrID WHERE usrStatus = 2 OR usrStatus = " +
                                                "3) \r\n\t> {3}\r\nBEGIN\r\n\tROLLBACK TRANSACTION\r\n\tRAISERROR('{4}', 16, 1)\r\nEND\r\nELSE\r\n\tCOMMIT TRANSACTION", 
                                                SQL_STORED_PROC, SQL_TABLE, SQL_FOREIGN_KEY, SQL_MAX_USER_COUNT, SQL_ERROR);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Turns a stored procedure call into a text batch guarded by the user count limit.
        /// Parameters are renamed here, so call this once per parameter object.
        /// </summary>
        protected void DataPortalParameterModify(DataPortalParameter aDataPortalParameter, int aMaxUserCount, string aTableName, string aForeignKey, string aErrorMessage)
        {
            var columns = new StringBuilder();

            columns.Append(aDataPortalParameter.CommandText);

            foreach (System.Collections.DictionaryEntry dbParameterEntry in aDataPortalParameter.DBParameters)
            {
                var dbParameter = (DBParameter) dbParameterEntry.Value;

                // Passes each argument by name to a renamed variable, e.g. procedure
                // "sprUser_Update" with @usrID and @usrLogin becomes "sprUser_Update
                // @usrID=@usrID_, @usrLogin=@usrLogin_,".
                columns.Append(string.Format(" {0}={0}_,", dbParameter.Name));

                // Renaming follows the append, so the left side keeps the procedure's parameter
                // name and the right side names the batch variable.
                dbParameter.Name = dbParameter.Name + "_";
            }

            var columnNames = columns.ToString();

            // Drops the trailing comma left by the last appended argument.
            columnNames = columnNames.Substring(0, columnNames.Length - 1);

            // The message is placed inside a T-SQL string literal in RAISERROR, so single quotes
            // are doubled. A null message makes Replace remove the placeholder, leaving an empty
            // literal.
            var errorMessage = aErrorMessage == null ? null : aErrorMessage.Replace("'", "''");

            aDataPortalParameter.CommandText       = UPDATE_SQL_TEMPLATE.Replace(SQL_STORED_PROC, columnNames).Replace(SQL_TABLE, aTableName).Replace(SQL_FOREIGN_KEY, 
                aForeignKey).Replace(SQL_MAX_USER_COUNT, aMaxUserCount.ToString()).Replace(SQL_ERROR, errorMessage);
            
            // The command is now an ad hoc batch rather than a procedure name.
            aDataPortalParameter.CommandTextType   = System.Data.CommandType.Text;
        }

        /// <summary>
        /// Validates the User data, including the bound Windows account.
        /// </summary>
        /// <returns></returns>
        protected override bool ValidationCheck()
        {
            var result = base.ValidationCheck();

            if (this.Password != this.PasswordConfirmation)
            {
                ErrorMessageAdd("PasswordConfirmation", "Password does not match its confirmation.");

                result = false;
            }
            
            // ID -100 is the reserved root account; its login must stay "root".
            if ((ID == -100) && (Login != "root"))
            {
                ErrorMessageAdd("Login", "Login 'root' cannot be changed.");

                result = false;
            }

            try
            {
                // The domain lookup runs only for users bound to a Windows account.
                if (IsBindedToWindowsAccount)
                {
                    if (!(bool)NonDbQueryExecute(DataPortalAction.dpaDomainUserNameCheck, new string[] { _WindowsLogin, _WindowsDomain }))
                    {
                        this.ErrorMessageAdd("WindowsLogin", "Windows account was not found in the domain.");

                        this.ErrorMessageAdd("WindowsDomain", "Windows account was not found in the domain.");

                        // Returns at once, but errors added above remain recorded.
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only an authentication failure inside an Active Directory exception becomes a
                // validation error; anything else is rethrown with its stack intact.
                var activeDirectoryException = ExceptionUtils.InnerFindFirst(ex, FrameworkBaseDefs.TYPE_ExceptionActiveDirectory) as ExceptionActiveDirectory;

                if (activeDirectoryException != null && activeDirectoryException.InnerException is AuthenticationException)
                {
                    this.ErrorMessageAdd("WindowsLogin", ResourceUtils.StringGet("UserDomainAuthFailed", typeof(LorsaZoDefs).Assembly));

                    this.ErrorMessageAdd("WindowsDomain", ResourceUtils.StringGet("UserDomainAuthFailed", typeof(LorsaZoDefs).Assembly));

                    return false;
                }

                throw;
            }

            return result;
        }
        
        #endregion

        #region Properties

        /// <summary>
        /// Read-Only. Name of the stored procedure used to change the Password.
        /// </summary>
        protected virtual string ChangePasswordSP
        {
            // Throws unless a subclass overrides it, so PasswordSave works only on such
            // subclasses.
            get { throw new ExceptionMustBeOverriden(); }
        }

        #endregion

        /// <summary>
        /// Sets a NEW Password for the User and saves it. 
        /// </summary>
        public void PasswordSave(string aNewPassword)
        {
            // Sets both so the pair stays consistent for later validation. No validation runs
            // before saving.
            PasswordConfirmation = Password = aNewPassword;

            var dbParams = new DBParameterCollection();

            dbParams.Add("@usrID", ID);

            // The database receives only the encoded form.
            dbParams.Add("@usrPassword", PasswordEncoded);                

            ScalarExecute(ChangePasswordSP, System.Data.CommandType.StoredProcedure, dbParams);
        }
        
        /// <summary>
        /// Returns a String that represents the current object (Login).
        /// </summary>
        public override string ToString()
        {
            return LoginWithFullName;
        }

        /// <summary>
        /// Gets User Detailed Information (email, phone etc.).
        /// </summary>
        public ApplicationUserInfo UserInfoGet()
        {
            return new ApplicationUserInfo(_Email, _NameFirst, _NameLast, _Login, _Phone);
        }
       
        #region Properties

        /// <summary>
        /// Read-Only. A Full Login + Name combination. This methods concatenates Login + FIrstName + LastName,
        /// thus making it the most comfortable way to identify the User in RMS.
        /// </summary>
        public string LoginWithFullName
        {
            get
            {
                // Example: login "admin" with names "Site" and "Manager" gives "admin (Site
                // Manager)". Null names format as empty text.
                return string.Format(LOGIN_WITH_FULL_NAME_MASK, Login, NameFirst, NameLast);
            }
        }

        /// <summary>
        /// User's windows login with domain name included.
        /// </summary>
        public string FullWinName
        {
            get
            {
                var domainName = this.WindowsDomain;

                // Example: domain "CORP" and login "admin" give "CORP\admin".
                return string.Format("{0}\\{1}", domainName, this.WindowsLogin);
            }
        }


        #region Basic Properties
        /// <summary>
        /// The User's Email.
        /// </summary>
        [MaxLength(255)]
        [DBField("usrEmail")]
        [ValidationInfo(ValadationType.Email)]
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        /// <summary>
        /// Required even when the user is not bound to a Windows account.
        /// </summary>
        [DBField(UserClass.USR_WINDOWS_LOGIN)]
        [AllowNull(false)]
        [MaxLength(50)]
        [CaptionResourceID("UserClass_WindowsLogin")]
        public string WindowsLogin
        {
            get { return this._WindowsLogin; }
            set { this._WindowsLogin = value; }
        }

        [DBField(UserClass.USR_WINDOWS_DOMAIN)]
        [AllowNull(false)]
        [MaxLength(50)]
        [CaptionResourceID("UserClass_WindowsDomain")]
        public string WindowsDomain
        {
            get { return this._WindowsDomain; }
            set { this._WindowsDomain = value; }
        }

        /// <summary>
        /// Is the User bound to a Windows account?
        /// </summary>
        [DBField("usrIsBindedToWindowsAccount")]
        [AllowNull(false)]
        [DefaultValue(false)]
        public bool IsBindedToWindowsAccount
        {
            get { return _IsBindedToWindowsAccount; }
            set { _IsBindedToWindowsAccount = value; }
        }

        /// <summary>
        /// User's Login/Username
        /// </summary>
        [DBField("usrLogin")]
        [ValidationInfo(ValadationType.PureString, "^[^\\s\\.,;'`:/\\\\\\*|\\?\"&%\\$!\\+=\\(\\)\\[\\]\\{\\}<>-]+$")]
        [MaxLength(50)]
        [AllowNull(false)]
        public string Login
        {
            get { return _Login; }
            set { _Login = value; }
        }

        /// <summary>
        /// User's Last name.
        /// </summary>
        [DBField("usrNameLast")]
        [MaxLength(50)]
        [AllowNull(false)]
        public string NameLast
        {
            get { return _NameLast; }
            set { _NameLast = value; }
        }

        /// <summary>
        /// User's First name.
        /// </summary>
        [DBField("usrNameFirst")]
        [MaxLength(50)]
        [AllowNull(false)]
        public string NameFirst
        {
            get { return _NameFirst; }
            set { _NameFirst = value; }
        }

        /// <summary>
        /// User's Notes for any purpose.
        /// </summary>
        [DBField("usrNotes")]
        [MaxLength(1024)]
        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; }
        }

        #endregion

        #region Authentication Properties

        /// <summary>
        /// User's account Password (Unencoded).
        /// </summary>
        [AllowNull(false)]
        [MaxLength(50)]
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        /// <summary>
        /// Confirmation password is legacy from some old web applications.
        /// This property IS NOT encoded. It's only compared at VALIDATION time with User.Password.
        /// </summary>
        [AllowNull(false)]
        [MaxLength(50)]
        public string PasswordConfirmation
        {
            get { return _PasswordConfirmation; }
            set { _PasswordConfirmation = value; }
        }

        /// <summary>
        /// User's account Password Encoded. This property is for Database application only.
        /// In all other cases Password is used.
        /// </summary>
        [DBField("usrPassword")]
        [AllowNull(false)]
        [MaxLength(100)]
        public string PasswordEncoded
        {
            // Encodes on every read, so the stored form always follows the current Password.
            get { return PasswordUtils.Encode(Password); }
            set
            {
                try
                {
                    // An empty database value yields an empty password without calling Decode.
                    string passwordDecoded = string.IsNullOrEmpty(value) ? string.Empty : PasswordUtils.Decode(value);

                    // Both are set so a freshly loaded user passes the confirmation check.
                    this.Password = this.PasswordConfirmation = passwordDecoded;
                }
                catch (ArgumentException ae)
                {                    
                    // A value that cannot be decoded leaves an empty password and a fatal log
                    // entry instead of failing the whole load.
                    Password = PasswordConfirmation = string.Empty;

                    string msg = string.Format("Password for user='{0}' in database is corrupted!", Login);

                    AlviRen.Instance.Write(new LogRecord[] { new LogRecord("Password fetch", FrameworkBase.Log.LogLevel.Fatal, msg, ae) });
                }            
            }
        }
        #endregion

        #region Other Properties

        /// <summary>
        /// User's main phone number.
        /// </summary>
        [DBField("usrPhone")]
        [MaxLength(50)]
        public string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }
        
        /// <summary>
        /// User's Status in the System. <seealso cref="UserStatus"/>
        /// </summary>
        [DBField("usrStatus")]
        [AllowNull(false)]
        [DBFieldType(System.Data.DbType.Byte)]
        public UserStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// 'TRUE' if can change own info
        /// </summary>
        [DBField("usrCanUpdateOwnInfo")]
        [AllowNull(false)]
        [DefaultValue(true)]
        public bool UpdateOwnInfoCan
        {
            get { return _UpdateOwnInfoCan; }
            set { _UpdateOwnInfoCan = value; }
        }

        #endregion

        #endregion

    }
}
