/*
 * Stores one OLAP cube's connection details (server, version, database, cube, credentials,
 * security model, status) and turns them into connection objects and connection tests.
 * ConnectionInfoGet builds an ASServerInfo from Server and ServerVersion and wraps it with access
 * info and the fixed key-path name style. All instance Test overloads funnel into the
 * five-argument Test. That method calls the shared MDXExecuter.Instance and may fill in
 * ServerVersion from the version the server reports. ValidationCheck adds a server-name check on
 * top of the base validation.
 */
using System;
using FrameworkBase.Utils;
using FrameworkBase.Business.Attributes;
using System.Text;
using LorsaZo.Business.Interface;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;

namespace LorsaZo.Business
{
    [Serializable]
    [DBTable("tblCubes", "cubeID")]
    public class CubeClass : BATLoggedBOBase, LorsaZo.Business.Interface.ICubeInfo
    {
        private string _Alias;
        private OlapConnectionType _ConnectionType;
        private string _Cube;
        private string _DB;
        private string _Notes;
        private string _Server;
        private CubeStatus _Status;
        private string _Login;
        private string _Password;
        private bool _UseIntegratedSecurity;
        /// <summary>
        /// These defaults apply to every new instance. Because the version starts at as2005, Test's
        /// version detection runs only after ServerVersion is set to asUnknown.
        /// </summary>
        private CubeSecurityModel _SecurityModel = CubeSecurityModel.csmRolesModel;
        private ASServerVersion _ServerVersion = ASServerVersion.as2005;
        //Any changes must be applied to contructors also dont forget default values!

        public CubeClass(int aID)
            : base(aID)
        {
            base.DeleteSP = "sprCube_Delete";
            base.SelectSP = "sprCube_Select";
            base.UpdateSP = "sprCube_Update";
        }

        #region Overridden
        protected override bool ValidationCheck()
        {
            // The base result is what gets returned. ServerNameValidate affects the outcome only
            // by adding a Server error message through ErrorMessageAdd.
            bool lRes = base.ValidationCheck();
            ServerNameValidate(_Server, this);
            return lRes;
        }
        #endregion

        #region Connection info manipulations
        public OlapConnectionInfo ConnectionInfoGet()
        {
            // Passes a freshly constructed ASAccessInfo. The Login, Password and
            // UseIntegratedSecurity fields are not read on this path.
            return ConnectionInfoGet(new ASAccessInfo());
        }

        public OlapConnectionInfo ConnectionInfoGet(ASAccessInfo aAccessInfo)
        {
            ASServerInfo lASServerInfo = ServerInfoGet();
            return new OlapConnectionInfo(lASServerInfo, aAccessInfo, MDXUniqueNameStyle);
        }
        #endregion

        public bool IsEquel(ICubeInfo aCubeInfo)
        {
            throw new NotImplementedException
             (
                "Sorry, not implemented yet. (Goto CubeInfoXBOBase to see sample of implementation)"
            );
        }
        public ASServerInfo ServerInfoGet()
        {
            string lServer = Server;
            return new ASServerInfo(lServer, ServerVersion);
        }


        #region Validation methods

        public static bool ServerNameValidate(string aServerName, CubeClass aCube)
        {
            // A null or empty name, or a null cube, returns false without adding any message.
            if (string.IsNullOrEmpty(aServerName) || aCube == null) return false;
            // The pattern matches two backslashes in a row anywhere, or a name ending in a double
            // quote, apostrophe or semicolon; the $ applies only to the second group. For example,
            // "srv;" fails, while "srv;x" passes.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("(\\\\\\\\)|([\"';])$");

            if (regex.IsMatch(aServerName))
            {
                // The message text comes from the resource CubeClass_ErrorMessage_ServerNotValid
                // in the cube's own assembly.
                aCube.ErrorMessageAdd("Server", ResourceUtils.StringGet("CubeClass_ErrorMessage_ServerNotValid", aCube.GetType().Assembly));
                return false;
            }
            return true;
        }


        #endregion

        #region Test methods

        public static bool StaticTest(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out System.Exception aException)
        {
            // Same as the five-argument form with aResetExecutor set to false.
            return StaticTest(aConnectionInfo, aDatabase, aCube, out aException, false);
        }

        public static bool StaticTest(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out System.Exception aException, bool aResetExecutor)
        {
            // Unlike the instance Test, this static form discards the returned ServerProperties
            // and never changes a ServerVersion.
            MDXExecuter lExecuter = MDXExecuter.Instance;
            ServerProperties lProperties;
            return lExecuter.Test(aConnectionInfo, aDatabase, aCube, out lProperties, out aException, aResetExecutor);
        }

        public bool Test(out System.Exception aException)
        {
            // Tests the stored _DB and _Cube, using the connection info that ConnectionInfoGet
            // builds with default access info.
            return Test(ConnectionInfoGet(), _DB, _Cube, out aException);
        }

