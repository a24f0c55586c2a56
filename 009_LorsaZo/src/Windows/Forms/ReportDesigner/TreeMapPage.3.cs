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
			// Drill-by on a new page goes to the designer instead of this page.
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
				//performs the DrillThrough action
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
				// All remaining commands act on the sender's member within its level.
				OlapDragableXmlControl level = GetLevel(ezc.OdcLevels, sender.MemberItem.LevelName);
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
					// The flag is inverted, so siblings are hidden with the flag set only when no
					// ancestor of the same hierarchy sits at a shallower level in the map. The
					// walk starts at the sender itself, which never matches because its level
					// number is not lower than its own. It stops at the root, whose MemberItem is
					// null.
					SiblingsHidePerform(level, sender.MemberItem.UniqueName, !parentHidden);
				}
				else if (args.Equals("ShowSiblings"))
				{
					SiblingsShowPerform(level, sender.MemberItem.UniqueName, sender.MemberItem.LevelNumber);
				}
			}
		}
		private bool IsTreeExpanded(string id)
		{
			IXmlConfiguration configure = null;
			foreach (IXmlConfiguration config in this.ezc.OdcLevels.ItemControls)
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
			// A hierarchy with no matching configuration counts as expanded.
			if (configure == null)
			{
				return true;
			}
			return configure.XmlConfiguration.Attributes["SelectionKind"].Value == "skTree";
		}
		private static void DescribeSegmentAppend(LorsaZo.Windows.Forms.Description.DescriptionSegment segment, string name, ICollection controls)
		{
			// An empty collection adds no item to the segment.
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
					// The value is set once, at the last item, when the builder holds the full
					// list. Captions A, B, C give "A, B, C".
					if (idx == controls.Count)
					{
						segmentItemNew1.Value = builder.ToString();
					}
					idx++;
				}

				segment.Items.Add(segmentItemNew1);
			}
		}
		private void AvailabilityUpdate()
		{
			eyl.Visible = eyl.VisibleInternal && CanChangeStructure && Actions["Items"].Visible;
			eyw.Visible = eyw.VisibleInternal && CanChangeStructure && Actions["Parameters"].Visible;
			// The &= can only turn the levels page off here; it never turns it back on.
			ezb.PageVisible &= Actions["RowsColumns"].Visible;

			eyy.Visible = eyl.VisibleInternal && eyw.VisibleInternal;
			// When the items panel is hidden, the parameters panel takes the whole area.
			eyw.Dock = eyl.VisibleInternal ? DockStyle.Bottom : DockStyle.Fill;

			eyx.Visible = eyz.Visible = eyl.VisibleInternal || eyw.VisibleInternal;
			eza.Visible = ezb.PageVisible;

			Actions.Enable(ACTION_VIEV_ALL_HIDE, (eyw.VisibleInternal || eyl.VisibleInternal || ezb.PageVisible));
			Actions.Enable(ACTION_VIEV_ALL_SHOW, (eyw.VisibleInternal == false && Actions["Parameters"].Visible) || (eyl.VisibleInternal == false && Actions["Items"].Visible) || (ezb.PageVisible == false && Actions["RowsColumns"].Visible));

			Actions.Selected("Items", eyl.VisibleInternal);
			Actions.Selected("Parameters", eyw.VisibleInternal);
			Actions.Selected("RowsColumns", ezb.PageVisible);

			TreeMapPageOptions options = (TreeMapPageOptions)ReportPage.Options;
			bool isOptionsChanged = false;
			// Only panels whose action is visible are written back, so a hidden action keeps the
			// stored choice. The options-changed event is raised at most once per call.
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
		private static OlapTreeMapTree SearchLevelTree(OlapTreeMapTree treeMap, OlapLevelObjectBase level)
		{
			// Each branch returns, so this acts as an if that recurses up the parents. It returns
			// null once the root, which has no member, is reached.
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
		private void TreeDataUpdate(OlapTreeMapTree olapTreeMapTree)
		{
			Dictionary<string, string> dictionaryNames = new Dictionary<string, string>();
			// The loop body runs once and always ends at the break.
			while (true)
			{
				foreach (OlapLevelObjectBase level in DragedLevelsGet())
				{
					// Dictionary.Add throws on a repeated key, so dragged level IDs must be
					// unique.
					dictionaryNames.Add(level.ID, level.Caption);
				}
				List<string> measureIDs;
				List<string> measureCaptions;
				UniqueIDsGet(out measureIDs, out measureCaptions);
				eyv.DataInit(olapTreeMapTree, ezd.Gradient, dictionaryNames, measureIDs, measureCaptions, null, null, null, ezc.GroupCount, LevelIDsGet(true), LevelIDsGet(false), false);

				// The color range is read back only after DataInit has computed it from the data.
				ezd.ColorMeasureMin = eyv.MinColor;
				ezd.ColorMeasureMax = eyv.MaxColor;
				break;
			}
		}
		private void UniqueIDsGet(out List<string> measureIDs, out List<string> measureCaptions)
		{
			while (true)
			{
				measureCaptions = new List<string>();
				measureIDs = new List<string>();
				bool haveFounded;
				// Keep this order. Size and color contribute only their first measure, or a null
				// placeholder when empty, so index 0 is always size and index 1 is always color.
				// Text adds all its measures and no placeholder. For example, empty size, color M1
				// and text T1, T2 give [null, M1, T1, T2].
				OlapDragableContainer[] containers = new OlapDragableContainer[] { this.ezd.OdcSize, this.ezd.OdcColor, this.ezd.OdcText };
				foreach (OlapDragableContainer dataItems in containers)
				{
					haveFounded = false;
					foreach (DesignerMeasureObject measure in dataItems.Items)
					{
						measureIDs.Add(measure.ID);
						measureCaptions.Add(measure.Caption);
						haveFounded = true;
						if (!object.ReferenceEquals(dataItems, ezd.OdcText))
						{
							break;
						}
					}
					if (!haveFounded && !object.ReferenceEquals(dataItems, ezd.OdcText))
					{
						measureIDs.Add(null);
						measureCaptions.Add(null);
					}
				}
				break;
			}
		}

		private void _buttonModifyXml_Click(object sender, EventArgs e)
		{
			// Applies the XML edited in the modified-settings tab.
			SettingsLoad(ezg.Text);
		}

		private void InitializeComponent()
		{
			this.ezf = new FormsFramework.Windows.Forms.AdvancedTabControl();
			this.ezk = new FormsFramework.Windows.Forms.AdvancedTabPage();
			AdvancedPanel panel = new AdvancedPanel();
			AdvancedButton button1 = new AdvancedButton();
			this.ezg = new FormsFramework.Windows.Forms.Editors.XmlEditor();
			this.ezl = new FormsFramework.Windows.Forms.AdvancedTabPage();
			this.ezh = new FormsFramework.Windows.Forms.Editors.XmlEditor();
			this.ezm = new FormsFramework.Windows.Forms.AdvancedTabPage();
			this.ezi = new FormsFramework.Windows.Forms.Editors.XmlEditor();
			this.ezn = new FormsFramework.Windows.Forms.AdvancedTabPage();
			this.ezj = new OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor();
			this.ezo = new FormsFramework.Windows.Forms.AdvancedTabPage();
			((System.ComponentModel.ISupportInitialize)(this.ezf)).BeginInit();
			this.ezf.SuspendLayout();
			this.ezk.SuspendLayout();
			panel.SuspendLayout();
			this.ezl.SuspendLayout();
			this.ezm.SuspendLayout();
			this.ezn.SuspendLayout();
			this.ezo.SuspendLayout();
			// 
			// ezf
			// 
			this.ezf.Controls.Add(this.ezk);
			this.ezf.Controls.Add(this.ezl);
			this.ezf.Controls.Add(this.ezm);
			this.ezf.Controls.Add(this.ezn);
			this.ezf.Controls.Add(this.ezo);
			this.ezf.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ezf.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.ezf.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.ezf.Location = new System.Drawing.Point(154, 88);
			this.ezf.Name = "advancedTabControl1";
			this.ezf.SelectedTabPage = this.ezo;
			this.ezf.ShowTabHeader = FormsFramework.TabHeaderShow.SingleTab;
			this.ezf.Size = new System.Drawing.Size(489, 354);
			this.ezf.TabPages.AddRange(new FormsFramework.Windows.Forms.AdvancedTabPage[] {
            this.ezk,
			this.ezl,
			this.ezm,
			this.ezn,
			this.ezo});
			this.ezf.Text = "TestMDX";
			this.ezf.Visible = true;
			// 
			// xtraTabPage1
			// 
			this.ezk.Controls.Add(panel);
			this.ezk.Controls.Add(this.ezg);
			this.ezk.Name = "xtraTabPage1";
			this.ezk.Size = new System.Drawing.Size(485, 328);
			this.ezk.ResourceID = "Common_TestMDXPage1_Text";
			this.ezk.ResourceID = "Common_TestMDXPage1_Text";
			// 
			// button1
			// 
			button1.Location = new System.Drawing.Point(12, 0);
			button1.Size = new System.Drawing.Size(100, 25);
			button1.Text = "Apply";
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
			this.ezg.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ezg.Location = new System.Drawing.Point(0, 0);
			this.ezg.Name = "_memoModified";
			this.ezg.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.ezg.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage2
			// 
			this.ezl.Controls.Add(this.ezh);
			this.ezl.Name = "xtraTabPage2";
			this.ezl.Size = new System.Drawing.Size(485, 328);
			this.ezl.ResourceID = "Common_TestMDXPage2_Text";
			// 
			// _memoSaved
			// 
			this.ezh.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ezh.Location = new System.Drawing.Point(0, 0);
			this.ezh.Name = "_memoSaved";
			this.ezh.ReadOnly = true;
			this.ezh.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.ezh.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage3
			// 
			this.ezm.Controls.Add(this.ezi);
			this.ezm.Name = "xtraTabPage3";
			this.ezm.Size = new System.Drawing.Size(485, 328);
			this.ezm.ResourceID = "Common_TestMDXPage3_Text";
			// 
			// _memoExecuted
			// 
			this.ezi.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ezi.Location = new System.Drawing.Point(0, 0);
			this.ezi.Name = "_memoExecuted";
			this.ezi.ReadOnly = true;
			this.ezi.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Both;
			this.ezi.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage4
			// 
			this.ezn.Controls.Add(this.ezj);
			this.ezn.Name = "xtraTabPage4";
			this.ezn.Size = new System.Drawing.Size(485, 328);
			this.ezn.ResourceID = "Common_TestMDXPage4_Text";
			// 
			// _richMDX
			// 
			this.ezj.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ezj.Location = new System.Drawing.Point(0, 0);
			this.ezj.Name = "_richMDX";
			this.ezj.ReadOnly = true;
			this.ezj.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
			this.ezj.Size = new System.Drawing.Size(485, 328);
			// 
			// xtraTabPage5
			//
			this.ezo.Controls.Add(this.eyv);
			this.ezo.Name = "xtraTabPage5";
			this.ezo.Size = new System.Drawing.Size(485, 328);
			this.ezo.ResourceID = "TreeMapPage_xtraTabPage5_Text";
			// 
			// TreeMapPage
			// 
			this.Controls.Add(this.ezf);
			((System.ComponentModel.ISupportInitialize)(this.ezf)).EndInit();
			this.ezf.ResumeLayout(false);
			this.ezk.ResumeLayout(false);
			panel.ResumeLayout(false);
			this.ezl.ResumeLayout(false);
			this.ezm.ResumeLayout(false);
			this.ezn.ResumeLayout(false);
			this.ezo.ResumeLayout(false);
		}

		private void _pageData_TestMDXPropertyChanged(object sender, EventArgsTestMDXPropertyChanged args)
		{
			switch (args.Property)
			{
				case TestMDXProperty.tmpConfigurationExecuted:
					// The numbered trace entries mark timing around the XML dump and query
					// generation.
					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.1", "get time");

					using (MemoryStream memory = new MemoryStream())
					{
						this.Configuration.XmlDocument.Save(memory);
						// Rewind before reading; after Save the position is at the end, and the
						// reader would return an empty string.
						memory.Position = 0;
						StreamReader reader = new StreamReader(memory);
						this.ezi.Text = reader.ReadToEnd();
					}

					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.2", "get time");

					string mdx = MDXInformationGet();
					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.3", "get time");
					this.ezj.Text = mdx;
					Tracer.Write(System.Diagnostics.TraceLevel.Info, "DesignerPage.TestMDXPropertyChanged.4", "get time");
										
					break;
				case TestMDXProperty.tmpConfigurationModified:					
					this.ezg.Text = XmlUtils.Format(SettingsSave());
					break;
				case TestMDXProperty.tmpConfigurationSaved:
					this.ezh.Text = XmlUtils.Format(ReportPage.SettingsData);
					break;
			}
		}

		#endregion Events
	}
}
