/*
 * Handles the scatter chart page's commands and queries: it routes context-menu commands, builds a
 * tab container of XML and MDX editors around the scatter chart, and runs the OLAP request on a
 * worker thread. ConfigurationPrepare fills Configuration from the drag containers.
 * MDXInformationGet and ActionCoordinateGet each build a TreeMapMDXBuilder from that
 * configuration's XML. ExecuteRequest runs with an ExecuteRequestParameter state: it fetches the
 * result stream through MDXExecuter and parses it with XMLAResultParser.ScatterDataGet. It then
 * hands an ExecuteRequestResult to AbortableThreadPool.ResultSet under the request's ID.
 * KeyRangeInfos is shared state: ExecuteRequest assigns it and both builders copy it.
 */
using System;
using System.Timers;
using System.Text;
using System.Drawing;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;

using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.Scatter;

using OlapFramework.Data;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.TreeMap;
using OlapFramework.Olap.MDX.TreeMap.Configuration;

using OlapFormsFramework.Windows.Forms;

using FormsFramework;
using FormsFramework.Windows.Forms;

using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Utils.Download;

using FrameworkBase.Utils;
using FrameworkBase.Log;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms.MDXEditor;
using FormsFramework.Common.Actions;

using Pair = System.Web.UI.Pair;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>
	/// Обеспечивает функциональность области просмотра кросс-диаграммы
	/// </summary>
	public partial class ScatterPage : ReportPageBase, IDesignerPage
	{
		#region HandlingACTIONsMethods
		/// <summary>
		///  Обработка команд контекстных меню
		/// </summary>
		/// <param name="knownMembers">Элементы, для которых вызвана команда</param>
		/// <param name="action">Имя команды</param>
		/// <param name="state">Состояние объекта вызывавшего команду</param>
		private void HandleACTIONs(MemberItem[] knownMembers, object action, object state)
		{
			//Команды, не связанные с конкретным элементом иерархии
			switch (action as string)
			{
				// "DrillBy" goes to this page's own ActionPerform with the members and state
				// wrapped in a Pair; the command returns immediately, so the hierarchy switch
				// below is never reached.
				case "DrillBy":
					IActionListener listener = this;

					listener.ActionPerform("DrillBy", new Pair(knownMembers, state));
					return;

				// Sends the same "DrillBy" action name and Pair to the Designer's listener instead
				// of this page, so only the receiver differs from the plain DrillBy case.
				case "DrillByOnNewPage":
					((IActionListener)Designer).ActionPerform("DrillBy", new Pair(knownMembers, state));
					return;
				case "Drillthrough":
					((IActionListener)this).ActionPerform("Drilthrough", new Pair(knownMembers, state));
					return;

				// Forwarded under the ACTION_OLAP_ACTION name with the same Pair of members and
				// state as the drill commands.
				case "DrillthroughAction":
					((IActionListener)this).ActionPerform(ACTION_OLAP_ACTION, new Pair(knownMembers, state));
					return;

				// Highlight ignores both the members and the state and passes null as its
				// argument.
				case "Highlight":
					((IActionListener)this).ActionPerform("Highlight", null);
					return;

				// Format, ExportPNG and Print pass only the caller's state through, not the
				// members.
				case "Format":
					((IActionListener)this).ActionPerform("Format", state);
					return;

				case "ExportPNG":
					((IActionListener)this).ActionPerform("ExportPNG", state);
					return;

				case "Print":
					((IActionListener)this).ActionPerform("Print", state);
					return;
			}

			//Если команда не попадает в вышеприведённый switch, то это означает что команда забрасывается
			//с порции контекстого меню связанной с иерархией, а состояние содержит индекс элемента.

			MemberItem knownMember = knownMembers[(int)state];
			// For the remaining commands, state is cast to an int index into knownMembers; a
			// non-int state or an out-of-range index throws here before any command runs. The
			// target control is found in containerPages2 by the member's level name.
			OlapDragableXmlControl rowsAreaControl = DragableXmlControlGet(containerPages2, knownMember.LevelName);

			// Commands matching neither switch do nothing, although the member lookup above has
			// already run.
			switch (action as string)
			{
				case "DrillUp": // «Детализировать вверх»
					// DrillUp and DrillDown share one helper and differ only by the flag: true for
					// up, false for down.
					DrillUpDownPerform(rowsAreaControl, knownMember.UniqueName, true);
					break;

				case "DrillDown": // «Детализировать вниз»
					DrillUpDownPerform(rowsAreaControl, knownMember.UniqueName, false);
					break;

				case "HideItem": // «Скрыть…»
					HideItemPerform(rowsAreaControl, knownMember.UniqueName);
					break;

				case "HideSiblings": // «Скрыть Sibling'и»
					// Hiding passes a true flag, while showing siblings passes the member's level
					// number instead.
					SiblingsHidePerform(rowsAreaControl, knownMember.UniqueName, true);
					break;

				case "ShowSiblings": // «Показать Sibling'и»
					SiblingsShowPerform(rowsAreaControl, knownMember.UniqueName, knownMember.LevelNumber);
					break;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Применение XML конфигурации, введённой в редакторе, без загрузки из файла
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnDeserializeClick(object sender, EventArgs e)
		{
			// Applies the text currently in editorDataXml directly as settings, with no file
			// involved; it is wired to the Apply button built in TestMDXInitialize.
			this.SettingsLoad(editorDataXml.Text);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Инициализация контейнера и добавление в него вспомогательных контролов. Вызывается инициализация формы объекта
		/// </summary>
		private void TestMDXInitialize()
		{
			// Builds five tab pages for data XML, page XML, configuration XML, MDX and preview,
			// and moves the scatter control into the preview page. The editors are created first
			// so they can be attached to their pages below.
			this.dynamicTabControl = new AdvancedTabControl();
			this.pageXmlData = new AdvancedTabPage();
			AdvancedPanel advancedPanel1 = new AdvancedPanel();
			AdvancedButton buttonOk = new AdvancedButton();
			this.editorDataXml = new XmlEditor();
			this.pageXmlPage = new AdvancedTabPage();
			this.editorPageXml = new XmlEditor();
			this.pageProperties = new AdvancedTabPage();
			this.editorConfigurationXml = new XmlEditor();
			this.pageXmlMDX = new AdvancedTabPage();
			this.editorMDX = new MDXEditor();
			this.pagePreview = new AdvancedTabPage();

			((System.ComponentModel.ISupportInitialize)(this.dynamicTabControl)).BeginInit();
			// Layout of the tab control and every page is suspended until the matching
			// ResumeLayout(false) calls at the end, so the property changes below are applied in
			// one pass.
			this.dynamicTabControl.SuspendLayout();
			this.pageXmlData.SuspendLayout();
			advancedPanel1.SuspendLayout();
			this.pageXmlPage.SuspendLayout();
			this.pageProperties.SuspendLayout();
			this.pageXmlMDX.SuspendLayout();
			this.pagePreview.SuspendLayout();

			// 
			// dynamicTabControl
			// 
			this.dynamicTabControl.Controls.Add(this.pageXmlData);
			this.dynamicTabControl.Controls.Add(this.pageXmlPage);
			this.dynamicTabControl.Controls.Add(this.pageProperties);
			this.dynamicTabControl.Controls.Add(this.pageXmlMDX);
			this.dynamicTabControl.Controls.Add(this.pagePreview);
			this.dynamicTabControl.Dock = DockStyle.Fill;
			this.dynamicTabControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.dynamicTabControl.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.dynamicTabControl.Location = new System.Drawing.Point(154, 88);
			this.dynamicTabControl.Name = "advancedTabControl1";
			this.dynamicTabControl.SelectedTabPage = this.pagePreview;
			// With tab headers hidden the user cannot switch pages by clicking; only
			// SelectedTabPage assignments change the visible page, and preview is the initial one.
			this.dynamicTabControl.ShowTabHeader = TabHeaderShow.False;
			this.dynamicTabControl.Size = new System.Drawing.Size(489, 354);
			this.dynamicTabControl.TabPages.AddRange(new AdvancedTabPage[] {
														 this.pageXmlData,
														 this.pageXmlPage,
														 this.pageProperties,
														 this.pageXmlMDX,
														 this.pagePreview});
			this.dynamicTabControl.Text = "TestMDX";
			this.dynamicTabControl.Visible = true;
			// 
			// pageXmlData
			// 
			this.pageXmlData.Controls.Add(advancedPanel1);
			this.pageXmlData.Controls.Add(this.editorDataXml);
			this.pageXmlData.Name = "xtraTabPage1";
			this.pageXmlData.Size = new System.Drawing.Size(485, 328);
			this.pageXmlData.ResourceID = "Common_TestMDXPage1_Text";
			// 
			// buttonOk
			// 
			buttonOk.Location = new System.Drawing.Point(12, 0);
			buttonOk.Size = new System.Drawing.Size(100, 25);
			buttonOk.Text = "Apply";
			// The Apply button is the only action wired here; it sits in a 25-pixel panel docked
			// at the bottom of the data XML page.
			buttonOk.Click += new EventHandler(this.OnDeserializeClick);
			// 
			// advancedPanel1
			// 
			advancedPanel1.Dock = DockStyle.Bottom;
			advancedPanel1.Size = new System.Drawing.Size(485, 25);
			advancedPanel1.Controls.Add(buttonOk);
			// 
			// editorDataXml
			// 
			this.editorDataXml.Dock = DockStyle.Fill;
			this.editorDataXml.Location = new System.Drawing.Point(0, 0);
			this.editorDataXml.Name = "_memoModified";
			this.editorDataXml.ScrollBars = RichTextBoxScrollBars.Both;
			this.editorDataXml.Size = new System.Drawing.Size(485, 328);
			// 
			// pageXmlPage
			// 
			this.pageXmlPage.Controls.Add(this.editorPageXml);
			this.pageXmlPage.Name = "xtraTabPage2";
			this.pageXmlPage.Size = new System.Drawing.Size(485, 328);
			this.pageXmlPage.ResourceID = "Common_TestMDXPage2_Text";
			// 
			// editorPageXml
			// 
			this.editorPageXml.Dock = DockStyle.Fill;
			this.editorPageXml.Location = new System.Drawing.Point(0, 0);
			this.editorPageXml.Name = "_memoSaved";
			// The page XML, configuration XML and MDX editors are read-only; only editorDataXml
			// accepts input.
			this.editorPageXml.ReadOnly = true;
			this.editorPageXml.ScrollBars = RichTextBoxScrollBars.Both;
			this.editorPageXml.Size = new System.Drawing.Size(485, 328);
			// 
			// pageProperties
			// 
			this.pageProperties.Controls.Add(this.editorConfigurationXml);
			this.pageProperties.Name = "xtraTabPage3";
			this.pageProperties.Size = new System.Drawing.Size(485, 328);
			this.pageProperties.ResourceID = "Common_TestMDXPage3_Text";
			// 
			// editorConfigurationXml
			// 
			this.editorConfigurationXml.Dock = DockStyle.Fill;
			this.editorConfigurationXml.Location = new System.Drawing.Point(0, 0);
			this.editorConfigurationXml.Name = "_memoExecuted";
			this.editorConfigurationXml.ReadOnly = true;
			this.editorConfigurationXml.ScrollBars = RichTextBoxScrollBars.Both;
			this.editorConfigurationXml.Size = new System.Drawing.Size(485, 328);
			// 
			// pageXmlMDX
			// 
			this.pageXmlMDX.Controls.Add(this.editorMDX);
			this.pageXmlMDX.Name = "xtraTabPage4";
			this.pageXmlMDX.Size = new System.Drawing.Size(485, 328);
			this.pageXmlMDX.ResourceID = "Common_TestMDXPage4_Text";
			// 
			// editorMDX
			// 
			this.editorMDX.Dock = DockStyle.Fill;
			this.editorMDX.Location = new System.Drawing.Point(0, 0);
			this.editorMDX.Name = "_richMDX";
			this.editorMDX.ReadOnly = true;
			this.editorMDX.ScrollBars = RichTextBoxScrollBars.ForcedBoth;
			this.editorMDX.Size = new System.Drawing.Size(485, 328);
			// 
			// pagePreview
			// 
			this.pagePreview.Controls.Add(this.scatter);
			this.pagePreview.Name = "xtraTabPage5";
			this.pagePreview.Size = new System.Drawing.Size(485, 328);
			this.pagePreview.ResourceID = "ScatterPage_xtraTabPage5_Text";
			// 
			// ScatterPage
			// 
			this.Controls.Add(this.dynamicTabControl);
			((System.ComponentModel.ISupportInitialize)(this.dynamicTabControl)).EndInit();
			// ResumeLayout(false) re-enables layout without forcing an immediate layout pass.
			this.dynamicTabControl.ResumeLayout(false);
			this.pageXmlData.ResumeLayout(false);
			advancedPanel1.ResumeLayout(false);
			this.pageXmlPage.ResumeLayout(false);
			this.pageProperties.ResumeLayout(false);
			this.pageXmlMDX.ResumeLayout(false);
			this.pagePreview.ResumeLayout(false);
		}

		/// <summary>
		/// Запуск процесса формирования запроса для поставщика OLAP
		/// </summary>
		/// <param name="state">Состояние объекта с графиком</param>
		private void ExecuteRequest(object state)
		{
			// Runs on a pool thread. Every exception is caught, and the finally block always posts
			// a result, so the waiting thread gets an answer on success, failure and cancellation
			// alike.
			Tracer.EnterMethod("ScatterPage.ExecuteRequest");
			Exception exception = null; // Exception equal null if all work was successfully finished
			OlapScatterData treeMapData = null; // Scatter chart content
			ExecuteRequestParameter arguments = (ExecuteRequestParameter)state; // Параметры запроса и обработчика скачивания результата
			ExecuteRequestResult result = null; // Результат выполнения запроса
			try
			{
				Tracer.Write(
					TraceLevel.Info,
					"ScatterPage.ExecuteRequest.1",
					"Launching MDXExecuter.Instance.ResultGet");

				// Запуск процесса обработки запроса на получение данных от поставщика OLAP
				KeyRangeInfos = MDXExecuter.Instance.ResultGet(
					arguments.ExecuteJobID,
					arguments.DownloadCallback,
					arguments.Stream,
					arguments.CancelDownloadEvent);

				Tracer.Write(
					TraceLevel.Info,
					"ScatterPage.ExecuteRequest.2",
					"ResultGet successfully finished");

				// WaitOne(0, false) polls the cancel event without blocking. On cancellation the
				// early return still runs the finally block, which posts a result with no
				// exception and no data.
				if (arguments.CancelDownloadEvent != null)
				{
					// if interrupted
					if (arguments.CancelDownloadEvent.WaitOne(0, false))
						return;
				}

				// In TestMDX mode the whole raw response is rewound and copied in 64 KB chunks to
				// Result.xml in the shared settings directory, replacing any earlier copy.
				if (MideLia.TestMDX)
				{
					arguments.Stream.Position = 0;
					using (FileStream fs = new FileStream(Path.Combine(LorsaZoDefs.UserFileSettingsSharedDir, "Result.xml"),
											FileMode.Create, FileAccess.Write, FileShare.Write))
					{					
						byte[] buf = new byte[65536];
						int num;
						while ((num = arguments.Stream.Read(buf, 0, buf.Length)) > 0)
						{
							fs.Write(buf, 0, num);
						}

					}
				}

				// Only for file-backed streams and a non-empty DownloadCopyDir setting: the
				// response is copied to a file named by the current date in yyyy-MM-dd form, an
				// underscore, a random file name without its extension, and ".xml".
				if ((arguments.Stream is FileStream) && (!string.IsNullOrEmpty(ConfigurationManager.AppSettings.Get("DownloadCopyDir"))))
				{
					using (FileStream fs = File.Create(Path.Combine(ConfigurationManager.AppSettings["DownloadCopyDir"], 
						DateTime.Today.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat) +"_" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".xml")))
					{
						arguments.Stream.Position = 0;
						SystemUtils.StreamCopy(arguments.Stream, fs);
						fs.Close();
					}
				}
				// ResultGet and the optional copies leave the stream positioned past the data, so
				// it is rewound before parsing.
				arguments.Stream.Position = 0;
				Tracer.Write(
					TraceLevel.Info,
					"ScatterPage.ExecuteRequest.3",
					"Calling XMLAResultParser.DataGridGet");

				// The parser reads from the start of the stream and is given the dragged levels,
				// the measure IDs and the color level of the page.
				XmlTextReader resultReader = new XmlTextReader(arguments.Stream);
				// With DTD processing prohibited and no resolver, a response containing a DTD
				// raises an XmlException during parsing, which lands in the general catch below.
				resultReader.DtdProcessing = DtdProcessing.Prohibit;
				resultReader.XmlResolver = null;

				// отправка данных для дальнейшей обработки
				treeMapData = XMLAResultParser.ScatterDataGet(
					resultReader,
					DragedLevelsGet(),
					MeasureIDsGet(),
					ColorLevelGet());

				Tracer.Write(
					TraceLevel.Info,
					"ScatterPage.ExecuteRequest.4",
					"XMLAResultParser.DataGridGet successfully parsed result");
			}
			catch (ExceptionOlapMDXBase ex)
			{
				// The InnerException chain is walked starting from ex itself. The first of six
				// recognised types found becomes a typed result, and the walk stops there or when
				// the chain runs out.
				Tracer.WriteError("ScatterPage.ExecuteRequest.catch.1", ex);

				// Let's know if there was some prepared exceptions
				Exception innerException = ex;
				Boolean innerExceptionFound = false;

				while (innerException != null)
				{
					// A ThreadAbortException is wrapped through the general Exception constructor;
					// the other recognised types use their typed constructors.
					if (innerException is ThreadAbortException)
					{
						Tracer.Write(
							TraceLevel.Info,
							"ScatterPage.ExecuteRequest.catch.2",
							"found inner ThreadAbortException");

						// workaround for ThreadAbortException
						innerExceptionFound = true;
						result = new ExecuteRequestResult(innerException);
						break;
					}
					else if (innerException is ExceptionASReturnedErrorsInMDDataSet)
					{
						Tracer.Write(
							TraceLevel.Info,
							"ScatterPage.ExecuteRequest.catch.21",
							"found inner ExceptionASReturnedErrorsInMDDataSet");

						// [workaround for ExceptionASReturnedErrorsInMDDataSet]
						innerExceptionFound = true;
						result = new ExecuteRequestResult((ExceptionASReturnedErrorsInMDDataSet)innerException);
						break;
					}
					else if (innerException is ExceptionPageValidation)
					{
						Tracer.Write(
							TraceLevel.Info,
							"ScatterPage.ExecuteRequest.catch.3",
							"found inner ExceptionPageValidation");

						// [workaround for ExceptionPageValidation]
						innerExceptionFound = true;
						result = new ExecuteRequestResult((ExceptionPageValidation)innerException);
						break;
					}
					else if (innerException is WebException)
					{
						Tracer.Write(
							TraceLevel.Info,
							"ScatterPage.ExecuteRequest.catch.4",
							"found inner WebException");

						// [workaround for WebException]
						innerExceptionFound = true;
						result = new ExecuteRequestResult((WebException)innerException);
						break;
					}
					else if (innerException is ExceptionOlapDataPortalExecutor)
					{
						Tracer.Write(
							TraceLevel.Info,
							"ScatterPage.ExecuteRequest.catch.5",
							"found inner ExceptionOlapDataPortalExecutor");

						innerExceptionFound = true;
						result = new ExecuteRequestResult((ExceptionOlapDataPortalExecutor)innerException);
						break;
					}
					else if (innerException is ICSharpCode.SharpZipLib.Zip.ZipException)
					{
						Tracer.Write(
							TraceLevel.Info,
							"ScatterPage.ExecuteRequest.catch.6",
							"found inner ZipException");

						innerExceptionFound = true;
						result = new ExecuteRequestResult((ICSharpCode.SharpZipLib.Zip.ZipException)innerException);
						break;
					}
					else
					{
						innerException = innerException.InnerException;
					}
				}

				// Else throwing of a prepared exception
				if (!innerExceptionFound)
				{
					// No recognised type was found anywhere in the chain, so the outer exception
					// itself is stored and sent with no data through the finally block.
					Tracer.Write(
						TraceLevel.Warning,
						"ScatterPage.ExecuteRequest.catch.7",
						"Target exception is not found");

					exception = ex;
				}
			}
			catch (Exception ex)
			{
				// Any other failure, including an XmlException from parsing, is stored as is.
				Tracer.WriteError("ScatterPage.ExecuteRequest.catch.8", ex);

				exception = ex;
			}
			finally
			{
				// do it for exception passing to main thread
				if (result == null)
					result = new ExecuteRequestResult(exception, treeMapData);

				// A typed result built in the catch is kept. Otherwise the exception and the
				// parsed data are wrapped together, and on success the exception is null. The
				// result is posted under arguments.ID for the waiting thread.
				AbortableThreadPool.ResultSet(arguments.ID, result);
			}

			// Skipped on the cancellation return, since that path leaves the try block early.
			Tracer.ExitMethod("ScatterPage.ExecuteRequest");
		}// ExecuteRequest
		#endregion

		#region Override protected methods
		/// <summary>
		///  Подготовка конфигурации кросс-диаграммы перед выполнением запроса для поставщика OLAP 
		/// </summary>
		protected override void ConfigurationPrepare()
		{
			// Collects exactly four measure slots, always in the order X, Y, size, color. A slot
			// is null when its container is empty or when its first control is not a
			// MeasuresDragableControl, because of the "as" cast.
			List<MeasuresDragableControl> listOfUniqueControls = new List<MeasuresDragableControl>();
			IEnumerator enumerator = null;
			MeasuresDragableControl measureControl;

			//Получаем перечисление  колонок x и y коардинатных плоскостей кросс-диаграммы
			OlapDragableContainer[] container = new OlapDragableContainer[4];
			container[0] = scatter.OdcMeasureX;
			container[1] = scatter.OdcMeasureY;
			container[2] = scatterParameters.OdcSize;
			container[3] = scatterParameters.OdcColor;

			//Из каждого контейнера берём первый элемент
			foreach (OlapDragableContainer odcMeasure in container)
			{
				// Only the first control of each container is used; an empty container gives null.
				enumerator = odcMeasure.ItemControls.GetEnumerator();
				measureControl = enumerator.MoveNext() ? enumerator.Current as MeasuresDragableControl : null;
				listOfUniqueControls.Add(measureControl);
			}

			// Passed to ConfigurationGet together with the rows/columns controls, the four measure
			// slots, the selected state of the hide-empty-pages action, and the color level
			// hierarchy, which is null when no color level is set.
			ArrayList pageControls = new ArrayList();

			//Элементы зоны страниц и уровня цвета
			ICollection tempPageControls = scatterPages.OdcPages.ItemControls;
			// Page-area controls go before the containerPages2 controls, while the "has pages" flag counts
			// only the page-area controls.
			pageControls.AddRange(tempPageControls);
			pageControls.AddRange(containerPages2.ItemControls);

			//Конфигурация кросс-диаграммы
			Configuration.ConfigurationGet(
				pageControls, 
				containerRowsColumns.ItemControls,
				listOfUniqueControls,
				this.Actions[ACTION_SCATTER_EMPTY_PAGES_HIDE].Selected,
				tempPageControls.Count > 0, 
				GetHierarchyColorLevel());
		}

		/// <summary>
		/// Возвращает текст запросов MDX для отображения
		/// </summary>
		/// <returns>Возвращает основной запрос MDX и запросы родительских элементов</returns>
		protected override string MDXInformationGet()
		{
			// Wraps the root of the current Configuration XML, so the MDX text reflects whatever
			// configuration is held at call time.
			OlapFramework.Olap.MDX.TreeMap.Configuration.TreeMapPageConfiguration configuration = new OlapFramework.Olap.MDX.TreeMap.Configuration.TreeMapPageConfiguration(this.Configuration.XmlDocument.DocumentElement);

			TreeMapMDXBuilder builder = new TreeMapMDXBuilder(
						configuration,
						this.CalculatedMembersMDXInfo,
						this.ReportVersion.SubSelect,
						((OlapMetadataCollectionBase)Measures).ConnectionInfo.ServerVersion);

			// Resolves the deepest level of a hierarchy. For "Dim.Hier" the dimension is "Dim";
			// with no dot the whole ID serves as both dimension and child key. With levels
			// numbered 0, 1 and 2, the handler returns the ID of level 2. Because the comparison
			// is strict, the first level seen wins a tie, and with no levels it returns an empty
			// string.
			builder.EventLeafLevelIDRequired += delegate(
				object sender1,
				string dimensionID)
			{
				String selectedID = String.Empty;
				int selectedLevel = Int32.MinValue;

				int idx = dimensionID.IndexOf('.');

				//Выделяем идентификатор измерения
				string dimensionName = idx >= 0 ? dimensionID.Substring(0, idx) : dimensionID;


				foreach (OlapLevelObjectBase level in ((OlapMetadataCollectionBase)this.Dimensions)[dimensionName].Children[dimensionID].Children.Values)
				{
					if (level.LevelNumber > selectedLevel)
					{
						selectedID = level.ID;
						selectedLevel = level.LevelNumber;
					}
				}

				return selectedID;
			};

			// Uses the key ranges from the last ExecuteRequest so the shown MDX matches what was
			// executed.
			builder.KeyRangeInfos = this.KeyRangeInfos;

			StringBuilder mdx = new StringBuilder();

			// The output is a header and the main query, followed by one block per entry in
			// MDXForParentMembers, each headed by the entry's key.
			mdx.Append("--=========== MAIN MDX ===========--\n");
			mdx.Append(builder.MDX);
			mdx.Append("\n");

			foreach (DictionaryEntry entry in builder.MDXForParentMembers)
			{
				mdx.Append("\n --========= PARENTS FOR ");
				mdx.Append(entry.Key);
				mdx.Append(" =========--\n");
				mdx.Append(entry.Value);
				mdx.Append("\n");
			}

			return mdx.ToString();
		}

		/// <summary>
		/// Проверка выбранных необходимых данных для проведения запроса программного интерфейса
		/// </summary>
		/// <returns>Возвращает флаг указывающий на наличие необходимых данных для запроса в элементах управления графика</returns>
		private bool CheckCorrectSelection()
		{
			// A query needs at least one containerPages2 item and one item in both the X and Y containers.
			// Size and color are not required here.
			return (containerPages2.ItemControls.Count > 0 &&
				scatter.OdcMeasureX.ItemControls.Count > 0 &&
				scatter.OdcMeasureY.ItemControls.Count > 0);
		}

		/// <summary>
		/// Получение иерархии уровня, выбранного для цвета
		/// </summary>
		/// <returns>Возвращает иерархию уровня цвета или null</returns>
		private string GetHierarchyColorLevel()
		{
			// Returns null when ColorLevelGet finds no color level; otherwise returns that level's
			// Hierarchy string.
			OlapLevelObjectBase colorLevelColl = ColorLevelGet();

			return colorLevelColl == null ? null : colorLevelColl.Hierarchy;
		}

		/// <summary>
		///  Получение координаты запроса и необходимых наименований значений
		/// </summary>
		/// <param name="aState">Состояние объекта</param>
		/// <param name="aCaptions">Коллекция возвращаемых изменяемых наименований</param>
		/// <returns>Запрос к программному интерфейсу</returns>
		protected override string ActionCoordinateGet(object aState, out List<string> aCaptions)
		{
			// aCaptions is always a fresh list. aState must be a Pair whose First is a
			// MemberItem[] and whose Second is a Pair of the action and a measure name.
			aCaptions = new List<string>();

			Pair pair = (Pair)aState;

			Pair<OlapActionObjectBase, String> action = (Pair<OlapActionObjectBase, String>)pair.Second;

			MemberItem[] knownMembers = (MemberItem[])pair.First;

			OlapActionObjectBase selectedAction = action.First;

			//Для drill-through
			if (selectedAction.CoordinateType == OlapCoordinateType.octCell)
			{
				// For cell actions the captions are the measure caption, added only if a name is
				// given, followed by each member's caption in order.
				string nameMeasure = action.Second;

				if (!String.IsNullOrEmpty(nameMeasure))
				{
					DesignerMeasureObject currentMeasure = (DesignerMeasureObject)((OlapMetadataCollectionBase)this.Measures)[nameMeasure];

					aCaptions.Add(currentMeasure.Caption);
				}

				List<string> measuresNames = new List<string>();

				foreach (MemberItem member in knownMembers)
				{
					//Уникальные имена элементов, составляющих координату
					measuresNames.Add(member.UniqueName);

					aCaptions.Add(member.Caption);
				}

				// A separate builder is created from the configuration's OuterXml to produce the
				// extra tuple appended to the request.
				TreeMapMDXBuilder treeMapMDXBuilder = new TreeMapMDXBuilder(this.Configuration.XmlDocument.DocumentElement.OuterXml,
					((OlapMetadataCollectionBase)this.Measures).ConnectionInfo.ServerVersion);

				treeMapMDXBuilder.KeyRangeInfos = this.KeyRangeInfos;

				string addedTupleText = treeMapMDXBuilder.TupleForActionGet(true);

				//Построение запроса для drill-through
				StringBuilder request = new StringBuilder(nameMeasure);

				request.Append(", ");
				request.Append(String.Join(", ", measuresNames.ToArray()));

				if (!String.IsNullOrEmpty(addedTupleText))
				{
					request.Append(", ");
					request.Append(addedTupleText);
				}

				return request.ToString();
			}
			else
			{
				// For other coordinate types, the first member whose unique name occurs as a
				// substring of the action's Coordinate decides the result. The coordinate is
				// returned unchanged with only that member's caption.
				foreach (MemberItem member in knownMembers)
				{
					//Ищем элемент, входящий в координату действия
					if (selectedAction.Coordinate.Contains(member.UniqueName))
					{
						aCaptions.Add(member.Caption);

						return selectedAction.Coordinate;
					}
				}
			}

			// Reached only when no member matches, and then aCaptions is empty.
			return null;
		}//ActionCoordinateGet
		#endregion

	}
}
