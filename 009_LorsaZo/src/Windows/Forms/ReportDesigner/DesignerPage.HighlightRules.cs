
#if (NET2)
using FormsFramework.Utils;
#endif

using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using LorsaZo.Windows.Forms.ReportDesigner;
using LorsaZo.Windows.Forms.ReportDesigner.Interface;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms;
using OlapFormsFramework.Windows.Forms.Grid;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFramework.Olap;
using OlapFramework;
using FrameworkBase.Utils;
using LorsaZo.Windows.Forms.Highlight;

namespace LorsaZo.Windows.Forms.ReportDesigner
{
    public partial class DesignerPage : ReportPageBase
    {
        private void DataUpdateAfterFilterSortRemove(OlapDragableControl item, bool isCopyOrPaste)
        {
            OlapMeasureObjectBase result = (OlapMeasureObjectBase)item.Item;
            string hierarchy = result.Hierarchy;
            bool isRemoved = false;
            StringBuilder removedItems = new StringBuilder();
            string measureName = isCopyOrPaste
                                     ? StringGet("DesignerPage_MSG_FilterSortRule_Columns")
                                     : StringGet("DesignerPage_MSG_FilterSortRule_Rows");
            OlapDragableContainer container = isCopyOrPaste ? this.srSorting.Columns : this.srSorting.Rows;
            
            foreach (SortingFilterDragableControl ctrl in container.ItemControls)
            {
                if (ctrl.XmlConfiguration != null && HierarchyLinked(ctrl.XmlConfiguration, hierarchy))
                {
                    isRemoved = true;
                    removedItems.AppendLine(ctrl.Text);
                }
                    
            }
            if (isRemoved)
            {
                AdvancedMessageBox.Show(
                    this,
                    new string[]
                        {
                            StringGet(
                                "DesignerPage_MSG_FilterSortRuleHierarchy"),
                            removedItems.ToString(),
                            StringGet(
                                "DesignerPage_MSG_FilterSortRuleMeasure_Remove",
                                measureName),
                        },
                    null, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                foreach (OlapDragableXmlControl ctrl in container.ItemControls)
                {
                    if (ctrl.XmlConfiguration != null)
                        HierarchyUnlink(ctrl.XmlConfiguration, hierarchy);
                }
            }
        }

        #region Highlight and Filter Rules 

        private void HighlightRulesClick(OlapDataItem item)
        {
            this.HighlightRemove(item);
            HighlightRuleClass rule = new HighlightRuleClass();
            rule.Name = StringGet("DesignerPage_Highlight_Name", item.MeasureCaption);
            rule.MeasureID = item.MeasureID;
            rule.Measures = new List<string>(new string[] { item.MeasureID });

            List<HighlightRuleClass> list = new List<HighlightRuleClass>();

            list.Add(rule);

            this.HighlightRulesShow(list);
        }

        private void HighlightRulesShow(List<HighlightRuleClass> list)
        {

            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateElement("root");
            doc.AppendChild(root);

            List<XmlNode> highlights = new List<XmlNode>();

            if(this.ovChart.Panel.HighlightRules != null)
            foreach (HighlightRuleClass rule in this.ovChart.Panel.HighlightRules)
            {
                highlights.Add(rule.Save(XmlUtils.ChildNodeAdd(root, "Highlight")));

                list.Add((HighlightRuleClass)rule.Clone());
            }

            using (HighlightRulesForm form = new HighlightRulesForm(Measures, list, ovChart.LastData == null ? null : ovChart.LastData.Grid, this.ovChart.Panel.DataFormatRules, this.HighlightRulesReadOnly))
            {
                if (form.ShowDialog(this) == DialogResult.OK && !this.HighlightRulesReadOnly)
                {
                    bool isChanged = false;
                    this.ovChart.Panel.HighlightRules = form.HighlightRulesGet();

                    foreach (HighlightRuleClass rule in this.ovChart.Panel.HighlightRules)
                    {
                        isChanged = true;

                        foreach (XmlNode node in highlights)
                        {
                            if (XmlUtils.NodeCompare(node, rule.Save(XmlUtils.ChildNodeAdd(root, "Highlight"))))
                            {
                                isChanged = false;
                                break;
                            }
                        }

                        if (isChanged)
                            break;
                    }

                    if (isChanged)
                    {
                        ICollection ctrls = this.grcRows.ItemControls;

                        foreach (HighlightRuleClass rule in this.ovChart.Panel.HighlightRules)
                        {
                            foreach (MeasuresDragableControl ctrl in ctrls)
                            {
                                if (rule.Measures.Contains(ctrl.Item.ID) && rule.MeasureID != ctrl.Item.ID)
                                {
                                    this.DataUpdate();
                                    return;
                                }
                            }
                        }
                    }

                    this.ovChart.Panel.Redraw(false);
                    ((IUpdatable)this).UpdateDone(false);
                }
            }
        }

        private void HighlightRemove(OlapDataItem item)
        {
            bool needToRemove = false;
            foreach (HighlightRuleClass filter in this.ovChart.Panel.HighlightRules)
            {
                if (filter.Measures != null && filter.Measures.Contains(item.MeasureID))
                {
                    needToRemove = true;
                    break;
                }
            }

            if (needToRemove && AdvancedMessageBox.Show(this, StringGet("DesignerPage_HighlightRemove_Question"), null,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ((FormsFramework.Common.Actions.IActionListener)this).ActionPerform("HighlightRemove", item);
            }
        }

        #endregion
    }
}
