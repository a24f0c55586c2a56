/*
 * Answers metadata, ancestor and drillthrough requests against an OLAP server over ADOMD, and over
 * OLE DB when that connection exists. Members are fetched by building an MDX query and zipping the
 * streamed answer into a byte array. Properties and named sets come from schema rowsets and are
 * copied into result tables; named sets are kept sorted as they are inserted. Ancestor chains are
 * parsed from the XML answer of one MDX query per requested key. Drillthrough runs an optional
 * create-subcube statement, the query and a drop statement in that order, and returns server
 * errors as a two-column table instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFramework.AdomdClient;
using OlapFramework.Exceptions;
using OlapFramework.Olap.DataPortal;
using OlapFramework.Olap.DataPortal.Parameters;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using ICSharpCode.SharpZipLib.Zip;

namespace OlapFramework.Olap.Remoting
{
	/// <summary>
	/// Executes generic olap requests on remote server.
	/// </summary>
	public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Execute members fetch request.
		/// </summary>
		/// <param name="parameters">Parameters for request.</param>
		/// <param name="connectionAdoMd">Simple adomd connection.</param>
		/// <returns>Result of request.</returns>
		private OlapDataPortalResultTable MetadataDiscoverMembersPrivate(OlapDataPortalParameterMetadata parameters,
			AdomdConnection connectionAdoMd)
		{
			// IsMembers is set before any early return, so even an empty answer is marked as a
			// members result.
			OlapDataPortalResultTable rval = new OlapDataPortalResultTable();
			rval.IsMembers = true;

			string database = (string)parameters.Parameters["Database"];
			Tracer.Write(TraceLevel.Verbose, "MembersFetch", "Database=" + database);
			string cube = (string)parameters.Parameters["Cube"];
			Tracer.Write(TraceLevel.Verbose, "MembersFetch", "Cube=" + cube);
			string dimension = (string)parameters.Parameters["Dimension"];
			Tracer.Write(TraceLevel.Verbose, "MembersFetch", "Dimension=" + dimension);
			string hierarchy = (string)parameters.Parameters["Hierarchy"];
			Tracer.Write(TraceLevel.Verbose, "MembersFetch", "Hierarchy=" + hierarchy);
			string levelName = (string)parameters.Parameters["Level"];
			Tracer.Write(TraceLevel.Verbose, "MembersFetch", "Level=" + levelName);
			string parentMemberName = (string)parameters.Parameters["ParentMember"];
			Tracer.Write(TraceLevel.Verbose, "MembersFetch", "ParentMember=" + parentMemberName);
			string calcMembers = (string)parameters.Parameters["CalculatedMembers"];
			Tracer.Write(TraceLevel.Verbose, "MembersFetch", "CalculatedMembers=" + calcMembers);

			// With neither restriction, the members of the hierarchy's first listed level are
			// fetched; giving both is rejected below, and giving exactly one passes straight to
			// the MDX builder.
			if (parentMemberName == null && levelName == null)
			{
				//no restrictions in dimension
				Tracer.Write(TraceLevel.Verbose, "MembersFetch", "both parentMemberName and levelName are null");

				bool showHidden = false;
				// The ShowHidden parameter is honoured only for AS2005 servers; for any other
				// version hidden levels stay excluded even if the parameter is present.
				if (parameters.ConnectionInfo.ServerVersion == ASServerVersion.as2005 && parameters.Parameters.Contains("ShowHidden"))
				{
					showHidden = (bool)parameters.Parameters["ShowHidden"];
				}
				DataRowCollection levelRows = GetLevelsNonGeneric(connectionAdoMd, cube, dimension, hierarchy, showHidden);
				Tracer.Write(TraceLevel.Verbose, "MembersFetch", "levelRows.Count=" + levelRows.Count);

				// No levels means nothing to query, so the result goes back with IsMembers set and
				// no MDDataSet.
				if (levelRows.Count == 0) return rval;

				//get (unique) name of first level
				levelName = (string)levelRows[0]["LEVEL_UNIQUE_NAME"];
				Tracer.Write(TraceLevel.Verbose, "MembersFetch", "levelName=" + levelName);
			}
				//make sure not both parentMemberName and levelName are specified
			else if (parentMemberName != null && levelName != null)
			{
				// This branch runs only when both restrictions are non-null, so a level plus a
				// parent member never reaches the MDX builder.
				throw new ExceptionOlapDataPortalExecutor("You have to specify either parent member or level, but not both.",
					ExceptionKind.Severe);
			}

			// levelName here is either the caller's level or the first level found above; the
			// server version is passed along, so the generated MDX can differ per version.
			string sMDX = MDXBuilderBase.MDXForMembersGet(cube, dimension, hierarchy, levelName, parentMemberName, calcMembers,
				parameters.ConnectionInfo.ServerVersion);

			using (MemoryStream stream = new MemoryStream())
			{
				using (ZipOutputStream zipStream = new ZipOutputStream(stream))
				{
					// IsStreamOwner is false so that closing the zip stream leaves the memory
					// stream open; otherwise the Flush, Position and ToArray calls below would
					// fail on a disposed stream.
					zipStream.IsStreamOwner = false;
					zipStream.SetLevel(6);
					ZipEntry entry = new ZipEntry("Data");
					zipStream.PutNextEntry(entry);

					// The writer is disposed before the zip stream, so all UTF-8 text from MDXRun
					// is flushed into the single "Data" entry before the archive is finished.
					using (StreamWriter writer = new StreamWriter(zipStream, Encoding.UTF8))
					{
						MDXRun(connectionAdoMd, sMDX, writer, database, cube);
					}
				}

				// MDDataSet receives the complete zip archive bytes, not the raw MDX answer;
				// consumers must unzip the "Data" entry to read it.
				stream.Flush();
				stream.Position = 0;
				rval.MDDataSet = stream.ToArray();
			}
			return rval;
		}

		/// <summary>
		/// Convert caption of hierarchy level to string
		/// </summary>
		/// <param name="reader">XmlReader</param>
		/// <param name="levelNumber">Level number</param>
		/// <param name="addCaption">Add?</param>
		/// <returns>Result</returns>
		private static string ConvertLevelCaptionToString(XmlReader reader, out int levelNumber, bool addCaption)
		{
			// levelNumber stays -1 and the result stays null when the Member element has no LNum,
			// Caption or UName child respectively.
			levelNumber = -1;
			string returner = null;

			// The reader must be on a Member start element; its depth marks where the loop stops,
			// namely when reading returns to the Member's own level at its end tag.
			int returnDepth = reader.Depth;
			reader.ReadStartElement();
			do
			{
				// addCaption picks what is returned: the Caption text when true, the UName text
				// when false; LNum is parsed with the invariant culture in both cases.
				switch (reader.Name)
				{
					case "Caption":
						if (addCaption)
						{
							returner = reader.ReadString();
						}
						break;

					case "LNum":
						levelNumber = Int32.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
						break;

					case "UName":
						if (!addCaption)
						{
							returner = reader.ReadString();
						}
						break;

					default:
						break;
				}

			} while (reader.Read() && returnDepth < reader.Depth);
			// Consumes the Member end tag, leaving the reader on the next sibling for the caller's
			// loop.
			reader.ReadEndElement();

			return returner;
		}

		/// <summary>
		/// Build description of request parameters and limitations.
		/// </summary>
		/// <param name="parameters">Parameters</param>
		/// <param name="limitations">Collection of limits</param>
		/// <returns>Limitation message</returns>
		private static string DoLimitations(OlapDataPortalParameterMetadata parameters, ICollection<string> limitations)
		{
			// Each item is prefixed with a newline, so the text begins with "\n"; with both
			// arguments null the result is an empty string.
			StringBuilder sb = new StringBuilder();

			if (parameters != null)
			{
				// ConnectionInfo and its ServerInfo and AccessInfo are dereferenced without checks
				// once parameters is non-null.
				sb.AppendFormat("\nRequestKind={0}", parameters.RequestKind);
				sb.AppendFormat("\nServer={0}", parameters.ConnectionInfo.ServerInfo.Server);
				sb.AppendFormat("\nServerVersion={0}", parameters.ConnectionInfo.ServerInfo.ServerVersion);
				sb.AppendFormat("\nLCID={0}", parameters.ConnectionInfo.AccessInfo.LCID);
				sb.AppendFormat("\nDatabase={0}", parameters.Database);
				if (parameters.Parameters != null && parameters.Parameters.Count > 0)
				{
					sb.Append("\nParameters:");
					foreach (DictionaryEntry entry in parameters.Parameters)
					{
						sb.AppendFormat("\n\t{0}={1}", entry.Key, entry.Value);
					}
				}
			}

			// Limitations are appended as "a, b, " with a trailing comma and space after the last
			// one.
			if (limitations != null && limitations.Count > 0)
			{
				sb.Append("\nLimitations: ");
				foreach (string limitation in limitations)
				{
					sb.AppendFormat("{0}, ", limitation);
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// Get properties of object (dimension, hierarchy, level).
		/// </summary>
		/// <param name="parameters">Parameters for request.</param>
		/// <param name="connectionAdoMd">Simple adomd connection.</param>
		/// <returns>Result of request.</returns>
		private static OlapDataPortalResultTable MetadataDiscoverPropertiesPrivate(OlapDataPortalParameterMetadata parameters,
			AdomdConnection connectionAdoMd)
		{
			// Column order here must match the order of values in each object array added below.
			OlapDataPortalResultTable rval =
				SetDefaultResultTable(false, new string[] { "PROPERTY_NAME", "PROPERTY_CAPTION", "PROPERTY_TYPE", "DATA_TYPE",
					"DIMENSION_UNIQUE_NAME", "HIERARCHY_UNIQUE_NAME", "LEVEL_UNIQUE_NAME" });

			string cube = (string)parameters.Parameters["Cube"];
			string dimension = (string)parameters.Parameters["Dimension"];
			string hierarchy = (string)parameters.Parameters["Hierarchy"];
			string level = (string)parameters.Parameters["Level"];

			ArrayList array = new ArrayList();

			foreach (DataRow row in GetProperties(connectionAdoMd, cube, dimension, hierarchy, level))
			{
				string propName = (string)row["PROPERTY_NAME"];
				string propCaption = (string)row["PROPERTY_CAPTION"];
				// PROPERTY_TYPE is unboxed as short and DATA_TYPE as ushort, so the rowset must
				// deliver exactly those types; DATA_TYPE is then mapped to the framework's
				// value-type enum.
				OlapPropertyType propType = (OlapPropertyType)(short)row["PROPERTY_TYPE"];
				OlapPropertyValueType propDataType = GetOlapPropertyValueType((ushort)row["DATA_TYPE"]);
				string propDimUname = (string)row["DIMENSION_UNIQUE_NAME"];
				string propHierUname = (string)row["HIERARCHY_UNIQUE_NAME"];
				string propLevUname = (string)row["LEVEL_UNIQUE_NAME"];

				array.Add(new object[] { propName, propCaption, propType, propDataType, propDimUname, propHierUname, propLevUname });
			}

			rval.DataSet(array);
			return rval;
		}

		/// <summary>
		/// Get list of properties of specified element (cube, dimension, hierarchy or level).
		/// </summary>
		/// <param name="conn">Adomd.NET connection.</param>
		/// <param name="cube">Unique name of cube.</param>
		/// <param name="dimension">Unique name of dimension.</param>
		/// <param name="hierarchy">Unique name of hierarchy.</param>
		/// <param name="level">Unique name of level.</param>
		/// <returns>List af properties.</returns>
		private static DataRowCollection GetProperties(AdomdConnection conn, string cube,
			string dimension, string hierarchy, string level)
		{
			// Only the most specific restriction given is added: level wins over hierarchy,
			// hierarchy over dimension; with none of them, all properties of the cube are
			// requested.
			ListDictionary dic = new ListDictionary();
			dic.Add("CUBE_NAME", cube);
			CubeSourceRestrictionIfApplicableAdd(conn, dic);

			if (!string.IsNullOrEmpty(level))
			{
				dic.Add("LEVEL_UNIQUE_NAME", level);
			}
			else if (!string.IsNullOrEmpty(hierarchy))
			{
				dic.Add("HIERARCHY_UNIQUE_NAME", hierarchy);
			}
			else if (!string.IsNullOrEmpty(dimension))
			{
				dic.Add("DIMENSION_UNIQUE_NAME", dimension);
			}

			return GetSchemaRows(conn, OlapFrameworkDefs.MDSCHEMA_PROPERTIES, dic);
		}

		/// <summary>
		/// Builds an empty result table with zero rows and one column per name; rows are supplied
		/// later through DataSet.
		/// </summary>
		private static OlapDataPortalResultTable SetDefaultResultTable(bool isRecordset, string[] cols)
		{
			int count = cols.Length;
			OlapDataPortalResultTable rtable = new OlapDataPortalResultTable(0, count, isRecordset);
			cols.CopyTo(rtable.ColumnNames, 0);
			return rtable;
		}

		/// <summary>
		/// Same as the names-only overload, but also copies explicit column types, used for the
		/// Message/ErrorCode error table.
		/// </summary>
		private static OlapDataPortalResultTable SetDefaultResultTable(bool isRecordset, string[] cols, Type[] columnTypes)
		{
			int count = cols.Length;
			OlapDataPortalResultTable rtable = new OlapDataPortalResultTable(0, count, true, isRecordset);
			cols.CopyTo(rtable.ColumnNames, 0);
			columnTypes.CopyTo(rtable.ColumnTypes, 0);
			return rtable;
		}

		//we don't know number of columns at this time and so autodetection
		//must be perfomed after return of results and not in constructor..
		private static OlapDataPortalResultTable SetDefaultResultTable(bool isRecordset, string[] cols, bool autoDetectTypesAndSkipNulls)
		{
			int count = cols.Length;
			OlapDataPortalResultTable rtable = new OlapDataPortalResultTable(0, count, true, isRecordset);
			rtable.AutoDetectTypesAndSkipNulls = autoDetectTypesAndSkipNulls;
			cols.CopyTo(rtable.ColumnNames, 0);
			return rtable;
		}

		private static void InsertSetsToArrayList(ArrayList data, string setUniqueName, string setName, int scope,
			string description, string expression, string dimensionsList, string folder)
		{
			// Finds the insertion index that keeps the list ordered: sets with a folder come
			// first, ordered by folder and then by caption, followed by sets without a folder,
			// ordered by caption; all comparisons are invariant and case-insensitive.
			int idx = 0;
			for (; idx < data.Count; idx++)
			{
				object[] values = (object[])data[idx];
				string otherFolder = (string)values[6];
				// A new set without a folder skips past every foldered entry; a foldered one is
				// placed before the first unfoldered entry it meets. Example: inserting (folder
				// "B", "x") into [("A","a"), (null,"z")] stops at index 1, since "B" is greater
				// than null and the other folder is empty.
				if (!string.IsNullOrEmpty(folder) || string.IsNullOrEmpty(otherFolder))
				{
					int res = string.Compare(folder, otherFolder, StringComparison.InvariantCultureIgnoreCase);
					if (res < 0 || (res == 0 && string.Compare(setName, (string)values[1], StringComparison.InvariantCultureIgnoreCase) < 0)
						|| (res > 0 && string.IsNullOrEmpty(otherFolder)))
					{
						break;
					}
				}
			}

			// The array layout is unique name, caption, scope, description, expression,
			// dimensions, folder; index 6 (folder) and index 1 (caption) are what the loop above
			// compares.
			data.Insert(idx, new object[] { setUniqueName, setName, scope, description, expression, dimensionsList, folder });
		}

		/// <summary>
		/// Get named sets (calculated and from server).
		/// </summary>
		/// <param name="parameters">Parameters.</param>
		/// <param name="connectionAdoMd">Adomd connection.</param>
		/// <returns>Result.</returns>
		private static OlapDataPortalResultTable MetadataDiscoverSetsPrivate(OlapDataPortalParameterMetadata parameters,
			AdomdConnection connectionAdoMd)
		{
			// Rows are inserted already sorted by InsertSetsToArrayList, so the table order is
			// folder then caption rather than server order.
			OlapDataPortalResultTable rval = SetDefaultResultTable(false, new string[] { "SET_NAME", "SET_CAPTION", "SCOPE",
				"DESCRIPTION", "EXPRESSION", "DIMENSIONS", "SET_DISPLAY_FOLDER" });

			bool isAs2005 = (parameters.ConnectionInfo.ServerVersion == ASServerVersion.as2005);
			string cube = (string)parameters.Parameters["Cube"];

			ArrayList array = new ArrayList();
			foreach (DataRow row in GetNamedSets(connectionAdoMd, cube))
			{
				// Sets with a null or empty DIMENSIONS value are dropped entirely.
				string dimUName = row["DIMENSIONS"] == DBNull.Value ? null : (string)row["DIMENSIONS"];
				// The "],[" separators between bracketed names are swapped for a control character
				// and split on it. Example: "[Product],[Time]" gives two parts and is skipped,
				// while "[Product]" gives one and is kept.
				if (!string.IsNullOrEmpty(dimUName))
				{
					//add only sets linked to single dimension 
					if (dimUName.Replace("],[", "]" + (char)2 + "[").Split(new char[] { (char)2 }, StringSplitOptions.RemoveEmptyEntries).Length == 1)
					{
						string setUName = (string)row["SET_NAME"];
						// Caption and display folder are read only for AS2005 servers; otherwise
						// the caption falls back to the set name and the folder is null.
						string setCaption = (isAs2005 && (row["SET_CAPTION"] != DBNull.Value)) ? (string)row["SET_CAPTION"] : setUName;
						int scope = (int)row["SCOPE"];
						string description = (row["DESCRIPTION"] == DBNull.Value) ? null : (string)row["DESCRIPTION"];
						string expression = (row["EXPRESSION"] == DBNull.Value) ? null : (string)row["EXPRESSION"];
						string folder = (isAs2005 && (row["SET_DISPLAY_FOLDER"] != DBNull.Value)) ? (string)row["SET_DISPLAY_FOLDER"] : null;
						// A name without a leading bracket is wrapped, so "Top10" becomes
						// "[Top10]", while "[Top10]" is kept as is.
						InsertSetsToArrayList(array, setUName.StartsWith("[") ? setUName : "[" + setUName + "]", setCaption,
							scope, description, expression, dimUName, folder);
					}
				}
			}
			rval.DataSet(array);
			return rval;
		}

		/// <summary>
		/// Get name sets.
		/// </summary>
		/// <param name="conn">AdomdConnection.</param>
		/// <param name="cube">Name of cube.</param>
		/// <returns>List af named sets.</returns>
		private static DataRowCollection GetNamedSets(AdomdConnection conn, string cube)
		{
			ListDictionary sets = new ListDictionary();
			sets.Add("CUBE_NAME", cube);
			CubeSourceRestrictionIfApplicableAdd(conn, sets);
			return GetSchemaRows(conn, OlapFrameworkDefs.MDSCHEMA_SETS, sets);
		}

		/// <summary>
		/// Get schema rows for restrictions.
		/// </summary>
		/// <param name="conn">Adomd.NET connection.</param>
		/// <param name="schemaName">Schema name.</param>
		/// <param name="restrictions">Restrictions.</param>
		/// <returns>Data rows of schema.</returns>
		private static DataRowCollection GetSchemaRows(AdomdConnection conn, string schemaName,
			ListDictionary restrictions)
		{
			// Single point through which every schema-rowset query in this file goes.
			return AdomdUtils.GetRows(conn, schemaName, restrictions);
		}

		/// <summary>
		/// Because of Conditional("DEBUG"), calls to this method are removed from non-DEBUG builds,
		/// so the check never throws there. A null name passes; otherwise the name must start with
		/// "[" and end with "]" or "UNKNOWNMEMBER".
		/// </summary>
		[Conditional("DEBUG")]
		private static void VerifyUName(string uname)
		{
			if (uname != null && (!uname.StartsWith("[") || !(uname.EndsWith("]") || uname.EndsWith("UNKNOWNMEMBER"))))
				throw new ExceptionOlapDataPortalExecutor(uname + " is not a unique name. You have to specify it as [name].[name]...", ExceptionKind.Severe);
		}

		#region Ancestors

		/// <summary>
		/// Find candidates.
		/// </summary>
		/// <param name="parameters">Input parameters.</param>
		/// <returns>Candidates.</returns>
		private OlapDataPortalResultAncestors AncestorsGetPrivate(OlapDataPortalParameterAncestors parameters)
		{
			try
			{
				// The connection is re-established before any query, and the finally block below
				// closes it afterwards when _connectionCloseOnQueryEnd is set, even on error.
				ReconnectMD(parameters);

				//find candidates
				ArrayList candidates = new ArrayList(parameters.MemberInfoCollection.Count);
				//store bad ones here..
				ArrayList badones = new ArrayList();

				// Each key is a member name string; each one gets its own MDX query and its own
				// chain list, and it ends up as candidates, bad ones, or both.
				foreach (object key in parameters.MemberInfoCollection)
				{
					ArrayList names = new ArrayList();
					int lastLevel = 0;
					StringBuilder sb = new StringBuilder();

					// Without a level, the key is used directly as a member expression. With a
					// level, members of that level whose key property equals the bracket-stripped
					// key are found, and the ascendants of each match are generated.
					if (parameters.Level == null)
					{
						sb.Append("SELECT {Ascendants(");
						sb.Append((string)key);
						sb.Append(")");
					}
					else
					{
						sb.Append("select {Generate(Filter(");
						sb.Append(parameters.Level);
						sb.Append(".Members, ");
						sb.Append(parameters.Hierarchy);
						// The key property is named "Key" when the server version enum value is 0
						// and "Key0" for any other version.
						sb.Append(string.Format(".CurrentMember.Properties(\"{0}\") = \"",
							(int)parameters.ConnectionInfo.ServerVersion == 0 ? "Key" : "Key0"));
						sb.Append(StripBrackets(key as string));
						sb.Append("\"), Ascendants(");
						sb.Append(parameters.Hierarchy);
						sb.Append(".CurrentMember), ALL)");
					}

					sb.Append("} ON COLUMNS, {} ON ROWS FROM [");
					sb.Append(parameters.Cube);
					sb.Append("]");

					// The whole query text goes through StringUtils.MDXEncode before it is
					// executed.
					using (AdomdCommand cmd = new AdomdCommand(StringUtils.MDXEncode(sb.ToString()), _connectionAdoMd))
					{
						XmlReader reader;
						try
						{
							reader = cmd.ExecuteXmlReader(null);
						}
						catch (AdomdErrorResponseException ex)
						{
							// Only an error response with this exact code marks the key as bad and
							// moves on to the next key; any other server error propagates out of
							// the method.
							if (ex.ErrorCode == unchecked((int)0x80040E14))
							{
								badones.Add(key);
								continue;
							}
							throw;
						}
						// addCaption starts true and becomes false once at least one chain is
						// recorded; if it is still true after parsing, the key is listed as bad
						// because no ancestors were found.
						bool addCaption = true;

						try
						{
							// Everything before Axes is skipped, and only the first Axis is read;
							// an empty Tuples element means no members, so the Tuples element is
							// skipped and the key ends up bad.
							reader.ReadStartElement("root");
							while (reader.Name != "Axes")
							{
								reader.Skip();
							}
							reader.ReadStartElement("Axes");

							// <Axis name="SlicerAxis"> or <Axis name="Axis0">
							reader.ReadStartElement("Axis");

							// <Tuples /> 
							if (!(reader.IsStartElement("Tuples") && reader.IsEmptyElement))
							{
								int depthTuples = reader.Depth;
								// <Tuples>
								reader.ReadStartElement("Tuples");

								if (reader.IsStartElement("Tuple"))
								{
									do
									{

										// <Tuple>
										int depthTuple = reader.Depth;
										reader.ReadStartElement("Tuple");

										// <Member Hierarchy="[Fact report1].[Manager of Product]">
										do
										{
											if (reader.IsStartElement("Member") && reader.IsEmptyElement == false)
											{
												int levelNumber;
												// ReturnCaptions decides whether each chain holds
												// member captions or unique names.
												string val = ConvertLevelCaptionToString(reader, out levelNumber, parameters.ReturnCaptions);
												// Ascendants are listed from the member upward, so
												// level numbers fall along one chain. A level number
												// not lower than the previous one starts a new
												// chain; for example LNum 3,2,1,0,3,2 closes the
												// first chain after 0. Each closed chain is reversed
												// so it runs from the top level down.
												if (levelNumber >= lastLevel && names.Count > 0)
												{
													names.Reverse();
													candidates.Add(names.ToArray(typeof(string)));
													addCaption = false;
													names = new ArrayList();
												}

												names.Add(val);
												lastLevel = levelNumber;
											}
											else
											{
												reader.Skip();
											}
											reader.MoveToContent();
										}
										while (depthTuple < reader.Depth);
										reader.ReadEndElement(); // Tuple

										reader.MoveToContent();

									}
									while (depthTuples < reader.Depth);
								}
								reader.ReadEndElement(); // Tuples

								// The last chain has no following member to close it, so it is
								// reversed and added here.
								if (names.Count > 0)
								{
									names.Reverse();
									candidates.Add(names.ToArray(typeof(string)));
									addCaption = false;
								}
							}
							else
							{
								reader.Skip();
							}
						}

						finally
						{
							reader.Close();
						}

						// A key can reach this point only after a successful query, so it is bad
						// here only because parsing recorded no chain.
						if (addCaption)
						{
							badones.Add(key);
						}
					}
				}

				return new OlapDataPortalResultAncestors(candidates, badones);
			}
			finally
			{
				// Closing happens only when the flag is set, leaving a shared connection open
				// otherwise.
				if (_connectionCloseOnQueryEnd && _connectionAdoMd != null)
				{
					_connectionAdoMd.Close();
				}
			}
		}

		#endregion Ancestors

		#region DoDrillthrough

		/// <summary>Executes Drillthrough. Called by IOlapDataPortalExecutor.Execute.<br />
		/// OLE DB connection object must be open.</summary>
		/// <param name="parameters">Holds all parameters</param>
		/// <returns>Datarows (ArrayList)</returns>
		private OlapDataPortalResultTable DrillthroughRemoteDatabasePrivate(OlapDataPortalParameterDrillthrough parameters)
		{
			OlapDataPortalResultTable rid = null;

			// Without an OLE DB provider (Mono has none) the query runs on the ADOMD connection.
			if (_connectionOleDb == null)
			{
				return DrillthroughAdomdPrivate(parameters);
			}

			// Both connections are re-established before the OLE DB commands run; the one command
			// object carries the create, query and drop statements in turn.
			ReconnectOleDbAndAdomd(parameters);

			using (OleDbCommand drillCmd = new OleDbCommand())
			{
				drillCmd.Connection = _connectionOleDb;
				drillCmd.CommandTimeout = _timeoutDrillthrough;

				// Once a step fails, its message and error code become the only data row, and the
				// remaining query steps are skipped.
				bool hasQueryFailed = false;
				ArrayList list = new ArrayList();

				//create custom subcube ('MDX Builder')
				if (parameters.UseSubCube)
				{
					drillCmd.CommandText = StringUtils.MDXEncode(parameters.SubCubeCreate);
					try
					{
						drillCmd.ExecuteNonQuery();
					}
					catch (OleDbException ex)
					{
						hasQueryFailed = true;
						list.Add(new object[] { ex.Message, ex.ErrorCode });
						// The error table has explicit string and int column types, unlike the
						// success table whose types are auto-detected.
						rid = SetDefaultResultTable(true, new[] { "Message", "ErrorCode" }, new[] { typeof(string), typeof(int) });
					}
				}

				if (!hasQueryFailed)
				{
					drillCmd.CommandText = StringUtils.MDXEncode(parameters.DrillQuery);
					OleDbDataReader dr = null;
					try
					{
						dr = drillCmd.ExecuteReader();
					}
					catch (OleDbException ex)
					{
						hasQueryFailed = true;
						list.Add(new object[] { ex.Message, ex.ErrorCode });
						rid = SetDefaultResultTable(true, new[] { "Message", "ErrorCode" }, new[] { typeof(string), typeof(int) });
					}
					if (!hasQueryFailed)
					{
						//even though we need names and values of columns only once
						//they have to be after executing the first query..(not before)
						int numCols = dr.FieldCount;
						// Column names come from the first result set only; later result sets are
						// read with the same numCols values per row.
						string[] columnNames = new string[numCols];
						for (int c = 0; c < numCols; c++)
						{
							columnNames[c] = dr.GetName(c);
						}

						// read loop handles multi-resultset queries,
						// some queries create a second empty resultset
						do
						{
							while (dr.Read())
							{
								object[] values = new object[numCols];
								dr.GetValues(values);
								list.Add(values);
							}
						} while (dr.NextResult());

						dr.Close();

						//pass the actual column names and say we don't know types..
						rid = SetDefaultResultTable(false, columnNames, true);
						//..they will be auto-detected after complete dataload

					}
				}

				// The drop statement is attempted whenever a subcube was requested, even if
				// creating it or running the query failed.
				if (parameters.UseSubCube)
				{
					drillCmd.CommandText = StringUtils.MDXEncode(parameters.SubCubeDrop);

					try
					{
						drillCmd.ExecuteNonQuery();
					}
					catch (OleDbException)
					{
						//catch and ignore this exception
						//good explanation at http://msdn.microsoft.com/en-us/library/ms126031.aspx
					}
				}

				// rid is set on every path reaching here: either the error table or the
				// auto-detecting table built after reading.
				rid.DataSet(list);

			}

			return rid;
		}

		/// <summary>Executes Drillthrough on the ADOMD connection, whose answer is a rowset of "row" elements;
		/// a cell typed xsd:double gives a double.</summary>
		private OlapDataPortalResultTable DrillthroughAdomdPrivate(OlapDataPortalParameterDrillthrough parameters)
		{
			// Same contract as the OLE DB path: optional create, query, and a drop in finally,
			// with server error responses returned as a Message/ErrorCode table.
			OlapDataPortalResultTable rid;
			ArrayList list = new ArrayList();
			ReconnectMD(parameters);
			try
			{
				if (parameters.UseSubCube)
				{
					new AdomdCommand(StringUtils.MDXEncode(parameters.SubCubeCreate), _connectionAdoMd).ExecuteNonQuery();
				}
				XmlDocument answer = new XmlDocument();
				answer.Load(new AdomdCommand(StringUtils.MDXEncode(parameters.DrillQuery), _connectionAdoMd).ExecuteXmlReader());
				List<string> columnNames = new List<string>();
				// Only child elements of the root whose local name is "row" are read, whatever
				// their namespace; each child element of a row is one cell.
				foreach (XmlElement row in answer.DocumentElement.SelectNodes("*[local-name()='row']"))
				{
					object[] values = new object[row.ChildNodes.Count];
					for (int c = 0; c < values.Length; c++)
					{
						XmlElement cell = (XmlElement)row.ChildNodes[c];
						// A cell whose xsi:type attribute is exactly "xsd:double" is parsed with
						// XmlConvert into a double; every other cell keeps its text as a string.
						values[c] = cell.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance") == "xsd:double" ? (object)XmlConvert.ToDouble(cell.InnerText) : cell.InnerText;
						// Column names are taken only while the first row is processed, and
						// XML-encoded names are decoded, for example "_x0020_" back to a space.
						if (list.Count == 0)
						{
							columnNames.Add(XmlConvert.DecodeName(row.ChildNodes[c].LocalName));
						}
					}
					list.Add(values);
				}
				rid = SetDefaultResultTable(false, columnNames.ToArray(), true);
			}
			catch (AdomdErrorResponseException ex)
			{
				list.Add(new object[] { ex.Message, ex.ErrorCode });
				// Rows already collected stay in the list ahead of the error row.
				rid = SetDefaultResultTable(true, new[] { "Message", "ErrorCode" }, new[] { typeof(string), typeof(int) });
			}
			finally
			{
				// Errors from the drop are swallowed so they cannot replace the query's own result
				// or exception.
				if (parameters.UseSubCube)
				{
					try
					{
						new AdomdCommand(StringUtils.MDXEncode(parameters.SubCubeDrop), _connectionAdoMd).ExecuteNonQuery();
					}
					catch (AdomdException)
					{
					}
				}
			}
			rid.DataSet(list);
			return rid;
		}

		#endregion DoDrillthrough
	}
}
