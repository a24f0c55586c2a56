/*
 * Builds, runs and parses OLAP queries for the designer page, and applies the user's permissions
 * to its actions. ConfigurationPrepare turns the controls placed on rows, columns, measures,
 * filters and sorting into the page configuration, and fills the per-axis level arrays.
 * ExecuteRequest takes a job parameter, fetches the result into its stream, optionally saves
 * copies, and parses it into an OlapDataGrid. It then posts the outcome to AbortableThreadPool
 * under the job ID. Shared state links the steps: ExecuteRequest sets KeyRangeInfos, which
 * MDXInformationGet and ActionCoordinateGet later hand to MDXBuilder, and it reads the level
 * arrays that ConfigurationPrepare fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.UI;
using System.Xml;
using DevExpress.XtraBars;
using FormsFramework.Common.Actions;
using OlapFormsFramework.Common;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using LorsaZo.Utils;
using OlapFramework.Common.AbortableThreadPools;
using OlapFramework.Data;
using OlapFramework.Exceptions;
using OlapFramework.Olap.MDX;
using OlapFramework.Olap.Metadata;
using OlapFramework.Utils.Download;
using ICSharpCode.SharpZipLib.Zip;
using FrameworkBase.Log;
using FrameworkBase.Utils;
using LorsaZo.Res;
namespace LorsaZo.Windows.Forms.ReportDesigner
{
  public partial class DesignerPage : ReportPageBase
  {
    private void ExecuteRequest(object e)
    {
      Tracer.EnterMethod("DesignerPage.ExecuteRequest");
      Exception ex = null;
      OlapDataGrid dataTarget = null;
      // The parameter arrives as object and is cast straight to ExecuteRequestParameter. Its ID is
      // where the result is posted in the finally block.
      ReportPageBase.ExecuteRequestParameter par = (ReportPageBase.ExecuteRequestParameter) e;
      // Stays null unless the catch block recognises a specific inner exception. The finally block
      // relies on that null to build the generic result.
      ReportPageBase.ExecuteRequestResult executeRequestResult = null;
      try
      {
        try
        {
          Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.1", "Launching MDXExecuter.Instance.ResultGet");
          MDXExecuter instance = MDXExecuter.Instance;
          string executeJobId = par.ExecuteJobID;
          EventHandlerDownloadProgressChanged downloadCallback = par.DownloadCallback;
          Stream stream = par.Stream;
          // ResultGet writes the result into par.Stream and returns key range information. That
          // information is stored on the page so that later MDXBuilder instances can reuse it.
          this.KeyRangeInfos = instance.ResultGet(executeJobId, downloadCallback, stream, par.CancelDownloadEvent);
          Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.2", "ResultGet successfully finished");
          // A signalled cancel event ends the method here without parsing. The finally block still
          // runs and posts a result with no exception and no grid.
          if (par.CancelDownloadEvent != null && par.CancelDownloadEvent.WaitOne(0, false))
            return;
          if (MideLia.TestMDX)
          {
            // ResultGet leaves the stream at its end, so it is rewound before the debug copy is
            // written to Result.xml in the shared settings folder.
            par.Stream.Position = 0L;
            using (FileStream fileStream = new FileStream(Path.Combine(LorsaZoDefs.UserFileSettingsSharedDir, "Result.xml"), FileMode.Create, FileAccess.Write, FileShare.Write))
            {
              // Copies in 64 KB chunks until Read returns 0.
              byte[] buffer = new byte[1 << 16 /*0x010000*/];
              int count;
              while ((count = par.Stream.Read(buffer, 0, buffer.Length)) > 0)
                fileStream.Write(buffer, 0, count);
            }
          }
          // The extra copy is made only when the result was downloaded to a file and the
          // DownloadCopyDir app setting is non-empty.
          if (par.Stream is FileStream && !string.IsNullOrEmpty(ConfigurationManager.AppSettings.Get("DownloadCopyDir")))
          {
            // The file name is today's date in yyyy-MM-dd form, an underscore, the extension-less
            // part of a random file name, and ".xml". Repeated runs on one day therefore don't
            // collide.
            FileStream fileStream = File.Create(Path.Combine(ConfigurationManager.AppSettings["DownloadCopyDir"], DateTime.Today.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat) + "_" + Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".xml"));
            try
            {
              par.Stream.Position = 0L;
              SystemUtils.StreamCopy(par.Stream, fileStream);
              fileStream.Close();
            }
            finally
            {
              fileStream?.Dispose();
            }
          }
          // Each earlier copy reads the stream to its end, so it must be rewound here or the
          // parser would see no data.
          par.Stream.Position = 0L;
          Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.3", "Calling XMLAResultParser.DataGridGet");
          // A single measure is kept only when it is the only measure and ItemControlGetByMemberName finds no [Measures]
          // hierarchy on columns or rows. In every other case MeasureToModify is null.
          this.MeasureToModify = this.grcRows.Items.Count == 1 && ItemControlGetByMemberName(this.rcData.Columns, "[Measures]") == null && ItemControlGetByMemberName(this.rcData.Rows, "[Measures]") == null ? this.grcRows.Items[0] as OlapMeasureObjectBase : null;
          Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.4", "Calling XMLAResultParser.DataGridGet");
          // Maps hierarchy IDs to the member property each one should show, read from the saved
          // configuration. NRPGenerator turns that map into visible captions.
          Hashtable metadataPropertiesToShow = this.PropertiesToShowGet();
          Hashtable visibleCaptions = NRPGenerator.VisiblePropertiesCaptionsGet(metadataPropertiesToShow, this.Properties);
          // True only when nothing is on columns, something is on rows, and at least one measure
          // is placed. For example, 0 columns, 2 rows and 1 measure gives true; 1 column and 2
          // rows gives false.
          this.ReverseDataValue = this.rcData.Columns.Items.Count == 0 && this.rcData.Rows.Items.Count > 0 && this.grcRows.Items.Count > 0;
          // Null level arrays become empty arrays before parsing. DataGridResult is passed by
          // reference, so the parser can replace the page's stored result.
          dataTarget = XMLAResultParser.DataGridGet(new XmlTextReader(par.Stream), ref this.DataGridResult, this.ColumnsLevelsMin ?? new int[0], this.ColumnsLevelsMax ?? new int[0], this.RowsLevelsMin ?? new int[0], this.RowsLevelsMax ?? new int[0], this.ColumnsLevelsTop ?? new int[0], this.RowsLevelsTop ?? new int[0], this.rcData.Columns.Items.Count > 0, this.rcData.Rows.Items.Count > 0, this.OLAPFirstMeasureID_GET(), this.DescriptionSelectedMeasureGet(), this.Measures.Measures, metadataPropertiesToShow, visibleCaptions, this.ReverseDataValue);
          Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.5", "XMLAResultParser.DataGridGet successfully parsed result");
        }
        catch (ExceptionOlapMDXBase mdxException)
        {
          Tracer.WriteError("DesignerPage.ExecuteRequest.catch.1", mdxException);
          // Walks the InnerException chain, starting with the caught exception itself. At each
          // level the six types are tested in the order written, and the first match becomes the
          // result.
          Exception exception = mdxException;
          bool targetFound = false;
          while (exception != null)
          {
            if (exception is ThreadAbortException)
            {
              Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.2", "found inner ThreadAbortException");
              targetFound = true;
              executeRequestResult = new ReportPageBase.ExecuteRequestResult(exception);
              break;
            }
            if (exception is ExceptionASReturnedErrorsInMDDataSet)
            {
              Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.25", "found inner ExceptionASReturnedErrorsInMDDataSet");
              targetFound = true;
              executeRequestResult = new ReportPageBase.ExecuteRequestResult((ExceptionASReturnedErrorsInMDDataSet) exception);
              break;
            }
            if (exception is ExceptionPageValidation)
            {
              Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.3", "found inner ExceptionPageValidation");
              targetFound = true;
              executeRequestResult = new ReportPageBase.ExecuteRequestResult((ExceptionPageValidation) exception);
              break;
            }
            if (exception is WebException)
            {
              Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.4", "found inner WebException");
              targetFound = true;
              executeRequestResult = new ReportPageBase.ExecuteRequestResult((WebException) exception);
              break;
            }
            if (exception is ExceptionOlapDataPortalExecutor)
            {
              Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.5", "found inner ExceptionOlapDataPortalExecutor");
              targetFound = true;
              executeRequestResult = new ReportPageBase.ExecuteRequestResult((ExceptionOlapDataPortalExecutor) exception);
              break;
            }
            if (exception is ZipException)
            {
              Tracer.Write(TraceLevel.Info, "DesignerPage.ExecuteRequest.catch.6", "found inner ZipException");
              targetFound = true;
              executeRequestResult = new ReportPageBase.ExecuteRequestResult((ZipException) exception);
              break;
            }
            else
              exception = exception.InnerException;
          }
          // When no known type appears anywhere in the chain, the outer MDX exception is reported
          // as is.
          if (!targetFound)
          {
            Tracer.Write(TraceLevel.Warning, "DesignerPage.ExecuteRequest.catch.7", "Target exception is not found");
            ex = mdxException;
          }
        }
        catch (Exception otherException)
        {
          Tracer.WriteError("DesignerPage.ExecuteRequest.catch.8", otherException);
          // Any exception that is not an ExceptionOlapMDXBase goes to the generic result without
          // any unwrapping.
          ex = otherException;
        }
      }
      finally
      {
        // The result is posted in finally, so the pool receives an outcome on success, on failure
        // and on early return. A typed result from the catch block takes precedence over ex and
        // dataTarget, either of which may be null.
        if (executeRequestResult == null)
          executeRequestResult = new ReportPageBase.ExecuteRequestResult(ex, dataTarget);
        AbortableThreadPool.ResultSet(par.ID, executeRequestResult);
      }
      Tracer.ExitMethod("DesignerPage.ExecuteRequest");
    }

    /// <summary>
    /// Returns a map from hierarchy ID to its PropertyToShow attribute. Rows are read first, then
    /// Columns, each from the Hierarchies node under the document's first child.
    /// </summary>
    private Hashtable PropertiesToShowGet()
    {
      Hashtable hashtable = new Hashtable();
      // Without a configuration document the map stays empty.
      if (this.Configuration.XmlDocument != null)
      {
        string str;
        XmlNode rowsNode = XmlUtils.ChildNodeFind(this.Configuration.XmlDocument.FirstChild, "Rows");
        if (rowsNode != null && rowsNode.HasChildNodes)
        {
          XmlNode xmlNode = XmlUtils.ChildNodeFind(rowsNode, "Hierarchies");
          if (xmlNode != null)
          {
            foreach (XmlNode hierarchyNode in xmlNode)
            {
              XmlNode selectionNode = XmlUtils.ChildNodeFind(hierarchyNode, "Selection");
              if (selectionNode != null)
              {
                str = XmlUtils.AttributeStringGet(selectionNode, "PropertyToShow", string.Empty);
                // Hierarchies with an empty or missing PropertyToShow are skipped. A missing ID
                // attribute gives an empty-string key.
                if (!string.IsNullOrEmpty(str))
                  hashtable.Add(XmlUtils.AttributeStringGet(hierarchyNode, "ID", string.Empty), str);
              }
            }
          }
        }
        XmlNode columnsNode = XmlUtils.ChildNodeFind(this.Configuration.XmlDocument.FirstChild, "Columns");
        if (columnsNode != null && columnsNode.HasChildNodes)
        {
          XmlNode xmlNode = XmlUtils.ChildNodeFind(columnsNode, "Hierarchies");
          if (xmlNode != null)
          {
            foreach (XmlNode hierarchyNode in xmlNode)
            {
              XmlNode selectionNode = XmlUtils.ChildNodeFind(hierarchyNode, "Selection");
              if (selectionNode != null)
              {
                str = XmlUtils.AttributeStringGet(selectionNode, "PropertyToShow", string.Empty);
                if (!string.IsNullOrEmpty(str))
                  hashtable.Add(XmlUtils.AttributeStringGet(hierarchyNode, "ID", string.Empty), str);
              }
            }
          }
        }
      }
      return hashtable;
    }

    protected override void ConfigurationPrepare()
    {
      Tracer.Write(TraceLevel.Info, "DesignerPage.ConfigurationPrepare.1", "get time");
      ICollection controlsRows = this.rcData.Rows.ItemControls;
      ICollection controlsColumns = this.rcData.Columns.ItemControls;
      // grcRows holds the placed measures, which is why it feeds controlsMeasures.
      ICollection controlsMeasures = this.grcRows.ItemControls;
      Tracer.Write(TraceLevel.Info, "DesignerPage.ConfigurationPrepare.2", "get time");
      // AxisLevelsGet fills the row and column index arrays that ExecuteRequest later passes to DataGridGet.
      AxisLevelsGet(controlsRows, out this.RowsLevelsMin, out this.RowsLevelsMax, out this.RowsLevelsTop);
      Tracer.Write(TraceLevel.Info, "DesignerPage.ConfigurationPrepare.3", "get time");
      AxisLevelsGet(controlsColumns, out this.ColumnsLevelsMin, out this.ColumnsLevelsMax, out this.ColumnsLevelsTop);
      Tracer.Write(TraceLevel.Info, "DesignerPage.ConfigurationPrepare.4", "get time");
      System.Collections.ArrayList conditionalFormattingMeasuresToFormat = new System.Collections.ArrayList();
      // Highlight rules are looked at only when at least one measure is placed and at least one
      // row or column control exists.
      if (controlsMeasures.Count > 0 && (controlsRows.Count > 0 || controlsColumns.Count > 0))
      {
        foreach (HighlightRuleClass highlightRuleClass in this.ovChart.Panel.HighlightRules)
        {
          // Each rule's MeasureID is listed at most once. It is added when the rule's Measures set
          // refers to some placed measure other than the rule's own MeasureID.
          if (!conditionalFormattingMeasuresToFormat.Contains(highlightRuleClass.MeasureID))
          {
            foreach (MeasuresDragableControl measuresDragableControl in controlsMeasures)
            {
              if (highlightRuleClass.Measures.Contains(measuresDragableControl.Item.ID) && highlightRuleClass.MeasureID != measuresDragableControl.Item.ID)
              {
                conditionalFormattingMeasuresToFormat.Add(highlightRuleClass.MeasureID);
                break;
              }
            }
          }
        }
      }
      Tracer.Write(TraceLevel.Info, "DesignerPage.ConfigurationPrepare.5", "get time");
      if (conditionalFormattingMeasuresToFormat.Count == 1 && controlsMeasures.Count == 1)
      {
        foreach (MeasuresDragableControl measuresDragableControl in controlsMeasures)
        {
          if (conditionalFormattingMeasuresToFormat.Contains(measuresDragableControl.Item.ID))
          {
            conditionalFormattingMeasuresToFormat.Clear();
            break;
          }
        }
      }
      Tracer.Write(TraceLevel.Info, "DesignerPage.ConfigurationPrepare.6", "get time");
      // Empty columns and rows are hidden only when the matching action is selected and at least
      // one measure is placed. With no measures, both flags are false whatever the action state.
      this.Configuration.ConfigurationGet(controlsRows, controlsColumns, this.grcColumns.ItemControls, controlsMeasures, this.Actions["EmptyColumnsHide"].Selected && controlsMeasures.Count > 0, this.Actions["EmptyRowsHide"].Selected && controlsMeasures.Count > 0, this.Actions["VisualTotals"].Selected, conditionalFormattingMeasuresToFormat, this.flAnalisys.Rows.ItemControls, this.flAnalisys.RowsJoinType, this.flAnalisys.Columns.ItemControls, this.flAnalisys.ColumnsJoinType, this.srSorting.Rows.ItemControls, this.srSorting.Columns.ItemControls);
      Tracer.Write(TraceLevel.Info, "DesignerPage.ConfigurationPrepare.7", "get time");
    }

    protected override string MDXInformationGet()
    {
      // The MDX is rebuilt from the current configuration XML together with the calculated
      // members, the subselect setting and the server version.
      OlapFramework.Olap.MDX.Configuration.PageConfiguration configuration = new OlapFramework.Olap.MDX.Configuration.PageConfiguration(this.Configuration.XmlDocument.DocumentElement);
      MDXBuilder mdxBuilder = new MDXBuilder(configuration, this.CalculatedMembersMDXInfo, this.ReportVersion.SubSelect, this.Measures.ConnectionInfo.ServerVersion);
      // Answers the builder's request for a leaf level. The dimension name is the part before the
      // first '.', and the whole name is the key into that dimension's children. The handler
      // returns the ID of the child with the highest LevelNumber. For "[Date].[Calendar]", the
      // dimension looked up is "[Date]". With no children, it returns an empty string.
      mdxBuilder.EventLeafLevelIDRequired += (object e, string levelUniqueName) =>
      {
        string str = string.Empty;
        int maxLevelNumber = int.MinValue;
        int dotIndex = levelUniqueName.IndexOf('.');
        string dimensionName = dotIndex >= 0 ? levelUniqueName.Substring(0, dotIndex) : levelUniqueName;
        foreach (OlapLevelObjectBase olapLevelObjectBase in this.Dimensions[dimensionName].Children[levelUniqueName].Children.Values)
        {
          if (olapLevelObjectBase.LevelNumber > maxLevelNumber)
          {
            str = olapLevelObjectBase.ID;
            maxLevelNumber = olapLevelObjectBase.LevelNumber;
          }
        }
        return str;
      };
      // Passing the key ranges from the last execution keeps the shown MDX consistent with the
      // query that produced the current grid.
      mdxBuilder.KeyRangeInfos = this.KeyRangeInfos;
      string mdx = mdxBuilder.MDX;
      StringBuilder stringBuilder = new StringBuilder(mdx);
      // Each extra query comes after the main MDX, under a header line that names its key.
      foreach (DictionaryEntry dictionaryEntry in (IEnumerable) mdxBuilder.MDXForParentMembers)
      {
        stringBuilder.Append("\n\n --========= PARENTS FOR ");
        stringBuilder.Append(dictionaryEntry.Key);
        stringBuilder.Append(" =========--\n");
        stringBuilder.Append(dictionaryEntry.Value);
      }
      // Children-count queries are listed only when IsChildrenCount() holds. Parent and highlight queries are
      // always listed.
      if (IsChildrenCount())
      {
        foreach (DictionaryEntry dictionaryEntry in (IEnumerable) mdxBuilder.MDXForChildrenCounts)
        {
          stringBuilder.Append("\n\n --========= CHILDREN COUNTS FOR ");
          stringBuilder.Append(dictionaryEntry.Key);
          stringBuilder.Append(" =========--\n");
          stringBuilder.Append(dictionaryEntry.Value);
        }
      }
      foreach (DictionaryEntry dictionaryEntry in (IEnumerable) mdxBuilder.MDXForHighlight)
      {
        stringBuilder.Append("\n\n --========= HIGHLIGHT FOR ");
        stringBuilder.Append(dictionaryEntry.Key);
        stringBuilder.Append(" =========--\n");
        stringBuilder.Append(dictionaryEntry.Value);
      }
      // A final newline ends the text after the last section.
      stringBuilder.Append("\n");
      return stringBuilder.ToString();
    }

    /// <summary>
    /// aState is a Pair. For a non-cell action, First is an OlapDataTree node; for a cell action,
    /// First is a ToolTipItem. Second is always the action. aCaptions receives the captions to
    /// display.
    /// </summary>
    protected override string ActionCoordinateGet(
      object aState,
      out System.Collections.Generic.List<string> aCaptions)
    {
      aCaptions = new System.Collections.Generic.List<string>();
      Pair pair = (Pair) aState;
      OlapActionObjectBase second = (OlapActionObjectBase) pair.Second;
      if (second.CoordinateType != OlapCoordinateType.octCell)
      {
        // Climbs from the node toward the root, stopping before the node without a parent. The
        // first regular node whose name occurs in the action's coordinate text adds its caption,
        // and the coordinate is returned unchanged. If no ancestor matches, the result is null.
        for (OlapDataTree first = (OlapDataTree) pair.First; first.Parent != null; first = first.Parent)
        {
          if (first.IsRegularNode && second.Coordinate.Contains(first.Name))
          {
            aCaptions.Add(first.Caption);
            return second.Coordinate;
          }
        }
        return null;
      }
      ToolTipItem toolTipItem = (ToolTipItem) pair.First;
      System.Collections.Generic.List<string> memberNames = new System.Collections.Generic.List<string>();
      System.Collections.Generic.List<string> hierarchyNames = new System.Collections.Generic.List<string>();
      // Both the left (row) tree and the top (column) tree contribute. An invisible tree is
      // skipped entirely.
      foreach (OlapDataTree itemTree in new OlapDataTree[2]
      {
        toolTipItem.ItemTreeLeft,
        toolTipItem.ItemTreeTop
      })
      {
        if (itemTree.Visible)
        {
          for (OlapDataTree node = itemTree; node.Parent != null; node = node.Parent)
          {
            // Climbing upward and inserting at index 0 puts ancestors before descendants. Within a
            // tree, the first node met for a hierarchy wins, which is the one nearest the leaf.
            // The top tree runs second, so its members end up before the left tree's members. A
            // hierarchy already taken from the left tree is skipped.
            if (node.IsRegularNode && !hierarchyNames.Contains(node.NameHierchy))
            {
              memberNames.Insert(0, node.Name);
              hierarchyNames.Insert(0, node.NameHierchy);
              // The measure member still goes into the coordinate, but its caption is left out;
              // the measure caption is added separately below.
              if (node.NameHierchy != "[Measures]")
                aCaptions.Insert(0, node.Caption);
            }
          }
        }
      }
      // The measure caption always comes first in aCaptions.
      aCaptions.Insert(0, toolTipItem.ItemData.MeasureCaption);
      MDXBuilder mdxBuilder = new MDXBuilder(this.Configuration.XmlDocument.DocumentElement.OuterXml, this.Measures.ConnectionInfo.ServerVersion);
      mdxBuilder.KeyRangeInfos = this.KeyRangeInfos;
      string tupleForAction = mdxBuilder.TupleForActionGet(true);
      // Member names are joined with ", ", and the builder's action tuple is appended after
      // another ", " when both parts are non-empty. For example, members "[A].[x]" and "[B].[y]"
      // with tuple "T" give "[A].[x], [B].[y], T".
      string coordinate = string.Join(", ", memberNames.ToArray());
      if (!string.IsNullOrEmpty(tupleForAction))
      {
        if (!string.IsNullOrEmpty(coordinate))
          coordinate += ", ";
        coordinate += tupleForAction;
      }
      return coordinate;
    }

    protected override void AllowedActionsApply()
    {
      // AllowedActions is a flag set. Without the advanced navigation flag, formatting, empty-row
      // and empty-column hiding, visual totals, navigation and chart properties are turned off,
      // and highlight rules become read-only.
      if ((MideLia.AllowedActions & DesignerAction.daAdvancedNavigation) != DesignerAction.daAdvancedNavigation)
      {
        this.Actions.Visible("Formatting", false);
        this.HighlightRulesReadOnly = true;
        this.ovChart.CanFormatting = false;
        this.ovChart.CanCollapseExpand = false;
        this.ovChart.Panel.IsHighlightViewMode = true;
        this.rcData.CanFormatting = false;
        this.grcRows.MeasuresFormattingCanChange = false;
        this.Actions.Visible("EmptyColumnsHide", false);
        this.Actions.Visible("EmptyRowsHide", false);
        this.Actions.Visible("VisualTotals", false);
        this.ovChart.CanNavigate = false;
        this.ovChart.Panel.CanMemberSelector = false;
        this.Actions.Visible("Items", false);
        this.Actions.Visible("ChartProperties", false);
      }
      // Without the structure change flag, every action that rearranges the layout is hidden. This
      // covers the show/hide-all designers, parameters, axis swap, sorting, filter, drag and drop
      // and drill-by.
      if ((MideLia.AllowedActions & DesignerAction.daStructureChange) != DesignerAction.daStructureChange)
      {
        this.Actions.Visible(ACTION_VIEV_ALL_SHOW, false);
        this.Actions.Visible(ACTION_VIEV_ALL_HIDE, false);
        this.Actions.Visible("Parameters", false);
        this.Actions.Visible("RowsColumns", false);
        this.Actions.Visible("RowColumnsSwap", false);
        this.Actions.Visible("Sorting", false);
        this.Actions.Visible("Filter", false);
        this.ovChart.Panel.CanDragAndDrop = false;
        this.ovChart.CanDrillBy = false;
        this.ovChart.Panel.CanSortFilter = false;
      }
      if (!MideLia.CalculationsAllowed)
        this.ovChart.CanCalculations = false;
      if (!MideLia.DrillthroughAllowed)
        this.ovChart.CanDrillthrough = false;
      if (!MideLia.OlapActionsAllowed)
        this.ovChart.CanOlapActions = false;
      if (!MideLia.WriteBackAllowed)
      {
        this.Actions.Visible("WriteMode", false);
        this.Actions.Visible("WriteModeAutoUpdate", false);
        // The chained assignment hides both write-mode menu items in one statement.
        this.MnuToolbarWriteModeAutoUpdate.Visibility = this.MnuToolbarWriteMode.Visibility = BarItemVisibility.Never;
        this.ovChart.Panel.CanWriteBack = false;
      }
      // The chart receives the whole export permission object, while each toolbar export action is
      // hidden separately per format.
      this.ovChart.CanExport = MideLia.ExportsAllowed;
      if (!MideLia.ExportsAllowed.WordAllowed)
        this.Actions.Visible("ExportToRTF", false);
      if (!MideLia.ExportsAllowed.Excel2000Allowed)
        this.Actions.Visible("ExportToExcel", false);
      if (!MideLia.ExportsAllowed.Excel2007Allowed)
        this.Actions.Visible("ExportToExcel2007", false);
      if (!MideLia.ExportsAllowed.OpenOfficeAllowed)
        this.Actions.Visible("ExportToODS", false);
      if (!MideLia.ExportsAllowed.PDFAllowed)
        this.Actions.Visible("ExportToPDF", false);
      if (!MideLia.ExportsAllowed.ImagesAllowed)
        this.Actions.Visible("ChartExportPNG", false);
      if (!MideLia.PrintAllowed)
      {
        this.Actions.Visible("Print", false);
        this.Actions.Visible("ChartPrint", false);
        this.ovChart.CanPrint = false;
      }
      // Chart actions are hidden when charting is disabled in the custom settings or charts are
      // not permitted. Either one is enough.
      if (!CustomSettings.ChartingEnabled || !MideLia.ChartsAllowed)
      {
        this.Actions.Visible("ChartProperties", false);
        this.Actions.Visible("ViewMode", false);
        this.MnuViewMode.Visibility = this.MnuViewModifyRibbon.Visibility = BarItemVisibility.Never;
      }
      if (MideLia.HideDesigners)
        ((IActionListener) this).ActionPerform(ACTION_VIEV_ALL_HIDE, null);
      // The chart asks this handler before offering hierarchy actions. The subscription is added
      // each time this method runs.
      this.ovChart.EventHierarchySelectionNotify += new EventHandlerHierarchySelectionNotify(this.OnEventHierarchySelectionNotify);
    }

    /// <summary>
    /// Hiding members and showing all children is allowed only for hierarchies that do not
    /// carry a multiple selection on rows or columns.
    /// </summary>
    private bool OnEventHierarchySelectionNotify(string aHierarchyName)
    {
      // MultipleSelectionHierarchiesGet is evaluated for rows and then for columns. The name must
      // be absent from both for the result to be true.
      return !MultipleSelectionHierarchiesGet(this.rcData.Rows.ItemControls).Contains(aHierarchyName) && !MultipleSelectionHierarchiesGet(this.rcData.Columns.ItemControls).Contains(aHierarchyName);
    }

    protected override void Dispose(bool aDisposing)
    {
      // RibbonControl1 is disposed only if it exists and is not already disposed.
      base.Dispose(aDisposing);
      if (this.RibbonControl1 != null && !this.RibbonControl1.IsDisposed)
        this.RibbonControl1.Dispose();
    }

    protected override OlapDragableContainer[] DragableContainersGet(bool aIsMeasure)
    {
      // The order is fixed: rows, columns, and then either the measures container (grcRows) or
      // grcColumns, depending on aIsMeasure.
      OlapDragableContainer[] olapDragableContainerArray = new OlapDragableContainer[3];
      olapDragableContainerArray[0] = this.rcData.Rows;
      olapDragableContainerArray[1] = this.rcData.Columns;
      olapDragableContainerArray[2] = aIsMeasure ? this.grcRows : this.grcColumns;
      return olapDragableContainerArray;
    }
  }
}
