/*
 * Builds a compressed report package for one report version and one report user. It loads the
 * version, report and cube, works out the user's role restrictions, loads cube metadata under
 * those restrictions, then renders every page of the version into one XML document inside a zip
 * entry. For each page, the stored settings are validated and turned into a query configuration by
 * an XSLT. The nested PageExecutor then queues that query, downloads the result into a temp file
 * on a worker thread while a second worker pings the server, and maps any failure to an exception.
 * The page writers emit attributes, measures, levels, settings fragments, a layout description
 * built from short-lived drag-and-drop containers, and finally the downloaded result XML. Generate
 * must run before any metadata accessor, because it is the only place fDimensionsMeasures is set,
 * and LoggerAssign must run before anything logs, because fLogger is used without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Xsl;
using LorsaZo.Business;
using LorsaZo.Business.Interface;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.Selector;
using LorsaZo.Res;
using LorsaZo.Windows.Forms;
using LorsaZo.Windows.Forms.Description;
using LorsaZo.Windows.Forms.ReportDesigner;
using LorsaZo.Windows.Forms.Validation;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFramework;
using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Data;
using OlapFramework.Exceptions;
using OlapFramework.Olap;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using OlapFramework.Utils.Download;
using ICSharpCode.SharpZipLib.Zip;

namespace LorsaZo.Utils
{
	/// <summary>
	/// Holds the version, report and cube fetched at construction. The restriction lists and cube
	/// metadata are filled by Generate, and the page executor, created lazily, owns a temp file and
	/// stream that Dispose releases.
	/// </summary>
	public sealed class NRPGenerator : IDisposable
	{
		/// <summary>
		/// Cube metadata (dimensions, measures, sets, properties, calculated members) loaded by
		/// Generate for the current user; every metadata accessor and every caption lookup below
		/// reads it.
		/// </summary>
		private DimensionsMeasuresBusiness fDimensionsMeasures;
		/// <summary>
		/// This and the other three *Restrictions lists are filled by RestrictionsInit and handed
		/// to DataInit. Each is null when some role is unrestricted for that category or when the
		/// user has no role with restrictions.
		/// </summary>
		private List<string> fCalculationsRestrictions;
		private readonly LorsaZo.Business.CubeClass fCube;
		private List<string> fHierarchiesRestrictions;
		/// <summary>
		/// Created on first use by PageExecutorGet and reused for every page, so each page's
		/// download replaces the previous page's temp file.
		/// </summary>
		private PageExecutor fPageExecutor;
		private List<string> fKPIsRestrictions;
		/// <summary>
		/// Static, so one logger serves all instances; it is set only through LoggerAssign.
		/// </summary>
		private static LoggerBase fLogger;
		private List<string> fMeasuresRestrictions;
		private readonly LorsaZo.Business.ReportClass fReport;
		private readonly LorsaZo.Business.ReportVersionClass fReportVersion;
		/// <summary>
		/// Compiled page-configuration XSLT, shared by all instances once PageConfigTransformGet
		/// has loaded it.
		/// </summary>
		private static XslCompiledTransform fPageConfigTransform;
		/// <summary>
		/// The version is fetched first because the report and the cube are looked up by the IDs it
		/// carries.
		/// </summary>
		public NRPGenerator(int aReportVersionID)
		{
			this.fReportVersion = new LorsaZo.Business.ReportVersionClass(aReportVersionID);
			this.fReportVersion.Fetch();
			this.fReport = new LorsaZo.Business.ReportClass(this.fReportVersion.ReportID, -100);
			this.fReport.Fetch();
			this.fCube = new LorsaZo.Business.CubeClass(this.fReportVersion.CubeID);
			this.fCube.Fetch();
		}
		/// <summary>
		/// Decides whether a page may be rendered at all; a false result makes PageGenerate skip
		/// the page with no exception set.
		/// </summary>
		private static bool CanNrpGenerate(LorsaZo.Business.ReportPageClass aReportPage)
		{
			switch (aReportPage.PageType)
			{
			// A tree map page is generated only while the current time is earlier than
			// CustomSettings.TreeMapTrialPeriodEnd.
			case OlapFramework.PageType.TreeMap:
				return !(CustomSettings.TreeMapTrialPeriodEnd <= DateTime.Now);
			case OlapFramework.PageType.Scatter:
				// A scatter page needs both axis items and at least one detail item; otherwise a
				// warning is logged and the page is skipped.
				if (aReportPage.ScatterSettings.XItem != null && aReportPage.ScatterSettings.YItem != null && aReportPage.ScatterSettings.Details != null && aReportPage.ScatterSettings.Details.Count != 0)
				{
					return true;
				}
				NRPGenerator.fLogger.Write(new LogRecord[]
				{
					new LogRecord("NrpGenerator.CanNrpGenerate(ScatterPage)", LogLevel.Warning, "XItem, YItem and Details should exist in order to generate nrp.", string.Empty)
				});
				return false;
			}
			// Every other page type passes.
			return true;
		}
		/// <summary>
		/// Answers caption requests raised by the containers and RowsColumns built below, resolving
		/// IDs against the loaded metadata. A request kind not handled here returns the ID itself,
		/// and an unknown ID makes the collection indexers decide the outcome.
		/// </summary>
		private object CaptionsRequired(object aSender, CaptionsRequest aRequest, string aMemberID)
		{
			switch (aRequest)
			{
			case CaptionsRequest.FacilityHierarchy:
				return this.DimensionsGet()[aMemberID].Caption;
			case CaptionsRequest.FacilityLevel:
			{
				// The measures pseudo-hierarchy has no dimension entry, so its caption comes from
				// the resource string instead.
				if (aMemberID == "[Measures]")
				{
					return ResourceUtils.StringGet("Designer_Print_Measures", base.GetType().Assembly);
				}
				// The dimension key is the ID up to the first dot: for "[Date].[Calendar]" the dot
				// is at index 6, so the key is "[Date]"; an ID without a dot is used whole.
				int num = aMemberID.IndexOf('.');
				string text = (num >= 0) ? aMemberID.Substring(0, num) : aMemberID;
				OlapMetadataObjectBase dimension = this.DimensionsGet()[text];
				// Returned as dimension caption, a slash, then hierarchy caption, e.g.
				// "Date/Calendar".
				return dimension.Caption + "/" + dimension.Children[aMemberID].Caption;
			}
			case CaptionsRequest.HierarchyCaption:
			{
				if (aMemberID == "[Measures]")
				{
					return ResourceUtils.StringGet("Designer_Print_Measures", base.GetType().Assembly);
				}
				int num = aMemberID.IndexOf('.');
				string text = (num >= 0) ? aMemberID.Substring(0, num) : aMemberID;
				return this.DimensionsGet()[text].Children[aMemberID].Caption;
			}
			case CaptionsRequest.MemberNodes:
			{
				int num = aMemberID.IndexOf('.');
				string text = (num >= 0) ? aMemberID.Substring(0, num) : aMemberID;
				// Builds an ID-to-caption map of the members under the hierarchy named by
				// aMemberID; a duplicate child ID would make Add throw.
				ICollection values = this.DimensionsGet()[text].Children[aMemberID].Children.Values;
				Dictionary<string, string> dictionary = new Dictionary<string, string>(values.Count);
				foreach (OlapMetadataObjectBase olapMetadataObjectBase in values)
				{
					dictionary.Add(olapMetadataObjectBase.ID, olapMetadataObjectBase.Caption);
				}
				return dictionary;
			}
			case CaptionsRequest.FacilityLevelValues:
			{
				// The ID is split on every dot. "[Date].[Calendar].[Year]" gives three parts, so
				// the lookup goes dimension "[Date]", then hierarchy "[Date].[Calendar]", then the
				// full ID. With fewer than three parts, the first part serves as both dimension
				// key and hierarchy key.
				string[] array = aMemberID.Split(new char[]
				{
					'.'
				});
				string text2 = array[0];
				string text3 = (array.Length < 3) ? array[0] : (array[0] + "." + array[1]);
				return this.DimensionsGet()[text2].Children[text3].Children[aMemberID].Caption;
			}
			case CaptionsRequest.GetMemberNamesByMemberID:
			{
				// Unlike the other cases this one queries the server: it builds an MDX caption
				// query for the member, including calculated members, runs it on the cube's
				// connection and parses the captions from the returned MDDataSet.
				string mdDataSet = MDXExecuter.Instance.Execute(this.fCube.ConnectionInfoGet(), this.fCube.DB, this.fCube.Cube, MDXBuilderBase.MDXForCaptionsGet(this.fCube.Cube, aMemberID, this.CalculatedMembersGet().Members)).MDDataSet;
				return XMLAResultParser.CaptionsGet(mdDataSet, this.MeasuresGet().Measures).ToArray();
			}
			case CaptionsRequest.MeasureCaption:
				return this.MeasuresGet()[aMemberID].Caption;
			}
			return aMemberID;
		}
		/// <summary>
		/// Adds a horizontal dimension control for a context item. The item's XML is imported into
		/// aDoc so the control's configuration belongs to that document. Returns silently on any
		/// null argument or when the item resolves to no metadata object.
		/// </summary>
		private void DimensionControlAdd(XmlDocument aDoc, ItemSettings aPageItem, OlapDragableContainer aRowsColumnsContainer)
		{
			if (aDoc == null || aPageItem == null || aRowsColumnsContainer == null)
			{
				return;
			}
			OlapMetadataObjectBase olapMetadataObjectBase = ReportPageBase.OlapMetadataObjectSink(this.MetadataObjectGet(aPageItem));
			if (olapMetadataObjectBase == null)
			{
				return;
			}
			DimensionsDragableControl dimensionsDragableControl = new DimensionsDragableControl(olapMetadataObjectBase, aDoc.DocumentElement, this.CalculatedMembersGet());
			dimensionsDragableControl.IsVertical = false;
			dimensionsDragableControl.XmlConfiguration = aDoc.ImportNode(aPageItem.XmlConfiguration, true);
			aRowsColumnsContainer.DragableControlAdd(dimensionsDragableControl, false);
		}
		/// <summary>
		/// Adds one filter control per filter setting, in list order. Each control is given the
		/// whole dimension and measure collections plus the RowsColumns so it can resolve its axes;
		/// a null list adds nothing.
		/// </summary>
		private void FiltersAdd(XmlDocument aDoc, List<FilterSettings> aFilters, OlapDragableContainer aFiltersContainer, RowsColumns aRowsColumns)
		{
			if (aFilters == null)
			{
				return;
			}
			foreach (FilterSettings aFilter in aFilters)
			{
				FilterDragableControl filterDragableControl = new FilterDragableControl(this.DimensionsGet(), this.MeasuresGet(), aRowsColumns, aDoc.DocumentElement);
				filterDragableControl.IsActive = aFilter.Active;
				filterDragableControl.Text = aFilter.Name;
				filterDragableControl.XmlConfiguration = aDoc.ImportNode(aFilter.XmlConfiguration, true);
				aFiltersContainer.DragableControlAdd(filterDragableControl, false);
			}
		}
		/// <summary>
		/// Adds a measure control built from the object Find returns for the ID; a null ID adds
		/// nothing.
		/// </summary>
		private void MeasureAdd(XmlDocument aDoc, string aMeasureID, OlapDragableContainer aMeasuresContainer)
		{
			if (aMeasureID == null)
			{
				return;
			}
			object value;
			this.MeasuresGet().Find(aMeasureID, out value);
			OlapDragableXmlControl olapDragableXmlControl = new MeasuresDragableControl((OlapMetadataObjectBase)value, aDoc.DocumentElement);
			aMeasuresContainer.DragableControlAdd(olapDragableXmlControl, false);
		}
		/// <summary>
		/// Resolves an item to metadata by kind. Measures and sets are looked up by ID, and a miss
		/// returns null. Anything else walks dimension, hierarchy and level, returning null only
		/// when the dimension is unknown.
		/// </summary>
		private OlapMetadataObjectBase MetadataObjectGet(ItemSettings aItemSettings)
		{
			object value;
			if (aItemSettings.IsMeasure)
			{
				if (this.MeasuresGet().Find(aItemSettings.ID, out value))
				{
					return (OlapMeasureObjectBase)value;
				}
			}
			else if (aItemSettings.IsSet)
			{
				if (this.SetsGet().Find(aItemSettings.ID, out value))
				{
					return (OlapSetObjectBase)value;
				}
			}
			else if (this.DimensionsGet().Find(aItemSettings.Dimension, out value))
			{
				object hierarchy;
				// When the hierarchy is found, a level is returned if the item names one that
				// exists under it, otherwise the hierarchy; when the hierarchy is not found the
				// dimension itself is returned.
				if (((OlapDimensionObjectBase)value).Children.Find(aItemSettings.Hierarchy, out hierarchy))
				{
					object level;
					if (aItemSettings.ID != null && ((OlapHierarchyObjectBase)hierarchy).Children.Find(aItemSettings.ID, out level))
					{
						return (OlapMetadataObjectBase)level;
					}
					return (OlapMetadataObjectBase)hierarchy;
				}
				else
				{
					return (OlapMetadataObjectBase)value;
				}
			}
			return null;
		}
		/// <summary>
		/// Produces one Page element for a report page. The settings are loaded and turned into a
		/// query configuration, the page is checked and executed, and the element is written only
		/// on success. Returns false with aException set for execution failures or thrown errors,
		/// but a page rejected by CanNrpGenerate returns false with aException null, because
		/// Execute is then never called.
		/// </summary>
		private bool PageGenerate(ReportPageClass aReportPage, XmlWriter aXmlWriter, int aUserID, ASAccessInfo aASAccessInfo, out Exception aException)
		{
			bool result;
			try
			{
				aException = null;
				// Settings must be loaded before PageConfigGet, which validates them and may save
				// them back into SettingsData.
				aReportPage.SettingsLoad();
				string text = this.PageConfigGet(aReportPage, aUserID);
				// Execute leaves the downloaded result in the page executor's stream, which the
				// type-specific writer below copies into the page.
				if (!NRPGenerator.CanNrpGenerate(aReportPage) || !this.PageExecutorGet().Execute(aReportPage, text, aUserID, this.fCube, aASAccessInfo, this.CalculatedMembersMDXInfoGet(), this.fReportVersion.SubSelect, out aException))
				{
					result = false;
				}
				else
				{
					XmlDocument xmlDocument = new XmlDocument();
					// The generated page configuration becomes the owner document for the XML that
					// the controls import.
					xmlDocument.LoadXml(text);
					aXmlWriter.WriteStartElement("Page");
					aXmlWriter.WriteAttributeString("Name", aReportPage.Name);
					// A page type outside these three gets a Page element holding only its Name.
					switch (aReportPage.PageType)
					{
					case OlapFramework.PageType.Table:
						this.TablePageWrite(xmlDocument, aXmlWriter, aReportPage);
						break;
					case OlapFramework.PageType.TreeMap:
						this.TreeMapPageWrite(xmlDocument, aXmlWriter, aReportPage);
						break;
					case OlapFramework.PageType.Scatter:
						this.ScatterPageWrite(xmlDocument, aXmlWriter, aReportPage);
						break;
					}
					aXmlWriter.WriteEndElement();
					result = true;
				}
			}
			catch (Exception ex)
			{
				aException = ex;
				NRPGenerator.fLogger.Write(new LogRecord[]
				{
					new LogRecord(this.PageLogContextGet(aReportPage, aUserID, "NRPGenerator.PageGenerate"), LogLevel.Error, "Failed to generate report", ex)
				});
				result = false;
			}
			return result;
		}
		/// <summary>
		/// The action name comes first through {5}, giving e.g. "NRPGenerator.Generate ; rptID =
		/// 12; rptName = 'Sales'; rverID = 40; rverNumber = 3; userID = 7;".
		/// </summary>
		private string ReportLogContextGet(int aUserID, string aActionName)
		{
			string format = "{5} ; rptID = {0}; rptName = '{1}'; rverID = {2}; rverNumber = {3}; userID = {4};";
			object[] array = new object[6];
			array[0] = this.fReport.ID;
			array[1] = this.fReport.Name;
			array[2] = this.fReportVersion.ID;
			array[3] = this.fReportVersion.Number;
			array[4] = aUserID;
			array[5] = aActionName;
			return string.Format(format, array);
		}
		/// <summary>
		/// Same shape as ReportLogContextGet, with the page ID and page name added before the user
		/// ID.
		/// </summary>
		private string PageLogContextGet(ReportPageClass aReportPage, int aUserID, string aActionName)
		{
			string format = "{7} ; rptID = {0}; rptName = '{1}'; rverID = {2}; rverNumber = {3}; rpageID = {4}; rpageName = '{5}'; userID = {6};";
			object[] array = new object[8];
			array[0] = this.fReport.ID;
			array[1] = this.fReport.Name;
			array[2] = this.fReportVersion.ID;
			array[3] = this.fReportVersion.Number;
			array[4] = aReportPage.ID;
			array[5] = aReportPage.Name;
			array[6] = aUserID;
			array[7] = aActionName;
			return string.Format(format, array);
		}
		/// <summary>
		/// Validates the page settings against the user's metadata, then transforms the settings
		/// XML with the page-configuration XSLT into the query configuration text that
		/// PageExecutor.Execute sends to the server.
		/// </summary>
		private string PageConfigGet(ReportPageClass aReportPage, int aUserID)
		{
			ReportPageSettingsValidatorBase reportPageSettingsValidatorBase;
			switch (aReportPage.PageType)
			{
			case OlapFramework.PageType.Table:
				// The validator runs against the restricted metadata. When it reports messages,
				// they are logged and the settings object it checked is saved back into
				// SettingsData, so the transform below reads that saved form rather than the
				// stored text.
				reportPageSettingsValidatorBase = new ReportPageSettingsValidator(aReportPage.Settings, this.DimensionsGet(), this.MeasuresGet(), this.SetsGet(), this.CalculatedMembersGet(), this.PropertiesGet(), true);
				reportPageSettingsValidatorBase.Validate();
				if (reportPageSettingsValidatorBase.Messages.IsNotEmpty())
				{
					NRPGenerator.fLogger.Write(new LogRecord[]
					{
						new LogRecord(this.PageLogContextGet(aReportPage, aUserID, "NRPGenerator.SettingsValidate()-Table"), LogLevel.Message, ValidationDefs.Message, reportPageSettingsValidatorBase.Messages.ToString())
					});
					aReportPage.SettingsData = aReportPage.Settings.Save();
				}
				break;
			case OlapFramework.PageType.TreeMap:
				// Same steps as the table case, using the tree map settings and validator.
				reportPageSettingsValidatorBase = new TreeMapReportPageSettingsValidator(aReportPage.TreeMapSettings, this.DimensionsGet(), this.MeasuresGet(), this.SetsGet(), this.CalculatedMembersGet(), this.PropertiesGet(), true);
				reportPageSettingsValidatorBase.Validate();
				if (reportPageSettingsValidatorBase.Messages.IsNotEmpty())
				{
					NRPGenerator.fLogger.Write(new LogRecord[]
					{
						new LogRecord(this.PageLogContextGet(aReportPage, aUserID, "NRPGenerator.SettingsValidate()-TreeMap"), LogLevel.Message, ValidationDefs.Message, reportPageSettingsValidatorBase.Messages.ToString())
					});
					aReportPage.SettingsData = aReportPage.TreeMapSettings.Save();
				}
				break;
			case OlapFramework.PageType.Scatter:
				// Same steps again for scatter pages, with the scatter validator and settings.
				reportPageSettingsValidatorBase = new LorsaZo.Controls.myScatterReportPageSettingsValidator(aReportPage.ScatterSettings, this.DimensionsGet(), this.MeasuresGet(), this.SetsGet(), this.CalculatedMembersGet(), this.PropertiesGet(), true);
				reportPageSettingsValidatorBase.Validate();
				if (reportPageSettingsValidatorBase.Messages.IsNotEmpty())
				{
					NRPGenerator.fLogger.Write(new LogRecord[]
					{
						new LogRecord(this.PageLogContextGet(aReportPage, aUserID, "NRPGenerator.SettingsValidate()-Scatter"), LogLevel.Message, ValidationDefs.Message, reportPageSettingsValidatorBase.Messages.ToString())
					});
					aReportPage.SettingsData = aReportPage.ScatterSettings.Save();
				}
				break;
			}
			StringBuilder stringBuilder = new StringBuilder();
			TextWriter results = new StringWriter(stringBuilder);
			XsltArgumentList xsltArgumentList = new XsltArgumentList();
			// The XSLT receives the cube name as the parameter Cube in no namespace.
			xsltArgumentList.AddParam("Cube", string.Empty, this.fCube.Cube);
			XmlTextReader settingsReader = new XmlTextReader(new StringReader(aReportPage.SettingsData));
			// With no XmlResolver, external entities and DTDs referenced by the settings are not
			// fetched.
			settingsReader.XmlResolver = null;
			NRPGenerator.PageConfigTransformGet().Transform(settingsReader, xsltArgumentList, new XmlTextWriter(results));
			// The StringBuilder holds everything the transform wrote, which is returned as the
			// page configuration.
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Like DimensionControlAdd, but builds an axis control that refuses hierarchy drops; it
		/// serves table rows and columns, scatter details, pages and color, and tree map levels.
		/// </summary>
		private void RowsColumnsControlAdd(XmlDocument aDoc, ItemSettings aPageItem, OlapDragableContainer aRowsColumnsContainer)
		{
			if (aDoc == null || aPageItem == null || aRowsColumnsContainer == null)
			{
				return;
			}
			OlapMetadataObjectBase olapMetadataObjectBase = ReportPageBase.OlapMetadataObjectSink(this.MetadataObjectGet(aPageItem));
			if (olapMetadataObjectBase == null)
			{
				return;
			}
			RowsColumnsDragableControl rowsColumnsDragableControl = new RowsColumnsDragableControl(olapMetadataObjectBase, aDoc.DocumentElement, this.CalculatedMembersGet());
			rowsColumnsDragableControl.IsHierarchyDropAllowed = false;
			rowsColumnsDragableControl.XmlConfiguration = aDoc.ImportNode(aPageItem.XmlConfiguration, true);
			aRowsColumnsContainer.DragableControlAdd(rowsColumnsDragableControl, false);
		}
		/// <summary>
		/// Adds a non-filterable set control. Unlike the other adders, it uses the metadata object
		/// as returned, without passing it through OlapMetadataObjectSink.
		/// </summary>
		private void SetControlAdd(XmlDocument aDoc, ItemSettings aItemSettings, OlapDragableContainer aContainer)
		{
			if (aDoc == null || aItemSettings == null || aContainer == null)
			{
				return;
			}
			OlapMetadataObjectBase olapMetadataObjectBase = this.MetadataObjectGet(aItemSettings);
			if (olapMetadataObjectBase == null)
			{
				return;
			}
			SetDragableControl setDragableControl = new SetDragableControl(olapMetadataObjectBase, aDoc.DocumentElement);
			setDragableControl.IsFilterable = false;
			setDragableControl.XmlConfiguration = aDoc.ImportNode(aItemSettings.XmlConfiguration, true);
			aContainer.DragableControlAdd(setDragableControl, false);
		}
		/// <summary>
		/// Adds one sorting control per sort setting, in list order, each able to resolve
		/// dimensions, measures and the current axes; a null list adds nothing.
		/// </summary>
		private void SortingAdd(XmlDocument aDoc, List<SortOrderSettings> aSortingOrder, OlapDragableContainer aSortingOrderContainer, RowsColumns aRowsColumns)
		{
			if (aSortingOrder == null)
			{
				return;
			}
			foreach (SortOrderSettings sortOrderSettings in aSortingOrder)
			{
				SortingDragableControl sortingDragableControl = new SortingDragableControl(this.DimensionsGet(), this.MeasuresGet(), aRowsColumns, aDoc.DocumentElement);
				sortingDragableControl.IsActive = sortOrderSettings.Active;
				sortingDragableControl.Text = sortOrderSettings.Name;
				sortingDragableControl.XmlConfiguration = aDoc.ImportNode(sortOrderSettings.XmlConfiguration, true);
				aSortingOrderContainer.DragableControlAdd(sortingDragableControl, false);
			}
		}
		/// <summary>
		/// Writes one Hierarchy element per visible-property entry with the hierarchy ID, the
		/// comma-separated property IDs and the matching caption string from
		/// VisiblePropertiesCaptionsGet; a null table writes no element at all.
		/// </summary>
		private void VisiblePropertiesWrite(XmlWriter aXmlWriter, Hashtable aVisibleProperties, Hashtable aVisiblePropertiesCaptions)
		{
			if (aVisibleProperties == null)
			{
				return;
			}
			aXmlWriter.WriteStartElement("VisibleProperties");
			foreach (DictionaryEntry dictionaryEntry in aVisibleProperties)
			{
				aXmlWriter.WriteStartElement("Hierarchy");
				aXmlWriter.WriteAttributeString("ID", (string)dictionaryEntry.Key);
				aXmlWriter.WriteAttributeString("Property", (string)dictionaryEntry.Value);
				aXmlWriter.WriteAttributeString("Caption", (string)aVisiblePropertiesCaptions[dictionaryEntry.Key]);
				aXmlWriter.WriteEndElement();
			}
			aXmlWriter.WriteEndElement();
		}
		/// <summary>
		/// Merges the restrictions of all the user's restricted roles into the four category lists.
		/// A null argument leaves the fields untouched.
		/// </summary>
		private void RestrictionsInit(IEnumerable<RoleRestrictionsSettings> aRoleRestrictions)
		{
			if (aRoleRestrictions == null)
			{
				return;
			}
			this.fHierarchiesRestrictions = new List<string>();
			this.fMeasuresRestrictions = new List<string>();
			this.fKPIsRestrictions = new List<string>();
			this.fCalculationsRestrictions = new List<string>();
			// KPI restrictions are merged only when the server version is known; otherwise the KPI
			// list stays empty, not null, for a user with restricted roles.
			bool flag = this.fCube.ServerInfoGet().ServerVersion != ASServerVersion.asUnknown;
			bool flag2 = false;
			bool flag3 = false;
			bool flag4 = false;
			bool flag5 = false;
			// flag6 stays true only when the enumeration yields no role.
			bool flag6 = true;
			foreach (RoleRestrictionsSettings current in aRoleRestrictions)
			{
				flag6 = false;
				if (!flag2)
				{
					// Each category keeps merging roles until one is unrestricted for it. Roles A
					// {H1} and B {H1,H2} give {H1,H2}; a later unrestricted role C sets the list
					// to null and stops further merging.
					flag2 = this.RestrictionsMerge(current.HierarchiesUnrestricted, current.HierarchiesRestrictions, ref this.fHierarchiesRestrictions);
				}
				if (!flag3)
				{
					flag3 = this.RestrictionsMerge(current.MeasuresUnrestricted, current.MeasuresRestrictions, ref this.fMeasuresRestrictions);
				}
				if (flag && !flag4)
				{
					flag4 = this.RestrictionsMerge(current.KPIsUnrestricted, current.KPIsRestrictions, ref this.fKPIsRestrictions);
				}
				if (!flag5)
				{
					flag5 = this.RestrictionsMerge(current.CalculationsUnrestricted, current.CalculationsRestrictions, ref this.fCalculationsRestrictions);
				}
			}
			if (flag6)
			{
				// A user with no restricted role gets null in all four categories.
				this.fHierarchiesRestrictions = (this.fMeasuresRestrictions = (this.fKPIsRestrictions = null));
				this.fCalculationsRestrictions = null;
			}
		}
		/// <summary>
		/// Appends restrictions not already present, keeping first-seen order. An unrestricted role
		/// replaces the destination with null and returns true, so the caller never merges into
		/// that null list again.
		/// </summary>
		private bool RestrictionsMerge(bool aUnrestricted, List<string> aRestrictions, ref List<string> aDstRestrictions)
		{
			if (aUnrestricted)
			{
				aDstRestrictions = null;
			}
			else
			{
				foreach (string current in aRestrictions)
				{
					if (!aDstRestrictions.Contains(current))
					{
						aDstRestrictions.Add(current);
					}
				}
			}
			return aUnrestricted;
		}
		/// <summary>
		/// Collects restriction settings for each of the user's roles that has restrictions on this
		/// cube. Roles without restrictions are left out, so a user whose roles are all
		/// unrestricted yields an empty list.
		/// </summary>
		private IEnumerable<RoleRestrictionsSettings> RoleRestrictionsGet(LorsaZo.Business.ReportUserClass aReportUser)
		{
			List<RoleRestrictionsSettings> list = new List<RoleRestrictionsSettings>();
			foreach (int current in aReportUser.RoleIDsGet())
			{
				RoleRestrictionClass roleRestrictionClass = new RoleRestrictionClass(new RoleClass(current), this.fCube);
				if (roleRestrictionClass.RestrictionsExist)
				{
					RoleRestrictionsSettings roleRestrictionsSettings = new RoleRestrictionsSettings();
					roleRestrictionsSettings.Load(roleRestrictionClass.Restrictions);
					list.Add(roleRestrictionsSettings);
				}
			}
			return list;
		}
		/// <summary>
		/// A null level still writes a Level element, with empty strings and LevelNumber 0; the
		/// scatter writer uses this for its missing pages item.
		/// </summary>
		private static void LevelWrite(XmlWriter aXmlWriter, OlapLevelObjectBase aLevel)
		{
			aXmlWriter.WriteStartElement("Level");
			aXmlWriter.WriteAttributeString("ID", (aLevel == null) ? string.Empty : aLevel.ID);
			aXmlWriter.WriteAttributeString("Hierarchy", (aLevel == null) ? string.Empty : aLevel.Hierarchy);
			aXmlWriter.WriteAttributeString("Caption", (aLevel == null) ? string.Empty : aLevel.Caption);
			aXmlWriter.WriteAttributeString("LevelNumber", (aLevel == null) ? 0.ToString() : aLevel.LevelNumber.ToString());
			aXmlWriter.WriteEndElement();
		}
		/// <summary>
		/// Writes every measure available to the user, not only those used on the page, with the
		/// enum values written as their names.
		/// </summary>
		private void MeasuresWrite(XmlWriter aXmlWriter)
		{
			aXmlWriter.WriteStartElement("Measures");
			foreach (OlapMeasureObjectBase current in this.MeasuresGet().Values)
			{
				aXmlWriter.WriteStartElement("Measure");
				aXmlWriter.WriteAttributeString("ID", current.ID);
				aXmlWriter.WriteAttributeString("Caption", current.Caption);
				aXmlWriter.WriteAttributeString("DisplayFolder", current.DisplayFolder);
				aXmlWriter.WriteAttributeString("MeasureType", current.MeasureType.ToString());
				aXmlWriter.WriteAttributeString("MeasureValueType", current.MeasureValueType.ToString());
				aXmlWriter.WriteEndElement();
			}
			aXmlWriter.WriteEndElement();
		}
		/// <summary>
		/// Writes a scatter page. Detail, pages and color containers are rebuilt from the settings,
		/// then the page writes measures, levels, optional color level, the full settings, the
		/// layout description and finally the downloaded result.
		/// </summary>
		private void ScatterPageWrite(XmlDocument aDoc, XmlWriter aXmlWriter, ReportPageClass aReportPage)
		{
			// The three containers hold details, pages and color, and each sends caption requests
			// back to CaptionsRequired.
			OlapDragableContainer olapDragableContainer = new OlapDragableContainer();
			olapDragableContainer.EventCaptionsRequired += this.CaptionsRequired;
			OlapDragableContainer olapDragableContainer2 = new OlapDragableContainer();
			olapDragableContainer2.EventCaptionsRequired += this.CaptionsRequired;
			OlapDragableContainer olapDragableContainer3 = new OlapDragableContainer();
			olapDragableContainer3.EventCaptionsRequired += this.CaptionsRequired;
			ScatterReportPageSettings scatterSettings = aReportPage.ScatterSettings;
			// Reloads the settings object from SettingsData, which PageConfigGet may have
			// rewritten.
			scatterSettings.Load(aReportPage.SettingsData);
			foreach (ItemSettings itemSettings in aReportPage.ScatterSettings.Details)
			{
				if (itemSettings.IsSet)
				{
					this.SetControlAdd(aDoc, itemSettings, olapDragableContainer);
				}
				else
				{
					this.RowsColumnsControlAdd(aDoc, itemSettings, olapDragableContainer);
				}
			}
			if (aReportPage.ScatterSettings.PagesItem != null)
			{
				if (aReportPage.ScatterSettings.PagesItem.IsSet)
				{
					this.SetControlAdd(aDoc, aReportPage.ScatterSettings.PagesItem, olapDragableContainer2);
				}
				else
				{
					this.RowsColumnsControlAdd(aDoc, aReportPage.ScatterSettings.PagesItem, olapDragableContainer2);
				}
			}
			if (aReportPage.ScatterSettings.ColorItem != null)
			{
				if (aReportPage.ScatterSettings.ColorItem.IsMeasure)
				{
					this.MeasureAdd(aDoc, aReportPage.ScatterSettings.ColorItem.ID, olapDragableContainer3);
				}
				else
				{
					this.RowsColumnsControlAdd(aDoc, aReportPage.ScatterSettings.ColorItem, olapDragableContainer3);
				}
			}
			aXmlWriter.WriteAttributeString("PageType", OlapFramework.PageType.Scatter.ToString());
			aXmlWriter.WriteAttributeString("EmptyPagesHide", aReportPage.ScatterSettings.EmptyPagesHide.ToString());
			this.MeasuresWrite(aXmlWriter);
			List<OlapLevelObjectBase> list = new List<OlapLevelObjectBase>();
			// Levels lists the pages levels first, or one null placeholder when there is no pages
			// item, followed by the detail levels; with no pages item and two details, three Level
			// elements are written and the first is empty.
			ICollection itemControls = olapDragableContainer2.ItemControls;
			if (itemControls.Count > 0)
			{
				foreach (OlapDragableControl aControl in itemControls)
				{
					list.Add(ReportPageBase.ControlLevelGet(aControl));
				}
			}
			else
			{
				list.Add(null);
			}
			foreach (OlapDragableControl aControl2 in olapDragableContainer.ItemControls)
			{
				list.Add(ReportPageBase.ControlLevelGet(aControl2));
			}
			aXmlWriter.WriteStartElement("Levels");
			foreach (OlapLevelObjectBase current in list)
			{
				NRPGenerator.LevelWrite(aXmlWriter, current);
			}
			aXmlWriter.WriteEndElement();
			// When the first color item is absent or is not a level object, no ColorLevel element
			// is written.
			OlapLevelObjectBase olapLevelObjectBase = (olapDragableContainer3.Items.Count == 0) ? null : (olapDragableContainer3.Items[0] as OlapLevelObjectBase);
			if (olapLevelObjectBase != null)
			{
				aXmlWriter.WriteStartElement("ColorLevel");
				NRPGenerator.LevelWrite(aXmlWriter, olapLevelObjectBase);
				aXmlWriter.WriteEndElement();
			}
			// The complete stored settings are embedded under PageConfig.
			aXmlWriter.WriteStartElement("PageConfig");
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(aReportPage.SettingsData);
			xmlDocument.DocumentElement.WriteTo(aXmlWriter);
			aXmlWriter.WriteEndElement();
			// ScatterDescriptionGet adds its own four containers to this dictionary, so the
			// finally block disposes them together with these three.
			Dictionary<PageBarType, OlapDragableContainer> dictionary = new Dictionary<PageBarType, OlapDragableContainer>();
			try
			{
				dictionary.Add(PageBarType.rsDetail, olapDragableContainer);
				dictionary.Add(PageBarType.rsColor, olapDragableContainer3);
				dictionary.Add(PageBarType.rsTimeScale, olapDragableContainer2);
				XmlNode xmlNode = this.ScatterDescriptionGet(aDoc, dictionary, aReportPage.ScatterSettings).XmlSave();
				xmlNode.WriteTo(aXmlWriter);
				// Rewinds the downloaded result and copies it after the description.
				// Whitespace-only nodes are dropped, and MoveToContent skips the XML declaration
				// before copying starts.
				this.PageExecutorGet().ResultStreamGet().Position = 0L;
				using (XmlTextReader xmlTextReader = new XmlTextReader(this.PageExecutorGet().ResultStreamGet()))
				{
					xmlTextReader.XmlResolver = null;
					xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
					xmlTextReader.MoveToContent();
					do
					{
						XmlUtils.ReaderToWriter(xmlTextReader, aXmlWriter);
					}
					while (xmlTextReader.Read());
				}
			}
			finally
			{
				foreach (OlapDragableContainer current2 in dictionary.Values)
				{
					current2.Dispose();
				}
			}
		}
		/// <summary>
		/// Writes a tree map page: attributes, measures, one Level per tree map level, the TreeMap
		/// settings fragment, the layout description and then the downloaded result.
		/// </summary>
		private void TreeMapPageWrite(XmlDocument aDoc, XmlWriter aXmlWriter, ReportPageClass aReportPage)
		{
			TreeMapReportPageSettings treeMapSettings = aReportPage.TreeMapSettings;
			treeMapSettings.Load(aReportPage.SettingsData);
			aXmlWriter.WriteAttributeString("PageType", OlapFramework.PageType.TreeMap.ToString());
			aXmlWriter.WriteAttributeString("EmptyItemsHide", aReportPage.TreeMapSettings.EmptyItemsHide.ToString());
			aXmlWriter.WriteAttributeString("GroupCount", aReportPage.TreeMapSettings.TreeMapGroupCount.ToString());
			this.MeasuresWrite(aXmlWriter);
			aXmlWriter.WriteStartElement("Levels");
			// For a set item, the level is found by the LevelID attribute of the item's XML within
			// the set's hierarchy; other items go through OlapMetadataObjectSink. A non-null
			// object that is not a level makes the cast throw, and PageGenerate catches it.
			foreach (ItemSettings itemSettings in aReportPage.TreeMapSettings.TreeMapLevels)
			{
				OlapMetadataObjectBase olapMetadataObjectBase = this.MetadataObjectGet(itemSettings);
				if (olapMetadataObjectBase is OlapSetObjectBase)
				{
					string aAttributeName = XmlUtils.AttributeStringGet(itemSettings.XmlConfiguration, "LevelID", null);
					olapMetadataObjectBase = ((OlapSetObjectBase)olapMetadataObjectBase).HierarchyObject.LevelGet(aAttributeName);
				}
				else
				{
					olapMetadataObjectBase = ReportPageBase.OlapMetadataObjectSink(olapMetadataObjectBase);
				}
				NRPGenerator.LevelWrite(aXmlWriter, (OlapLevelObjectBase)olapMetadataObjectBase);
			}
			aXmlWriter.WriteEndElement();
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(aReportPage.SettingsData);
			// Only the TreeMap child of the stored settings is copied into the page.
			XmlNode xmlNode = XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, "TreeMap");
			xmlNode.WriteTo(aXmlWriter);
			XmlNode xmlNode2 = this.TreeMapDescriptionGet(aReportPage.TreeMapSettings, aDoc).XmlSave();
			xmlNode2.WriteTo(aXmlWriter);
			this.PageExecutorGet().ResultStreamGet().Position = 0L;
			using (XmlTextReader xmlTextReader = new XmlTextReader(this.PageExecutorGet().ResultStreamGet()))
			{
				xmlTextReader.XmlResolver = null;
				xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
				xmlTextReader.MoveToContent();
				do
				{
					XmlUtils.ReaderToWriter(xmlTextReader, aXmlWriter);
				}
				while (xmlTextReader.Read());
			}
		}
		/// <summary>
		/// Writes a table page: layout attributes, measures, rule and chart fragments from the
		/// settings, the layout description, visible properties, an optional ReverseData marker,
		/// and then the downloaded result.
		/// </summary>
		private void TablePageWrite(XmlDocument aDoc, XmlWriter aXmlWriter, ReportPageClass aReportPage)
		{
			ReportPageSettings settings = aReportPage.Settings;
			settings.Load(aReportPage.SettingsData);
			// Scale is written with the invariant culture so its decimal separator does not depend
			// on the server's locale.
			aXmlWriter.WriteAttributeString("Scale", ((DesignerPageOptions)aReportPage.Options).Scale.ToString(CultureInfo.InvariantCulture));
			aXmlWriter.WriteAttributeString("CellHeight", OlapFormsFramework.Utils.ListUtils.ListToString(aReportPage.Settings.CellHeight, true));
			aXmlWriter.WriteAttributeString("CellWidth", OlapFormsFramework.Utils.ListUtils.ListToString(aReportPage.Settings.CellWidth, true));
			// Visualization mode, layout and panel size are written only for non-panel modes and
			// only while CustomSettings.ChartingTrialPeriodEnd has not passed.
			if (aReportPage.Settings.Mode != OlapVisualizationMode.ovmPanel && CustomSettings.ChartingTrialPeriodEnd >= DateTime.Now)
			{
				aXmlWriter.WriteAttributeString("Mode", aReportPage.Settings.Mode.ToString());
				aXmlWriter.WriteAttributeString("Layout", aReportPage.Settings.Layout.ToString());
				aXmlWriter.WriteAttributeString("PanelSize", aReportPage.Settings.PanelSize.ToString());
			}
			// The totals attributes are written only when true; a false total leaves the attribute
			// out.
			if (aReportPage.Settings.TotalColumns)
			{
				aXmlWriter.WriteAttributeString("TotalColumn", aReportPage.Settings.TotalColumns.ToString(CultureInfo.InvariantCulture));
			}
			if (aReportPage.Settings.TotalRows)
			{
				aXmlWriter.WriteAttributeString("TotalRow", aReportPage.Settings.TotalRows.ToString(CultureInfo.InvariantCulture));
			}
			// With exactly one parameter measure, its ID and caption are put on the page element.
			if (aReportPage.Settings.Parameters.Count == 1)
			{
				aXmlWriter.WriteAttributeString("MeasureID", aReportPage.Settings.Parameters[0].ID);
				aXmlWriter.WriteAttributeString("MeasureCaption", this.MeasuresGet()[aReportPage.Settings.Parameters[0].ID].Caption);
			}
			this.MeasuresWrite(aXmlWriter);
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml(aReportPage.SettingsData);
			// HighlightRules, FormatRules and Chart fragments are copied from the stored settings
			// only when present.
			XmlNode xmlNode = XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, "HighlightRules");
			if (xmlNode != null)
			{
				xmlNode.WriteTo(aXmlWriter);
			}
			XmlNode xmlNode2 = XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, "FormatRules");
			if (xmlNode2 != null)
			{
				xmlNode2.WriteTo(aXmlWriter);
			}
			XmlNode xmlNode3 = XmlUtils.ChildNodeFind(xmlDocument.DocumentElement, "Chart");
			if (xmlNode3 != null)
			{
				xmlNode3.WriteTo(aXmlWriter);
			}
			bool shouldReverseData;
			// TableDescriptionGet also reports whether the data should be flagged for reversal,
			// which is written below as an empty ReverseData element.
			XmlNode xmlNode4 = this.TableDescriptionGet(aReportPage.Settings, aDoc, out shouldReverseData).XmlSave();
			xmlNode4.WriteTo(aXmlWriter);
			Hashtable aVisiblePropertiesCaptions = NRPGenerator.VisiblePropertiesCaptionsGet(aReportPage.Settings.VisibleProperties, this.PropertiesGet());
			this.VisiblePropertiesWrite(aXmlWriter, aReportPage.Settings.VisibleProperties, aVisiblePropertiesCaptions);
			if (shouldReverseData)
			{
				aXmlWriter.WriteStartElement("ReverseData");
				aXmlWriter.WriteEndElement();
			}
			this.PageExecutorGet().ResultStreamGet().Position = 0L;
			using (XmlTextReader xmlTextReader = new XmlTextReader(this.PageExecutorGet().ResultStreamGet()))
			{
				xmlTextReader.XmlResolver = null;
				xmlTextReader.WhitespaceHandling = WhitespaceHandling.None;
				xmlTextReader.MoveToContent();
				do
				{
					XmlUtils.ReaderToWriter(xmlTextReader, aXmlWriter);
				}
				while (xmlTextReader.Read());
			}
		}
		/// <summary>
		/// Builds the scatter layout description. Containers are made for context items, X, Y and
		/// size and added to aContainers next to the caller's three, then
		/// ScatterPage.PageDescriptionGet receives all seven. X and size go through MeasureAdd by
		/// ID, while Y uses a vertical measure control over MetadataObjectGet's result. Add throws
		/// if these keys are already present, so the dictionary must be new for each call.
		/// </summary>
		private PageDescription ScatterDescriptionGet(XmlDocument aDoc, IDictionary<PageBarType, OlapDragableContainer> aContainers, ScatterReportPageSettings aScatterSettings)
		{
			OlapDragableContainer olapDragableContainer = new OlapDragableContainer();
			olapDragableContainer.EventCaptionsRequired += this.CaptionsRequired;
			foreach (ItemSettings itemSettings in aScatterSettings.Items)
			{
				if (itemSettings.IsSet)
				{
					this.SetControlAdd(aDoc, itemSettings, olapDragableContainer);
				}
				else
				{
					this.DimensionControlAdd(aDoc, itemSettings, olapDragableContainer);
				}
			}
			OlapDragableContainer olapDragableContainer2 = new OlapDragableContainer();
			olapDragableContainer2.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			this.MeasureAdd(aDoc, aScatterSettings.XItem.ID, olapDragableContainer2);
			OlapDragableContainer olapDragableContainer3 = new OlapDragableContainer();
			olapDragableContainer3.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			OlapDragableXmlControl olapDragableXmlControl = new MeasuresDragableControlVertical(this.MetadataObjectGet(aScatterSettings.YItem), aDoc.DocumentElement);
			olapDragableContainer3.DragableControlAdd(olapDragableXmlControl, false);
			OlapDragableContainer olapDragableContainer4 = new OlapDragableContainer();
			// The size container is registered even when there is no size item, leaving it empty.
			if (aScatterSettings.SizeItem != null)
			{
				this.MeasureAdd(aDoc, aScatterSettings.SizeItem.ID, olapDragableContainer4);
			}
			aContainers.Add(PageBarType.rsContext, olapDragableContainer);
			aContainers.Add(PageBarType.rsX, olapDragableContainer2);
			aContainers.Add(PageBarType.rsY, olapDragableContainer3);
			aContainers.Add(PageBarType.rsSize, olapDragableContainer4);
			return ScatterPage.PageDescriptionGet(aContainers, aScatterSettings);
		}
		/// <summary>
		/// Rebuilds the table designer's drop zones from the settings and asks
		/// DesignerPage.DescriptionPageDataPrepare for a layout description; aShouldReverseData is
		/// set from the resulting axis contents.
		/// </summary>
		private PageDescription TableDescriptionGet(ReportPageSettings aSettings, XmlDocument aDoc, out bool aShouldReverseData)
		{
			RowsColumns rowsColumns = new RowsColumns();
			rowsColumns.CalculatedMembers = this.CalculatedMembersGet();
			rowsColumns.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			OlapDragableContainer olapDragableContainer = new OlapDragableContainer();
			olapDragableContainer.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			OlapDragableContainer olapDragableContainer2 = new OlapDragableContainer();
			olapDragableContainer2.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			LorsaZo.Windows.Forms.Filter filter = new LorsaZo.Windows.Forms.Filter();
			LorsaZo.Windows.Forms.Sorting sorting = new LorsaZo.Windows.Forms.Sorting();
			PageDescription result;
			try
			{
				// Row and column items are tested as measure, then set, then hierarchy item;
				// context items are sets or dimensions, and parameters are always measures.
				foreach (ItemSettings current in aSettings.Rows)
				{
					if (current.IsMeasure)
					{
						this.MeasureAdd(aDoc, current.ID, rowsColumns.Rows);
					}
					else if (current.IsSet)
					{
						this.SetControlAdd(aDoc, current, rowsColumns.Rows);
					}
					else
					{
						this.RowsColumnsControlAdd(aDoc, current, rowsColumns.Rows);
					}
				}
				foreach (ItemSettings current2 in aSettings.Columns)
				{
					if (current2.IsMeasure)
					{
						this.MeasureAdd(aDoc, current2.ID, rowsColumns.Columns);
					}
					else if (current2.IsSet)
					{
						this.SetControlAdd(aDoc, current2, rowsColumns.Columns);
					}
					else
					{
						this.RowsColumnsControlAdd(aDoc, current2, rowsColumns.Columns);
					}
				}
				foreach (ItemSettings current3 in aSettings.Items)
				{
					if (current3.IsSet)
					{
						this.SetControlAdd(aDoc, current3, olapDragableContainer);
					}
					else
					{
						this.DimensionControlAdd(aDoc, current3, olapDragableContainer);
					}
				}
				foreach (ItemSettings current4 in aSettings.Parameters)
				{
					this.MeasureAdd(aDoc, current4.ID, olapDragableContainer2);
				}
				// Filters and sorting are added after the axes because their controls read the
				// axis contents through rowsColumns.
				this.FiltersAdd(aDoc, aSettings.RowFilters, filter.Rows, rowsColumns);
				this.FiltersAdd(aDoc, aSettings.ColumnFilters, filter.Columns, rowsColumns);
				this.SortingAdd(aDoc, aSettings.RowSorting, sorting.Rows, rowsColumns);
				this.SortingAdd(aDoc, aSettings.ColumnSorting, sorting.Columns, rowsColumns);
				Dictionary<DragableControlType, OlapDragableContainer> dictionary = new Dictionary<DragableControlType, OlapDragableContainer>();
				dictionary.Add(DragableControlType.FormFilterColumns, filter.Columns);
				dictionary.Add(DragableControlType.FormFilterRow, filter.Rows);
				dictionary.Add(DragableControlType.FormContextMeasure, olapDragableContainer2);
				dictionary.Add(DragableControlType.FormContextColumn, rowsColumns.Columns);
				dictionary.Add(DragableControlType.FormContextRow, rowsColumns.Rows);
				dictionary.Add(DragableControlType.FormSortingColumns, sorting.Columns);
				dictionary.Add(DragableControlType.FormSortingRows, sorting.Rows);
				dictionary.Add(DragableControlType.FormContext, olapDragableContainer);
				// Reversal is requested when there are no column items, at least one row item and
				// at least one parameter measure; e.g. rows [Product], no columns and measure
				// Sales give true.
				aShouldReverseData = (rowsColumns.Columns.Items.Count == 0 && rowsColumns.Rows.Items.Count > 0 && olapDragableContainer2.Items.Count > 0);
				result = DesignerPage.DescriptionPageDataPrepare(aSettings, dictionary, this.MeasuresGet());
			}
			finally
			{
				// These are disposed whether or not DescriptionPageDataPrepare succeeds.
				rowsColumns.Dispose();
				olapDragableContainer.Dispose();
				olapDragableContainer2.Dispose();
				filter.Dispose();
				sorting.Dispose();
			}
			return result;
		}
		/// <summary>
		/// Builds the tree map layout description from five containers: tree map levels as the
		/// floor filter, items as context levels, and the color, size and text measures.
		/// </summary>
		private PageDescription TreeMapDescriptionGet(TreeMapReportPageSettings aSettings, XmlDocument aDoc)
		{
			OlapDragableContainer olapDragableContainer = new OlapDragableContainer();
			olapDragableContainer.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			OlapDragableContainer olapDragableContainer2 = new OlapDragableContainer();
			olapDragableContainer2.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			OlapDragableContainer olapDragableContainer3 = new OlapDragableContainer();
			olapDragableContainer3.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			OlapDragableContainer olapDragableContainer4 = new OlapDragableContainer();
			olapDragableContainer4.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			OlapDragableContainer olapDragableContainer5 = new OlapDragableContainer();
			olapDragableContainer5.EventCaptionsRequired += new EventHandlerCaptionsRequired(this.CaptionsRequired);
			PageDescription result;
			try
			{
				foreach (ItemSettings itemSettings in aSettings.Items)
				{
					if (itemSettings.IsSet)
					{
						this.SetControlAdd(aDoc, itemSettings, olapDragableContainer2);
					}
					else
					{
						this.DimensionControlAdd(aDoc, itemSettings, olapDragableContainer2);
					}
				}
				foreach (ItemSettings itemSettings2 in aSettings.TreeMapLevels)
				{
					if (itemSettings2.IsSet)
					{
						this.SetControlAdd(aDoc, itemSettings2, olapDragableContainer);
					}
					else
					{
						this.RowsColumnsControlAdd(aDoc, itemSettings2, olapDragableContainer);
					}
				}
				// Color and size are single measure IDs, and MeasureAdd skips a null one; each
				// text measure ID gets its own control.
				this.MeasureAdd(aDoc, aSettings.TreeMapMeasureColor, olapDragableContainer3);
				this.MeasureAdd(aDoc, aSettings.TreeMapMeasureSize, olapDragableContainer4);
				foreach (string current in aSettings.TreeMapTextMeasures)
				{
					this.MeasureAdd(aDoc, current, olapDragableContainer5);
				}
				Dictionary<OdcTypes, OlapDragableContainer> dictionary = new Dictionary<OdcTypes, OlapDragableContainer>();
				dictionary.Add(OdcTypes.odcColor, olapDragableContainer3);
				dictionary.Add(OdcTypes.odcSize, olapDragableContainer4);
				dictionary.Add(OdcTypes.odcText, olapDragableContainer5);
				dictionary.Add(OdcTypes.odcContextLevels, olapDragableContainer2);
				dictionary.Add(OdcTypes.odcFloorFilter, olapDragableContainer);
				result = TreeMapPage.GeneratePageDescription(aSettings, dictionary);
			}
			finally
			{
				// These are disposed whether or not GeneratePageDescription succeeds.
				olapDragableContainer.Dispose();
				olapDragableContainer2.Dispose();
				olapDragableContainer3.Dispose();
				olapDragableContainer4.Dispose();
				olapDragableContainer5.Dispose();
			}
			return result;
		}
		/// <summary>
		/// These metadata accessors read fDimensionsMeasures, so they need Generate to have run
		/// DataInit first.
		/// </summary>
		private SelectorCalculatedMemberCollection CalculatedMembersGet()
		{
			return this.fDimensionsMeasures.CalculatedMembers;
		}
		private Dictionary<string, CalculationMDX> CalculatedMembersMDXInfoGet()
		{
			return this.fDimensionsMeasures.CalculatedMembersMDXInfo;
		}
		private DesignerDimensionCollection DimensionsGet()
		{
			return this.fDimensionsMeasures.Dimensions;
		}
		private DesignerMeasureCollection MeasuresGet()
		{
			return this.fDimensionsMeasures.Measures;
		}
		private DesignerPropertyCollection PropertiesGet()
		{
			return this.fDimensionsMeasures.Properties;
		}
		private DesignerSetCollection SetsGet()
		{
			return this.fDimensionsMeasures.Sets;
		}
		/// <summary>
		/// Creates the executor once and reuses it for all pages of this generator.
		/// </summary>
		private PageExecutor PageExecutorGet()
		{
			if (this.fPageExecutor == null)
			{
				this.fPageExecutor = new PageExecutor();
			}
			return this.fPageExecutor;
		}
		/// <summary>
		/// Builds the package file name from the report name and version number. For example,
		/// report "Q1/Q2 Sales" at version 3 gives "Q1/Q2 Sales (Version 3).nrp", which becomes
		/// "Q1Q2 Sales (Version 3).nrp".
		/// </summary>
		private string FileNameGet()
		{
			string format = "{0} (Version {1}).nrp";
			string arg = this.fReport.Name;
			LorsaZo.Business.ReportVersionClass reportVersionClass = this.fReportVersion;
			string text = string.Format(format, arg, reportVersionClass.Number);
			// The pattern matches the characters \ / : " ? * < > | that Windows file names may not
			// contain, and each is removed.
			string pattern = "[\\\\/:\"\\?\\*\\<\\>\\|]";
			string replacement = string.Empty;
			return Regex.Replace(text, pattern, replacement);
		}
		/// <summary>
		/// The XSLT is loaded from the LorsaZo assembly resources once and then kept in a static
		/// field for every later page.
		/// </summary>
		private static XslCompiledTransform PageConfigTransformGet()
		{
			if (NRPGenerator.fPageConfigTransform == null)
			{
				NRPGenerator.fPageConfigTransform = new XslCompiledTransform();
				NRPGenerator.fPageConfigTransform.Load(new XmlTextReader(typeof(LorsaZoDefs).Assembly.GetManifestResourceStream("LorsaZo.Schemas.PageConfiguration.xslt")));
			}
			return NRPGenerator.fPageConfigTransform;
		}
		/// <summary>
		/// Releases the page executor's stream and temp file if one was created.
		/// </summary>
		public void Dispose()
		{
			if (this.fPageExecutor != null)
			{
				this.fPageExecutor.Dispose();
			}
		}
		/// <summary>
		/// Builds the whole package for one report user. Returns the file path, or null when the
		/// version has no pages, when every page failed, or when writing threw.
		/// </summary>
		public string Generate(int aReportUserID)
		{
			LorsaZo.Business.ReportUserClass reportUserClass = new LorsaZo.Business.ReportUserClass(aReportUserID);
			reportUserClass.Fetch();
			// Restrictions must be known before DataInit, which loads the metadata limited by
			// them.
			this.RestrictionsInit(this.RoleRestrictionsGet(reportUserClass));
			string roles = null;
			string effectiveUserName = null;
			// Under the roles security model the user's AS roles are passed; otherwise an
			// effective user name is passed, and the other value stays null.
			if (this.fCube.SecurityModel == CubeSecurityModel.csmRolesModel)
			{
				roles = reportUserClass.ASRolesGet();
			}
			else
			{
				effectiveUserName = reportUserClass.ASEffectiveUserNameGet();
			}
			ASAccessInfo aSAccessInfo = new ASAccessInfo(roles, effectiveUserName);
			this.fDimensionsMeasures = new DimensionsMeasuresBusiness();
			this.fDimensionsMeasures.DataInit(aSAccessInfo, this.fReportVersion, this.fCube, reportUserClass.UserID, true, this.fHierarchiesRestrictions, this.fMeasuresRestrictions, this.fKPIsRestrictions, this.fCalculationsRestrictions);
			LorsaZo.Business.ReportPagesClass reportPagesClass = new LorsaZo.Business.ReportPagesClass(this.fReportVersion.ID, reportUserClass.UserID);
			reportPagesClass.Fetch();
			// With no pages, no file is created.
			if (reportPagesClass.Count == 0)
			{
				return null;
			}
			// The package goes into a fresh temp directory under the sanitized report file name.
			string tempDirectory = FileTemp.Get();
			Directory.CreateDirectory(tempDirectory);
			string text = Path.Combine(tempDirectory, this.FileNameGet());
			Stream stream = new FileStream(text, FileMode.Create, FileAccess.ReadWrite);
			ZipOutputStream zipOutputStream;
			try
			{
				// A four-byte header precedes the zip data: the two signature bytes from
				// NRP_SIGNATURE, then the bytes 7 and 1.
				stream.WriteByte((byte)LorsaZoDefs.NRP_SIGNATURE.First);
				stream.WriteByte((byte)LorsaZoDefs.NRP_SIGNATURE.Second);
				stream.WriteByte(7);
				stream.WriteByte(1);
				// From here, stream refers to the zip stream. Because the zip stream owns the file
				// stream, closing it in finally also closes the file.
				stream = (zipOutputStream = new ZipOutputStream(stream));
				zipOutputStream.IsStreamOwner = true;
				// Level 9 is the strongest deflate setting; all page XML goes into the single
				// entry named Data.
				zipOutputStream.SetLevel(9);
				zipOutputStream.PutNextEntry(new ZipEntry("Data"));
				using (XmlWriter xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
				{
					xmlWriter.WriteStartElement("root");
					// flag stays true only if every page failed. With three pages where only the
					// second succeeds, flag turns false at the second and the file path is
					// returned.
					bool flag = true;
					foreach (LorsaZo.Business.ReportPageClass current in reportPagesClass.Values)
					{
						Exception ex;
						flag &= !this.PageGenerate(current, xmlWriter, reportUserClass.UserID, aSAccessInfo, out ex);
					}
					if (flag)
					{
						// When no page succeeded, null is returned from inside the writer block;
						// the finally below still closes the stream.
						return null;
					}
					xmlWriter.WriteEndElement();
				}
			}
			catch (Exception ex2)
			{
				// Any exception while writing is logged with report context and turns into a null
				// result.
				NRPGenerator.fLogger.Write(new LogRecord[]
				{
					new LogRecord(this.ReportLogContextGet(aReportUserID, "NRPGenerator.Generate"), LogLevel.Error, "Failed to generate reports", ex2)
				});
				return null;
			}
			finally
			{
				if (stream != null)
				{
					stream.Close();
				}
			}
			// On success the caller receives the full path of the package file.
			return text;
		}
		/// <summary>
		/// Sets the logger shared by all instances and by PageExecutor.
		/// </summary>
		public static void LoggerAssign(LoggerBase aLogger)
		{
			NRPGenerator.fLogger = aLogger;
		}
		/// <summary>
		/// Replaces property IDs with captions in a table that maps hierarchy IDs to
		/// comma-separated property ID lists. A null table gives null.
		/// </summary>
		public static Hashtable VisiblePropertiesCaptionsGet(Hashtable aVisiblePropertiesIDs, DesignerPropertyCollection aProperties)
		{
			if (aVisiblePropertiesIDs == null)
			{
				return null;
			}
			// Each list is kept twice: the first copy stays as IDs for index lookup, and the
			// second has matching entries replaced by captions.
			Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
			Dictionary<string, List<string>> dictionary2 = new Dictionary<string, List<string>>();
			foreach (DictionaryEntry dictionaryEntry in aVisiblePropertiesIDs)
			{
				dictionary.Add((string)dictionaryEntry.Key, new List<string>(((string)dictionaryEntry.Value).Split(new string[]
				{
					","
				}, StringSplitOptions.RemoveEmptyEntries)));
				dictionary2.Add((string)dictionaryEntry.Key, new List<string>(((string)dictionaryEntry.Value).Split(new string[]
				{
					","
				}, StringSplitOptions.RemoveEmptyEntries)));
			}
			// Each property's caption goes to the index of its ID in its hierarchy's list, and IDs
			// with no matching property keep their ID text. For example, "[Product].[Brand]" =
			// "P1,,P2" splits into [P1, P2]; if P2's caption is Weight, the result is "P1,Weight".
			foreach (DictionaryEntry dictionaryEntry2 in aProperties)
			{
				LorsaZo.Olap.Designer.DesignerPropertyObject designerPropertyObject = (LorsaZo.Olap.Designer.DesignerPropertyObject)dictionaryEntry2.Value;
				if (dictionary.ContainsKey(designerPropertyObject.Hierarchy))
				{
					// IndexOf finds only the first occurrence, so an ID listed twice gets its
					// caption only in the first position.
					int num = dictionary[designerPropertyObject.Hierarchy].IndexOf(designerPropertyObject.ID);
					if (num != -1)
					{
						dictionary2[designerPropertyObject.Hierarchy][num] = designerPropertyObject.Caption;
					}
				}
			}
			Hashtable hashtable = new Hashtable(dictionary2.Count);
			foreach (KeyValuePair<string, List<string>> keyValuePair in dictionary2)
			{
				hashtable.Add(keyValuePair.Key, string.Join(",", keyValuePair.Value.ToArray()));
			}
			return hashtable;
		}
		/// <summary>
		/// Runs one page query at a time. Execute queues it on the server, downloads the result
		/// into a temp file on a pool thread while another pool thread pings the request, then
		/// turns the worker's result into true or a wrapped exception.
		/// </summary>
		private sealed class PageExecutor : IDisposable
		{
			/// <summary>
			/// Static, so every executor shares one pool; work items and their results are keyed by
			/// the fixed IDs ExecuteRequest and PingExecutor.
			/// </summary>
			private static AbortableThreadPool fThreadPool;
			/// <summary>
			/// Temp file the server result is downloaded into; it is named on first use and cleared
			/// by Clear.
			/// </summary>
			private string fTmpFileName;
			private Stream fResultStream;
			/// <summary>
			/// Passed to RequestExecute as its cancel handle; when signalled, the worker returns
			/// right after the download without the copy or rewind.
			/// </summary>
			private ManualResetEvent fCancelEvent = new ManualResetEvent(false);
			private void DownloadProgressChanged(long aBytesReceived, long aTotalBytes)
			{
			}
			/// <summary>
			/// Formats the log context with the action name first, then the version ID, page ID,
			/// page name and user ID.
			/// </summary>
			private string LogContextGet(IReportPage aReportPage, int aUserID, string aActionName)
			{
				string format = "{4} ; rverID = {0}; rpageID = {1}; rpageName = '{2}'; userID={3}";
				object[] array = new object[5];
				array[0] = aReportPage.ReportVersionID;
				array[1] = aReportPage.ID;
				array[2] = aReportPage.Name;
				array[3] = aUserID;
				array[4] = aActionName;
				return string.Format(format, array);
			}
			/// <summary>
			/// Pool worker that downloads the result of a queued request into the given stream and
			/// posts an ExecuteResult under the parameter's ID.
			/// </summary>
			private static void RequestExecute(object aParameter)
			{
				Exception failure = null;
				PageExecutor.ExecuteParameter parameter = (PageExecutor.ExecuteParameter)aParameter;
				PageExecutor.ExecuteResult executeResult = null;
				try
				{
					// Downloads the request's result into the stream, reporting progress to the
					// handler and observing the cancel handle.
					MDXExecuter.Instance.ResultGet(parameter.RequestIDGet(), parameter.ProgressHandlerGet(), parameter.StreamGet(), parameter.CancelHandleGet());
					// WaitOne(0) only tests the event without blocking.
					if (parameter.CancelHandleGet() != null && parameter.CancelHandleGet().WaitOne(0, false))
					{
						return;
					}
					// When the result went to a file and the DownloadCopyDir app setting is
					// non-empty, a copy is written there, named from today's date in yyyy-MM-dd
					// form, an underscore, a random name and .xml.
					if (parameter.StreamGet() is FileStream && !string.IsNullOrEmpty(ConfigurationManager.AppSettings.Get("DownloadCopyDir")))
					{
						string path = DateTime.Today.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + "_" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".xml";
						using (FileStream fileStream = File.Create(Path.Combine(ConfigurationManager.AppSettings["DownloadCopyDir"], path)))
						{
							parameter.StreamGet().Position = 0L;
							SystemUtils.StreamCopy(parameter.StreamGet(), fileStream);
							fileStream.Close();
						}
					}
					// Rewound so the page writer can read the result from the start.
					parameter.StreamGet().Position = 0L;
				}
				catch (ExceptionOlapMDXBase ex)
				{
					// Walks the exception and its inner exceptions for the first known kind and
					// wraps it in a typed ExecuteResult. For example, an MDX exception wrapping a
					// WebException yields a result whose WebExceptionGet is set. If no known kind
					// is found, the outer exception becomes the failure.
					Exception ex2 = ex;
					bool flag = false;
					while (ex2 != null)
					{
						if (ex2 is ThreadAbortException)
						{
							flag = true;
							executeResult = new PageExecutor.ExecuteResult(ex2);
							break;
						}
						if (ex2 is ExceptionASReturnedErrorsInMDDataSet)
						{
							flag = true;
							executeResult = new PageExecutor.ExecuteResult((ExceptionASReturnedErrorsInMDDataSet)ex2);
							break;
						}
						if (ex2 is ExceptionPageValidation)
						{
							flag = true;
							executeResult = new PageExecutor.ExecuteResult((ExceptionPageValidation)ex2);
							break;
						}
						if (ex2 is WebException)
						{
							flag = true;
							executeResult = new PageExecutor.ExecuteResult((WebException)ex2);
							break;
						}
						if (ex2 is ExceptionOlapDataPortalExecutor)
						{
							flag = true;
							executeResult = new PageExecutor.ExecuteResult((ExceptionOlapDataPortalExecutor)ex2);
							break;
						}
						if (ex2 is ZipException)
						{
							flag = true;
							executeResult = new PageExecutor.ExecuteResult((ZipException)ex2);
							break;
						}
						ex2 = ex2.InnerException;
					}
					if (!flag)
					{
						failure = ex;
					}
				}
				catch (Exception ex3)
				{
					failure = ex3;
				}
				finally
				{
					// A result is posted under the parameter's ID in every case so Execute can
					// read it; with no failure it carries a null exception.
					if (executeResult == null)
					{
						executeResult = new PageExecutor.ExecuteResult(failure);
					}
					PageExecutor.ThreadPoolGet().ResultSet(parameter.ID, executeResult);
				}
			}
			/// <summary>
			/// Keeps the queued request alive by pinging it every PingInterval seconds (e.g. 30
			/// gives a 30000 ms sleep). The loop ends only when an MDX exception is recorded or the
			/// thread is aborted, and an abort records no failure. A PingResult is posted under the
			/// parameter's ID either way.
			/// </summary>
			private void PingExecute(object aParameter)
			{
				Exception failure = null;
				PageExecutor.PingParameter parameter = (PageExecutor.PingParameter)aParameter;
				try
				{
					while (true)
					{
						MDXExecuter.Instance.Ping(parameter.RequestIDGet());
						Thread.Sleep(parameter.PingIntervalGet() * 1000);
					}
				}
				catch (ExceptionOlapMDXBase ex)
				{
					failure = ex;
				}
				catch (ThreadAbortException)
				{
				}
				finally
				{
					PageExecutor.ThreadPoolGet().ResultSet(parameter.ID, new PageExecutor.PingResult(failure));
				}
			}
			/// <summary>
			/// Disposes the result stream and deletes the temp file so the next Execute starts
			/// empty. The name is forgotten only when the file existed and was deleted; otherwise
			/// the same name is reused.
			/// </summary>
			private void Clear()
			{
				if (this.fResultStream != null)
				{
					this.fResultStream.Dispose();
					this.fResultStream = null;
				}
				if (this.fTmpFileName != null && File.Exists(this.fTmpFileName))
				{
					File.Delete(this.fTmpFileName);
					this.fTmpFileName = null;
				}
			}
			/// <summary>
			/// Creates the shared pool on first use.
			/// </summary>
			private static AbortableThreadPool ThreadPoolGet()
			{
				if (PageExecutor.fThreadPool == null)
				{
					PageExecutor.fThreadPool = new AbortableThreadPool();
				}
				return PageExecutor.fThreadPool;
			}
			/// <summary>
			/// Makes a temp file name with prefix report and extension tmp on first call; the same
			/// name is passed to the server queue call and opened by ResultStreamGet.
			/// </summary>
			private string TmpFileNameGet()
			{
				if (string.IsNullOrEmpty(this.fTmpFileName))
				{
					this.fTmpFileName = FileTemp.Get("report", "tmp");
				}
				return this.fTmpFileName;
			}
			internal Stream ResultStreamGet()
			{
				if (this.fResultStream == null)
				{
					// OpenOrCreate with shared read and write lets the file be opened elsewhere
					// while this handle stays open.
					this.fResultStream = new FileStream(this.TmpFileNameGet(), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				}
				return this.fResultStream;
			}
			/// <summary>
			/// Deletes the temp file through Clear, then releases the cancel event.
			/// </summary>
			public void Dispose()
			{
				this.Clear();
				if (this.fCancelEvent != null)
				{
					((IDisposable)this.fCancelEvent).Dispose();
				}
			}
			/// <summary>
			/// Queues, downloads and checks one page query. Returns true when the result stream
			/// holds the page data, otherwise false with aExecuteException wrapping the cause.
			/// </summary>
			public bool Execute(IReportPage aReportPage, string aPageConfig, int aReportUserID, ICubeInfo aCubeInfo, ASAccessInfo aASAccessInfo, Dictionary<string, CalculationMDX> aCalculatedMembersMDXInfo, bool aSubSelect, out Exception aExecuteException)
			{
				// Clear drops the previous page's stream and file so this result starts fresh.
				this.Clear();
				Tracer.Write(System.Diagnostics.TraceLevel.Info, "NrpGenerator.Execute.AfterClear", "TmpFileName should be null");
				aExecuteException = null;
				OlapRequestInfo olapRequestInfo = new OlapRequestInfo(RequestKind.rkComplex);
				string requestID;
				bool result;
				try
				{
					ASServerInfo aASServerInfo = aCubeInfo.ServerInfoGet();
					// Queue is retried immediately for as long as the server reports itself busy,
					// and each retry reuses the same temp file name and request info.
					do
					{
						Tracer.Write(System.Diagnostics.TraceLevel.Info, "NrpGenerator.Execute.Queue", this.TmpFileNameGet());
						requestID = MDXExecuter.Instance.Queue(new OlapConnectionInfo(aASServerInfo, aASAccessInfo), aCubeInfo.DB, aCubeInfo.Cube, aPageConfig, aCalculatedMembersMDXInfo, true, aSubSelect, this.TmpFileNameGet(), aReportUserID, ref olapRequestInfo);
					}
					while (olapRequestInfo.ServerBusy);
					// The pinger is started right after queuing so it runs for the whole download.
					PageExecutor.ThreadPoolGet().QueueUserWorkItem(new WaitCallback(this.PingExecute), new PageExecutor.PingParameter("PingExecutor", requestID, olapRequestInfo.PingInterval), "PingExecutor");
				}
				catch (ExceptionOlapMDXBase ex)
				{
					NRPGenerator.fLogger.Write(new LogRecord[]
					{
						new LogRecord(this.LogContextGet(aReportPage, aReportUserID, "PageExecutor.Execute.1"), LogLevel.Error, "MDXExecuter.Queue failed", ex)
					});
					// A queue failure is logged and wrapped, and false is returned before any
					// download starts.
					aExecuteException = new ExceptionFramework("Exception occured during MDXExecuter.Instance.Queue().", ex);
					result = false;
					return result;
				}
				EventHandlerDownloadProgressChanged progressHandler = new EventHandlerDownloadProgressChanged(this.DownloadProgressChanged);
				PageExecutor.ThreadPoolGet().QueueUserWorkItem(new WaitCallback(PageExecutor.RequestExecute), new PageExecutor.ExecuteParameter("ExecuteRequest", this.fCancelEvent, progressHandler, this.ResultStreamGet(), requestID), "ExecuteRequest");
				// Blocks until RequestExecute posts its result, then stops the pinger and reads
				// its result; a web failure seen by the pinger is only logged as a warning and
				// does not fail the page.
				PageExecutor.ThreadPoolGet().ResultWaitHandleGet("ExecuteRequest").WaitOne();
				ThreadResult result2 = PageExecutor.ThreadPoolGet().ResultGet("ExecuteRequest");
				PageExecutor.ThreadPoolGet().Cancel("PingExecutor");
				PageExecutor.PingResult pingResult = PageExecutor.ThreadPoolGet().ResultGet("PingExecutor") as PageExecutor.PingResult;
				if (pingResult != null && pingResult.WebExceptionGet() != null)
				{
					string webStatus = WebUtils.WebExceptionStatusToString(pingResult.WebExceptionGet());
					NRPGenerator.fLogger.Write(new LogRecord[]
					{
						new LogRecord(this.LogContextGet(aReportPage, aReportUserID, "PageExecutor.Generate"), LogLevel.Warning, "Web exception: " + webStatus, pingResult.WebExceptionGet())
					});
				}
				// Typed failures are checked in this order: page validation, MDDataSet errors,
				// web, zip, data portal. Each one sets aExecuteException and returns false.
				if (result2 is PageExecutor.ExecuteResult && ((PageExecutor.ExecuteResult)result2).PageValidationExceptionGet() != null)
				{
					PageExecutor.ExecuteResult executeResult = (PageExecutor.ExecuteResult)result2;
					string message = null;
					NRPGenerator.fLogger.Write(new LogRecord[]
					{
						new LogRecord(this.LogContextGet(aReportPage, aReportUserID, "PageExecutor.Execute.2"), LogLevel.Message, message, executeResult.PageValidationExceptionGet())
					});
					aExecuteException = new ExceptionFramework("PageExecutor.Execute.2", executeResult.PageValidationExceptionGet());
					result = false;
				}
				else
				{
					if (result2 is PageExecutor.ExecuteResult && ((PageExecutor.ExecuteResult)result2).MDDataSetErrorsExceptionGet() != null)
					{
						PageExecutor.ExecuteResult executeResult2 = (PageExecutor.ExecuteResult)result2;
						string str = executeResult2.MDDataSetErrorsExceptionGet().ErrorsTextGet();
						// The MDDataSet error log entry includes the server's error text, the full
						// page configuration and the exception details.
						StringBuilder stringBuilder = new StringBuilder("MDDataSet error" + Environment.NewLine);
						stringBuilder.AppendLine("MDDataSet Errors:");
						stringBuilder.AppendLine(str);
						stringBuilder.AppendLine("PageConfig:");
						stringBuilder.AppendLine(aPageConfig);
						stringBuilder.AppendLine("Report Info:");
						stringBuilder.AppendLine(ExceptionUtils.ToString(executeResult2.MDDataSetErrorsExceptionGet()));
						NRPGenerator.fLogger.Write(new LogRecord[]
						{
							new LogRecord(this.LogContextGet(aReportPage, aReportUserID, "PageExecutor.Execute.3"), LogLevel.Warning, "MSAS returned error in MDDataSet", stringBuilder.ToString())
						});
						aExecuteException = new ExceptionFramework("PageExecutor.Execute.3", executeResult2.MDDataSetErrorsExceptionGet());
						result = false;
					}
					else if (result2 is PageExecutor.ExecuteResult && ((PageExecutor.ExecuteResult)result2).WebExceptionGet() != null)
					{
						WebException webException = ((PageExecutor.ExecuteResult)result2).WebExceptionGet();
						string webStatus2 = WebUtils.WebExceptionStatusToString(webException);
						NRPGenerator.fLogger.Write(new LogRecord[]
						{
							new LogRecord(this.LogContextGet(aReportPage, aReportUserID, "PageExecutor.Execute.4"), LogLevel.Warning, "Web exception: " + webStatus2, webException)
						});
						aExecuteException = new ExceptionFramework("PageExecutor.Execute.4", webException);
						result = false;
					}
					else if (result2 is PageExecutor.ExecuteResult && ((PageExecutor.ExecuteResult)result2).ZipExceptionGet() != null)
					{
						ZipException zipException = ((PageExecutor.ExecuteResult)result2).ZipExceptionGet();
						NRPGenerator.fLogger.Write(new LogRecord[]
						{
							new LogRecord(this.LogContextGet(aReportPage, aReportUserID, "PageExecutor.Execute.5"), LogLevel.Warning, "Zip exception: " + zipException.Message, zipException)
						});
						aExecuteException = new ExceptionFramework("PageExecutor.Execute.5", zipException);
						result = false;
					}
					else if (result2 is PageExecutor.ExecuteResult && ((PageExecutor.ExecuteResult)result2).DataPortalExceptionGet() != null)
					{
						// Data portal failures are returned without a log entry.
						aExecuteException = new ExceptionFramework("PageExecutor.Execute.6", ((PageExecutor.ExecuteResult)result2).DataPortalExceptionGet());
						result = false;
					}
					else
					{
						// For an untyped failure, MDX exceptions are logged as failures. Any other
						// exception except ThreadAbortException is returned with the page
						// configuration and the downloaded text in its message. A
						// ThreadAbortException falls through to the success path.
						if (result2.Exception != null)
						{
							if (result2.Exception is ExceptionOlapMDXBase)
							{
								NRPGenerator.fLogger.Write(new LogRecord[]
								{
									new LogRecord(this.LogContextGet(aReportPage, aReportUserID, "PageExecutor.Execute.7"), LogLevel.Failure, "MDX execution failed", ExceptionUtils.ToString(result2.Exception))
								});
								aExecuteException = new ExceptionFramework("PageExecutor.Execute.7", result2.Exception);
								result = false;
								return result;
							}
							if (!(result2.Exception is ThreadAbortException))
							{
								StringBuilder stringBuilder2 = new StringBuilder("Execution error" + Environment.NewLine);
								stringBuilder2.AppendLine("PageConfig:");
								stringBuilder2.AppendLine(aPageConfig);
								stringBuilder2.AppendLine("MDDataSet:");
								this.ResultStreamGet().Position = 0L;
								StreamReader streamReader = new StreamReader(this.ResultStreamGet());
								stringBuilder2.AppendLine(streamReader.ReadToEnd());
								aExecuteException = new ExceptionFramework(stringBuilder2.ToString(), result2.Exception);
								result = false;
								return result;
							}
						}
						// A full garbage collection is forced after each successful page.
						GC.Collect();
						result = true;
					}
				}
				return result;
			}
			/// <summary>
			/// Read-only bundle handed to RequestExecute: cancel handle, progress callback, target
			/// stream and server request ID; the base ID is the pool key its result is posted
			/// under.
			/// </summary>
			internal sealed class ExecuteParameter : ThreadParameter
			{
				private readonly WaitHandle fCancelHandle;
				private readonly EventHandlerDownloadProgressChanged fProgressHandler;
				private readonly string fRequestID;
				private readonly Stream fStream;
				public ExecuteParameter(string aID, WaitHandle aCancelHandle, EventHandlerDownloadProgressChanged aProgressHandler, Stream aStream, string aRequestID)
				: base(aID)
				{
					this.fCancelHandle = aCancelHandle;
					this.fProgressHandler = aProgressHandler;
					this.fStream = aStream;
					this.fRequestID = aRequestID;
				}
				public WaitHandle CancelHandleGet()
				{
					return this.fCancelHandle;
				}
				public EventHandlerDownloadProgressChanged ProgressHandlerGet()
				{
					return this.fProgressHandler;
				}
				public string RequestIDGet()
				{
					return this.fRequestID;
				}
				public Stream StreamGet()
				{
					return this.fStream;
				}
			}
			/// <summary>
			/// Result of the ping worker; WebExceptionGet searches the recorded exception and its
			/// inner exceptions for a WebException so Execute can log network trouble seen while
			/// pinging.
			/// </summary>
			internal sealed class PingResult : ThreadResult
			{
				public PingResult(Exception aException)
				: base(aException)
				{
				}
				public WebException WebExceptionGet()
				{
					return ExceptionUtils.InnerWebExceptionFind(base.Exception);
				}
			}
			/// <summary>
			/// Read-only bundle handed to PingExecute: the server request ID and the ping interval
			/// in seconds.
			/// </summary>
			internal sealed class PingParameter : ThreadParameter
			{
				private readonly string fRequestID;
				private readonly int fPingInterval;
				public PingParameter(string aID, string aRequestID, int aPingInterval)
				: base(aID)
				{
					this.fPingInterval = aPingInterval;
					this.fRequestID = aRequestID;
				}
				public string RequestIDGet()
				{
					return this.fRequestID;
				}
				public int PingIntervalGet()
				{
					return this.fPingInterval;
				}
			}
			/// <summary>
			/// Carries either a general exception through the base class or one typed failure in
			/// its own field. The typed constructors fill only their field and pass nothing to the
			/// base constructor, which is why Execute checks the typed getters before Exception.
			/// </summary>
			internal sealed class ExecuteResult : ThreadResult
			{
				private readonly ExceptionOlapDataPortalExecutor fDataPortalException;
				private readonly ExceptionPageValidation fPageValidationException;
				private readonly WebException fWebException;
				private readonly ZipException fZipException;
				private readonly ExceptionASReturnedErrorsInMDDataSet fMDDataSetErrorsException;
				public ExecuteResult(Exception aException)
				: base(aException)
				{
				}
				public ExecuteResult(ExceptionOlapDataPortalExecutor aException)
				{
					this.fDataPortalException = aException;
				}
				public ExecuteResult(ExceptionPageValidation aException)
				{
					this.fPageValidationException = aException;
				}
				public ExecuteResult(WebException aException)
				{
					this.fWebException = aException;
				}
				public ExecuteResult(ExceptionASReturnedErrorsInMDDataSet aException)
				{
					this.fMDDataSetErrorsException = aException;
				}
				public ExecuteResult(ZipException aException)
				{
					this.fZipException = aException;
				}
				public ExceptionOlapDataPortalExecutor DataPortalExceptionGet()
				{
					return this.fDataPortalException;
				}
				public ExceptionPageValidation PageValidationExceptionGet()
				{
					return this.fPageValidationException;
				}
				public WebException WebExceptionGet()
				{
					return this.fWebException;
				}
				public ZipException ZipExceptionGet()
				{
					return this.fZipException;
				}
				public ExceptionASReturnedErrorsInMDDataSet MDDataSetErrorsExceptionGet()
				{
					return this.fMDDataSetErrorsException;
				}
			}
		}
	}
}
