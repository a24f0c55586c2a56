/*
 * Holds the stored settings for one OLAP cube connection: either an Analysis Services server,
 * database and cube, or a local cube file. It turns them into OlapConnectionInfo objects, and
 * those are used to list databases and cubes and to test the connection. ConnectionInfoGet picks
 * the local-cube or server form from ConnectionType. The private fetch helpers fill a Basic
 * collection, call Fetch, and copy the items into the returned collection. An executor error of
 * user kind is swallowed, so the caller gets whatever was copied so far, which may be nothing.
 * Test stores the server's properties and fills in an unknown server version. Password falls back
 * from the value set in memory to the encrypted SavedPassword.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;

using FrameworkBase.Collections;
using FrameworkBase.Business;
using FrameworkBase.Business.Attributes;
using FrameworkBase.Business.EventArgs;
using FrameworkBase.Utils;
using FrameworkBase.Exceptions;

using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;

using LorsaZo.Business.Interface;
using LorsaZo.Olap.Basic;

namespace LorsaZo.Business.XML
{
	/// <summary>
	/// Summary description for CubeInfo.
	/// </summary>
	#region Declaration for attribute's: Serializable
	[
	Serializable()]
	#endregion
	public class CubeInfoXBOBase : XmlBusinessObjectBase, ICubeInfo
	{
		#region Fileds
		/// <summary>
		/// Applied through AdditionalParametersSet to every OlapConnectionInfo built by
		/// ConnectionInfoGet.
		/// </summary>
		private string _AdditionalParameters;
		private string _Alias;
		private OlapConnectionType _ConnectionType;
		private string _Cube;
		private string _DB;
		private string _FilePath;
		private int _LCID;
		private string _Login;
		/// <summary>
		/// Passed to both OlapConnectionInfo constructors, so it affects local-cube and server
		/// connections alike.
		/// </summary>
		private MDXUniqueNameStyle _MDXUniqueNameStyle;
		/// <summary>
		/// Clearing this flag through its setter also wipes both password fields.
		/// </summary>
		private bool _IsSecurityInfoSet;
		/// <summary>
		/// Password held in memory; when it is null or empty, the Password getter returns
		/// _SavedPassword instead.
		/// </summary>
		private string _Password;
		private string _SavedPassword;
		private string _Server;
		/// <summary>
		/// Starts as asUnknown so that the five-argument Test can fill it in from the server's
		/// major version; once it holds a known value, Test no longer changes it.
		/// </summary>
		private ASServerVersion _ServerVersion = ASServerVersion.asUnknown;
		/// <summary>
		/// Has no XmlField attribute and no setter; it is written only by the five-argument
		/// instance Test, which every other instance Test overload reaches.
		/// </summary>
		private ServerProperties _ServerProperties;
		/// <summary>
		/// Defaults to true; Login and Password are used only when this is false.
		/// </summary>
		private bool _UseIntegratedSecurity = true;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public CubeInfoXBOBase() : base()
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public CubeInfoXBOBase(int aID) : base(aID)
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public CubeInfoXBOBase(string aXmlFilePath) : base(aXmlFilePath)
		{
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		public CubeInfoXBOBase(int aID, string aXmlFilePath) : base(aID, aXmlFilePath)
		{
		}
		#region Fetch
		/// <summary>
		/// Wraps each cube of the database in a CubeBO keyed from 1. For example, three cubes get
		/// keys 1, 2 and 3, and each CubeBO receives its own key as its first argument.
		/// </summary>
		private static IBusinessCollection _FetchCubes(OlapConnectionInfo aConnectionInfo, string aDatabase)
		{
			//Object.
			CubeBC lResult = new CubeBC();
			//Действия сборщика.
			ExceptionOlapDataPortalExecutor lExceptionOlapDataPortalExecutor;
			try
			{
				//Коллекция кубов.
				BasicCubeCollection lCubeCollection = new BasicCubeCollection
					(
					aConnectionInfo,
					aDatabase
					);

				// KillExecutor is true for every server version except as2005, including
				// asUnknown.
				lCubeCollection.KillExecutor = aConnectionInfo.ServerVersion != ASServerVersion.as2005; // при выполнении запроса для cntrl-b куб не закрывается

				//Загружаем.
				lCubeCollection.Fetch();
				//Перекидываем в возвращаемый объект.
				int lIndex = 0;
				// Perspectives become ctPerspective and all other cubes become ctCube.
				foreach (OlapCubeObjectBase lCube in lCubeCollection.Values)
					lResult.Add
						(++lIndex,
						new CubeBO
						(
							lIndex,
							lCube.ID,
							lCube.Caption,
							lCube.IsPerspective ? CubeType.ctPerspective : CubeType.ctCube,
							lCube.Description,
							lCube.LastDataUpdate
						));

			}
			catch (Exception lException)
			{
				// Searches the inner-exception chain for the last executor exception. If that
				// exception is of user kind, the error is dropped and the partly filled result is
				// returned. Any other failure is rethrown wrapped in ExceptionFramework.
				lExceptionOlapDataPortalExecutor =
					ExceptionUtils.InnerFindLast(lException, typeof(ExceptionOlapDataPortalExecutor)) as ExceptionOlapDataPortalExecutor;
				if (lExceptionOlapDataPortalExecutor == null || lExceptionOlapDataPortalExecutor.Kind != ExceptionKind.User)
					throw new ExceptionFramework
						(
						"Exception occured during fetch operation on change",
						lException
						);
			}

			return lResult;
		}

		/// <summary>
		/// Does the same as _FetchCubes but returns a cube ID to caption map. It leaves
		/// KillExecutor at the collection's default.
		/// </summary>
		private static IDictionary _FetchCubeNames(OlapConnectionInfo aConnectionInfo, string aDatabase)
		{
			//Object.
			NameValueCollectionEx lResult = new NameValueCollectionEx();
			//Действия сборщика.
			ExceptionOlapDataPortalExecutor lExceptionOlapDataPortalExecutor;
			try
			{
				//Коллекция кубов.
				BasicCubeCollection lCubeCollection = new BasicCubeCollection
					(
					aConnectionInfo,
					aDatabase
					);
				//Загружаем.
				lCubeCollection.Fetch();
				//Перекидываем в возвращаемый объект.
				foreach (OlapCubeObjectBase lCube in lCubeCollection.Values)
					lResult.Add
						(lCube.ID, lCube.Caption);

			}
			catch (Exception lException)
			{
				// Uses the same swallow-or-wrap rule as _FetchCubes: only a user-kind executor
				// exception is ignored.
				lExceptionOlapDataPortalExecutor =
					ExceptionUtils.InnerFindLast(lException, typeof(ExceptionOlapDataPortalExecutor)) as ExceptionOlapDataPortalExecutor;
				if (lExceptionOlapDataPortalExecutor == null || lExceptionOlapDataPortalExecutor.Kind != ExceptionKind.User)
					throw new ExceptionFramework
						(
						"Exception occured during fetch operation on change",
						lException
						);
			}

			return lResult;
		}

		/// <summary>
		/// Returns a map of database ID to caption for the server in the connection info. If the
		/// server name is null, it returns an empty map without fetching.
		/// </summary>
		private static IDictionary _FetchDatabases(OlapConnectionInfo aConnectionInfo)
		{
			//Object.
			NameValueCollectionEx lResult = new NameValueCollectionEx();
			// The break at the end means this loop runs at most once; it works as an if that skips
			// the fetch when there is no server name.
			while (aConnectionInfo.ServerInfo.Server != null)
			{

				//Содержимое источника данных.
				BasicDatabaseCollection lDatabaseCollection;
				//Действия сборщика.
				ExceptionOlapDataPortalExecutor lExceptionOlapDataPortalExecutor;
				try
				{
					lDatabaseCollection = new BasicDatabaseCollection
						(
						aConnectionInfo
						);

					lDatabaseCollection.KillExecutor = aConnectionInfo.ServerVersion != ASServerVersion.as2005; // при выполнении запроса для cntrl-b куб не закрывается

					//Загружаем.
					lDatabaseCollection.Fetch();
					//Перекидываем в возвращаемый объект.
					foreach (OlapDatabaseObjectBase lDatabase in lDatabaseCollection.Values)
					{
						// Keys are database IDs and values are captions.
						lResult.Add(
							lDatabase.ID,
							lDatabase.Caption);
					}
				}
				catch (Exception lException)
				{
					lExceptionOlapDataPortalExecutor =
						ExceptionUtils.InnerFindLast(lException, typeof(ExceptionOlapDataPortalExecutor)) as ExceptionOlapDataPortalExecutor;
					if (lExceptionOlapDataPortalExecutor == null || lExceptionOlapDataPortalExecutor.Kind != ExceptionKind.User)
						throw new ExceptionFramework
							(
							"Exception occured during fetch operation on change",
							lException
							);
				}

				// Leaves after a single pass, both after a successful fetch and after a swallowed
				// user-kind error.
				break;
			}

			//Возвращаем результат.
			return lResult;
		}
		#endregion
		#region Misc
		/// <summary>
		/// Proxy for "_FetchCubes(OlapConnectionInfo aConnectionInfo, string aDatabase)".
		/// </summary>
		public IBusinessCollection CubesBCGet()
		{
			// Uses the default access info built from LCID and the stored database name.
			return
				_FetchCubes
					(
					ConnectionInfoGet(),
					_DB
					);
		}

		/// <summary>
		/// Proxy for "_FetchCubeNames(OlapConnectionInfo aConnectionInfo, string aDatabase)".
		/// </summary>
		public IDictionary CubesGet()
		{
			return
				_FetchCubeNames
					(
					ConnectionInfoGet(),
					_DB
					);
		}
		/// <summary>
		/// Proxy for "_FetchDatabases(OlapConnectionInfo aConnectionInfo)".
		/// </summary>
		public IDictionary DatabasesGet()
		{
			// Uses the same default connection as CubesBCGet; the stored database name plays no
			// part here.
			return
				_FetchDatabases
					(
					ConnectionInfoGet()
					);
		}
		/// <summary>
		/// Местная информация о кубе.
		/// </summary>
		public LocalCubeInfo LocalCubeInfoGet()
		{
			// Passes the Password property rather than the field, so the saved password is used
			// when no password is set in memory.
			return
				new LocalCubeInfo
					(
					_FilePath,
					Password,
					this._ServerVersion
					);
		}

		#endregion
		#region IsEquel
		/// <summary>
		/// Compare two objects.
		/// </summary>
		public bool IsEquel(
			ICubeInfo aCubeInfo
			)
		{
			//
			if (aCubeInfo == null)
				return false;
			//
			if (aCubeInfo.ConnectionType != this._ConnectionType)
				return false;
			//
			switch (this._ConnectionType)
			{
				// For a server connection, equality needs the same server, database, cube and
				// integrated-security flag. Login and password are compared only when integrated
				// security is off.
				case OlapConnectionType.octAS:
					//
					if
						(
						aCubeInfo.Server != this._Server
						||
						aCubeInfo.DB != this._DB
						||
						aCubeInfo.Cube != this._Cube
						||
						aCubeInfo.UseIntegratedSecurity != this._UseIntegratedSecurity
						)
						return false;
					//
					if (!this._UseIntegratedSecurity)
					{
						if
							(
							aCubeInfo.Login != this._Login
							||
							aCubeInfo.Password != this.Password
							)
							return false;
					}
					break;
				// For a local cube, only the file path and the resolved password are compared.
				case OlapConnectionType.octLocalCube:
					//
					if
						(
						aCubeInfo.FilePath != this._FilePath
						||
						aCubeInfo.Password != this.Password
						)
						return false;
					break;
			}
			// For any other connection type, a matching ConnectionType alone is enough to count as
			// equal.
			return true;
		}
		#endregion
		#region ConnectionInfoGet
		/// <summary>
		/// Information about OLAP connection.
		/// </summary>
		public OlapConnectionInfo ConnectionInfoGet()
		{
			// The access info is built from the stored LCID. The overload applies
			// AdditionalParameters, and this method applies the same value again.
			OlapConnectionInfo lConnectionInfo = this.ConnectionInfoGet
				(new ASAccessInfo(this._LCID));
			lConnectionInfo.AdditionalParametersSet(this._AdditionalParameters);
			return lConnectionInfo;
		}
		/// <summary>
		/// Information about OLAP connection with security.
		/// </summary>
		public OlapConnectionInfo ConnectionInfoGet(ASAccessInfo aAccessInfo)
		{
			//Подключение к источнику данных.
			OlapConnectionInfo lConnectionInfo;
			// Every connection type other than octAS is treated as a local cube, built from
			// LocalCubeInfoGet.
			if (this.ConnectionType != OlapConnectionType.octAS)
				lConnectionInfo = new OlapConnectionInfo
					(
					this.LocalCubeInfoGet(),
					_MDXUniqueNameStyle
					);
			else
				lConnectionInfo = new OlapConnectionInfo
					(
					this.ServerInfoGet(),
					aAccessInfo,
					OlapConnectionMode.ocmSpecified,
					_MDXUniqueNameStyle
					);
			//
			lConnectionInfo.AdditionalParametersSet(this._AdditionalParameters);
			return lConnectionInfo;
		}
		/// <summary>
		/// Информация о сервере.
		/// </summary>
		public ASServerInfo ServerInfoGet()
		{
			// With integrated security, only the server and version are passed. Otherwise the
			// login and the resolved Password are passed as well.
			if (this._UseIntegratedSecurity)
				return new ASServerInfo
					(
					this._Server,
					this._ServerVersion,
					true
					);
			else
				return new ASServerInfo
					(
					this._Server,
					this._ServerVersion,
					this._Login,
					this.Password
					);
		}
		#endregion

		#region ServerNameValidate
		/// <summary>
		/// Valid name of server.
		/// </summary>
		public static bool ServerNameValidate(string aServerName)
		{
			// A null or empty name is rejected before the regex runs.
			if (string.IsNullOrEmpty(aServerName))
				return false;

			// The pattern has two alternatives, and $ anchors only the second. The first rejects
			// two backslashes in a row anywhere in the name; the second rejects a name ending in a
			// double quote, single quote or semicolon. For example, "srv;" fails while "s;rv"
			// passes.
			Regex lRegex = new Regex("(\\\\\\\\)|([\"';])$");

			return !lRegex.IsMatch(aServerName);
		}
		#endregion

		#region Test

		/// <summary>
		/// Проверка корректности подключения к кубу.
		/// </summary>
		/// <param name="aConnectionInfo">Информация о подключении.</param>
		/// <param name="aDatabase">База данных.</param>
		/// <param name="aCube">Куб.</param>
		/// <param name="aException">Возвращаемое сообщение об ошибке.</param>
		public static bool StaticTest(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out Exception aException)
		{
			// The server properties are discarded here, so the static overloads change no instance
			// state.
			ServerProperties lServerProperties;
			// Passes false for aResetExecutor.
			return MDXExecuter.Instance.Test
				(aConnectionInfo,
				aDatabase,
				aCube,
				out lServerProperties,
				out aException,
				false
				);
		}

		/// <summary>
		/// Проверка корректности подключения к кубу.
		/// </summary>
		/// <param name="aConnectionInfo">Информация о подключении.</param>
		/// <param name="aDatabase">База данных.</param>
		/// <param name="aCube">Куб.</param>
		/// <param name="aException">Возвращаемое сообщение об ошибке.</param>
		/// <param name="aResetExecutor">Создавать ли новый исполнитель, или можно использовать пул.</param>
		public static bool StaticTest(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out Exception aException, bool aResetExecutor)
		{
			ServerProperties lServerProperties;
			// Same as the overload above, except that the caller chooses whether to reset the
			// executor.
			return MDXExecuter.Instance.Test
				(aConnectionInfo,
				aDatabase,
				aCube,
				out lServerProperties,
				out aException,
				aResetExecutor
				);
		}
		/// <summary>
		/// Проверка корректности подключения к кубу.
		/// </summary>
		/// <param name="aException">Возвращаемое сообщение об ошибке.</param>
		public bool Test(out Exception aException)
		{
			// Tests the stored database and cube over the default connection.
			return Test
				(ConnectionInfoGet(), _DB, _Cube, out aException);
		}
		/// <summary>
		/// Проверка корректности подключения к кубу.
		/// </summary>
		/// <param name="aAccessInfo">Информация о SHAPE, о доступе к источнику данных.</param>
		/// <param name="aException">Возвращаемое сообщение об ошибке.</param>
		public bool Test(ASAccessInfo aAccessInfo, out Exception aException)
		{
			// Uses the supplied access info in place of one built from LCID.
			return Test(
				ConnectionInfoGet(aAccessInfo),
				_DB,
				_Cube,
				out aException);
		}
		/// <summary>
		/// Проверка корректности подключения к кубу.
		/// </summary>
		/// <param name="aException">Возвращаемое сообщение об ошибке.</param>
		/// <param name="aResetExecutor">Создавать ли новый исполнитель, или можно использовать пул.</param>
		public bool Test(out Exception aException, bool aResetExecutor)
		{
			return Test
				(ConnectionInfoGet(), _DB, _Cube, out aException, aResetExecutor);
		}

		/// <summary>
		/// Проверка корректности подключения к кубу.
		/// </summary>
		/// <param name="aConnectionInfo">Информация о подключении.</param>
		/// <param name="aDatabase">База данных.</param>
		/// <param name="aCube">Куб.</param>
		/// <param name="aException">Возвращаемое сообщение об ошибке.</param>
		public bool Test(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out Exception aException)
		{
			// Defaults aResetExecutor to false.
			return Test(aConnectionInfo, aDatabase, aCube, out aException, false);
		}
		/// <summary>
		/// Проверка корректности подключения к кубу.
		/// </summary>
		/// <param name="aConnectionInfo">Информация о подключении.</param>
		/// <param name="aDatabase">База данных.</param>
		/// <param name="aCube">Куб.</param>
		/// <param name="aException">Возвращаемое сообщение об ошибке.</param>
		/// <param name="aResetExecutor">Создавать ли новый исполнитель, или можно использовать пул.</param>
		public bool Test(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCube, out Exception aException, bool aResetExecutor)
		{
			// Overwrites _ServerProperties with whatever the executor returns through the out
			// parameter.
			bool lResult = MDXExecuter.Instance.Test
				(aConnectionInfo,
				aDatabase,
				aCube,
				out _ServerProperties,
				out aException,
				aResetExecutor
				);

			// Fills the version only when it is still unknown. Major version 8 maps to as2000, and
			// any other major maps to as2005; for example, 9 and 10 both give as2005.
			if (_ServerVersion == ASServerVersion.asUnknown && _ServerProperties != null && _ServerProperties.ServerVersion != null)
			{
				int v = _ServerProperties.ServerVersion.Major;
				if (v == 8) _ServerVersion = ASServerVersion.as2000;
				else _ServerVersion = ASServerVersion.as2005;
			}

			return lResult;
		}

		#endregion
		#region ToString
		/// <summary>
		/// Строковое представление объекта.
		/// </summary>
		public override string ToString()
		{
			// Returns the raw field, so the result can be null even when the Alias getter would
			// build a value.
			return this._Alias;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Свойство AdditionalParameters.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("AdditionalParameters")]
		#endregion
		public string AdditionalParameters
		{
			[DebuggerStepThrough()]
			get
			{
				return this._AdditionalParameters;
			}
			[DebuggerStepThrough()]
			set
			{
				string lAdditionalParameters = value;
				this._AdditionalParameters = lAdditionalParameters;
			}
		}
		/// <summary>
		/// Свойство Alias.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("Alies")]
		#endregion
		public string Alias
		{
			// The XML field name is spelled "Alies"; that spelling is the stored key.
			[DebuggerStepThrough()]
			get
			{
				// When no alias is set, a server connection joins server, database and cube with
				// spaces and trims the result. For example, "srv", "Sales" and a null cube give
				// "srv Sales". A local cube uses its file path, and other types return the empty
				// alias unchanged.
				if (string.IsNullOrEmpty(this._Alias))
					switch (this.ConnectionType)
					{
						case OlapConnectionType.octAS:
							return string.Format
								(
								"{0} {1} {2}",
								this._Server,
								this.DB,
								this.Cube
								).Trim();
						case OlapConnectionType.octLocalCube:
							return this._FilePath;
						default:
							return this._Alias;
					}
				return this._Alias;
			}
			[DebuggerStepThrough()]
			set
			{
				string lAlias = value;
				this._Alias = lAlias;
			}
		}
		/// <summary>
		/// Свойство ConnectionType.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("ConnectionType")]
		#endregion
		public OlapConnectionType ConnectionType
		{
			[DebuggerStepThrough()]
			get
			{
				return this._ConnectionType;
			}
			[DebuggerStepThrough()]
			set
			{
				OlapConnectionType lConnectionType = value;
				this._ConnectionType = lConnectionType;
			}
		}
		/// <summary>
		/// Свойство Cube.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("Cube")]
		#endregion
		public string Cube
		{
			[DebuggerStepThrough()]
			get
			{
				return this._Cube;
			}
			[DebuggerStepThrough()]
			set
			{
				string lCube = value;
				this._Cube = lCube;
			}
		}
		/// <summary>
		/// Свойство DB.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("DB")]
		#endregion
		public string DB
		{
			[DebuggerStepThrough()]
			get
			{
				return this._DB;
			}
			[DebuggerStepThrough()]
			set
			{
				string lDB = value;
				this._DB = lDB;
			}
		}
		/// <summary>
		/// Свойство FilePath.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("FilePath")]
		#endregion
		public string FilePath
		{
			[DebuggerStepThrough()]
			get
			{
				return this._FilePath;
			}
			[DebuggerStepThrough()]
			set
			{
				string lFilePath = value;
				this._FilePath = lFilePath;
			}
		}
		/// <summary>
		/// Свойство LCID.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("LCID")]
		#endregion
		public int LCID
		{
			[DebuggerStepThrough()]
			get
			{
				return this._LCID;
			}
			[DebuggerStepThrough()]
			set
			{
				int lLCID = value;
				this._LCID = lLCID;
			}
		}
		/// <summary>
		/// Свойство Login.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("Login")]
		#endregion
		public string Login
		{
			[DebuggerStepThrough()]
			get
			{
				return this._Login;
			}
			[DebuggerStepThrough()]
			set
			{
				string lLogin = value;
				this._Login = lLogin;
			}
		}
		/// <summary>
		/// Свойство MDXUniqueNameStyle.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("MDXUniqueNameStyle")]
		#endregion
		public MDXUniqueNameStyle MDXUniqueNameStyle
		{
			[DebuggerStepThrough()]
			get
			{
				return this._MDXUniqueNameStyle;
			}
			[DebuggerStepThrough()]
			set
			{
				MDXUniqueNameStyle lMDXUniqueNameStyle = value;
				this._MDXUniqueNameStyle = lMDXUniqueNameStyle;
			}
		}
		/// <summary>
		/// Свойство IsSecurityInfoSet.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("IsSecurityInfoSet")]
		#endregion
		public bool IsSecurityInfoSet
		{
			[DebuggerStepThrough()]
			get
			{
				return _IsSecurityInfoSet;
			}

			[DebuggerStepThrough()]
			set
			{
				bool isSecurityInfoSet = value;
				_IsSecurityInfoSet = isSecurityInfoSet;
				// Turning the flag off clears both the password in memory and the saved password.
				// Turning it on leaves both unchanged.
				if (!isSecurityInfoSet)
					_Password = SavedPassword = null;
			}
		}
		/// <summary>
		/// Свойство Password.
		/// </summary>
		/// <remarks>
		/// Используется SavedPassword.
		/// </remarks>
		public string Password
		{
			[DebuggerStepThrough()]
			get
			{
				// Example: if _Password is "" and _SavedPassword is "x", the getter returns "x".
				// Unlike SavedPassword, this property has no XmlField attribute.
				return string.IsNullOrEmpty(_Password) ?
					_SavedPassword :
					_Password;
			}
			[DebuggerStepThrough()]
			set
			{
				// Setting null or empty makes the getter fall back to SavedPassword.
				string lPassword = value;
				this._Password = lPassword;
			}
		}
		/// <summary>
		/// Свойство SavedPassword.
		/// </summary>
		#region Declaration for attribute's: XmlField, UseEncryption
		[XmlFieldAttribute("SavedPassword")]
		[UseEncryptionAttribute]
		#endregion
		public string SavedPassword
		{
			[DebuggerStepThrough()]
			get
			{
				// This property carries UseEncryptionAttribute and is the only password value
				// marked as an XML field.
				return this._SavedPassword;
			}
			[DebuggerStepThrough()]
			set
			{
				string lSavedPassword = value;
				this._SavedPassword = lSavedPassword;
			}
		}
		/// <summary>
		/// Свойство Server.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("Server")]
		#endregion
		public string Server
		{
			[DebuggerStepThrough()]
			get
			{
				return this._Server;
			}
			[DebuggerStepThrough()]
			set
			{
				string lServer = value;
				this._Server = lServer;
			}
		}
		/// <summary>
		/// Свойство ServerVersion.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("ServerVersion")]
		#endregion
		public ASServerVersion ServerVersion
		{
			[DebuggerStepThrough()]
			get
			{
				return this._ServerVersion;
			}
			[DebuggerStepThrough()]
			set
			{
				ASServerVersion lServerVersion = value;
				this._ServerVersion = lServerVersion;
			}
		}
		/// <summary>
		/// Информациия о возможностях сервера.
		/// </summary>
		public ServerProperties ServerProperties
		{
			[DebuggerStepThrough()]
			get
			{
				// Null until an instance Test has run.
				return this._ServerProperties;
			}
		}
		/// <summary>
		/// Свойство UseIntegratedSecurity.
		/// </summary>
		#region Declaration for attribute's: XmlField
		[XmlFieldAttribute("UseIntegratedSecurity")]
		#endregion
		public bool UseIntegratedSecurity
		{
			[DebuggerStepThrough()]
			get
			{
				// When true, Login and Password are ignored by ServerInfoGet and IsEquel.
				return this._UseIntegratedSecurity;
			}
			[DebuggerStepThrough()]
			set
			{
				bool lUseIntegratedSecurity = value;
				this._UseIntegratedSecurity = lUseIntegratedSecurity;
			}
		}
		#endregion
	}
}
