/*
 * Runs the tree map page's data requests and turns their results into a tree, and builds its
 * configuration and MDX from the levels and measures dropped on the page. It also works out action
 * coordinates, applies permission flags and rearranges levels for drill-by. ExecuteRequest runs on
 * a pool worker and always hands its outcome back through AbortableThreadPool.ResultSet under the
 * request ID. It also stores KeyRangeInfos, which the MDX builders in MDXInformationGet and
 * ActionCoordinateGet then reuse. Measure containers are always read in the same order: size,
 * color, text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Web.UI;
using System.Windows.Forms;
using System.Xml;

using OlapFormsFramework;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;

using FrameworkBase.Collections;
using FrameworkBase.Log;
using FrameworkBase.Utils;

using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;

using LorsaZo.Windows.Forms.ReportDesigner;
using LorsaZo.Windows.Forms.TreeMap;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;

using OlapFramework;
using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Data;
using OlapFramework.Exceptions;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.MDX.TreeMap;
using OlapFramework.Olap.MDX.TreeMap.Configuration;
using OlapFramework.Utils;
using OlapFramework.Olap.MDX.Configuration;

using ICSharpCode.SharpZipLib.Zip;


namespace LorsaZo.Windows.Forms.ReportDesigner
{
	public partial class TreeMapPage:ReportPageBase, IDesignerPage, Interface.IUpdatable, IActionListener
	{
		#region ExecuteRequest
		/// <summary>
		/// Runs on a worker thread with an ExecuteRequestParameter passed as object. Every path
		/// ends in the finally block, including the early return on cancellation, so the waiting
		/// side always gets exactly one result.
		/// </summary>
		private void ExecuteRequest(object e)
		{
			Tracer.EnterMethod("DesignerPage.ExecuteRequest");

			Exception error = null;
			OlapTreeMapTree result = null;

			ExecuteRequestParameter parameter = (ExecuteRequestParameter)e;
			ExecuteRequestResult ret = null;
			try
			{
				Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.1", "Launching MDXExecuter.Instance.ResultGet");
				// Stored on the page so later builders of the displayed MDX and of action slicers
				// work with the same key ranges as this download.
				KeyRangeInfos = MDXExecuter.Instance.ResultGet(parameter.ExecuteJobID, parameter.DownloadCallback, parameter.Stream, parameter.CancelDownloadEvent);
				Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.2", "ResultGet successfully finished");
				// WaitOne with a zero timeout only polls the event without blocking; if it is set
				// the download was cancelled, parsing is skipped, and finally posts a result with
				// no tree and no error.
				if (parameter.CancelDownloadEvent == null || !parameter.CancelDownloadEvent.WaitOne(0, false))
				{
					if (MideLia.TestMDX)
					{
						// ResultGet leaves the stream at the end of the downloaded data, so it
						// must be rewound before the raw result can be copied to Result.xml in the
						// shared settings folder.
						parameter.Stream.Position = 0;
						using (FileStream stream = new FileStream(Path.Combine(LorsaZoDefs.UserFileSettingsSharedDir, "Result.xml"), FileMode.Create, FileAccess.Write, FileShare.Write))
						{
							byte[] buffer = new byte[65536];
							int count;
							while ((count = parameter.Stream.Read(buffer, 0, buffer.Length)) > 0)
								stream.Write(buffer, 0, count);
						};
					}
					// The extra copy is made only for file-backed results and only when the
					// DownloadCopyDir setting is non-empty. The name is the invariant yyyy-MM-dd
					// date, an underscore, and the random part of GetRandomFileName without its
					// extension, so repeated downloads on one day don't collide.
					if (parameter.Stream is FileStream && !String.IsNullOrEmpty(ConfigurationManager.AppSettings.Get("DownloadCopyDir")))
					{
						using (FileStream stream = File.Create(Path.Combine(ConfigurationManager.AppSettings["DownloadCopyDir"], DateTime.Today.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + "_" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".xml")))
						{
							parameter.Stream.Position = 0;
							SystemUtils.StreamCopy(parameter.Stream, stream);
							stream.Close();
						}
					}
					// Either copy above leaves the stream at its end, so it is rewound again
					// before parsing; without this the parser would see no data.
					parameter.Stream.Position = 0;
					Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.3", "Calling XMLAResultParser.DataGridGet");
					List<string> values, captions;
					// The unique IDs of the measures go to the parser together with the dragged
					// levels and the empty-hide flag, and it builds the tree map hierarchy from
					// them.
					UniqueIDsGet(out values, out captions);
					result = XMLAResultParser.TreeMapTreeGet(new XmlTextReader(parameter.Stream), DragedLevelsGet(), values, TreeMapStructureIsEmptyHide());
					Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.4", "XMLAResultParser.DataGridGet successfully parsed result");
				}
				else
					return;
			}
			catch (ExceptionOlapMDXBase ex)
			{
				Tracer.WriteError("DesignerPage.ExecuteRequest.catch.1", ex);
				// Walks the InnerException chain from the outer MDX exception. The first link of a
				// recognized type becomes the result, so a thread abort or server error wrapped
				// several levels deep is still reported as that specific kind.
				Exception temp = ex;
				bool isKnownException = false;
				while (temp != null)
				{
					if (temp is ThreadAbortException)
					{
						Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.2", "found inner ThreadAbortException");
						isKnownException = true;
						ret = new ExecuteRequestResult(temp);
						break;
					}
					else
						if (temp is ExceptionASReturnedErrorsInMDDataSet)
						{
							Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.21", "found inner ExceptionASReturnedErrorsInMDDataSet");
							isKnownException = true;
							ret = new ExecuteRequestResult(temp as ExceptionASReturnedErrorsInMDDataSet);
							break;
						}
						else
							if (temp is ExceptionPageValidation)
							{
								Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.3", "found inner ExceptionPageValidation");
								isKnownException = true;
								ret = new ExecuteRequestResult(temp as ExceptionPageValidation);
								break;
							}
							else
								if (temp is System.Net.WebException)
								{
									Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.4", "found inner WebException");
									isKnownException = true;
									ret = new ExecuteRequestResult(temp as System.Net.WebException);
									break;
								}
								else
									if (temp is ExceptionOlapDataPortalExecutor)
									{
										Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.5", "found inner ExceptionOlapDataPortalExecutor");
										isKnownException = true;
										ret = new ExecuteRequestResult(temp as ExceptionOlapDataPortalExecutor);
										break;
									}
									else
										if (temp is ZipException)
										{
											Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.6", "found inner ZipException");
											isKnownException = true;
											ret = new ExecuteRequestResult(temp as ZipException);
											break;
										}

					temp = temp.InnerException;
				}
				// When no link matched, the outer exception itself is posted as a general error.
				if (!isKnownException)
				{
					Tracer.Write(TraceLevel.Warning, "DesignerPage.ExecuteRequest.catch.7", "Target exception is not found");
					error = ex;
				}
			}
			catch (Exception ex)
			{
				Tracer.WriteError("DesignerPage.ExecuteRequest.catch.8", ex);
				error = ex;
			}
			finally
			{
				// ret is still null after success, after cancellation, and after unrecognized
				// errors; the result is then built from error and result, either of which may be
				// null.
				if (ret == null)
					ret = new ExecuteRequestResult(error, result);
				// Delivers the outcome to the thread pool under this request's ID; the caller
				// waiting on that ID picks it up there.
				AbortableThreadPool.ResultSet(parameter.ID, ret);
			}
			Tracer.ExitMethod("DesignerPage.ExecuteRequest");
		}
		#endregion
		#region ConfigurationPrepare
		/// <summary>
		/// Size and color each add only their first measure, text adds all of its measures, and an
		/// empty container adds a null so later entries keep their positions. Example: size holds A
		/// and B, color is empty, text holds C and D, so the list becomes A, null, C, D.
		/// </summary>
		protected override void ConfigurationPrepare()
		{
			List<MeasuresDragableControl> measures = new List<MeasuresDragableControl>();
			OlapDragableContainer[] containers = new OlapDragableContainer[3] { tmpuc_TreeMapParameters.OdcSize, tmpuc_TreeMapParameters.OdcColor, tmpuc_TreeMapParameters.OdcText };
			for (int i = 0; i < containers.Length; i++)
			{
				OlapDragableContainer container = containers[i];
				if (container.ItemControls.Count > 0)
				{
					foreach (MeasuresDragableControl item in container.ItemControls)
					{
						measures.Add(item);
						if (!ReferenceEquals(container, this.tmpuc_TreeMapParameters.OdcText))
							break;
					}
				}
				else
					measures.Add(null);
			}
			// Writes levels, hierarchy controls, the measure list and the empty-hide flag into the
			// page configuration that the MDX builders read.
			Configuration.ConfigurationGet(this.tmuc_TreeMapData.OdcLevels.ItemControls, this.olapDragableContainerHierarchy.ItemControls, measures, TreeMapStructureIsEmptyHide());
		}
		#endregion

		#region MDXInformationGet
		/// <summary>
		/// Produces a readable dump of the main query followed by one section per parent-members
		/// query, labelled with its key. The builder asks for the leaf level through GetLastLevel
		/// and gets the key ranges of the last execution.
		/// </summary>
		protected override string MDXInformationGet()
		{
			OlapFramework.Olap.MDX.TreeMap.Configuration.TreeMapPageConfiguration conf = new OlapFramework.Olap.MDX.TreeMap.Configuration.TreeMapPageConfiguration(Configuration.XmlDocument.DocumentElement);
			TreeMapMDXBuilder builder = new TreeMapMDXBuilder(conf, this.CalculatedMembersMDXInfo, this.ReportVersion.SubSelect, this.Measures.ConnectionInfo.ServerVersion);
			builder.EventLeafLevelIDRequired += this.GetLastLevel;
			builder.KeyRangeInfos = this.KeyRangeInfos;
			StringBuilder retStringBuilder = new StringBuilder();
			retStringBuilder.Append("--=========== MAIN MDX ===========--\n");
			retStringBuilder.Append(builder.MDX);
			retStringBuilder.Append("\n");
			foreach (DictionaryEntry item in builder.MDXForParentMembers)
			{
				retStringBuilder.Append("\n --========= PARENTS FOR ");
				retStringBuilder.Append(item.Key);
				retStringBuilder.Append(" =========--\n");
				retStringBuilder.Append(item.Value);
				retStringBuilder.Append("\n");
			}
			return retStringBuilder.ToString();
		}
		#endregion

		#region TreeMapStructureIsEmptyHide
		/// <summary>
		/// True only when the hide action is selected and at least one measure container holds an
		/// item; with no measures the option has no effect.
		/// </summary>
		private bool TreeMapStructureIsEmptyHide()
		{
			return this.Actions[TreeMapPage.ACTION_TREEMAP_EMPTY_ITEMS_HIDE].Selected &&
				(this.tmpuc_TreeMapParameters.OdcSize.ItemControls.Count > 0 || this.tmpuc_TreeMapParameters.OdcColor.ItemControls.Count > 0 || this.tmpuc_TreeMapParameters.OdcText.ItemControls.Count > 0);
		}
		#endregion

		#region ActionCoordinateGet
		/// <summary>
		/// aState is a Pair whose First is a Pair holding the clicked tree node, and whose Second
		/// pairs the action with the measure name.
		/// </summary>
		protected override string ActionCoordinateGet(object aState, out List<string> aCaptions)
		{
			aCaptions = new List<string>();
			Pair vrl = (Pair)aState;
			Pair<OlapActionObjectBase, string> outPair = (Pair<OlapActionObjectBase, string>)vrl.Second;
			OlapTreeMapTree tree = (OlapTreeMapTree)((Pair)vrl.First).First;
			OlapActionObjectBase paction = outPair.First;
			string measure = outPair.Second;
			List<MemberItem> list = new List<MemberItem>();
			// Climbs from the clicked node to the first node without a member, keeping one entry
			// per unique name; when a name recurs, the entry with the higher level number replaces
			// the stored one. The list therefore runs from leaf to root.
			while (tree.MemberItem != null)
			{
				int find = list.FindIndex(delegate(MemberItem item) { return item.UniqueName == tree.MemberItem.UniqueName; });
				if (find == -1)
					list.Add(tree.MemberItem);
				else
					if (list[find].LevelNumber < tree.MemberItem.LevelNumber)
						list[find] = tree.MemberItem;
				tree = tree.Parent;
			}
			// For cell actions the coordinate is the measure, then the member names in reverse
			// list order (root first), then the slicer tuple if there is one. Example: measure m
			// with nodes b (leaf) and a (parent) gives "m, a, b, slicer". Captions are the measure
			// caption first and then the member captions root first.
			if (paction.CoordinateType == OlapCoordinateType.octCell)
			{
				if (!String.IsNullOrEmpty(measure))
				{
					DesignerMeasureObject designerMeasure = (DesignerMeasureObject)Measures[measure];
					aCaptions.Add(designerMeasure.Caption);
				}
				List<string> strUniqueNames = new List<string>();
				for (int i = list.Count - 1; i >= 0; i--)
				{
					strUniqueNames.Add(list[i].UniqueName);
					aCaptions.Add(list[i].Caption);
				}
				// A fresh builder over the current configuration XML, given the stored key ranges,
				// so that the slicer matches the last executed query.
				TreeMapMDXBuilder builder = new TreeMapMDXBuilder(this.Configuration.XmlDocument.DocumentElement.OuterXml, this.Measures.ConnectionInfo.ServerVersion);
				builder.KeyRangeInfos = KeyRangeInfos;
				string slicerExpression = builder.TupleForActionGet(true);

				StringBuilder coordinate = new StringBuilder(measure);
				coordinate.Append(", ");
				coordinate.Append(String.Join(", ", strUniqueNames.ToArray()));
				if (!String.IsNullOrEmpty(slicerExpression))
				{
					coordinate.Append(", ");
					coordinate.Append(slicerExpression);
				}
				return coordinate.ToString();
			}
			else
			{
				// For other coordinate types the action's own coordinate is returned, captioned
				// with the first member whose unique name occurs in it as a substring; if none
				// occurs, the method returns null.
				foreach (MemberItem item in list)
					if (paction.Coordinate.Contains(item.UniqueName))
					{
						aCaptions.Add(item.Caption);
						return paction.Coordinate;
					}
			}
			return null;
		}
		#endregion
		#region AllowedActionsApply
		/// <summary>
		/// Each permission that is missing hides the related actions and turns off the matching
		/// tree map abilities. Without advanced navigation the page is limited to highlight
		/// viewing, and formatting, the empty-hide option and item navigation are removed.
		/// </summary>
		protected override void AllowedActionsApply()
		{
			if ((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) != DesignerAction.daAdvancedNavigation)
			{
				this.Actions.Visible("Format", false);
				highlightViewOnly = true;
				olapTreeMap.CanFormatting = false;
				this.olapTreeMap.IsHighlightViewMode = true;
				this.tmpuc_TreeMapParameters.CanFormatting = false;
				this.tmpuc_TreeMapParameters.IsHighlightViewMode = true;

				this.Actions.Visible(TreeMapPage.ACTION_TREEMAP_EMPTY_ITEMS_HIDE, false);

				this.olapTreeMap.CanNavigate = false;
				this.Actions.Visible("Items", false);
			}
			if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange)
			{
				this.Actions.Visible(ReportPageBase.ACTION_VIEV_ALL_SHOW, false);
				this.Actions.Visible(ReportPageBase.ACTION_VIEV_ALL_HIDE, false);
				this.Actions.Visible("Parameters", false);
				this.Actions.Visible("RowsColumns", false);
				olapTreeMap.CanDrillBy = false;
			}
			if (!MideLia.DrillthroughAllowed)
				this.olapTreeMap.CanDrillthrough = false;
			if (!MideLia.OlapActionsAllowed)
				this.olapTreeMap.CanOlapActions = false;
			if (!MideLia.ExportsAllowed.ImagesAllowed)
			{
				this.Actions.Visible("ExportPNG", false);
				this.olapTreeMap.CanExport = false;
			}
			if (!MideLia.PrintAllowed)
			{
				this.Actions.Visible("Print", false);
				this.olapTreeMap.CanPrint = false;
			}
			// Hiding the designers goes through the regular action handler, so it has the same
			// effect as the user choosing hide-all.
			if (MideLia.HideDesigners)
				((IActionListener)this).ActionPerform(ReportPageBase.ACTION_VIEV_ALL_HIDE, null);
			this.olapTreeMap.EventHierarchySelectionNotify += new EventHandlerHierarchySelectionNotify(this.IsTreeExpanded);
		}
		#endregion

		#region DragableContainersGet
		/// <summary>
		/// Measure containers come in size, color, text order; the others are the level container
		/// and the hierarchy container.
		/// </summary>
		protected override OlapDragableContainer[] DragableContainersGet(bool aIsMeasure)
		{
			if (aIsMeasure)
				return new OlapDragableContainer[] { this.tmpuc_TreeMapParameters.OdcSize, this.tmpuc_TreeMapParameters.OdcColor, this.tmpuc_TreeMapParameters.OdcText };
			else
				return new OlapDragableContainer[] { this.tmuc_TreeMapData.OdcLevels, this.olapDragableContainerHierarchy };
		}
		#endregion
		#region DrillByPerform
		/// <summary>
		/// aState pairs the clicked tree node with the level being drilled by. The method trims the
		/// level list to the node's depth and drops levels of the drilled hierarchy. It then pins
		/// each grouping level to the node's ancestor member and appends a new level control for
		/// the drill-by level.
		/// </summary>
		protected override void DrillByPerform(object aState)
		{
			OlapTreeMapTree item = (OlapTreeMapTree)((Pair)aState).First;
			OlapLevelObjectBase oldDrillbyLevel = (OlapLevelObjectBase)((Pair)aState).Second;
			bool isDrillByDoneIntheSameHierarchy = false;

			XmlNode drillByContext = ReportPageBase.DrillByContextPrepare(this.olapDragableContainerHierarchy, oldDrillbyLevel);

			int cnt = 1;
			// When the node lies within the grouping depth, levels past its height are removed.
			// Example: GroupCount 3, VerticeHeight 2, levels L1 to L4, so L3 and L4 are removed.
			if (item.VerticeHeight <= this.tmuc_TreeMapData.GroupCount)
			{
				foreach (OlapDragableControl levelControl in this.tmuc_TreeMapData.OdcLevels.ItemControls)
				{
					if (cnt > item.VerticeHeight)
						this.tmuc_TreeMapData.OdcLevels.DragableControlRemove(levelControl, false);
					cnt++;
				}
				this.tmuc_TreeMapData.StateUpdate();
			}

			OlapLevelObjectBase lastMemberToDrilled = null;
			cnt = 1;
			// Levels in the drill-by hierarchy are removed: inside the grouping depth only those
			// at or below the drill-by level number, outside it all of them. The deepest such
			// level is remembered for the extended configuration.
			foreach (OlapDragableControl dragableLevel in this.tmuc_TreeMapData.OdcLevels.ItemControls)
			{
				OlapLevelObjectBase levelDragable = ReportPageBase.ControlLevelGet(dragableLevel);
				if (levelDragable.Hierarchy == oldDrillbyLevel.Hierarchy)
				{
					isDrillByDoneIntheSameHierarchy = true;
					if (lastMemberToDrilled == null || levelDragable.LevelNumber > lastMemberToDrilled.LevelNumber)
						lastMemberToDrilled = levelDragable;
					if (cnt <= this.tmuc_TreeMapData.GroupCount)
					{
						if (levelDragable.LevelNumber >= oldDrillbyLevel.LevelNumber)
							this.tmuc_TreeMapData.OdcLevels.DragableControlRemove(dragableLevel, false);
					}
					else
						this.tmuc_TreeMapData.OdcLevels.DragableControlRemove(dragableLevel, false);
				}
				cnt++;
			}
			this.MDXBuilderDrilluploadToMaxLevel(item);
			cnt = 1;
			// Only the first GroupCount levels are pinned; SearchLevelTree finds the ancestor node
			// for each level, and levels without one are left alone.
			foreach (OlapDragableXmlControl lastItem in this.tmuc_TreeMapData.OdcLevels.ItemControls)
			{
				if (cnt > this.tmuc_TreeMapData.GroupCount)
					break;
				OlapLevelObjectBase lastLevel = ReportPageBase.ControlLevelGet(lastItem);
				OlapTreeMapTree lastMemberItem = SearchLevelTree(item, lastLevel);
				if (lastMemberItem != null)
				{
					XmlNode configuration = ReportPageDrillByConfigurator.ControlConfigurationCreate(lastItem.XmlConfiguration, (OlapHierarchyObjectBase)lastLevel.ParentObject, lastMemberItem.MemberItem.UniqueName,
						this.CalculatedMembers.Contains(lastMemberItem.MemberItem.UniqueName), lastMemberItem.MemberItem.EstimatedChildrenCount > 0);
					// Set controls are swapped for a plain level control carrying the member
					// configuration. GroupCount is saved and restored around StateUpdate so the
					// grouping depth stays as it was whatever StateUpdate does to it.
					if (lastItem is SetDragableControl)
					{
						RowsColumnsDragableControl newcontrol = this.RowsColumnsDragableControlCreate(lastLevel);
						newcontrol.XmlConfiguration = configuration;
						lastItem.ParentContainer.DragableControlReplace(lastItem, newcontrol, false);
						int gc = this.tmuc_TreeMapData.GroupCount;
						this.tmuc_TreeMapData.StateUpdate();
						this.tmuc_TreeMapData.GroupCount = gc;
					}
					else
						lastItem.XmlConfiguration = configuration;
				}
				cnt++;
			}
			// A drill in the same hierarchy gets an extended configuration based on the deepest
			// removed level. Otherwise the hierarchy container's context, if there is one, is
			// carried into the new control.
			RowsColumnsDragableControl rows = this.RowsColumnsDragableControlCreate(oldDrillbyLevel);
			if (isDrillByDoneIntheSameHierarchy)
				rows.XmlConfiguration = this.MDXBuilderDrillExtendedConfiguration(oldDrillbyLevel, item, lastMemberToDrilled, rows.XmlConfiguration);
			else
				if (drillByContext != null)
					rows.XmlConfiguration = ReportPageDrillByConfigurator.ContextPrepare(oldDrillbyLevel, drillByContext, this.ConfigInformationGet(), this.FirstMeasure, this.CalculatedMembersMDXInfo, false);
			this.tmuc_TreeMapData.OdcLevels.DragableControlAdd(rows, false);
			this.tmuc_TreeMapData.StateUpdate();
		}
		#endregion
		#region DrillUpDownAfter
		/// <summary>
		/// Drill up or down changes the level list, so the level panel state is refreshed.
		/// </summary>
		protected override void DrillUpDownAfter()
		{
			this.tmuc_TreeMapData.StateUpdate();
		}
		#endregion

		#region EventActionsRequiredAdd
		/// <summary>
		/// Handlers are attached to the tree map control's event rather than to the page.
		/// </summary>
		protected override void EventActionsRequiredAdd(EventHandlerActionsRequired aValue)
		{
			OlapTreeMap treemap = this.olapTreeMap;
			EventHandlerActionsRequired delegateTreeMap = aValue;
			treemap.EventActionsRequired += delegateTreeMap;
		}
		#endregion
		#region EventActionsRequiredRemove
		protected override void EventActionsRequiredRemove(EventHandlerActionsRequired aValue)
		{
			OlapTreeMap treemap = this.olapTreeMap;
			EventHandlerActionsRequired delegateTreeMap = aValue;
			treemap.EventActionsRequired -= delegateTreeMap;
		}
		#endregion
		#region OptionsLoad
		/// <summary>
		/// Assumes the page options are TreeMapPageOptions; the cast throws for any other options
		/// type. The display flags set panel visibility before the availability refresh.
		/// </summary>
		protected override void OptionsLoad()
		{
			ReportPageOptionsBase options = ReportPage.Options;
			TreeMapPageOptions settings = (TreeMapPageOptions)options;
			this.IsAutoUpdate = settings.AutoUpdate;
			this.advancedGroupControl.Visible = settings.ShowContext;
			this.panelTreeMap.Visible = settings.ShowParameters;
			this.atp_TreeMapData.PageVisible = settings.ShowLevels;
			this.AvailabilityUpdate();
		}
		#endregion
		#region PanelsVisibleUpdate
		protected override void PanelsVisibleUpdate()
		{
			this.AvailabilityUpdate();
		}
		#endregion
		#region RowsColumnsDragableControlCreate
		/// <summary>
		/// The new control is bound to the root of the page configuration; it can be closed,
		/// dragged or sliced only when the page can change structure.
		/// </summary>
		protected override RowsColumnsDragableControl RowsColumnsDragableControlCreate(OlapMetadataObjectBase aItem)
		{
			XmlElement document = this.Configuration.XmlDocument.DocumentElement;
			RowsColumnsDragableControl ret = new RowsColumnsDragableControl(aItem, document, this.CalculatedMembers, true, this.Measures, this.Dimensions, this.Properties, true);
			ret.CanClose = ret.CanDrag = ret.CanUseSlice = this.CanChangeStructure;
			return ret;
		}
		#endregion
		#region SetActionPerformAfter
		protected override void SetActionPerformAfter()
		{
			this.tmuc_TreeMapData.StateUpdate();
		}
		#endregion

		#region FirstMeasure
		/// <summary>
		/// Returns the ID of the first item in the first non-empty measure container, searching
		/// size, color and text in that order, or null when all three are empty.
		/// </summary>
		protected override string FirstMeasure
		{
			get
			{
				OlapDragableContainer[] containers = new OlapDragableContainer[3] { this.tmpuc_TreeMapParameters.OdcSize, this.tmpuc_TreeMapParameters.OdcColor, this.tmpuc_TreeMapParameters.OdcText };
				foreach (OlapDragableContainer container in containers)
				{
					IList items = container.Items;
					if (items.Count > 0)
						return ((OlapMetadataObjectBase)items[0]).ID;
				}
				return null;
			}
		}
		#endregion
	}
}
