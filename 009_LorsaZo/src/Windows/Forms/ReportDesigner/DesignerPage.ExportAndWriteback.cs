/*
 * Covers three jobs of the designer page: exporting the current pivot view to an Excel workbook,
 * writing one edited cell value back to the cube with an UPDATE CUBE statement, and building the
 * test tab pages that show configuration XML, metadata, the executed report, the MDX text and the
 * chart. The Excel export has the shape of a background-worker handler and takes its target path
 * from the event argument. The write-back stores its statement in the updateCubeAction field,
 * which the two worker handlers then execute or cancel, so that field must be set before either
 * handler runs. Two static helpers inspect a collection of dragable controls for hierarchies of
 * the Measure dimension. The remaining small members report the chart mode and a child-count flag,
 * and forward MDX view changes as a configuration-modified event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LorsaZo;
using LorsaZo.Utils;
using FormsFramework.Utils;
using FrameworkBase.Utils;
using OlapFormsFramework.Common;

using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.MDXEditor;
using OlapFramework.Data;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.MDX;
using OlapFramework.Utils;
using LorsaZo.Res;


namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class DesignerPage : ReportPageBase
    {
        /// <summary>
        /// Экспортирует сводную таблицу в EXCEL.
        /// </summary>
        /// <param name="worker">поток выполнения сборки отчета</param>
        /// <param name="e">Аргументы потока выполнения сборки отчета</param>
        private void ThreadExportToExcel2007(BackgroundWorkerEx worker, DoWorkEventArgs e)
        {
            // The caller passes the destination file path as the worker argument, so the argument
            // must be a string or this cast throws.
            string path = (string)e.Argument;

            // Holds the measures placed on the row area, keyed by ID for the exporter; every item
            // control there is cast to MeasuresDragableControl, and Dictionary.Add throws
            // ArgumentException if two measures share an ID.
            Dictionary<string, OlapMeasureObjectBase> measures = new Dictionary<string, OlapMeasureObjectBase>();
            foreach (MeasuresDragableControl measure in grcRows.ItemControls)
            {
                OlapMeasureObjectBase measureObject = (OlapMeasureObjectBase)measure.Item;
                measures.Add(measureObject.ID, measureObject);
            }
            ExportHierarchyCaptions exportHierarchyCaptions = new ExportHierarchyCaptions();

            // Context captions come from the grcColumns area with the flag set to true, while
            // column and row captions come from the data grid's own axes with the flag false, so
            // the workbook headers follow the layout currently shown.
            ColumnNamesFill(exportHierarchyCaptions.Context, grcColumns.ItemControls, true);
            ColumnNamesFill(exportHierarchyCaptions.Columns, rcData.Columns.ItemControls, false);
            ColumnNamesFill(exportHierarchyCaptions.Rows, rcData.Rows.ItemControls, false);
            // When a measure is chosen for editing, it is added to the context captions under the
            // localized Measures label.
            if (MeasureToModify != null)
            {
                exportHierarchyCaptions.Context.Add(StringGet("DesignerPage_PageDescription_Measures"), MeasureToModify.Caption);
            }

            // The exporter receives the chart's export data, the page Tag as a string, its Text
            // and the active user name; the using block disposes it even when Export throws.
            using (OpenXmlExcelExporter exporter = new OpenXmlExcelExporter(path, ovChart.ExportDataGet(), (string)Tag, Text, MideLia.ActiveUserName, measures, exportHierarchyCaptions))
            {
                exporter.Export();
            }
        }


        /// <summary>
        /// Returns true as soon as any rows/columns or set control in the collection resolves to a
        /// hierarchy whose parent dimension has type Measure; other control kinds are skipped, and
        /// an empty collection gives false.
        /// </summary>
        private static bool IsOnlyDimensionAllowsBuildAndExport(ICollection cntrls)
        {
            foreach (OlapDragableControl ctrl in cntrls)
            {
                if (ctrl is RowsColumnsDragableControl || ctrl is SetDragableControl)
                {
                    OlapDimensionObjectBase dimension = (OlapDimensionObjectBase)ControlHierarchyGet(ctrl).ParentObject;
                    if (dimension != null && dimension.DimensionType == OlapDimensionTypeEnum.Measure)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Извлекает иерархию значений из набора узлов.
        /// </summary>
        private static OlapHierarchyObjectBase ValueHierarchyExtract(ICollection cntrls, out bool measureExists, out bool multiMeasure)
        {
            // result keeps the last hierarchy found on the Measure dimension, and i counts the
            // axis controls seen; a hierarchy is returned only when exactly one control was
            // counted and a Measure hierarchy was found.
            OlapHierarchyObjectBase result = null;
            measureExists = false;

            multiMeasure = false;
            int i = 0;

            // Each rows/columns or set control adds one to the count and sets measureExists,
            // whatever its dimension; the first MeasuresDragableControl only sets multiMeasure,
            // and every later one also adds to the count.
            foreach (OlapDragableControl cntrl in cntrls)
            {
                if (cntrl is RowsColumnsDragableControl || cntrl is SetDragableControl)
                {
                    OlapHierarchyObjectBase hierarchy = ControlHierarchyGet(cntrl);
                    OlapDimensionObjectBase dimension = (OlapDimensionObjectBase)hierarchy.ParentObject;
                    if (dimension != null && dimension.DimensionType == OlapDimensionTypeEnum.Measure)
                    {
                        result = hierarchy;
                    }
                    measureExists = true;
                    i++;
                }
                else if (cntrl is MeasuresDragableControl)
                {
                    if (multiMeasure)
                    {
                        i++;
                    }
                    multiMeasure = true;
                }
            }

            // Example: one set control on the Measure dimension plus one MeasuresDragableControl
            // gives i = 1 and returns that hierarchy; a second MeasuresDragableControl makes i = 2
            // and the result null, and a single control whose dimension is not Measure also gives
            // null.
            if (i == 1 && result != null)
                return result;
            return null;
        }

        /// <summary>
        /// Записывает значение в ячейку куба запросом UPDATE CUBE.
        /// </summary>
        /// <param name="toolTip">тултип</param>
        /// <param name="value">значение</param>
        private bool DefineCellValue(ToolTipItem toolTip, object value)
        {
            bool result = false;
            // Pending window messages are processed before the wait cursor is shown; the finally
            // block restores the previous cursor on every exit, including the early returns.
            Application.DoEvents();
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                DoWorkEventHandlerEx checkWorker = null;
                
                // The builder is created from the current configuration XML and the server
                // version, and with KeyRangeInfos applied it produces the extra tuple part that is
                // appended to the coordinates taken from the tooltip.
                MDXBuilder builder = new MDXBuilder(Configuration.XmlDocument.DocumentElement.OuterXml, Measures.ConnectionInfo.ServerVersion);
                builder.KeyRangeInfos = KeyRangeInfos;
                string tupleFromCalculations = builder.TupleForUpdateCubeGet();
                // When that tuple contains calculated members, the write is refused with a
                // warning, and no query is built or sent.
                if (CalculatedMembersExists(tupleFromCalculations))
                {
                    AdvancedMessageBox.Show(this, ResourceUtils.StringGet(ReportPageBase_Drillthrough_CalculatedMember, ResourceAssembly), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                
                List<string> names = new List<string>();
                List<string> nameHierarchies = new List<string>();

                // The left (row) tree is walked first and the top (column) tree second; a tree
                // that is not visible contributes no coordinates.
                foreach (OlapDataTree tree in new OlapDataTree[] {toolTip.ItemTreeLeft, toolTip.ItemTreeTop})
                {
                    if (tree.Visible)
                    {
                        // The walk starts at the tooltip's node and climbs toward the root,
                        // stopping before the node that has no parent, so the root itself is never
                        // added.
                        for (OlapDataTree node = tree; node.Parent != null; node = node.Parent)
                        {
                            // Inserting at index 0 while climbing puts the names in root-to-leaf
                            // order, and a hierarchy already in the list is skipped, so the
                            // deepest node of each hierarchy wins. Example: left path root > A
                            // (h1) > B (h2) and top path root > C (h3) give B, then A, B, then C,
                            // A, B, because the top tree also inserts at the front.
                            if (node.IsRegularNode && !nameHierarchies.Contains(node.NameHierchy))
                            {
                                names.Insert(0, node.Name);
                                nameHierarchies.Insert(0, node.NameHierchy);
                            }
                        }
                    }
                }

                // The statement is UPDATE CUBE followed by the builder's cube name and SET, then a
                // line break and (names, tuple)=value USE_EQUAL_ALLOCATION; with names X and Y,
                // tuple T and value 1.5, the second line reads (X,Y,T)=1.5 USE_EQUAL_ALLOCATION.
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("UPDATE CUBE {0} ", builder.CubeWithBrackets);
                sb.AppendLine("SET");
                if (names.Count > 0)
                {
                    sb.Append("(");
                    sb.Append(string.Join(",", names.ToArray()));
                }

                if (!string.IsNullOrEmpty(tupleFromCalculations))
                {
                    // The separator depends on whether names were written: a comma continues the
                    // tuple already opened, and otherwise the tuple is opened here.
                    sb.AppendFormat("{0}{1})", names.Count > 0 ? "," : "(", tupleFromCalculations);
                }
                else
                {
                    sb.Append(")");
                }

                // The invariant culture keeps the decimal separator a dot whatever the user's
                // regional settings are, so a double 1.5 is sent as 1.5 and not as 1,5.
                sb.AppendFormat("={0} USE_EQUAL_ALLOCATION", Convert.ToString(value, CultureInfo.InvariantCulture));
                // The action is kept in a field because the worker handlers below read it, so it
                // must be assigned before ThreadExecute starts them.
                updateCubeAction = new UpdateCubeAction(Measures.ConnectionInfo, Measures.Database) { UpdateCubeQuery = sb.ToString() };

                // When this run returns false, a second run that shows the localized cancel
                // message executes ThreadWaitExecuteDoWork, which cancels the action and waits for
                // it to stop, and the method then reports failure.
                if (!ThreadExecute(new DoWorkEventHandlerEx(ThreadExecuteDoWork), null, true))
                {
                    string message = StringGet("DesignerPage_MSG_CancelRequest");
                    if (checkWorker == null)
                        checkWorker = new DoWorkEventHandlerEx(ThreadWaitExecuteDoWork);
                    ThreadExecute(message, checkWorker, null, false);
                    return false;
                }
                result = true;
            }

            catch (Exception exc)
            {
                // Errors show the innermost exception of the chain under the localized update-cube
                // error text, and the method returns false.
                AdvancedMessageBox.Show(this, new string[] {StringGet("DesignerPage_MSG_UpdateCubeError"),
                        ExceptionUtils.ToStringConditional(ExceptionUtils.InnermostFind(exc))}, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
            
            return result;
        }
        
        /// <summary>The UPDATE CUBE statement DefineCellValue runs on a worker thread.</summary>
        private UpdateCubeAction updateCubeAction;

        /// <summary>Runs updateCubeAction and waits for it; a failure of the action is rethrown here.</summary>
        private void ThreadExecuteDoWork(BackgroundWorkerEx aWorker, DoWorkEventArgs aEventArgs)
        {
            // Execute starts the action and WaitForFinish blocks this worker until it ends; an
            // exception captured on the action's own thread is rethrown here, so it surfaces on
            // the worker's thread.
            updateCubeAction.Execute();
            updateCubeAction.WaitForFinish();
            if (updateCubeAction.ExecutionThreadException != null)
                throw updateCubeAction.ExecutionThreadException;
        }

        /// <summary>Cancels updateCubeAction (rolling back its transaction) and waits until it has stopped.</summary>
        private void ThreadWaitExecuteDoWork(BackgroundWorkerEx aWorker, DoWorkEventArgs aEventArgs)
        {
            // Cancel is followed by WaitForFinish, so the handler returns only after the action
            // has stopped.
            updateCubeAction.Cancel();
            updateCubeAction.WaitForFinish();
        }

        /// <summary>
        /// Будем ли мы применять старый тип отчета (графики) или полнофункциональный
        /// </summary>
        /// <returns></returns>
        private bool IsChartOrOldAlgorithmUsed()
        {
            // Tests the bit with value 2 of the visualization mode, and is true only when charts
            // are allowed, charting is enabled in the custom settings and that bit is set; for
            // example, mode 3 gives 3 & 2 = 2 and true, and mode 1 gives 0 and false.
            return MideLia.ChartsAllowed && CustomSettings.ChartingEnabled && (((int)ovChart.VisualizationMode & 2) == 2);
        }

        private static bool IsChildrenCount()
        {
            // Forwards the MideLia child-count setting unchanged.
            return MideLia.IsChildrenCount;
        }

        private void MDXViewChanged(object sender, EventArgs e)
        {
            // Any change in the MDX view is reported as a modified configuration to listeners of
            // the test MDX property event.
            EventTestMDXPropertyChangedRaise(TestMDXProperty.tmpConfigurationModified);
        }

        #region Methods - InitializeComponent

        /// <summary>
        /// Builds the five test tabs by hand in designer style: configuration XML with an Apply
        /// button, read-only metadata, report and MDX views, and a tab that hosts ovChart, which is
        /// the tab selected at start.
        /// </summary>
        private void CreateTestMDXTabPages()
        {
            this.TabControl = new FormsFramework.Windows.Forms.AdvancedTabControl();
            this.TabConfiguration = new FormsFramework.Windows.Forms.AdvancedTabPage();
            AdvancedPanel advancedPanel1 = new AdvancedPanel();
            AdvancedButton advancedButton1 = new AdvancedButton();
            this.XmlEditor = new FormsFramework.Windows.Forms.Editors.XmlEditor();
            this.TabMetadata = new FormsFramework.Windows.Forms.AdvancedTabPage();
            this.XmlEditorMetadataMDX = new FormsFramework.Windows.Forms.Editors.XmlEditor();
            this.TabReport = new FormsFramework.Windows.Forms.AdvancedTabPage();
            this.XmlEditorFilter = new FormsFramework.Windows.Forms.Editors.XmlEditor();
            this.TabMDX = new FormsFramework.Windows.Forms.AdvancedTabPage();
            this.MdxEditor = new OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor();
            this.TabHtml = new FormsFramework.Windows.Forms.AdvancedTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            // Layout of the tab control and of each page is suspended while children are added and
            // is resumed in matching calls at the end, so that layout is not recomputed for every
            // added control.
            this.TabControl.SuspendLayout();
            this.TabConfiguration.SuspendLayout();
            advancedPanel1.SuspendLayout();
            this.TabMetadata.SuspendLayout();
            this.TabReport.SuspendLayout();
            this.TabMDX.SuspendLayout();
            this.TabHtml.SuspendLayout();
            this.TabControl.Controls.Add(this.TabConfiguration);
            this.TabControl.Controls.Add(this.TabMetadata);
            this.TabControl.Controls.Add(this.TabReport);
            this.TabControl.Controls.Add(this.TabMDX);
            this.TabControl.Controls.Add(this.TabHtml);
            // 
            // TabControl
            // 
            this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.TabControl.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.TabControl.Location = new System.Drawing.Point(154, 88);
            this.TabControl.Name = "advancedTabControl1";
            this.TabControl.SelectedTabPage = this.TabHtml;
            this.TabControl.ShowTabHeader = FormsFramework.TabHeaderShow.Default;
            this.TabControl.Size = new System.Drawing.Size(489, 354);
            this.TabControl.TabPages.AddRange(new FormsFramework.Windows.Forms.AdvancedTabPage[] {
            this.TabConfiguration,
            this.TabMetadata,
            this.TabReport,
            this.TabMDX,
            this.TabHtml});
            this.TabControl.Text = "TestMDX";
            this.TabControl.Visible = true;
            // 
            // TabConfiguration
            // 
            this.TabConfiguration.Controls.Add(this.XmlEditor);
            this.TabConfiguration.Controls.Add(advancedPanel1);
            this.TabConfiguration.Name = "xtraTabPage1";
            this.TabConfiguration.Size = new System.Drawing.Size(485, 328);
            this.TabConfiguration.ResourceID = "Common_TestMDXPage1_Text";
            // 
            // advancedButton1
            // 
            advancedButton1.Location = new System.Drawing.Point(12, 0);
            advancedButton1.Size = new System.Drawing.Size(100, 25);
            advancedButton1.Text = "Apply";
            // Apply reloads the page settings from the XML currently in the configuration editor;
            // that editor is the only one not set ReadOnly, so it is the only place where the
            // configuration can be edited here.
            advancedButton1.Click += delegate
            {
                SettingsLoad(XmlEditor.Text);
            };
            // 
            // advancedPanel1
            // 
            advancedPanel1.Dock = DockStyle.Bottom;
            advancedPanel1.Size = new Size(485, 25);
            advancedPanel1.Controls.Add(advancedButton1);
            // 
            // XmlEditor
            // 
            this.XmlEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.XmlEditor.Location = new System.Drawing.Point(0, 0);
            this.XmlEditor.Name = "_memoModified";
            this.XmlEditor.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.XmlEditor.Size = new System.Drawing.Size(485, 328);
            // 
            // TabMetadata
            // 
            this.TabMetadata.Controls.Add(this.XmlEditorMetadataMDX);
            this.TabMetadata.Name = "xtraTabPage2";
            this.TabMetadata.Size = new System.Drawing.Size(485, 328);
            this.TabMetadata.ResourceID = "Common_TestMDXPage2_Text";
            // 
            // XmlEditorMetadataMDX
            // 
            this.XmlEditorMetadataMDX.Dock = System.Windows.Forms.DockStyle.Fill;
            this.XmlEditorMetadataMDX.Location = new System.Drawing.Point(0, 0);
            this.XmlEditorMetadataMDX.Name = "_memoSaved";
            this.XmlEditorMetadataMDX.ReadOnly = true;
            this.XmlEditorMetadataMDX.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.XmlEditorMetadataMDX.Size = new System.Drawing.Size(485, 328);
            // 
            // TabReport
            // 
            this.TabReport.Controls.Add(this.XmlEditorFilter);
            this.TabReport.Name = "xtraTabPage3";
            this.TabReport.Size = new System.Drawing.Size(485, 328);
            this.TabReport.ResourceID = "Common_TestMDXPage3_Text";
            // 
            // XmlEditorFilter
            // 
            this.XmlEditorFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.XmlEditorFilter.Location = new System.Drawing.Point(0, 0);
            this.XmlEditorFilter.Name = "_memoExecuted";
            this.XmlEditorFilter.ReadOnly = true;
            this.XmlEditorFilter.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
            this.XmlEditorFilter.Size = new System.Drawing.Size(485, 328);
            // 
            // TabMDX
            // 
            this.TabMDX.Controls.Add(this.MdxEditor);
            this.TabMDX.Name = "xtraTabPage4";
            this.TabMDX.Size = new System.Drawing.Size(485, 328);
            this.TabMDX.ResourceID = "Common_TestMDXPage4_Text";
            // 
            // MdxEditor
            // 
            this.MdxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MdxEditor.Location = new System.Drawing.Point(0, 0);
            this.MdxEditor.Name = "_richMDX";
            this.MdxEditor.ReadOnly = true;
            this.MdxEditor.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
            this.MdxEditor.Size = new System.Drawing.Size(485, 328);
            // 
            // TabHtml
            // 
            this.TabHtml.Controls.Add(this.ovChart);
            this.TabHtml.Name = "xtraTabPage5";
            this.TabHtml.Size = new System.Drawing.Size(485, 328);
            this.TabHtml.ResourceID = "DesignerPage_xtraTabPage5_Text";
            // 
            // DesignerPage
            // 
            this.Controls.Add(this.TabControl);
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            // ResumeLayout(false) re-enables layout without forcing an immediate pass; the tab
            // control has already been added to the page, so it is laid out together with the
            // page.
            this.TabControl.ResumeLayout(false);
            this.TabConfiguration.ResumeLayout(false);
            advancedPanel1.ResumeLayout(false);
            this.TabMetadata.ResumeLayout(false);
            this.TabReport.ResumeLayout(false);
            this.TabMDX.ResumeLayout(false);
            this.TabHtml.ResumeLayout(false);
        }

        #endregion
    }
}
