/*
 * Lets the user pick which hierarchies outside the report axes fix the context for a sort or
 * filter. Initialize stores the page's dimensions, candidate hierarchies and parent node, then
 * rebuilds the dragable container. It holds an optional measure control plus one hierarchy control
 * for each candidate that already has a saved XML node. The New button opens a dialog limited to
 * candidates not yet shown, and adds the chosen hierarchy when SelectionShow returns true. Any
 * configuration change in the container sets IsDirty, and the owner reads the controls back
 * through OdcOverrideContext.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using FormsFramework;
using FormsFramework.Common.EventArguments;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;

using FrameworkBase.Utils;

using LorsaZo.Windows.Forms.ReportDesigner;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms;
using LorsaZo.Olap.Designer;
using LorsaZo.Olap.MemberEdit;

namespace LorsaZo.Windows.Forms.SortFilter
{
  public class OverrideContextUC : FormsFramework.Windows.Forms.AdvancedUserControl
  {
    /// <summary>
    /// Set by the container's EventChangedConfiguration handler and by callers through IsDirty;
    /// nothing in this class clears it.
    /// </summary>
    private bool _isDirty;

    private OlapMemberCollectionBase _calculatedMembers;

    private OlapDimensionCollectionBase _dimensions;

    /// <summary>
    /// Candidate hierarchies for the override context; both HierarchyFind and the New dialog's
    /// filter look only in this list.
    /// </summary>
    private IList _overrideContextHierarchies;

    /// <summary>
    /// Passed as the parent XML node to every measure and hierarchy control created here.
    /// </summary>
    private XmlNode _parentNode;

    private DesignerPropertyCollection _properties;

    public bool IsDirty {
      set {
        _isDirty = value;
      }
      get {
        return _isDirty;
      }
    }

    public OverrideContextUC() {
      InitializeComponent();

      _apButtons.ResourceAssembly = ResourceAssembly;
      _apButtons.DataBind();
    }

    /// <summary>
    /// Must run before the New button is used, since ApButtonsButtonClick and
    /// MemberEditDimensionsGet read the fields stored here. Candidates without a saved node in
    /// aXmlConfiguration are not shown, but they stay available through the New button.
    /// </summary>
    public void Initialize(XmlNode aParentNode, XmlNode aXmlConfiguration, OlapDimensionCollectionBase aDimensions, OlapMeasureCollectionBase aMeasures, OlapMemberCollectionBase aCalculatedMembers, DesignerPropertyCollection aProperties, System.Collections.IList aOverrideContextHierarchies, bool aIsMeasures) {
      _calculatedMembers = aCalculatedMembers;
      _properties = aProperties;
      _dimensions = aDimensions;
      _overrideContextHierarchies = aOverrideContextHierarchies;
      _parentNode = aParentNode;

      // With EndUpdate in finally, the container leaves update mode even if building a control
      // throws.
      _odcOverrideContext.BeginUpdate();
      try {
        _odcOverrideContext.DragableControlsClear();
        if (aIsMeasures) {
          // Needs at least one measure when aIsMeasures is true; the saved node is looked up by
          // aMeasures.Hierarchy, not by the measure's own ID.
          MeasureControl aMeasureControl = new MeasureControl(aMeasures[0], aParentNode);
          aMeasureControl.XmlConfiguration = XmlConfigurationFind(aMeasures.Hierarchy, aXmlConfiguration);

          _odcOverrideContext.DragableControlAdd(aMeasureControl);
        }

        foreach (OlapHierarchyObjectBase i in aOverrideContextHierarchies) {
          XmlNode aHierarchyNode = XmlConfigurationFind(i.ID, aXmlConfiguration);
          if (aHierarchyNode != null) {
            HierarchyControl aHierarchyControl = new HierarchyControl(i, aParentNode, aCalculatedMembers, aProperties, true);
            aHierarchyControl.XmlConfiguration = aHierarchyNode;

            _odcOverrideContext.DragableControlAdd(aHierarchyControl);
          }
        }
      }
      finally {
        _odcOverrideContext.EndUpdate();
      }
    }

    public OlapDragableContainer OdcOverrideContext {
      get {
        return _odcOverrideContext;
      }
    }

    /// <summary>
    /// Linear search by ID; returns null when the ID is not among the candidates.
    /// </summary>
    private OlapHierarchyObjectBase HierarchyFind(string aHierarchyID) {
      foreach (OlapHierarchyObjectBase i in _overrideContextHierarchies) {
        if (i.ID == aHierarchyID) {
          return i;
        }
      }

      return null;
    }

    /// <summary>
    /// Only FixedCommand.New is handled; other command keys do nothing, and the method returns null
    /// in every case.
    /// </summary>
    private object ApButtonsButtonClick(EventArgsCustomButtonClick e) {
      switch (e.CommandKey) {
        case FixedCommand.New:
          CursorSwitch(Cursors.WaitCursor);
          try {
            using (OverrideContextForm aOverrideContextForm = new OverrideContextForm(MemberEditDimensionsGet())) {
              if (aOverrideContextForm.ShowDialog(this) == DialogResult.OK) {
                HierarchyControl aHierarchyControl = new HierarchyControl(HierarchyFind(aOverrideContextForm.HierarchyID), _parentNode, _calculatedMembers, _properties, true);
                // Cancelling the member selection leaves the container unchanged, because the
                // control is added only when SelectionShow returns true.
                if (aHierarchyControl.SelectionShow()) {
                  _odcOverrideContext.DragableControlAdd(aHierarchyControl);
                }
              }
            }
          }
          finally {
            // Restores the cursor even when the dialog or the control creation throws.
            CursorRestore();
          }
        break;
      }
      return null;
    }

    /// <summary>
    /// Builds the dimension tree for the New dialog, keeping only hierarchies that are candidates
    /// and not yet in the container. For example, if a dimension holds candidates A and B and A is
    /// already shown, only B remains, and a dimension left with no hierarchies is dropped.
    /// </summary>
    private MemberEditDimensionCollection MemberEditDimensionsGet() {
      MemberEditDimensionCollection aMemberEditDimensions = new MemberEditDimensionCollection(_dimensions);
      IList aMemberEditDimensionsDimensions = aMemberEditDimensions;

      // Both loops run backwards so that RemoveAt does not shift items still to be visited.
      for (int i = aMemberEditDimensionsDimensions.Count - 1; i >= 0; i--) {
        IList aChildren = ((OlapDimensionObjectBase)aMemberEditDimensionsDimensions[i]).Children;

        for (int i2 = aChildren.Count - 1; i2 >= 0; i2--) {
          string aChildID = ((OlapHierarchyObjectBase)aChildren[i2]).ID;
          if (HierarchyContains(_overrideContextHierarchies, aChildID) && (!HierarchyContains(_odcOverrideContext.Items, aChildID))) {
            continue;
          }

          aChildren.RemoveAt(i2);
        }

        if (aChildren.Count == 0) {
          aMemberEditDimensionsDimensions.RemoveAt(i);
        }
      }

      return aMemberEditDimensions;
    }

    /// <summary>
    /// Compares IDs only, so the list may hold any metadata objects, such as the container's Items.
    /// </summary>
    private static bool HierarchyContains(IList aOlapHierarchies, string aHierarchyID) {
      foreach (OlapMetadataObjectBase i in aOlapHierarchies) {
        if (i.ID == aHierarchyID) {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Returns the first direct child whose ID attribute equals aID, or null when aXmlNode is null
    /// or has no children.
    /// </summary>
    private static XmlNode XmlConfigurationFind(string aID, XmlNode aXmlNode) {
      if ((null == aXmlNode) || (!aXmlNode.HasChildNodes)) return null;

      foreach (XmlNode i in aXmlNode.ChildNodes) {
        if (XmlUtils.AttributeStringGet(i, "ID", string.Empty) == aID) {
          return i;
        }
      }

      return null;
    }
    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      this._apButtons = new ActionPanel();
      this._gcOverrideContext = new FormsFramework.Windows.Forms.AdvancedGroupControl();
      this._odcOverrideContext = new OlapDragableContainer();
      ((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcOverrideContext)).BeginInit();
      this._gcOverrideContext.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this._odcOverrideContext)).BeginInit();
      this._apButtons.BackColor = System.Drawing.Color.Transparent;
      this._apButtons.Border = new System.Drawing.Rectangle(13, 10, 0, 0);
      this._apButtons.ConfigurationFile = "Windows.Forms.SortFilter.Config.OverrideContextUC.xml";
      this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
      this._apButtons.Name = "_apButtons";
      this._apButtons.Size = new System.Drawing.Size(200, 40);
      this._apButtons.TabIndex = 0;
      this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this.ApButtonsButtonClick);
      this._gcOverrideContext.Controls.Add(this._odcOverrideContext);
      this._gcOverrideContext.Controls.Add(this._apButtons);
      this._gcOverrideContext.Dock = System.Windows.Forms.DockStyle.Fill;
      this._gcOverrideContext.Location = new System.Drawing.Point(0, 0);
      this._gcOverrideContext.Name = "_gcOverrideContext";
      this._gcOverrideContext.ResourceID = "OverrideContextUC_gcOverrideContext_Text";
      this._gcOverrideContext.TabIndex = 0;
      this._odcOverrideContext.BorderStyle = FormsFramework.AdvancedBorderStyle.NoBorder;
      this._odcOverrideContext.Dock = System.Windows.Forms.DockStyle.Fill;
      this._odcOverrideContext.Horizontal = false;
      this._odcOverrideContext.Location = new System.Drawing.Point(0, 0);
      this._odcOverrideContext.Name = "_odcOverrideContext";
      this._odcOverrideContext.TabIndex = 1;
      this._odcOverrideContext.EventChangedConfiguration += new EventHandler((Object sender, EventArgs e) => {
        IsDirty = true;
      });
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._gcOverrideContext);
      this.MinimumSize = new System.Drawing.Size(200, 90);
      this.Name = "OverrideContextUC";
      ((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._gcOverrideContext)).EndInit();
      this._gcOverrideContext.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this._odcOverrideContext)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion
    private System.ComponentModel.IContainer components;
    #region Windows Form Designer generated fields

    private FormsFramework.Windows.Forms.DMC.ActionPanel _apButtons;

    private FormsFramework.Windows.Forms.AdvancedGroupControl _gcOverrideContext;

    private OlapDragableContainer _odcOverrideContext;

    #endregion Windows Form Designer generated fields
  }
}
