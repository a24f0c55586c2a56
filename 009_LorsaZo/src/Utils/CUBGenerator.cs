/*
 * Builds a local cube file for one report version on behalf of one report user. The constructor
 * fetches the report version, its report and its cube, derives the output name from the report
 * name and prepares a generation target with one server and one database. Generate loads the cube
 * definition from the schema XML into that target, applies the user's role restrictions, chooses
 * roles or an effective user name by the cube's security model, runs the generation and returns a
 * local file path. The target is shared instance state, and each Generate call replaces the cube
 * held in its single database.
 */
using System;
using System.Windows.Forms;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination;
using OlapFramework.Utils.Download;
using FrameworkBase.Utils.Archivers;
using OlapFramework.Olap;
using FrameworkBase.Utils;
using OlapFramework;
using System.Net;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Source;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Actions;
using LorsaZo.Business;
using System.IO;
using FrameworkBase.Log;

namespace LorsaZo.Utils
{
	/// <summary>
	/// CUB-generator
	/// </summary>
	public sealed class CUBGenerator
	{
		private readonly string _Schema;
		private readonly CubeClass _Cube;
		private readonly ReportVersionClass _ReportVersion;
		private readonly DestinationServerItem _LCGenerationServer;
		private readonly string _LCGenCommand;

		#region Public
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="aReportVersionID"></param>
		/// <param name="aSchema"></param>
		public CUBGenerator(int aReportVersionID, string aSchema)
		{
			_Schema = aSchema;
			_ReportVersion = new ReportVersionClass(aReportVersionID);
			_ReportVersion.Fetch();
			ReportClass aReport = new ReportClass(_ReportVersion.ReportID);
			aReport.Fetch();
			// For a report named Sales this gives LC_On_Report_Sales, later used as the base name
			// of the downloaded file, of the zip and of the .cub entry inside it.
			_LCGenCommand = string.Format("LC_On_Report_{0}", aReport.Name);

			_Cube = new CubeClass(_ReportVersion.CubeID);
			_Cube.Fetch();

			_LCGenerationServer = CreateLCGenerationServer(_Cube.Server, _Cube.ServerVersion, _Cube.DB);
		}

		/// <summary>
		/// Generation and return link on cube file.
		/// </summary>
		/// <param name="aReportUserID">Id of user to which cube is generated </param>
		/// <returns>link on cub file </returns>
		public string Generate(int aReportUserID)
        {
        	ReportUserClass aReportUser = new ReportUserClass(aReportUserID);
        	aReportUser.Fetch();

			DestinationCubeItem aCube = GetCube(_LCGenerationServer, _Cube.Cube, _Schema);
			//Restriction of dimensions members
			RoleRestrictionsHelper.RestictionsApply(aCube, RoleRestrictionsHelper.RestrictionsAllPrepare(RoleRestrictionsHelper.RoleRestrictionsPrepare(aReportUser, _Cube), _Cube));

			string aRoles = null;
			string aLogin = null;
			// The roles model passes only the user's AS roles; any other model passes only the
			// effective user name, leaving the other value null.
			if(_Cube.SecurityModel == CubeSecurityModel.csmRolesModel)
			{
				aRoles = aReportUser.ASRolesGet();
			}
			else
			{
				aLogin = aReportUser.ASEffectiveUserNameGet();
			}
			ASAccessInfo aASAccessInfo = new ASAccessInfo(aRoles, aLogin);

			GenerationAction aResult = null;

			aResult = _LCGenerationServer.CreateActionExecute(aASAccessInfo);

            // A null action yields null. With no LCPath the cube is fetched from LCUrl; otherwise
            // the local cube is renamed inside a new zip in a fresh temp folder, e.g.
            // LC_On_Report_Sales.zip holding LC_On_Report_Sales.cub.
            if (aResult != null)
            {
            	if(string.IsNullOrEmpty(aResult.LCPath))
				{
					return _DownloadFile(new Uri(aResult.LCUrl), _LCGenCommand);
				}
            	string aResultPath = FileTemp.Get("lc", "zip");
				Directory.CreateDirectory(aResultPath);
				aResultPath = Path.Combine(aResultPath, string.Format("{0}.zip", _LCGenCommand));
				ZipUtils.FileCompressWithRename(aResult.LCPath, string.Format("{0}.cub", _LCGenCommand), aResultPath, ZipCompressionLevel.Best);
				return aResultPath;
            }
            return null;
        }
		#endregion

		#region Helpers: Private
		private static string _DownloadFile(Uri aUri, string aFileName)
		{
			string aResult = FileTemp.Get("lc", "zip");

			Directory.CreateDirectory(aResult);
			aResult = Path.Combine(aResult, aFileName);

			long aWrited;
			long aTotal;
			FileDownloader.IntoStreamDownload(aUri.ToString(), 0, aResult, null, null, out aTotal, out aWrited);
			// A transfer shorter than the announced size fails: a total of 1000 bytes with 800
			// written throws a WebException that reports both counts.
			if (aTotal > aWrited)
			{
				throw new WebException(ResourceUtils.StringFormat(typeof(OlapFramework.OlapFrameworkDefs).Assembly, "WebException_MSG_DownloadFailed_Size", aWrited, aTotal));
			}
			return aResult;
		}
		private static DestinationServerItem CreateLCGenerationServer(string aServerName, ASServerVersion aVersion, string aDatabase)
		{
			SourceServerItem aSource = new SourceServerItem
				{
					ServerName = aServerName,
					ServerVersion = aVersion
				};
			// Both the destination server and its database are marked Selected; GetCube relies on
			// this single database being at Items[0].
			DestinationServerItem aResult = new DestinationServerItem(aSource) { Selected = true };

			SourceDatabaseItem aDb = new SourceDatabaseItem { DatabaseName = aDatabase };
			aSource.Items.Add(aDb);
			DestinationDatabaseItem aDbItem = new DestinationDatabaseItem(aDb) { Selected = true };
			aResult.Items.Add(aDbItem);

			return aResult;
		}

		
		static LoggerBase _Logger;
		private static void _LogWriteError(LogRecord aRecord)
		{
			if(_Logger != null)
			{
				_Logger.Write(new LogRecord[] {aRecord});
			}
		}

		public static void LoggerAssign(LoggerBase aLogger)
		{
			_Logger = aLogger;
		}

		private static DestinationCubeItem GetCube(DestinationServerItem aServer, string aCubeName, string aSchema)
		{
			DestinationCubeItem aCube = new DestinationCubeItem();
			((System.Xml.Serialization.IXmlSerializable)aCube).ReadXml(new System.Xml.XmlTextReader(new StringReader(aSchema)) { XmlResolver = null });
			aCube.Selected = true;
			aCube.SourceCube.CubeName = aCubeName;
			// Clearing both the destination and source item lists before adding keeps exactly one
			// cube in the target, so repeated Generate calls do not accumulate cubes.
			DestinationDatabaseItem aDb = aServer.Items[0];
			aDb.Items.Clear();
			aDb.SourceDatabase.Items.Clear();
			aDb.Items.Add(aCube);
			aDb.SourceDatabase.Items.Add(aCube.SourceCube);
			aCube.SourceCube.CubeName = aCubeName;
			return aCube;
		}
		#endregion
	}
}
