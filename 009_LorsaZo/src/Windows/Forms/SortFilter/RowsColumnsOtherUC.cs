/*
 * Shows the hierarchies on the report's row and column axes. An embedded OverrideContextUC shows
 * the remaining hierarchies that can set the context for a sort or filter. Initialize fills both
 * axis containers from the page's controls, collecting the IDs it places so that the override
 * context gets only hierarchies on neither axis. Each control's XML comes from the saved
 * configuration when one exists, otherwise from the page's current selection. ConfigurationGet
 * later collects the controls' XML back into a Hierarchies node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;


using DevExpress.XtraEditors;

using FormsFramework;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using FrameworkBase.Collections;
using FrameworkBase.Utils;

using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;

namespace LorsaZo.Windows.Forms.SortFilter
{
  public class RowsColumnsOtherUC : FormsFramework.Windows.Forms.AdvancedUserControl
  {
    /// <summary>
    /// Lets HierarchyConfigurationGet flag whether a hierarchy name is a calculated member.
    /// </summary>
    private OlapMemberCollectionBase _calculatedMembers;

    private XmlNode _parentNode;

    /// <summary>
    /// Set from !aIsColumns in Initialize; picks which axis container ConfigurationGet writes.
    /// </summary>
    private bool _isRows;

    /// <summary>
    /// Created in InitializeComponent; Initialize passes it the hierarchies placed on neither axis.
    /// </summary>
    private OverrideContextUC _ocOverrideContext;

    public RowsColumnsOtherUC() {
      InitializeComponent();
    }

    /// <summary>
    /// Controls without an XML configuration are skipped. AppendChild moves a node that already has
    /// a parent, so each control's node ends up under aControlsXML.
    /// </summary>
    private static void XmlConfigurationsAppend(XmlNode aControlsXML, OlapDragableContainer aStretchListBox) {
      foreach (OlapDragableXmlControl i in aStretchListBox.ItemControls) {
        if (i.XmlConfiguration != null) {
          aControlsXML.AppendChild(i.XmlConfiguration);
        }
      }
    }

    /// <summary>
    /// Only one axis is written: the one across from the sorted or filtered axis (the columns when
    /// _isRows), whose members give the tuple the values are read at. Its hierarchies come before
    /// the overrides, and that order is the order in the XML.
    /// </summary>
    public XmlNode ConfigurationGet() {
      XmlNode aXmlNode = XmlUtils.ChildNodeCreate(_parentNode, "Hierarchies");

      XmlConfigurationsAppend(aXmlNode, _isRows ? _odcColumns : _odcRows);
      XmlConfigurationsAppend(aXmlNode, _ocOverrideContext.OdcOverrideContext);

      return aXmlNode;
    }

    /// <summary>
    /// When aNode has child nodes, only they are searched, and a miss returns null with no fallback
    /// to aHierarchyNames. The page selection is used only when aNode is null or childless. The
    /// measures hierarchy then gets a measure configuration, and any other hierarchy gets an item
    /// selection flagged by whether its name is a calculated member.
    /// </summary>
    private XmlNode HierarchyConfigurationGet(string aID, XmlNode aNode, NameValueCollectionEx aHierarchyNames, OlapMetadataObjectBase aObject) {
      if ((null != aNode) && aNode.HasChildNodes) {
        foreach (XmlNode i in aNode.ChildNodes) {
          if (XmlUtils.AttributeStringGet(i, "ID", string.Empty) == aID) {
            return i;
          }
        }

        return null;
      }

      object aOlapMetadata;
      if ((null != aHierarchyNames) && aHierarchyNames.Find(aID, out aOlapMetadata)) {
        if (aID == "[Measures]") {
          return OlapConfiguratorBase.MeasureConfigurationCreate(_parentNode, ((OlapDataTree)aOlapMetadata).Name);
        }
        return OlapGridTreeConfigurator.ItemSelect(_parentNode, (OlapDataTree)aOlapMetadata, _calculatedMembers.Contains(((OlapDataTree)aOlapMetadata).Name), aObject);
      }

      return null;
    }
    /// <summary>
    /// Fills both axis lists from the page's controls and the override context with the
    /// hierarchies on neither axis. Saved settings come from aXmlConfiguration (the Hierarchies
    /// node), otherwise from the page's current selection in aHierarchies. Only the axis picked by
    /// aIsColumns is saved by ConfigurationGet.
    /// </summary>
    public void Initialize(XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures, System.Collections.ICollection aRowsControls, System.Collections.ICollection aColumnControls, NameValueCollectionEx aHierarchies, OlapMemberCollectionBase aCalculatedMembers, LorsaZo.Olap.Designer.DesignerPropertyCollection aProperties, bool aIsColumns, bool aIsFilter) {
      _parentNode = aParentNode;
      _calculatedMembers = aCalculatedMembers;
      _isRows = !aIsColumns;
      // Shared by both ControlsFill calls, so a hierarchy placed on rows is not repeated on
      // columns; it is read afterwards to build the override list.
      System.Collections.Generic.List<string> axisIDs = new System.Collections.Generic.List<string>();
      ControlsFill(_odcRows, aRowsControls, aXmlConfiguration, aHierarchies, aProperties, axisIDs);
      ControlsFill(_odcColumns, aColumnControls, aXmlConfiguration, aHierarchies, aProperties, axisIDs);
      System.Collections.Generic.List<OlapHierarchyObjectBase> others = new System.Collections.Generic.List<OlapHierarchyObjectBase>();
      // Only children that are hierarchies and sit on neither axis become override candidates.
      foreach (OlapMetadataObjectBase dimension in aDimensions.Values)
        foreach (OlapMetadataObjectBase hierarchy in dimension.Children.Values)
          if (hierarchy is OlapHierarchyObjectBase && !axisIDs.Contains(hierarchy.ID))
            others.Add((OlapHierarchyObjectBase)hierarchy);
      // Passing false gives the override context no measure control.
      _ocOverrideContext.Initialize(aParentNode, aXmlConfiguration, aDimensions, aMeasures, aCalculatedMembers, aProperties, others, false);
    }

    private void ControlsFill(OlapDragableContainer aContainer, System.Collections.ICollection aControls, XmlNode aXmlConfiguration, NameValueCollectionEx aHierarchies, LorsaZo.Olap.Designer.DesignerPropertyCollection aProperties, System.Collections.Generic.List<string> aIDs) {
      // With EndUpdate in finally, the container leaves update mode even when building a control
      // throws.
      aContainer.BeginUpdate();
      try {
        aContainer.DragableControlsClear();
        foreach (OlapDragableControl i in aControls) {
          OlapMetadataObjectBase item = i.Item;
          // Counts both a single measure and the measures hierarchy itself as a measure.
          bool isMeasure = item is OlapMeasureObjectBase || item.ID == "[Measures]";
          // Header members and saved settings are keyed by hierarchy, also for a level on the axis.
          string id = isMeasure ? "[Measures]" : ReportPageBase.ControlHierarchyGet(i)?.ID ?? item.ID;
          // Each measure on the axis is a control of its own; the measures hierarchy is listed once.
          if (aIDs.Contains(id)) continue;
          // With [Measures].[Sales] and [Measures].[Cost] on the axis, the first builds one
          // MeasureControl under the ID [Measures] and the second is skipped.
          OlapDragableXmlControl control = isMeasure ? (OlapDragableXmlControl)new MeasureControl(item, _parentNode) : new HierarchyControl(item, _parentNode, _calculatedMembers, aProperties);
          control.XmlConfiguration = HierarchyConfigurationGet(id, aXmlConfiguration, aHierarchies, item);
          aContainer.DragableControlAdd(control);
          // Recording the ID here lets later items, the second ControlsFill call and the override
          // list see it.
          aIDs.Add(id);
        }
      }
      finally {
        aContainer.EndUpdate();
      }
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this._ocOverrideContext = new OverrideContextUC();
      this._sSplitterControl2 = new DevExpress.XtraEditors.SplitterControl();
      this._gcColumns = new DevExpress.XtraEditors.GroupControl();
      this._odcColumns = new OlapDragableContainer();
      this._gcRows = new DevExpress.XtraEditors.GroupControl();
      this._odcRows = new OlapDragableContainer();
      ((System.ComponentModel.ISupportInitialize)(this._gcColumns)).BeginInit();
      this._gcColumns.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._odcColumns)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcRows)).BeginInit();
      this._gcRows.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._odcRows)).BeginInit();
      this.SuspendLayout();
      this._ocOverrideContext.Dock = System.Windows.Forms.DockStyle.Fill;
      this._ocOverrideContext.Location = new System.Drawing.Point(0, 208);
      this._ocOverrideContext.Name = "_ocOverrideContext";
      this._ocOverrideContext.Size = new System.Drawing.Size(356, 140);
      this._ocOverrideContext.TabIndex = 9;
      this._sSplitterControl2.Dock = System.Windows.Forms.DockStyle.Top;
      this._sSplitterControl2.Location = new System.Drawing.Point(0, 109);
      this._sSplitterControl2.Name = "splitterControl2";
      this._sSplitterControl2.Size = new System.Drawing.Size(356, 4);
      this._sSplitterControl2.TabIndex = 8;
      this._sSplitterControl2.TabStop = false;
      this._gcColumns.Controls.Add(this._odcColumns);
      this._gcColumns.Dock = System.Windows.Forms.DockStyle.Top;
      this._gcColumns.Location = new System.Drawing.Point(0, 0);
      this._gcColumns.Name = "_gcColumns";
      this._gcColumns.Size = new System.Drawing.Size(356, 105);
      this._gcColumns.TabIndex = 7;
      this._gcColumns.Text = ResourceUtils.StringGet("RowColumnsOtherUC_gcColumns_Text", ResourceAssembly);
      this._odcColumns.BorderStyle = FormsFramework.AdvancedBorderStyle.NoBorder;
      this._odcColumns.Dock = System.Windows.Forms.DockStyle.Fill;
      this._odcColumns.Horizontal = false;
      this._odcColumns.Name = "_odcColumns";
      this._odcColumns.TabIndex = 0;
      this._gcRows.Controls.Add(this._odcRows);
      this._gcRows.Dock = System.Windows.Forms.DockStyle.Top;
      this._gcRows.Location = new System.Drawing.Point(0, 0);
      this._gcRows.Name = "_gcRows";
      this._gcRows.Size = new System.Drawing.Size(356, 105);
      this._gcRows.TabIndex = 5;
      this._gcRows.Text = ResourceUtils.StringGet("RowColumnsOtherUC_gcRows_Text", ResourceAssembly);
      this._odcRows.BorderStyle = FormsFramework.AdvancedBorderStyle.NoBorder;
      this._odcRows.Dock = System.Windows.Forms.DockStyle.Fill;
      this._odcRows.Horizontal = false;
      this._odcRows.Name = "_odcRows";
      this._odcRows.TabIndex = 0;
      this.Controls.Add(this._ocOverrideContext);
      this.Controls.Add(this._sSplitterControl2);
      this.Controls.Add(this._gcColumns);
      this.Controls.Add(this._gcRows);
      this.Name = "RowsColumnsOtherUC";
      this.Size = new System.Drawing.Size(356, 360);
      ((System.ComponentModel.ISupportInitialize)(this._gcColumns)).EndInit();
      this._gcColumns.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._odcColumns)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcRows)).EndInit();
      this._gcRows.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._odcRows)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    #region Private Fields

    private GroupControl _gcRows;

    /// <summary>
    /// Holds the row-axis controls; ConfigurationGet writes them only when the sort or filter is on
    /// columns.
    /// </summary>
    private OlapDragableContainer _odcRows;

    private SplitterControl _sSplitterControl2;

    private GroupControl _gcColumns;

    /// <summary>
    /// Holds the column-axis controls; ConfigurationGet writes them only when the sort or filter is
    /// on rows.
    /// </summary>
    private OlapDragableContainer _odcColumns;

    #endregion Private Fields
  }
}