        public bool Test(out System.Exception aException, bool aResetExecutor)
        {
            return Test(ConnectionInfoGet(), _DB, _Cube, out aException, aResetExecutor);
        }

        public bool Test(ASAccessInfo aAccessInfo, out System.Exception aException)
        {
            // Same database and cube, but with access details supplied by the caller.
            return Test(ConnectionInfoGet(aAccessInfo), _DB, _Cube, out aException);
        }

        public bool Test(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out System.Exception aException)
        {
            return Test(aConnectionInfo, aDatabase, aCube, out aException, false);
        }

        public bool Test(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out System.Exception aException, bool aResetExecutor)
        {
            MDXExecuter lExecuter = MDXExecuter.Instance;
            ServerProperties lProperties;
            bool lRes = lExecuter.Test(aConnectionInfo, aDatabase, aCube, out lProperties, out aException, aResetExecutor);
            // Detection runs only when ServerVersion is asUnknown and the executer returned
            // properties that carry a version. lRes is not checked, so detection happens whenever
            // such properties come back.
            if (_ServerVersion == ASServerVersion.asUnknown && lProperties != null && lProperties.ServerVersion != null)
            {
                int lVersion = lProperties.ServerVersion.Major;
                // Major version 8 maps to as2000, and any other major version, such as 9 or 10,
                // maps to as2005.
                if (lVersion == 8)
                {
                    _ServerVersion = ASServerVersion.as2000;
                }
                else
                {
                    _ServerVersion = ASServerVersion.as2005;
                }
            }
            return lRes;
        }
        #endregion

        #region Overridden standard methods
        public override string ToString()
        {
            StringBuilder lSB = new StringBuilder();
            // Produces, for example, "Server=srv1;ServerVersion=as2005;DB=Sales;Cube=Budget"; a
            // null field leaves an empty value after its '='. Login and Password are not included.
            lSB.Append("Server="); lSB.Append(_Server); lSB.Append(";ServerVersion="); lSB.Append(_ServerVersion); lSB.Append(";DB="); lSB.Append(_DB); lSB.Append(";Cube="); lSB.Append(_Cube);
            return lSB.ToString();
        }
        #endregion

        #region ICubeInfo memebers

        [AllowNull(false)]
        [DBField("cubeAlias")]
        [MaxLength(128)]
        public string Alias
        {
            get { return _Alias; }
            set { _Alias = value; }
        }

        /// <summary>
        /// ConnectionType, Login, Password and UseIntegratedSecurity carry no DBField attribute,
        /// unlike the other stored properties.
        /// </summary>
        public OlapConnectionType ConnectionType
        {
            get { return _ConnectionType; }
            set { _ConnectionType = value; }
        }

        [AllowNull(false)]
        [DBField("cubeCube")]
        [MaxLength(128)]
        public string Cube
        {
            get { return _Cube; }
            set { _Cube = value; }
        }

        [AllowNull(false)]
        [DBField("cubeDB")]
        [MaxLength(128)]
        public string DB
        {
            get { return _DB; }
            set { _DB = value; }
        }

        //Not implemented properties do nothing.
        //Mentioned only to let you know thay all required ICubeInfo members are implemented.
        //we need to support serialization
        public string FilePath
        {
            get
            {
                return null;
            }
            set
            {
                return;
            }
        }

        public string Login
        {
            get { return _Login; }
            set { _Login = value; }
        }

        /// <summary>
        /// Always unsKeyPath whatever is assigned. ConnectionInfoGet passes this style to every
        /// connection.
        /// </summary>
        public MDXUniqueNameStyle MDXUniqueNameStyle
        {
            get { return MDXUniqueNameStyle.unsKeyPath; }
            set
            {
                return;
            }
        }

        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }

        [DBField("cubeNotes")]
        [MaxLength(1024)]
        public string Notes
        {
            get { return _Notes; }
            set { _Notes = value; }
        }

        [AllowNull(false)]
        [DBField("cubeSecurityModel")]
        public CubeSecurityModel SecurityModel
        {
            get { return _SecurityModel; }
            set { _SecurityModel = value; }
        }

        [AllowNull(false)]
        [DBField("cubeServer")]
        [MaxLength(128)]
        public string Server
        {
            get { return _Server; }
            set { _Server = value; }
        }

        [AllowNull(false)]
        [DBField("cubeServerVersion")]
        public ASServerVersion ServerVersion
        {
            get { return _ServerVersion; }
            set { _ServerVersion = value; }
        }

        [AllowNull(false)]
        [DBField("cubeStatus")]
        public CubeStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public bool UseIntegratedSecurity
        {
            get { return _UseIntegratedSecurity; }
            set { _UseIntegratedSecurity = value; }
        }
        #endregion

    }
}
