using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Xml;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using ICSharpCode.SharpZipLib.Zip;
using OlapFramework.AdomdClient;
using OlapFramework.Exceptions;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Security;
using OlapFramework.Utils;

namespace OlapFramework.Olap.Remoting
{
	/// <summary>
	/// Page queueing, MDX running and the sanity checks shared by the other pieces.
	/// </summary>
	public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
	{
		#region Sanity checks

		/// <summary>
		/// Marks the executor as working and fails when InitializeMD has not created the connection.
		/// </summary>
		private void CheckConnectionError()
		{
			MarkUsed();
			if (_connectionAdoMd == null)
				throw new ExceptionOlapDataPortalExecutor("The executor has no ADOMD connection; InitializeMD was not called.", ExceptionKind.Internal);
		}

		/// <summary>
		/// Checks the parameter and opens the connection on its database.
		/// </summary>
		private void CheckParameter(OlapDataPortalParameterBase aParameter)
		{
			if (aParameter == null)
				throw new ExceptionOlapDataPortalExecutor("aParameter is null", ExceptionKind.Internal);
			CheckConnectionError();
			ReconnectMD(aParameter);
		}

		/// <summary>
		/// Text for metadata discover errors: request kind, database and parameters.
		/// </summary>
		private static string Render_ExecutionContext(OlapDataPortalParameterMetadata aParameter, List<string> aLimitations)
		{
			StringBuilder text = new StringBuilder("MetadataDiscover failed: RequestKind=" + aParameter.RequestKind + ", Database=" + aParameter.Database);
			if (aParameter.Parameters != null)
				foreach (DictionaryEntry entry in aParameter.Parameters)
					text.AppendFormat(", {0}={1}", entry.Key, entry.Value);
			if (aLimitations != null)
				text.Append(", Limitations=" + string.Join(",", aLimitations.ToArray()));
			return text.ToString();
		}

		#endregion

		#region Versions and test

		/// <summary>
		/// Reads the version of the provider that opens the local cube file.
		/// </summary>
		private ASServerVersion GetLocalCubeVersion(string aPath)
		{
			try
			{
				_connectionAdoMd.Open();
				return new Version(_connectionAdoMd.ServerVersion).Major <= 8 ? ASServerVersion.as2000 : ASServerVersion.as2005;
			}
			catch (Exception exception)
			{
				Tracer.Write(TraceLevel.Warning, "OlapRemotingExecutor.GetLocalCubeVersion", aPath + ": " + exception.Message);
				return ASServerVersion.asUnknown;
			}
			finally
			{
				_connectionAdoMd.Close();
			}
		}

		/// <summary>
		/// Opens the connection on aDatabase and checks aCube; with aChildrenFetch returns the names
		/// one level below (databases of the server, or cubes of the database).
		/// </summary>
		private OlapDataPortalResultTest TestPerform(string aDatabase, string aCube, bool aChildrenFetch)
		{
			try
			{
				if (_connectionAdoMd.State != ConnectionState.Open)
					_connectionAdoMd.Open();
				if (!string.IsNullOrEmpty(aDatabase) && !string.Equals(_connectionAdoMd.CatalogConnectionStringProperty, aDatabase))
					_connectionAdoMd.ChangeDatabase(_connectionString.Catalog = aDatabase);
				ArrayList children = new ArrayList();
				if (!string.IsNullOrEmpty(aCube) || (aChildrenFetch && !string.IsNullOrEmpty(aDatabase)))
				{
					ListDictionary restrictions = new ListDictionary();
					if (!string.IsNullOrEmpty(aCube))
						restrictions.Add("CUBE_NAME", aCube);
					DataRowCollection rows = GetSchemaRows(_connectionAdoMd, OlapFrameworkDefs.MDSCHEMA_CUBES, restrictions);
					if (!string.IsNullOrEmpty(aCube) && rows.Count == 0)
						throw new ExceptionOlapDataPortalExecutor(string.Format("Cube '{0}' not found in database '{1}'.", aCube, aDatabase), ExceptionKind.User);
					foreach (DataRow row in rows)
						children.Add(row["CUBE_NAME"]);
				}
				else if (aChildrenFetch)
				{
					foreach (DataRow row in _connectionAdoMd.GetSchemaDataSet(AdomdSchemaGuid.Catalogs, null).Tables[0].Rows)
						children.Add(row["CATALOG_NAME"]);
				}
				ServerProperties properties = new ServerProperties();
				properties.ServerVersion = new Version(_connectionAdoMd.ServerVersion);
				return new OlapDataPortalResultTest(true, null, aChildrenFetch ? children.ToArray() : null, properties);
			}
			catch (Exception exception)
			{
				return new OlapDataPortalResultTest(false, exception, null);
			}
		}

		#endregion

		#region Page run

		/// <summary>
		/// Runs a queued page on the worker thread into the page's file (zipped as entry "Data"
		/// when a compression level is given) and describes the file for the download.
		/// </summary>
		private ThreadResultDownload QueuePrivateAsynchronous(OlapDataPortalParameterPage aParameter)
		{
			try
			{
				ReconnectMD(aParameter);
				bool compressed = aParameter.CompressionLevel >= 0;
				Stream target = aParameter.StreamToWriteInto ?? new FileStream(aParameter.FilenamePhysical, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				try
				{
					if (compressed)
					{
						using (ZipOutputStream zipStream = new ZipOutputStream(target))
						{
							zipStream.IsStreamOwner = false;
							zipStream.SetLevel(aParameter.CompressionLevel);
							zipStream.PutNextEntry(new ZipEntry("Data"));
							AS2005MdxRun(aParameter.PageConfigurationXML, aParameter.Calculations, aParameter.IsChildrenCount, aParameter.SubSelect, zipStream, _connectionAdoMd, aParameter.Database, aParameter.ConnectionInfo);
						}
					}
					else
						AS2005MdxRun(aParameter.PageConfigurationXML, aParameter.Calculations, aParameter.IsChildrenCount, aParameter.SubSelect, target, _connectionAdoMd, aParameter.Database, aParameter.ConnectionInfo);
				}
				finally
				{
					if (aParameter.StreamToWriteInto == null)
						target.Close();
				}
				long size = aParameter.StreamToWriteInto == null ? new FileInfo(aParameter.FilenamePhysical).Length : 0;
				return new ThreadResultDownload(new OlapDataPortalResultDownload(aParameter.FilenameWeb, size, compressed, null, _keyRangeInfos), null);
			}
			catch (Exception exception)
			{
				return new ThreadResultDownload(null, exception);
			}
			finally
			{
				if (_connectionCloseOnQueryEnd && _connectionAdoMd != null)
					_connectionAdoMd.Close();
			}
		}

		/// <summary>
		/// Prepares a builder before its MDX is read: leaf levels come from MDSCHEMA_LEVELS and the
		/// key ranges are resolved on the server.
		/// </summary>
		private void MDXBuild(MDXBuilderBase aBuilder, AdomdConnection aConnection, string aDatabase)
		{
			aBuilder.EventLeafLevelIDRequired += delegate(object aSender, string aHierarchy)
			{
				return GetStandardMemberName(aConnection, aBuilder.Cube, aHierarchy);
			};
			InitializeKeyRangeInfos(aBuilder, aConnection, aDatabase);
		}

		/// <summary>
		/// Runs aMDX. With aWriter the MDDataSet XML is copied into it and null is returned;
		/// without it the reader over the answer is returned.
		/// </summary>
		private XmlReader MDXRun(AdomdConnection aConnection, string aMDX, StreamWriter aWriter, string aDatabase, string aCube)
		{
			AdomdCommand command = new AdomdCommand(StringUtils.MDXEncode(aMDX), aConnection);
			try
			{
				if (aWriter == null)
					return command.ExecuteXmlReader(null);
				using (StreamWrapper streamWrapper = new StreamWrapper(aWriter))
				{
					using (command.ExecuteXmlReader(streamWrapper))
					{
						streamWrapper.ReaderReadToEnd();
					}
				}
				return null;
			}
			catch (Exception exception)
			{
				string message = "Error running MDX on " + aDatabase + ":\n" + aMDX + "\n" + exception.Message;
				if (CheckDimensionMemberCannotBeFoundException(exception))
					throw new ExceptionPageValidation(message, PageValidationErrorKind.vkValidationFailed, exception);
				if (IsAdomdExceptionOfWhateverType(exception))
					throw new ExceptionPageValidation(message, PageValidationErrorKind.vkOtherErrorResponse, exception);
				throw new ExceptionFramework("Exception in call command.ExecuteXmlReader() with MDX:" + aMDX, exception);
			}
			finally
			{
				((IDisposable)command).Dispose();
			}
		}

		#endregion

		#region Drillthrough and ancestors helpers

		/// <summary>
		/// A .cub file answers the same DRILLTHROUGH statement through the MSOLAP connection.
		/// </summary>
		private OlapDataPortalResultTable DrillthroughLocalCubePrivate(OlapDataPortalParameterDrillthrough aParameter)
		{
			return DrillthroughRemoteDatabasePrivate(aParameter);
		}

		/// <summary>
		/// "[Key]" gives "Key": the outer brackets of a unique name part are removed.
		/// </summary>
		private static string StripBrackets(string aName)
		{
			if (aName != null && aName.StartsWith("[") && aName.EndsWith("]"))
				return aName.Substring(1, aName.Length - 2);
			return aName;
		}

		#endregion

		#region Security helpers

		private static bool IsDimensionKeyAttribute(Microsoft.AnalysisServices.Dimension aDimension, Microsoft.AnalysisServices.DimensionAttribute aAttribute)
		{
			return aAttribute.Usage == Microsoft.AnalysisServices.AttributeUsage.Key;
		}

		#endregion
	}
}
