/*
 * Handles the tree map page's node context menu, keeps the panels and options in step with the
 * page's actions, and feeds level and measure choices into the tree map control. Menu names either
 * go to ActionPerform on the page or designer, or resolve the clicked member's level control and
 * drive drill, hide and show operations. AvailabilityUpdate turns action visibility into panel
 * layout and writes changed flags back to TreeMapPageOptions. TreeDataUpdate gathers dragged
 * levels and the chosen size, color and text measures, initialises the tree map, then copies its
 * colour range back to the parameter control. A five-page tab set of XML and MDX editors is
 * refreshed from configuration property-change events.
 */
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Text;

using FrameworkBase.Log;
using FrameworkBase.Utils;
using FormsFramework.Common.Actions;

using OlapFramework.Olap.Metadata;
using OlapFramework.Data;

using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.TreeMap;

using LorsaZo.Service;
using LorsaZo.Business.Settings;
using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
	public partial class TreeMapPage : ReportPageBase, IDesignerPage, IUpdatable, IActionListener
	{
		#region Events

		/// <summary>
		/// Event handling performing of a context
		/// </summary>
		/// <param name="sender"><see cref="OlapFramework.Data.OlapTreeMapTree"/> object</param>
		/// <param name="args">Name of the selected action</param>
		private void Olap_TreeMap_nodeMenuActionString(OlapTreeMapTree sender, object args, object sePa)
		{
			// Maps a context menu name to a page action; most forward the clicked node and the
			// extra argument as a Pair, while export, print and highlight pass no argument.
			// DrillByOnNewPage goes to the designer's listener, not this page.
			if (args.Equals("DrillBy"))
			{
				//performs the DrillBy action
				((IActionListener)this).ActionPerform("DrillBy", new System.Web.UI.Pair(sender, sePa));
			}
			else if (args.Equals("DrillByOnNewPage"))
			{
				((IActionListener)this.Designer).ActionPerform("DrillBy", new System.Web.UI.Pair(sender, sePa));
			}
			else if (args.Equals("Drillthrough"))
			{
				//performs the OnDrillthrough action
				((IActionListener)this).ActionPerform("Drilthrough", new System.Web.UI.Pair(sender, sePa));
			}
			else if (args.Equals("ExportToPNG"))
			{
				//performs the ExportToPNG action
				((IActionListener)this).ActionPerform("ExportPNG", null);
			}
			else if (args.Equals("Print"))
			{
				//performs the PrintChart action
				((IActionListener)this).ActionPerform("Print", null);
			}
			else if (args.Equals("DrillthroughAction"))
			{
				((IActionListener)this).ActionPerform(ACTION_OLAP_ACTION, new System.Web.UI.Pair(sender, sePa));
			}
			else if (args.Equals("Highlight"))
			{
				//performs the Highlight action
				((IActionListener)this).ActionPerform("Highlight", null);
			}
			else if (args.Equals("Format"))
			{
				((IActionListener)this).ActionPerform("Format", sePa);
			}
			else
			{
				// Any name not matched above reaches this branch, so the clicked node must have a
				// MemberItem; its level control is looked up by level name in the levels container
				// before the member-level commands run.
				OlapDragableXmlControl level = ControlGet(tmuc_TreeMapData.OdcLevels, sender.MemberItem.LevelName);
				if (args.Equals("DrillUp"))
				{
					DrillUpDownPerform(level, sender.MemberItem.UniqueName, true);
				}
				else if (args.Equals("DrillDown"))
				{
					DrillUpDownPerform(level, sender.MemberItem.UniqueName, false);
				}
				else if (args.Equals("HideItem"))
				{
					HideItemPerform(level, sender.MemberItem.UniqueName);
				}
				else if (args.Equals("HideSiblings"))
				{
					// Walks from the clicked node up through its parents until a node without a
					// MemberItem, looking for a member of the same hierarchy at a smaller level
					// number. The clicked node never matches itself because its level number is
					// not smaller than its own.
					bool parentHidden = false;
					OlapTreeMapTree tree = sender;
					while (tree.MemberItem != null)
					{
						if (tree.MemberItem.Hierarchy == sender.MemberItem.Hierarchy
							&& tree.MemberItem.LevelNumber < sender.MemberItem.LevelNumber)
						{
							parentHidden = true;
							break;
						}
						tree = tree.Parent;
					}
					// The last argument is true only when no such ancestor exists; for example, a
					// level 2 Date member under a level 1 Date member passes false.
					SiblingsHidePerform(level, sender.MemberItem.UniqueName, !parentHidden);
				}
				else if (args.Equals("ShowSiblings"))
				{
					SiblingsShowPerform(level, sender.MemberItem.UniqueName, sender.MemberItem.LevelNumber);
				}
			}
		}
		/// <summary>
		/// Returns true when no Hierarchy element with the given ID is found among the level
		/// controls; otherwise true only when its SelectionKind attribute is "skTree". Controls
		/// without XML configuration are skipped.
		/// </summary>
		private bool IsTreeExpanded(string id)
		{
			IXmlConfiguration configure = null;
			foreach (IXmlConfiguration config in this.tmuc_TreeMapData.OdcLevels.ItemControls)
			{
				if (config.XmlConfiguration != null)
				{
					if ((config.XmlConfiguration.Name == "Hierarchy")
						&& (config.XmlConfiguration.Attributes["ID"] != null)
						&& (config.XmlConfiguration.Attributes["ID"].Value == id))
					{
						configure = config;
						break;
					}
				}
			}
			if (configure == null)
			{
				return true;
			}
			return configure.XmlConfiguration.Attributes["SelectionKind"].Value == "skTree";
		}
		/// <summary>
		/// Adds nothing when the collection is empty. Otherwise it joins the item captions with ",
		/// " and stores the text on the last pass, so captions A and B give the value "A, B". Every
		/// element must be an OlapDragableControl for the loop cast.
		/// </summary>
		private static void DescribeSegmentAppend(LorsaZo.Windows.Forms.Description.DescriptionSegment segment, string name, ICollection controls)
		{
			if (controls.Count > 0)
			{
				LorsaZo.Windows.Forms.Description.SegmentItem segmentItemNew1 = new LorsaZo.Windows.Forms.Description.SegmentItem();

				segmentItemNew1.Name = name;
				segmentItemNew1.LocalizableType = LorsaZo.Windows.Forms.Description.LocalizableType.ltName;
				
				StringBuilder builder = new StringBuilder();
				int idx = 1;
				foreach (OlapDragableControl ctrl in controls)
				{
					if (builder.Length > 0)
					{
						builder.Append(", ");
					}
					builder.Append(ctrl.Item.Caption);
					if (idx == controls.Count)
					{
						segmentItemNew1.Value = builder.ToString();
					}
					idx++;
				}

				segment.Items.Add(segmentItemNew1);
			}
		}
		/// <summary>
		/// Visible combines the panel's own VisibleInternal flag, CanChangeStructure and the
		/// visibility of the matching action; the levels tab page only ever loses visibility here
		/// because of the &amp;=.
		/// </summary>
		private void AvailabilityUpdate()
		{
			advancedGroupControl.Visible = advancedGroupControl.VisibleInternal && CanChangeStructure && Actions["Items"].Visible;
			panelTreeMap.Visible = panelTreeMap.VisibleInternal && CanChangeStructure && Actions["Parameters"].Visible;
			atp_TreeMapData.PageVisible &= Actions["RowsColumns"].Visible;

			// The splitter is needed only when both panels show; with the advanced group hidden,
			// the parameters panel fills the space instead of docking at the bottom.
			splitterControl.Visible = advancedGroupControl.VisibleInternal && panelTreeMap.VisibleInternal;
			panelTreeMap.Dock = advancedGroupControl.VisibleInternal ? DockStyle.Bottom : DockStyle.Fill;

			panelData.Visible = splitterControlPage.Visible = advancedGroupControl.VisibleInternal || panelTreeMap.VisibleInternal;
			advancedTabControl.Visible = atp_TreeMapData.PageVisible;

			// Hide-all is enabled while any of the three areas is shown; show-all is enabled while
			// at least one area is hidden and its action is visible.
			Actions.Enable(ACTION_VIEV_ALL_HIDE, (panelTreeMap.VisibleInternal || advancedGroupControl.VisibleInternal || atp_TreeMapData.PageVisible));
			Actions.Enable(ACTION_VIEV_ALL_SHOW, (panelTreeMap.VisibleInternal == false && Actions["Parameters"].Visible) || (advancedGroupControl.VisibleInternal == false && Actions["Items"].Visible) || (atp_TreeMapData.PageVisible == false && Actions["RowsColumns"].Visible));

			// Action selections are set from the current visibility first, so the option checks
			// below compare the options against that state.
			Actions.Selected("Items", advancedGroupControl.VisibleInternal);
			Actions.Selected("Parameters", panelTreeMap.VisibleInternal);
			Actions.Selected("RowsColumns", atp_TreeMapData.PageVisible);

			// An option is written only when its action is visible and the value differs, and the
			// options-changed event is raised at most once for all three.
			TreeMapPageOptions options = (TreeMapPageOptions)ReportPage.Options;
			bool isOptionsChanged = false;
			if (Actions["Items"].Visible && options.ShowContext != Actions["Items"].Selected)
			{
				options.ShowContext = Actions["Items"].Selected;
				isOptionsChanged = true;
			}
			if (Actions["Parameters"].Visible && options.ShowParameters != Actions["Parameters"].Selected)
			{
				options.ShowParameters = Actions["Parameters"].Selected;
				isOptionsChanged = true;
			}
			if (Actions["RowsColumns"].Visible && options.ShowLevels != Actions["RowsColumns"].Selected)
			{
				options.ShowLevels = Actions["RowsColumns"].Selected;
				isOptionsChanged = true;
			}
			if (isOptionsChanged)
			{
				EventOptionsChangedRaise();
			}
		}
		/// <summary>
		/// Climbs from the given node through its parents until a member's level name equals the
		/// level ID; it returns null once a node without a MemberItem is reached. The while loop
		/// never runs more than one pass, since each pass either returns or recurses.
		/// </summary>
		private static OlapTreeMapTree SearchLevelTree(OlapTreeMapTree treeMap, OlapLevelObjectBase level)
		{
			while (treeMap.MemberItem != null)
			{
				string memberLevelName = treeMap.MemberItem.LevelName;
				if (memberLevelName == level.ID)
				{
					return treeMap;
				}
				else
				{
					return SearchLevelTree(treeMap.Parent, level);
				}
			}
			return null;
		}
		/// <summary>
		/// The loop runs exactly once because of the final break.
		/// </summary>
		private void TreeDataUpdate(OlapTreeMapTree olapTreeMapTree)
		{
			Dictionary<string, string> dictionaryNames = new Dictionary<string, string>();
			while (true)
			{
				// Dictionary.Add throws if two dragged levels share an ID, so the list is expected
				// to hold distinct IDs.
				foreach (OlapLevelObjectBase level in DragedLevelsGet())
				{
					dictionaryNames.Add(level.ID, level.Caption);
				}
				List<string> measureIDs;
				List<string> measureCaptions;
				UniqueIDsGet(out measureIDs, out measureCaptions);
				olapTreeMap.DataInit(olapTreeMapTree, tmpuc_TreeMapParameters.Gradient, dictionaryNames, measureIDs, measureCaptions, null, null, null, tmuc_TreeMapData.GroupCount, MDXBuilderMeasuresGet(true), MDXBuilderMeasuresGet(false), false);

				// MinColor and MaxColor are read only after DataInit, which passes the min and max
				// to the parameter control.
				tmpuc_TreeMapParameters.ColorMeasureMin = olapTreeMap.MinColor;
				tmpuc_TreeMapParameters.ColorMeasureMax = olapTreeMap.MaxColor;
				break;
			}
		}
		/// <summary>
		/// Builds parallel ID and caption lists: slot 0 is the size measure and slot 1 is the color
		/// measure, each the first item or null when empty, followed by every text measure. For
		/// example size M1, no color and text T1, T2 give [M1, null, T1, T2].
		/// </summary>
		private void UniqueIDsGet(out List<string> measureIDs, out List<string> measureCaptions)
		{
			while (true)
			{
				measureCaptions = new List<string>();
				measureIDs = new List<string>();
				bool haveFounded;
				OlapDragableContainer[] containers = new OlapDragableContainer[] { this.tmpuc_TreeMapParameters.OdcSize, this.tmpuc_TreeMapParameters.OdcColor, this.tmpuc_TreeMapParameters.OdcText };
				foreach (OlapDragableContainer dataItems in containers)
				{
					haveFounded = false;
					foreach (DesignerMeasureObject measure in dataItems.Items)
					{
						measureIDs.Add(measure.ID);
						measureCaptions.Add(measure.Caption);
						haveFounded = true;
						// Only the text container may add more than one measure; size and color
						// stop after their first item.
						if (!object.ReferenceEquals(dataItems, tmpuc_TreeMapParameters.OdcText))
						{
							break;
						}
					}
					// Size and color always take one slot so later positions stay fixed, while an
					// empty text container adds none.
					if (!haveFounded && !object.ReferenceEquals(dataItems, tmpuc_TreeMapParameters.OdcText))
					{
						measureIDs.Add(null);
						measureCaptions.Add(null);
					}
				}
				break;
			}
		}

		/// <summary>
		/// Loads the hand-edited XML from the first tab back into the page settings.
		/// </summary>
		private void _buttonModifyXml_Click(object sender, EventArgs e)
		{
			SettingsLoad(xmlEditorData.Text);
		}

		/// <summary>
		/// Builds a tab control with five pages: editable XML with an Apply button, three read-only
		/// views for saved settings, executed configuration and MDX, and a page holding the tree
		/// map itself, which opens selected.
		/// </summary>
		private void InitializeMdxAcceptContextMenu()
		{
			this.atc_Data = new FormsFramework.Windows.Forms.AdvancedTabControl();
			this.atp_TreeMapParameters = new FormsFramework.Windows.Forms.AdvancedTabPage();
			AdvancedPanel panel = new AdvancedPanel();
			AdvancedButton button1 = new AdvancedButton();
			this.xmlEditorData = new FormsFramework.Windows.Forms.Editors.XmlEditor();
			this.atp_TreeMap = new FormsFramework.Windows.Forms.AdvancedTabPage();
			this.xmlEditorDesign = new FormsFramework.Windows.Forms.Editors.XmlEditor();
			this.atp_ShowMDXData = new FormsFramework.Windows.Forms.AdvancedTabPage();
			this.xmlEditorParameters = new FormsFramework.Windows.Forms.Editors.XmlEditor();
			this.atp_MDX = new FormsFramework.Windows.Forms.AdvancedTabPage();
			this.mdxEditor = new OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor();
			this.atp_ShowMDXDesign = new FormsFramework.Windows.Forms.AdvancedTabPage();
			((System.ComponentModel.ISupportInitialize)(this.atc_Data)).BeginInit();
			// Layout stays suspended on the tab control, pages and button panel while they are
			// filled, and is resumed at the end without forcing an immediate layout.
			this.atc_Data.SuspendLayout();
			this.atp_TreeMapParameters.SuspendLayout();
			panel.SuspendLayout();
			this.atp_TreeMap.SuspendLayout();
			this.atp_ShowMDXData.SuspendLayout();
			this.atp_MDX.SuspendLayout();
			this.atp_ShowMDXDesign.SuspendLayout();
			// 
			// atc_Data
			// 
			this.atc_Data.Controls.Add(this.atp_TreeMapParameters);
			this.atc_Data.Controls.Add(this.atp_TreeMap);
			this.atc_Data.Controls.Add(this.atp_ShowMDXData);
			this.atc_Data.Controls.Add(this.atp_MDX);
			this.atc_Data.Controls.Add(this.atp_ShowMDXDesign);
			this.atc_Data.Dock = System.Windows.Forms.DockStyle.Fill;
			this.atc_Data.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.atc_Data.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.atc_Data.Location = new System.Drawing.Point(154, 88);
			this.atc_Data.Name = "advancedTabControl1";
			this.atc_Data.SelectedTabPage = this.atp_ShowMDXDesign;
			this.atc_Data.ShowTabHeader = FormsFramework.TabHeaderShow.True;
			this.atc_Data.Size = new System.Drawing.Size(489, 354);
			this.atc_Data.TabPages.AddRange(new FormsFramework.Windows.Forms.AdvancedTabPage[] {
            this.atp_TreeMapParameters,
			this.atp_TreeMap,
			this.atp_ShowMDXData,
			this.atp_MDX,
			this.atp_ShowMDXDesign});
			this.atc_Data.Text = "TestMDX";
			this.atc_Data.Visible = true;
			// 
			// xtraTabPage1
			// 
			this.atp_TreeMapParameters.Controls.Add(panel);
			this.atp_TreeMapParameters.Controls.Add(this.xmlEditorData);
			this.atp_TreeMapParameters.Name = "xtraTabPage1";
			this.atp_TreeMapParameters.Size = new System.Drawing.Size(485, 328);
			this.atp_TreeMapParameters.ResourceID = "Common_TestMDXPage1_Text";
			this.atp_TreeMapParameters.ResourceID = "Common_TestMDXPage1_Text";
			// 
			// button1
			// 
			button1.Location = new System.Drawing.Point(12, 0);
			button1.Size = new System.Drawing.Size(100, 25);
			button1.Text = "Apply";
			// Apply sends the editor text to SettingsLoad through _buttonModifyXml_Click.
			button1.Click += new System.EventHandler(this._buttonModifyXml_Click);
			// 
			// panel
			//
			panel.Dock = DockStyle.Bottom;
			panel.Size = new System.Drawing.Size(485, 25);
			panel.Controls.Add(button1);
			// 
			// _memoModified
			// 
			this.xmlEditorData.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xmlEditorData.Location = new System.Drawing.Point(0, 0);
			this.xmlEditorData.Name = "_memoModified";
			this.xmlEditorData.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.xmlEditorData.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage2
			// 
			this.atp_TreeMap.Controls.Add(this.xmlEditorDesign);
			this.atp_TreeMap.Name = "xtraTabPage2";
			this.atp_TreeMap.Size = new System.Drawing.Size(485, 328);
			this.atp_TreeMap.ResourceID = "Common_TestMDXPage2_Text";
			// 
			// _memoSaved
			// 
			this.xmlEditorDesign.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xmlEditorDesign.Location = new System.Drawing.Point(0, 0);
			this.xmlEditorDesign.Name = "_memoSaved";
			this.xmlEditorDesign.ReadOnly = true;
			this.xmlEditorDesign.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.xmlEditorDesign.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage3
			// 
			this.atp_ShowMDXData.Controls.Add(this.xmlEditorParameters);
			this.atp_ShowMDXData.Name = "xtraTabPage3";
			this.atp_ShowMDXData.Size = new System.Drawing.Size(485, 328);
			this.atp_ShowMDXData.ResourceID = "Common_TestMDXPage3_Text";
			// 
			// _memoExecuted
			// 
			this.xmlEditorParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xmlEditorParameters.Location = new System.Drawing.Point(0, 0);
			this.xmlEditorParameters.Name = "_memoExecuted";
			this.xmlEditorParameters.ReadOnly = true;
			this.xmlEditorParameters.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.xmlEditorParameters.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage4
			// 
			this.atp_MDX.Controls.Add(this.mdxEditor);
			this.atp_MDX.Name = "xtraTabPage4";
			this.atp_MDX.Size = new System.Drawing.Size(485, 328);
			this.atp_MDX.ResourceID = "Common_TestMDXPage4_Text";
			// 
			// _richMDX
			// 
			this.mdxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mdxEditor.Location = new System.Drawing.Point(0, 0);
			this.mdxEditor.Name = "_richMDX";
			this.mdxEditor.ReadOnly = true;
			this.mdxEditor.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
			this.mdxEditor.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage5
			//
			this.atp_ShowMDXDesign.Controls.Add(this.olapTreeMap);
			this.atp_ShowMDXDesign.Name = "xtraTabPage5";
			this.atp_ShowMDXDesign.Size = new System.Drawing.Size(485, 328);
			this.atp_ShowMDXDesign.ResourceID = "TreeMapPage_xtraTabPage5_Text";
			// 
			// TreeMapPage
			// 
			this.Controls.Add(this.atc_Data);
			((System.ComponentModel.ISupportInitialize)(this.atc_Data)).EndInit();
			this.atc_Data.ResumeLayout(false);
			this.atp_TreeMapParameters.ResumeLayout(false);
			panel.ResumeLayout(false);
			this.atp_TreeMap.ResumeLayout(false);
			this.atp_ShowMDXData.ResumeLayout(false);
			this.atp_MDX.ResumeLayout(false);
			this.atp_ShowMDXDesign.ResumeLayout(false);
		}

		/// <summary>
		/// Refreshes one diagnostic editor per property; other property values are ignored. The
		/// Tracer calls mark the time taken between steps of the executed-configuration refresh.
		/// </summary>
		private void _pageData_TestMDXPropertyChanged(object sender, EventArgsTestMDXPropertyChanged args)
		{
			switch (args.Property)
			{
				case TestMDXProperty.tmpConfigurationExecuted:
					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.1", "get time");

					// The configuration document is saved into memory and read back as text for
					// the executed-configuration editor.
					using (MemoryStream memory = new MemoryStream())
					{
						this.Configuration.XmlDocument.Save(memory);
						// Rewinds the stream after saving, since the reader would otherwise begin
						// at the end and read nothing.
						memory.Position = 0;
						StreamReader reader = new StreamReader(memory);
						this.xmlEditorParameters.Text = reader.ReadToEnd();
					}

					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.2", "get time");

					string mdx = MDXInformationGet();
					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.3", "get time");
					this.mdxEditor.Text = mdx;
					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.4", "get time");
										
					break;
				// Modified shows the current page settings and Saved shows the stored report page
				// data, both passed through XmlUtils.Format.
				case TestMDXProperty.tmpConfigurationModified:					
					this.xmlEditorData.Text = XmlUtils.Format(SettingsSave());
					break;
				case TestMDXProperty.tmpConfigurationSaved:
					this.xmlEditorDesign.Text = XmlUtils.Format(ReportPage.SettingsData);
					break;
			}
		}

		#endregion Events
	}
}
