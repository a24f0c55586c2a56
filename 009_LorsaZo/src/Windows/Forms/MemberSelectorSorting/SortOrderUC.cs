/*
 * Lets the user choose how members are sorted, either by a member property picked from a combo box
 * or by a measure with an optional overridden hierarchy context, and converts that choice to and
 * from a SortOrderClass. Initialize must run first: it stores the metadata, fills both editors and
 * only then turns on change tracking, which also gates DataBind. DataBind copies DataSource into
 * the editors and stages its hierarchy XML. DataUpdate pushes that XML into the context editor
 * once, and ConfigurationBOGet reads the editors back, preferring the context editor's items after
 * it has been bound.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using LorsaZo.Olap.Designer;
using LorsaZo.Windows.Forms.SortFilter;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Collections;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using OlapFormsFramework.Windows.Forms;
using OlapFramework.Business.Sorting;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.MemberSelectorSorting
{
	public partial class SortOrderUC : AdvancedUserControl
  {
    private OlapMemberCollectionBase       _calcMembers = null;
    private SortOrderClass                 _sortOrderBO;
    private OlapDimensionCollectionBase    _dimensions = null;
    /// <summary>
    /// Stays false until Initialize finishes, so the editor events raised while Initialize fills
    /// the controls do not mark the control dirty, and DataBind does nothing before then.
    /// </summary>
    private bool                           _bFirstCheckedChange = false;
    /// <summary>
    /// Limits the popup hint to one per validation pass; DataValidityCheck resets it before
    /// checking.
    /// </summary>
    private bool                           _bAlreadyWarned;
    private bool                           _bHasUnsavedChanges = false;
    private string                         _levelID;
    /// <summary>
    /// Level captions keyed by level ID; ConfigurationBOGet also compares its count with the number
    /// of levels a property belongs to.
    /// </summary>
    private Dictionary<string, string>     _levels;
    /// <summary>
    /// Staged hierarchy XML with a single Hierarchies root, read by DataUpdate and returned as-is
    /// by ConfigurationBOGet until the context editor has been bound.
    /// </summary>
    private XmlDocument                    _hierarchiesDocument;
    /// <summary>
    /// Set by the first DataUpdate; after that, ConfigurationBOGet rebuilds the hierarchy XML from
    /// the context editor instead of using _hierarchiesDocument.
    /// </summary>
    private bool                           _ocInitialized = false;
    /// <summary>
    /// Copy of the measures passed to Initialize plus a default entry stored under an empty key.
    /// </summary>
    private DesignerMeasureCollection      _measures;
    private DesignerPropertyCollection      _properties;

    private System.ComponentModel.IContainer components = null;
    private AdvancedCheckEdit              _chbProperty;
    private AdvancedCheckEdit              _chbMeasure;
    private AdvancedComboBox               _cbProperty;
    private OlapEdit                       _oeMeasure;
    private OverrideContextUC              _ocMeasureContext;

    public SortOrderUC()
    {
      InitializeComponent();
    }

    /// <summary>
    /// With no level ID every property is offered; otherwise only properties that
    /// FilterByContainsLevel keeps for that level are offered. The first entry is then selected.
    /// </summary>
    private void LoadProperties(string aLevelID)
    {
      _cbProperty.Properties.Items.Clear();

      DesignerPropertyCollection items;
      if (string.IsNullOrEmpty(aLevelID))
      {
        items = _properties;
      }
      else
      {
        items = _properties.FilterByContainsLevel(aLevelID);
      }

      if (items.Count > 0)
      {
        foreach (OlapPropertyObjectBase propertyObject in items.Values)
        {
          _cbProperty.Properties.Items.Add(new ImageComboBoxItem(propertyObject.Caption, propertyObject));
        }
      }
      _cbProperty.SelectedIndex = 0;
    }

    /// <summary>
    /// Both radio checks share one radio group, so only the editor belonging to the checked option
    /// stays enabled.
    /// </summary>
    private void Option_CheckedChanged(object sender, EventArgs e)
    {
      _cbProperty.Enabled = _chbProperty.Checked;
      _ocMeasureContext.Enabled = _oeMeasure.Enabled = _chbMeasure.Checked;
      ControlChanged(sender, e);
    }

    /// <summary>
    /// Builds the Hierarchies root document that the other methods append to or replace.
    /// </summary>
    private static XmlDocument CreateEmptyConfiguration()
    {
      XmlDocument result = new XmlDocument();

      result.AppendChild(result.CreateElement("Hierarchies"));

      return result;
    }

    /// <summary>
    /// Marks unsaved changes only after Initialize has completed.
    /// </summary>
    private void ControlChanged(object sender, EventArgs e)
    {
      if (_bFirstCheckedChange)
      {
        _bHasUnsavedChanges = true;
      }
    }

     /// <summary>
     /// Highlights the control and sets its tooltip on every call, but only the first failing
     /// control in a pass shows the popup.
     /// </summary>
     private void ShowHintForControl(BaseControl aControl, ValueTypeConstraintsEnum aErrorKind)
     {
       aControl.BackColor = Color.MistyRose;

       aControl.ToolTip = ResourceUtils.StringGet(aErrorKind);

       if (!_bAlreadyWarned)
       {
         ToolTipController.DefaultController.ShowHint(aControl.ToolTip, aControl, ToolTipLocation.BottomLeft);
         _bAlreadyWarned = true;
       }
     }

    /// <summary>
    /// Builds a new SortOrderClass from the editors' current state. The type is Property when that
    /// radio is checked and Measure otherwise, so this method never returns the MDX type.
    /// </summary>
    public SortOrderClass ConfigurationBOGet()
    {
      SortOrderClass result = new SortOrderClass();

      if (!string.IsNullOrEmpty(_levelID))
      {
        result.Level = _levelID;
        result.LevelCaption = _levels[_levelID];
      }

      result.Type = _chbProperty.Checked ? SortOrderType.sotProperty : SortOrderType.sotMeasure;
     
      switch(result.Type)
      {
        case SortOrderType.sotProperty:
        {
            DesignerPropertyObject propertyObject = _cbProperty.SelectedValue as DesignerPropertyObject;
            if (propertyObject != null)
            {
              result.Property = propertyObject.ID;
              result.PropertyCaption = propertyObject.Caption;

              // Without a fixed level, AllowedLevels is set only when the property belongs to
              // fewer levels than _levels.Count - 1. For example, with 4 entries in _levels, a
              // property on two levels gives 2 < 3 and is restricted, while one on three levels is
              // not.
              if (string.IsNullOrEmpty(_levelID))
              {
                List<string> aHierarchyLevels = new List<string>(_levels.Count - 1);
                foreach (string measureLevel in propertyObject.Level.Split(new char[] { '\u0002' }))
                {
                  aHierarchyLevels.Add(measureLevel);
                }
                if(aHierarchyLevels.Count < _levels.Count - 1)
                {
                  result.AllowedLevels = aHierarchyLevels;
                }
              }
            }
        }
        break;

        case SortOrderType.sotMeasure:
        {
          if (_oeMeasure.SelectedItem != null)
          {
            result.Measure = _oeMeasure.SelectedItem.ID;
            result.MeasureCaption = _oeMeasure.SelectedItem.Caption;

            // Once the context editor is bound, its items are the current state. Each
            // configuration is imported deeply, because nodes from another document cannot be
            // appended directly.
            if (_ocInitialized)
            {
              result.HierarchiesData = CreateEmptyConfiguration();
              foreach (OlapDragableXmlControl olapDragableControl in _ocMeasureContext.OdcOverrideContext.ItemControls)
              {
                if (olapDragableControl.XmlConfiguration != null)
                {
                  result.HierarchiesData.FirstChild.AppendChild(result.HierarchiesData.ImportNode(olapDragableControl.XmlConfiguration, true));
                }
              }
            }
            else
            {
              result.HierarchiesData = _hierarchiesDocument;
            }
          }
        }
        break;

        case SortOrderType.sotMDX:
        break;
      }

      return result;
    }

    /// <summary>
    /// Hides the base method and serialises the result of ConfigurationBOGet under aParentNode.
    /// </summary>
    public new XmlNode ConfigurationGet(XmlNode aParentNode)
    {
      SortOrderClass sortInfo = ConfigurationBOGet();

      return sortInfo.Save(aParentNode);
    }

    /// <summary>
    /// Copies DataSource into the editors and stages the hierarchy XML. DataUpdate(true) is needed
    /// afterwards if the context editor was already bound, because a plain DataUpdate returns
    /// early.
    /// </summary>
    public void DataBind()
    {
      if (_bFirstCheckedChange)
      {
        if (_sortOrderBO == null)
        {
          return;
        }

        _chbProperty.Checked = _sortOrderBO.Type == SortOrderType.sotProperty;
        _chbMeasure.Checked = _sortOrderBO.Type == SortOrderType.sotMeasure;

        switch(_sortOrderBO.Type)
        {
          case SortOrderType.sotProperty:
          {
            // A stored property missing from the collection falls back to the first entry, or to
            // no selection when the collection is empty.
            if (_properties.Contains(_sortOrderBO.Property))
            {
              _cbProperty.SelectedValue = _properties[_sortOrderBO.Property];
            }
            else
            {
              _cbProperty.SelectedIndex = _properties.Count > 0 ? 0 : -1;
            }
            _hierarchiesDocument = CreateEmptyConfiguration();
          }
          break;
            
          case SortOrderType.sotMeasure:
          {
            if (_measures != null)
            {
              // This is a linear search by ID. If nothing matches, the measure chosen by
              // Initialize, the default entry, stays selected.
              foreach (OlapMeasureObjectBase measureObject in _measures.Values)
              {
                if (measureObject.ID == _sortOrderBO.Measure)
                {
                  _oeMeasure.SelectedItem = measureObject;
                  break;
                }
              }
            }

            _hierarchiesDocument = _sortOrderBO.ContextIsOverridden() ? _sortOrderBO.HierarchiesData : CreateEmptyConfiguration();            
          }
          break;

          case SortOrderType.sotMDX:
          {
            _hierarchiesDocument = CreateEmptyConfiguration();
          }
        break;
        }
      }
    }
    
    /// <summary>
    /// Fails only when sorting by property with nothing selected. The highlight is cleared at the
    /// start of each call, so an earlier error does not stay visible.
    /// </summary>
    public bool DataValidityCheck()
    {
      bool result = true;

      // reset color; on error it is highlighted
      _cbProperty.BackColor = SystemColors.Window;
      _cbProperty.ToolTip = null;
      _bAlreadyWarned = false;
      if (_chbProperty.Checked && _cbProperty.SelectedIndex == -1)
      {
        result = false;
        ShowHintForControl(_cbProperty, ValueTypeConstraintsEnum.vtcNone);
      }
    
      return result;
    }

    public void DataUpdate()
    {
      DataUpdate(false);
    }

    /// <summary>
    /// Binds the staged hierarchy XML into the context editor the first time it is called. Later
    /// calls do nothing unless aForceUpdate is true.
    /// </summary>
    public void DataUpdate(bool aForceUpdate)
    {
      if (_ocInitialized && !aForceUpdate)
      {
        return;
      }

      BindMeasureContext(_hierarchiesDocument.FirstChild, _hierarchiesDocument.FirstChild, _dimensions, _calcMembers);

      _ocInitialized = true;
    }

    /// <summary>
    /// Order matters: the property radio is checked and the editors are filled before
    /// _bFirstCheckedChange is set, so none of these changes count as user edits.
    /// </summary>
    public void Initialize(OlapMeasureCollectionBase aMeasures, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers,
                           DesignerPropertyCollection aProperties, Dictionary<string, string> aLevels, string aLevelID)
    {
      _dimensions = aDimensions;

      _calcMembers  = aCalculatedMembers;
      _properties   = aProperties;

      _levels  = aLevels;
      _levelID = aLevelID;

     _chbProperty.Checked = true;
      
      LoadProperties(aLevelID);

      _measures = new DesignerMeasureCollection(null, null, null);
      _measures.IsFetched = true;

      // The measures are enumerated as DictionaryEntry pairs, so each key must be a string.
      foreach (System.Collections.DictionaryEntry entry in (System.Collections.IEnumerable) aMeasures)
      {
        _measures.Add((string) entry.Key, entry.Value);
      }

      // The default entry uses an empty ID and key, so a stored sort order whose Measure is empty
      // matches it in DataBind.
      DesignerMeasureObject defaultMeasure = new DesignerMeasureObject(string.Empty, ResourceUtils.StringGet("Common_Caption_FirstMeasure", this.ResourceAssembly));      
      defaultMeasure.MeasureType = OlapMeasureType.mtMeasure;
      _measures.Add(string.Empty, defaultMeasure);
    
      _oeMeasure.DataInit(_measures, OlapEditMode.oemMeasures);

      _oeMeasure.SelectedItem = defaultMeasure;
      
      _hierarchiesDocument = CreateEmptyConfiguration();

      _bFirstCheckedChange = true;
    }

    #region Properties

    public SortOrderClass DataSource
    {
      get
      {
        return _sortOrderBO;
      }
      set
      {
        _sortOrderBO = value;
      }
    }

    /// <summary>
    /// Reports dirty if either this control or the context editor has changes. Setting the value
    /// writes it to both.
    /// </summary>
    public bool IsDirty
    {
      get
      {
        return _bHasUnsavedChanges || _ocMeasureContext.IsDirty;
      }
      set
      {        
        OverrideContextUC odcOverrideContext = _ocMeasureContext;
        bool isDirty = value;
        _bHasUnsavedChanges = isDirty;
        odcOverrideContext.IsDirty = isDirty;
      }
    }

    public string Level
    {
      get
      {
        return _levelID;
      }
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Both radio checks share RadioGroupIndex 1 and call Option_CheckedChanged. The property combo
    /// and the measure editor report edits through ControlChanged.
    /// </summary>
    private void InitializeComponent()
    {
      this._chbProperty = new AdvancedCheckEdit();
      this._chbMeasure = new AdvancedCheckEdit();
      this._cbProperty = new AdvancedComboBox();
      this._oeMeasure = new OlapEdit();
      this._ocMeasureContext = new OverrideContextUC();
      ((System.ComponentModel.ISupportInitialize)(this._chbProperty.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._chbMeasure.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._oeMeasure.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _chbProperty
      // 
      this._chbProperty.AutoSize = false;
      this._chbProperty.Location = new System.Drawing.Point(9, 9);
      this._chbProperty.Name = "_chbProperty";
      this._chbProperty.ResourceID = "SortOrderUC_chbProperty_Text";
      this._chbProperty.Size = new System.Drawing.Size(140, 18);
      this._chbProperty.TabIndex = 0;
      this._chbProperty.Properties.CheckStyle = CheckStyles.Radio;
      this._chbProperty.Properties.RadioGroupIndex = 1;
      this._chbProperty.CheckedChanged += new System.EventHandler(this.Option_CheckedChanged);
      // 
      // _chbMeasure
      // 
      this._chbMeasure.AutoSize = false;
      this._chbMeasure.Location = new System.Drawing.Point(9, 62);
      this._chbMeasure.Name = "_chbMeasure";
      this._chbMeasure.ResourceID = "SortOrderUC_chbMeasure_Text";
      this._chbMeasure.Size = new System.Drawing.Size(140, 18);
      this._chbMeasure.TabIndex = 1;
      this._chbMeasure.Properties.CheckStyle = CheckStyles.Radio;
      this._chbMeasure.Properties.RadioGroupIndex = 1;
      this._chbMeasure.CheckedChanged += new System.EventHandler(this.Option_CheckedChanged);
      // 
      // _cbProperty
      // 
      this._cbProperty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._cbProperty.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
      this._cbProperty.Location = new System.Drawing.Point(33, 33);
      this._cbProperty.Name = "_cbProperty";
      this._cbProperty.Size = new System.Drawing.Size(249, 20);
      this._cbProperty.TabIndex = 2;
      this._cbProperty.EditValueChanged += new System.EventHandler(this.ControlChanged);
      // 
      // _oeMeasure
      // 
      this._oeMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._oeMeasure.Properties.AllowNullInput = DefaultBoolean.False;
      this._oeMeasure.Properties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
      this._oeMeasure.Properties.ReadOnly = false;
      this._oeMeasure.Location = new System.Drawing.Point(33, 86);
      this._oeMeasure.Name = "_oeMeasure";
      this._oeMeasure.Size = new System.Drawing.Size(249, 20);
      this._oeMeasure.TabIndex = 3;
      this._oeMeasure.EditValueChanged += new System.EventHandler(this.ControlChanged);
      // 
      // _ocMeasureContext
      // 
      this._ocMeasureContext.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this._ocMeasureContext.BackColor = System.Drawing.Color.Transparent;
      this._ocMeasureContext.Location = new System.Drawing.Point(33, 116);
      this._ocMeasureContext.Name = "_ocMeasureContext";
      this._ocMeasureContext.Size = new System.Drawing.Size(249, 121);
      this._ocMeasureContext.TabIndex = 4;
      // 
      // SortOrderUC
      // 
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this._chbProperty);
      this.Controls.Add(this._chbMeasure);
      this.Controls.Add(this._cbProperty);
      this.Controls.Add(this._oeMeasure);
      this.Controls.Add(this._ocMeasureContext);
      this.Size = new System.Drawing.Size(315, 246);
      this.Name = "SortOrderUC";
      this.LookAndFeel.Style = LookAndFeelStyle.Flat;
      this.LookAndFeel.UseDefaultLookAndFeel = false;
      this.Appearance.Options.UseBackColor = true;
      ((System.ComponentModel.ISupportInitialize)(this._chbProperty.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._chbMeasure.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._oeMeasure.Properties)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
