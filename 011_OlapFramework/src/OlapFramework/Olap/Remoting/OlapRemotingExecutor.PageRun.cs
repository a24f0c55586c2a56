/*
 * Runs the MDX queries of a page and writes their results into one XML document on a
 * caller-supplied stream. It also exposes a queue-then-collect API that runs page loads on a
 * background thread. It holds lookup helpers for Analysis Services objects through both the AMO
 * and DSO libraries, and converts member restrictions to and from the MEMBERSECURITY string
 * format. Queue stores the parameter, creates a fresh _statistics and resets _eventFinish.
 * ResultGet then blocks on that event and hands back the statistics and the background result,
 * clearing _threadResult and _parameter.
 */
namespace OlapFramework.Olap.Remoting
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Text;
	using System.Web.Security;
	using System.Diagnostics;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data.OleDb;
	
	using Amo = Microsoft.AnalysisServices;
	
	using OlapFramework;
	using OlapFramework.Utils;
	using OlapFramework.Business;
	using OlapFramework.Exceptions;
	using OlapFramework.AdomdClient;
	using OlapFramework.Olap.MDX;
	using OlapFramework.Olap.MDX.TreeMap;
	using OlapFramework.AdomdClient.Xmla;
	using OlapFramework.Olap.DataPortal;
	using OlapFramework.Olap.DataPortal.Parameters;
	
	using FrameworkBase.Log;
	using FrameworkBase.Utils;
	using FrameworkBase.Exceptions;
	
	using Dsoo = DSO;
	
	public partial class OlapRemotingExecutor : MarshalByRefObject, IDisposable
	{
		/// <summary>
		/// Writes root with parents, optional childrenCounts, highlights and main sections in that
		/// fixed order. Each query's result is streamed by MDXRun straight into the element that
		/// wraps it, and each query is timed as its own statistics detail inside the overall
		/// _statistics run.
		/// </summary>
		private void PageRun(MDXBuilder aBuilder, Stream aStream, AdomdConnection aConnection, string aDatabase, bool aLoadChildrenCounts)
		{
			// Runs before any writer exists or statistics start, so a failure here writes nothing
			// to the stream and records no run.
			MDXBuild(aBuilder, aConnection, aDatabase);

			// XmlTextWriter and MDXRun share this one StreamWriter, so their output interleaves in
			// call order; neither writer is disposed here, so aStream stays open for the caller.
			StreamWriter aStreamWriterWithUTF8Enconding = new StreamWriter(aStream, Encoding.UTF8);
			XmlTextWriter aXmlTextWriter = new XmlTextWriter(aStreamWriterWithUTF8Enconding);
			try
			{
				_statistics.Start();
					
				aXmlTextWriter.WriteStartDocument();
				aXmlTextWriter.WriteStartElement("root");

				// parents
				aXmlTextWriter.WriteStartElement("parents");
				// Count is the number of entries in the dictionary and is written before any query
				// runs, so it matches the number of parent elements only if every query succeeds.
				aXmlTextWriter.WriteAttributeString("Count", aBuilder.MDXForParentMembers.Count.ToString());
					
				foreach (DictionaryEntry aDictionaryEntry in aBuilder.MDXForParentMembers)
				{
					aXmlTextWriter.WriteStartElement("parent");

					string anID = (string)aDictionaryEntry.Key;
					aXmlTextWriter.WriteAttributeString("ID", anID);
					string anMDX = (string)aDictionaryEntry.Value;
					
					// One detail per query, tagged mdxParent, so the statistics can separate
					// parent, children, highlight and main timings.
					MDXStatisticsDetailClass m = (MDXStatisticsDetailClass)_statistics.Details.New(Business.MDXKind.mdxParent, anMDX);
					try
					{
						// Writing text completes the pending start tag with its ID attribute, so
						// the raw output MDXRun sends to the shared StreamWriter becomes the
						// element's content rather than landing inside the tag.
						aXmlTextWriter.WriteString(Environment.NewLine);
						MDXRun(aConnection, anMDX, aStreamWriterWithUTF8Enconding, aDatabase, aBuilder.Cube);
						aXmlTextWriter.WriteString(Environment.NewLine);
					}
					catch (Exception aException)
					{
						m.ErrorText = ExceptionUtils.ToString(aException);
						// The first failing query aborts the whole page; its ID and MDX are put in
						// the message, and the detail already holds the full exception text.
						throw new ExceptionFramework("Exception in PageRun: MDXRun failed for parent hierarchy " + anID + " with the following mdx: " + anMDX, aException);
					}
					finally
					{
						// Stop runs in finally so the detail records a duration whether the query
						// succeeded or failed.
						m.Stop();
					}

					aXmlTextWriter.WriteEndElement();
				}

				aXmlTextWriter.WriteEndElement();
					
				// childrenCounts
				if (aLoadChildrenCounts)
				{
					// Emitted only when aLoadChildrenCounts is true; otherwise the element is
					// absent entirely rather than written with Count 0.
					aXmlTextWriter.WriteStartElement("childrenCounts");
					aXmlTextWriter.WriteAttributeString("Count", aBuilder.MDXForChildrenCounts.Count.ToString());
						
					foreach (DictionaryEntry aDictionaryEntry in aBuilder.MDXForChildrenCounts)
					{
						aXmlTextWriter.WriteStartElement("childrenCount");

						string anID = (string)aDictionaryEntry.Key;
						aXmlTextWriter.WriteAttributeString("ID", anID);
						string anMDX = (string)aDictionaryEntry.Value;
						
						MDXStatisticsDetailClass m = (MDXStatisticsDetailClass)_statistics.Details.New(Business.MDXKind.mdxChildren, anMDX);
						try
						{
							aXmlTextWriter.WriteString(Environment.NewLine);
							MDXRun(aConnection, anMDX, aStreamWriterWithUTF8Enconding, aDatabase, aBuilder.Cube);
							aXmlTextWriter.WriteString(Environment.NewLine);
						}
						catch (Exception aException)
						{
							m.ErrorText = ExceptionUtils.ToString(aException);
							throw new ExceptionFramework("Exception in PageRun: MDXRun failed for children counts hierarchy " + anID + " with the following mdx: " + anMDX, aException);
						}
						finally
						{
							m.Stop();
						}

						aXmlTextWriter.WriteEndElement();
					}
						
					aXmlTextWriter.WriteEndElement();
				}

				// highlights
				aXmlTextWriter.WriteStartElement("highlights");
				// Same count as the other sections, built by string concatenation instead of
				// ToString; an empty dictionary gives Count="0" and an empty highlights element.
				aXmlTextWriter.WriteAttributeString("Count","" + aBuilder.MDXForHighlight.Count);
				foreach (DictionaryEntry aDictionaryEntry in aBuilder.MDXForHighlight)
				{
					aXmlTextWriter.WriteStartElement("highlight");

					string anID = (string)aDictionaryEntry.Key;
					aXmlTextWriter.WriteAttributeString("ID", anID);
					string anMDX = (string)aDictionaryEntry.Value;

					MDXStatisticsDetailClass m = (MDXStatisticsDetailClass)_statistics.Details.New(Business.MDXKind.mdxHighlight, anMDX);
					try
					{
						aXmlTextWriter.WriteString(Environment.NewLine);
						MDXRun(aConnection, anMDX, aStreamWriterWithUTF8Enconding, aDatabase, aBuilder.Cube);
						aXmlTextWriter.WriteString(Environment.NewLine);
					}
					catch (Exception aException)
					{
						m.ErrorText = ExceptionUtils.ToString(aException);
						throw new ExceptionFramework("Exception in PageRun: MDXRun failed for highlight hierarchy " + anID + " with the following mdx: " + anMDX, aException);
					}
					finally
					{
						m.Stop();
					}

					aXmlTextWriter.WriteEndElement();
				}

				aXmlTextWriter.WriteEndElement();

				// main
				aXmlTextWriter.WriteStartElement("main");
				// The detail is created with aBuilder.MDX before the try, while aMain is assigned
				// inside it, so the error message below uses the value read inside the try.
				MDXStatisticsDetailClass aMDXStatisticsDetailClass = (MDXStatisticsDetailClass)_statistics.Details.New(Business.MDXKind.mdxMain, aBuilder.MDX);
				string aMain = null;
				try
				{
					aMain = aBuilder.MDX;
					aXmlTextWriter.WriteString(Environment.NewLine);
					MDXRun(aConnection, aMain, aStreamWriterWithUTF8Enconding, aDatabase, aBuilder.Cube);
					aXmlTextWriter.WriteString(Environment.NewLine);
				}
				catch (Exception aException)
				{
					aMDXStatisticsDetailClass.ErrorText = ExceptionUtils.ToString(aException);
					throw new ExceptionFramework("Exception in PageRun: MDXRun failed for main mdx: " + aMain, aException);
				}
				finally
				{
					aMDXStatisticsDetailClass.Stop();
				}
				aXmlTextWriter.WriteEndElement();

				// Closes root; WriteEndDocument then has no open elements left to close.
				aXmlTextWriter.WriteFullEndElement();
				aXmlTextWriter.WriteEndDocument();
			}
			catch
			{
				// Any exception, already wrapped by the inner handlers, marks the whole run as
				// failed before being rethrown unchanged.
				_statistics.IsError = true;
				throw;
			}
			finally
			{
				// Runs on success and failure alike, so everything written so far, including a
				// partial document, is flushed through both writers into aStream.
				_statistics.Stop();
				
				aXmlTextWriter.Flush();
				aStreamWriterWithUTF8Enconding.Flush();
			}
		}
		
		/// <summary>
		/// Same layout and error handling as the MDXBuilder overload but with only parents and
		/// main; there is no childrenCounts or highlights section.
		/// </summary>
		private void PageRun(TreeMapMDXBuilder aBuilder, Stream aStream, AdomdConnection aConnection, string aDatabase)
		{
			MDXBuild(aBuilder, aConnection, aDatabase);

			StreamWriter aStreamWriterWithUTF8Enconding = new StreamWriter(aStream, Encoding.UTF8);
			XmlTextWriter aXmlTextWriter = new XmlTextWriter(aStreamWriterWithUTF8Enconding);
			try
			{
				_statistics.Start();
					
				aXmlTextWriter.WriteStartDocument();
				aXmlTextWriter.WriteStartElement("root");

				// parents
				aXmlTextWriter.WriteStartElement("parents");
				aXmlTextWriter.WriteAttributeString("Count", aBuilder.MDXForParentMembers.Count.ToString());
					
				foreach (DictionaryEntry aDictionaryEntry in aBuilder.MDXForParentMembers)
				{
					aXmlTextWriter.WriteStartElement("parent");

					string anID = (string)aDictionaryEntry.Key;
					aXmlTextWriter.WriteAttributeString("ID", anID);
					string anMDX = (string)aDictionaryEntry.Value;
					
					MDXStatisticsDetailClass m = (MDXStatisticsDetailClass)_statistics.Details.New(Business.MDXKind.mdxParent, anMDX);
					try
					{
						aXmlTextWriter.WriteString(Environment.NewLine);
						MDXRun(aConnection, anMDX, aStreamWriterWithUTF8Enconding, aDatabase, aBuilder.Cube);
						aXmlTextWriter.WriteString(Environment.NewLine);
					}
					catch (Exception aException)
					{
						m.ErrorText = ExceptionUtils.ToString(aException);
						throw new ExceptionFramework("Exception in PageRun: MDXRun failed for parent hierarchy " + anID + " with the following mdx: " + anMDX, aException);
					}
					finally
					{
						m.Stop();
					}

					aXmlTextWriter.WriteEndElement();
				}

				aXmlTextWriter.WriteEndElement();

				// main
				aXmlTextWriter.WriteStartElement("main");
				MDXStatisticsDetailClass aMDXStatisticsDetailClass = (MDXStatisticsDetailClass)_statistics.Details.New(Business.MDXKind.mdxMain, aBuilder.MDX);
				string aMain = null;
				try
				{
					aMain = aBuilder.MDX;
					aXmlTextWriter.WriteString(Environment.NewLine);
					MDXRun(aConnection, aMain, aStreamWriterWithUTF8Enconding, aDatabase, aBuilder.Cube);
					aXmlTextWriter.WriteString(Environment.NewLine);
				}
				catch (Exception aException)
				{
					aMDXStatisticsDetailClass.ErrorText = ExceptionUtils.ToString(aException);
					throw new ExceptionFramework("Exception in PageRun: MDXRun failed for main mdx: " + aMain, aException);
				}
				finally
				{
					aMDXStatisticsDetailClass.Stop();
				}
				aXmlTextWriter.WriteEndElement();

				aXmlTextWriter.WriteFullEndElement();
				aXmlTextWriter.WriteEndDocument();
			}
			catch
			{
				_statistics.IsError = true;
				throw;
			}
			finally
			{
				_statistics.Stop();
				
				aXmlTextWriter.Flush();
				aStreamWriterWithUTF8Enconding.Flush();
			}
		}

		/// <summary>
		/// Returns the physical file name of the page currently queued, or null when nothing is
		/// queued or the name is null or empty. ResultGetPrivate clears _parameter, so this returns
		/// null once a result has been collected.
		/// </summary>
		public string ActiveFileGet()
		{
			if (_parameter == null)
				return null;
			if (String.IsNullOrEmpty(_parameter.FilenamePhysical))
				return null;
			return _parameter.FilenamePhysical;
		}

		/// <summary>
		/// Starts a page load and returns without waiting for it; pair it with ResultGet to obtain
		/// the outcome. MarkUnused runs even when the connection check or queuing throws.
		/// </summary>
		public void Queue(OlapDataPortalParameterPage aParameter)
		{
			try
			{
				Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.Queue : Entering");

				CheckConnectionError();

				Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.Queue : Before QueuePrivate");
				QueuePrivate(aParameter);
				Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.Queue : After QueuePrivate");
			}
			finally
			{
				MarkUnused();
				Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.Queue : Exiting");
			}
		}
			
		/// <summary>
		/// Runs on the caller's thread. The statistics record the server name for an AS connection,
		/// or the local cube path for any other connection type, before the background work begins.
		/// </summary>
		private void QueuePrivate(OlapDataPortalParameterPage aParameter)
		{
			Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.QueuePrivate : Entering");

			// Reset must happen before the work is started so that a following ResultGet waits for
			// this run instead of returning at once.
			_eventFinish.Reset();

			// Save the parameters
			_parameter = aParameter;

			// Create the statistics accumulator
			_statistics = new MDXStatisticsClass(aParameter.UserID, aParameter.PageConfigurationXML, 
			                                     OlapConnectionType.octAS == aParameter.ConnectionInfo.Type ? aParameter.ConnectionInfo.ServerInfo.Server : aParameter.ConnectionInfo.LocalCubeInfo.Path,
			                                   	 aParameter.Database, 
			                                     aParameter.Cube);

			// Start a parameter page load to avoid blocking the Framework
			ExecutePrivate aThreadDelegate = new ExecutePrivate(QueuePrivateAsynchronous);
			// BeginInvoke runs QueuePrivateAsynchronous on a thread-pool thread; the delegate
			// itself is passed as the async state so _ThreadCallback receives it.
			aThreadDelegate.BeginInvoke(aParameter, new AsyncCallback(_ThreadCallback), aThreadDelegate);

			Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.QueuePrivate : Exiting");
		}
		
		/// <summary>
		/// Blocks until the queued page finishes, then returns either a result or an exception
		/// through the out parameters, never both. MarkUnused runs in finally even if the
		/// connection check or the wait throws.
		/// </summary>
		public void ResultGet(out MDXStatisticsClass aStatistics, out OlapDataPortalResultDownload aResult, out Exception aException)
		{
			Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.ResultGet : Entering");
			try
			{
				CheckConnectionError();

				Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.ResultGet : Before ResultGetPrivate");
				ResultGetPrivate(out aStatistics, out aResult, out aException);
				Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.ResultGet : After ResultGetPrivate");
			}
			finally
			{
				MarkUnused();
			}
			// Reached only when nothing above threw, since it sits after the finally block.
			Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.ResultGet : Exiting");
		}
			
		/// <summary>
		/// WaitOne has no timeout, so calling this without a prior Queue waits until _eventFinish
		/// is signalled by someone else.
		/// </summary>
		private void ResultGetPrivate(out MDXStatisticsClass aStatistics, out OlapDataPortalResultDownload aResult, out Exception aException)
		{
			Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.ResultGetPrivate : Entering");

			// Wait until a thread is finished
			_eventFinish.WaitOne();

			// Get a thread result and reset the results
			var aOlapDataPortalResult = _threadResult;
			// Clearing the shared fields ends this run: _threadResult is not handed out twice and
			// ActiveFileGet stops reporting the file. _statistics is kept and returned.
			_threadResult = null;
			_parameter = null;

			// Return the statistics
			aStatistics = _statistics;
			
			// Return the results
			if (null != aOlapDataPortalResult.Exception)
			{
				// The exception is returned, not thrown, so the caller decides how to report it.
				aResult = null;
				aException = aOlapDataPortalResult.Exception;
			}
			else
			{
				aResult = aOlapDataPortalResult.Result;

				Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.ResultGetPrivate : Result");

				aException = null;
			}

			Tracer.Write(TraceLevel.Info, "OlapRemotingExecutor.ResultGetPrivate : Exiting");
		}
		
		/// <summary>
		/// Проверить наличие перспективы с именем aPerspective в любом кубе базы данных aDatabase
		/// </summary>
		/// <param name="aPerspective">Имя перспективы</param>
		/// <param name="aDatabase">Имя базы данных</param>
		/// <returns>true - перспектива найдена, false - перспектива не найдена</returns>
		private bool IsPerspectiveExist(string aPerspective, string aDatabase)
		{
			// Returns true on the first cube whose perspectives contain the name; a missing
			// database throws ExceptionAMODSO from GetDatabase instead of returning false.
			foreach (Amo.Cube i in GetDatabase(aDatabase).Cubes)
				if (i.Perspectives.ContainsName(aPerspective))
					return true;
			return false;
		}

		/// <summary>
		/// Проверка наличия куба в OLAP-базе.
		/// </summary>
		/// <param name="aName">Имя куба</param>
		/// <param name="aDatabase">Имя OLAP-базы</param>
		private bool IsCubeInDatabaseExists(string aName, string aDatabase)
		{
			// A missing database throws through GetDatabase rather than yielding false.
			return GetDatabase(aDatabase).Cubes.ContainsName(aName);
		}
		
		/// <summary>
		/// Looks a cube up by name in an AMO database. A lookup that throws and a null result both
		/// surface as ExceptionAMODSO, so callers catch one exception type.
		/// </summary>
		private Amo.Cube GetCube(string aName, Amo.Database aDatabase)
		{
			Amo.Cube c;
			try
			{
				c = aDatabase.Cubes.GetByName(aName);
			}
			catch (Exception e)
			{
				throw new ExceptionAMODSO(e.Message, e);
			}

			if (null == c)
			{
				// The message names both the cube and its database.
				string s = string.Format("Cube '{0}' not found in database '{1}'.", aName, aDatabase.Name);
				throw new ExceptionAMODSO(s);
			}

			return c;
		}

		/// <summary>
		/// Метод находит по его названию базу данных.
		/// </summary>
		/// <param name="aDatabase">Имя базы данных</param>
		/// <returns>
		/// Объект типа "база данных".
		/// Если базы данных с таким именем не существует в олап-сервере, то метод 
		/// выбрасывает исключение ExceptionAMODSO.</returns>
		private Amo.Database GetDatabase(string aDatabase)
		{
			Amo.Database d;
			try
			{
				// The server-level lookup goes through _amoServer; any exception it throws is
				// rewrapped with its message kept.
				d = _amoServer.Databases.GetByName(aDatabase);
			}
			catch (Exception e)
			{
				throw new ExceptionAMODSO(e.Message, e);
			}
			if (null == d)
			{
				string s = string.Format("Database '{0}' not found.", aDatabase);
				throw new ExceptionAMODSO(s);
			}
			return d;
		}

		/// <summary>
		/// For a parent-child dimension the key attribute is excluded; in other dimensions a key
		/// attribute passes if its hierarchy is enabled. Example: a non-parent-child key attribute
		/// with AttributeHierarchyEnabled true gives true.
		/// </summary>
		private static bool IsEditableAttribute(Amo.Dimension aDimension, Amo.DimensionAttribute aAttribute)
		{
			return
				// На редактирование выводим только атрибуты с включенной иерархией.
				aAttribute.AttributeHierarchyEnabled
				// На редактирование выводим все атрибуты, кроме ключевых
				&& (!aDimension.IsParentChild || aAttribute.Usage != Amo.AttributeUsage.Key);
		}

		/// <summary>
		/// Метод, освобождающий ресурсы,
		/// захваченные COM-объектами.
		/// </summary>
		private static void ReleaseSafe(params object[] aCOM)
		{
			// Null arguments are skipped, so callers can pass COM objects that may never have been
			// created.
			foreach (object cCOM in aCOM)
				if (cCOM != null)
					System.Runtime.InteropServices.Marshal.ReleaseComObject(cCOM);
		}
		
		/// <summary>
		/// Метод находит по его названию куб.
		/// </summary>
		/// <param name="aName">Имя куба</param>
		/// <param name="aDatabase">Объект класса "База данных"</param>
		/// <returns>
		/// Объект типа Cube.
		/// Если куба с таким именем не существует в базе данных, то метод 
		/// выбрасывает исключение ExceptionAMODSO.</returns>
		private Dsoo.MDStore GetCube(string aName, Dsoo.MDStore aDatabase)
		{
			Dsoo.MDStore o;
			try
			{
				// The indexer result is cast directly, so a wrong type raises an exception inside
				// the try and is rewrapped as ExceptionAMODSO.
				o = (Dsoo.MDStore)aDatabase.MDStores[aName];
			}
			catch (Exception e)
			{
				throw new ExceptionAMODSO(e.Message, e);
			}
			if (null == o)
			{
				string s = string.Format("Cube '{0}' not found in database '{1}'.", aName, aDatabase.Name);
				throw new ExceptionAMODSO(s);
			}
			return o;
		}

		/// <summary>
		/// Метод находит по его названию измерение.
		/// </summary>
		/// <param name="aName">Имя измерения</param>
		/// <param name="aDatabase">Объект класса "База данных"</param>
		/// <returns>
		/// Объект типа Dimension.
		/// Если измерения с таким именем не существует в базе данных, то метод 
		/// выбрасывает исключение ExceptionAMODSO.</returns>
		private Dsoo.Dimension GetDimension(string aName, Dsoo.MDStore aDatabase)
		{
			Dsoo.Dimension o;
			try
			{
				// Same lookup pattern as the DSO cube lookup, applied to the database's Dimensions
				// collection.
				o = (Dsoo.Dimension)aDatabase.Dimensions[aName];
			}
			catch (Exception e)
			{
				throw new ExceptionAMODSO(e.Message, e);
			}
			if (null == o)
			{
				string s = string.Format("Dimension '{0}' not found in database '{1}'.", aName, aDatabase.Name);
				throw new ExceptionAMODSO(s);
			}
			return o;
		}

		/// <summary>
		/// Метод находит по его названию базу данных.
		/// </summary>
		/// <param name="aName">Имя базы данных</param>
		/// <returns>
		/// Объект типа Database.
		/// Если базы данных с таким именем не существует в олап-сервере, то метод 
		/// выбрасывает исключение ExceptionAMODSO.</returns>
		private Dsoo.MDStore GetDsoDatabase(string aName)
		{
			Dsoo.MDStore o;
			try
			{
				// Uses as instead of a cast, so an object of the wrong type becomes null and is
				// reported as "not found".
				o = _dsoServer.MDStores[aName] as Dsoo.MDStore;
			}
			catch (Exception e)
			{
				throw new ExceptionAMODSO(e.Message, e);
			}
			if (null == o)
			{
				string s = string.Format("Database '{0}' not found.", aName);
				throw new ExceptionAMODSO(s);
			}
			return o;
		}

		/// <summary>
		/// The first check matches only the exact System.Exception type with no inner exception and
		/// wraps it as a COMException with the same message. Any exception type declared in the
		/// Microsoft.AnalysisServices namespace becomes ExceptionAMODSO. Everything else is
		/// returned as is.
		/// </summary>
		private static Exception RealTypeForException(Exception aException)
		{
			if (null == aException.InnerException
			    && aException.GetType().Equals(typeof(Exception)))
				return new System.Runtime.InteropServices.COMException(aException.Message, aException);

			if ("Microsoft.AnalysisServices" == aException.GetType().Namespace)
				return new ExceptionAMODSO(aException.Message, aException);

			return aException;
		}

		/// <summary>
		/// Error-level record whose text is the body, a (char)2 separator and the exception
		/// message, with an empty message part when anEx is null. Example: body "Load" with an
		/// exception message "Timeout" gives Load, the separator, then Timeout.
		/// </summary>
		private static LogRecord CreateLogRecord(string aFile, string aBody, Exception anEx)
		{
			return new LogRecord(aFile, LogLevel.Error,
			                     String.Format("{0}{1}{2}", aBody,
			                                   (char)2,
			                                   (anEx == null ? String.Empty : anEx.Message)),
			                     anEx);
		}

		/// <summary>
		/// Info-level record with no exception, passing an empty string as the last argument.
		/// </summary>
		private static LogRecord CreateLogRecord(string aFile, string aBody)
		{
			return new LogRecord(aFile, LogLevel.Info, aBody, String.Empty);
		}

		/// <summary>
		/// Преобразование массива ограничений во внутренний формат,
		/// используемый в MEMBERSECURITY.
		/// </summary>
		/// <param name="aAllowedMembers">Разрешённые элементы</param>
		/// <param name="aVisualTotalsAssert">Нужен ли Visual Totals Lowest Level</param>
		/// <param name="aCubeDimensionID">Идентификатор измерения</param>
		/// <returns>Строковое представление для установки MemberSecurity</returns>
		private static string AllowedSetsValuesToMemberSecurity(string[] aAllowedMembers
		                                                        , bool aVisualTotalsAssert
		                                                        , string aCubeDimensionID)
		{
			// A null member list means no restriction and yields null instead of a MEMBERSECURITY
			// string.
			if (null == aAllowedMembers)
				return null;

			// Формат MEMBERSECURITY выглядит следующим образом
			// <MEMBERSECURITY VisualTotalsLowestLevel="[Период наступления событий].Levels([Период наступления событий].Levels.Count-1)"><PERMISSION Access="Read" AllowedSet="{[Период наступления событий].[быстрое ввод данных].&amp;[133],[Период наступления событий].[быстрое ввод данных],[лето]}"/></MEMBERSECURITY>
			StringBuilder builder = new StringBuilder();
			// Example: members {"[D].&[1]","[D].&[2]"}, aVisualTotalsAssert true and ID "D" give
			// <MEMBERSECURITY VisualTotalsLowestLevel="[D].Levels([D].Levels.Count-1)">
			// <PERMISSION Access="Read" AllowedSet="{[D].&[1],[D].&[2]}"/></MEMBERSECURITY>.
			builder.Append("<MEMBERSECURITY");
			if (aVisualTotalsAssert)
			{
				builder.Append(" VisualTotalsLowestLevel=\"[");
				builder.Append(aCubeDimensionID);
				builder.Append("].Levels([");
				builder.Append(aCubeDimensionID);
				builder.Append("].Levels.Count-1)\"");
			}
			// A space follows the opening tag; MemberSecurityToAllowedSetsValues finds its markers
			// with IndexOf, so this spacing does not affect parsing there.
			builder.Append("> ");
			builder.Append("<PERMISSION Access=\"Read\"");
			builder.Append(" AllowedSet=\"{");
			// Members are joined as given, with no escaping; an empty array yields
			// AllowedSet="{}".
			builder.Append(string.Join(",", aAllowedMembers));
			builder.Append("}\"");
			builder.Append("/>");
			builder.Append("</MEMBERSECURITY>");
			return builder.ToString();
		}

		/// <summary>
		/// Разобрать строку, описывающую ограничение элементов в формате MEMBERSECURITY, во внутренний формат, 
		/// используемый при присвоении ограничения через сборку Microsoft.AnalysisServices
		/// </summary>
		/// <param name="aMS">Описание ограничения в формате MEMBERSECURITY</param>
		/// <param name="aVisualTotalsAssert">Нужен ли Visual Totals Lowest Level</param>
		/// <returns>Массив ограничений, описывающих разрешённые элементы измерения</returns>
		private static string[] MemberSecurityToAllowedSetsValues(string aMS, out bool aVisualTotalsAssert)
		{
			aVisualTotalsAssert = false;
			
			// An empty string means no restriction and returns null; this differs from the empty
			// array returned below when text is present but has no AllowedSet.
			if (aMS.Length == 0)
				return null;
			
			// Stays empty unless both markers and an AllowedSet attribute are found.
			string[] aAllowedMembers = new string[] { };
			
			// Проверка наличия Visual Totals
			string visualTotalsAssert = @"VisualTotalsLowestLevel";
			int vtaIndex = aMS.IndexOf(visualTotalsAssert);
			aVisualTotalsAssert = true;
			
			if (vtaIndex >= 0)
			{
				int vtaEndParam = aMS.IndexOf(@"""", vtaIndex + visualTotalsAssert.Length + 2);
				if (-1 != vtaEndParam)
					if ((vtaEndParam - vtaIndex) > 1)
						aVisualTotalsAssert = false;
			}
			
			// У роли есть ограничения на доступ к элементам измерения
			const string asMemberSecurityTemplate = @"<PERMISSION";
			const string asAccessTemplate = @"Access=""Read""";
			// The two markers are searched independently anywhere in the string, not as one tag.
			if (-1 != aMS.IndexOf(asMemberSecurityTemplate) && -1 != aMS.IndexOf(asAccessTemplate))
			{
				string asTemplate = @"AllowedSet=""";
				
				int asIndex = aMS.IndexOf(asTemplate);
				if (asIndex >= 0)
				{
					// asEnd points just past the opening quote of the AllowedSet value.
					int asEnd = asIndex + asTemplate.Length;
					
					// Находим конец строки, описывающей набор
					int asEndIndex = aMS.IndexOf(@"}""", asEnd);

					// Копируем этот набор
					string asTemp = aMS.Substring(asEnd, asEndIndex - asEnd + 1);
					// TrimEnd and TrimStart remove every trailing and leading brace. Example:
					// {[D].&[1],[D].&[2]} becomes [D].&[1],[D].&[2] before splitting.
					string asTemp1 = asTemp.TrimEnd('}');
					asTemp = asTemp1.TrimStart('{');
					
					// Разбираем этот набор значений
					aAllowedMembers = AllowedSetsValuesToStrings(asTemp);
				}
			}
			return aAllowedMembers;
		}
		
		/// <summary>
		/// Вспомогательная функция для получения набора элементов с ограничениями из строки
		/// Строка из ms должна быть разделена на подстроки и в таком формате передана на вход этой функции
		/// </summary>
		/// <param name="xmlStr">Разделённая на подстроки строка с ограничениями</param>
		/// <returns>Возвращает набор описаний ограничений из представленных</returns>
		private static string[] AllowedSetsValuesToStrings(string xmlStr)
		{
			// A small state machine that splits a set body on commas only where a comma,
			// optionally followed by spaces, is directly followed by '['. Commas inside brackets
			// such as [a,b] therefore stay inside their member.
			const int stInitial = 0;
			const int stCloseBracket = 1;
			const int stComma = 2;
			const int stNextEntry = 3;

			int state = stInitial;
			int entryStart = 0;
			int entryEnd = 0;

			// Список строк с описанием ограничений на доступ к элементам измерения.
			List<string> entriesList = new List<string>();

			// Trace for "[A].&[1],[A].&[2]": ']' at 7 sets entryEnd 7, ',' at 8 moves to stComma,
			// and '[' at 9 moves to stNextEntry. That adds "[A].&[1]" and starts the next entry at
			// 9.
			for (int i = 0; i < xmlStr.Length; i++)
			{
				switch (xmlStr[i])
				{
					case '[':
						if (stComma == state)
						{
							state = stNextEntry;
						}
						break;

					case ']':
						// A ']' seen in any state other than stInitial resets the machine instead
						// of marking an entry end.
						if (stInitial == state)
						{
							state = stCloseBracket;
							entryEnd = i;
						}
						else
						{
							state = stInitial;
						}
						break;

					case ',':
						// After ']' the comma keeps the entryEnd set at the bracket. Otherwise
						// entryEnd is the character before the comma, which lets an unbracketed
						// entry such as x in "x,[B]" be cut correctly.
						if (stCloseBracket == state)
						{
							state = stComma;
						}
						else if (stInitial == state)
						{
							state = stComma;
							entryEnd = i - 1;
						}
						else
						{
							state = stInitial;
						}
						break;

					// A backslash resets the state, so a '[' after it cannot start a new entry
					// even if a comma came just before.
					case '\\':
						state = stInitial;
						break;

					// Spaces leave the state unchanged, so "[A], [B]" still splits, and the new
					// entry starts at '[' without the space.
					case ' ':
						break;

					default:
						state = stInitial;
						break;
				}

				// The entry runs from entryStart to entryEnd inclusive; the next one begins at the
				// '[' just seen.
				if (stNextEntry == state)
				{
					entriesList.Add(xmlStr.Substring(entryStart, entryEnd - entryStart + 1));
					entryStart = i;
				}
			}

			// The remainder is always added, so the result has at least one element; an empty
			// input gives a single empty string.
			entriesList.Add(xmlStr.Substring(entryStart));

			return entriesList.ToArray();
		}
	}
}
