/*
 * Dialog for choosing a slice of a dimension hierarchy, either by checking members in a tree or,
 * for date-range hierarchies, by entering a date range. DataInit must be called after construction
 * to bind the tree and choose the panel to show. The radio group then switches panels through
 * SetVisibleSelectionPanel. Save is enabled only while the visible panel reports a usable
 * selection. On Save, the tree path clears any date-range configuration and saves the tree, the
 * date-range path stores its configuration on the hierarchy, and either path closes with OK.
 */
using System;
using System.Windows.Forms;
using FormsFramework.Common.EventArguments;
using FormsFramework.Common.Actions;
using FormsFramework;
using FormsFramework.Windows.Forms.TreeViewAdv.Tree;
using OlapFormsFramework.Modules.Wizards.LCGeneration.Forms.SliceTree;
using FormsFramework.Windows.Forms;

using OlapFramework.Olap;
using OlapFramework.Olap.LocalCubes.Generation.Configuration;
using OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces;
using FormsFramework.Windows.Forms.DMC;

namespace OlapFormsFramework.Modules.Wizards.LCGeneration.Forms
{
  public partial class SliceSelectionForm : AdvancedForm
  {
    #region Constructors
    public SliceSelectionForm()
    {
      InitializeComponent();
      // Tree check changes drive the Save button only while the tree is visible, so they do not
      // override the date-range panel's state.
      _treeSlice.EventNodeCheckedChanges += (_s, _e) => { if (_treeSlice.Visible) _appButtons.Actions.Enable(FixedCommand.Save, _e); };

      _appButtons.DataBind();
      _appButtons.Actions.Enable(FixedCommand.Save, false);
      // The order in which items are added sets their indexes, and these must match the
      // HierarchySelectionKindEnum values used by DataInit and the radio handler.
      _rgKind.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(null, FrameworkBase.Utils.ResourceUtils.StringGet("SliceSelectionForm_SelectionKind_DateRange", base.ResourceAssembly)));
      _rgKind.Properties.Items.Add(new DevExpress.XtraEditors.Controls.RadioGroupItem(null, FrameworkBase.Utils.ResourceUtils.StringGet("SliceSelectionForm_SelectionKind_Tree", base.ResourceAssembly)));
    }

    #endregion Constructors

    #region Events

    private object OnToolBarCustomButtonClick(EventArgsCustomButtonClick e)
    {
      if (e.CommandKey.Equals(FixedCommand.Save))
      {
        // Whether the tree is visible tells which panel is active, because
        // SetVisibleSelectionPanel hides the other one.
        if (_treeSlice.Visible)
        {
          // Clearing SliceConfig leaves only the tree selection in effect for this hierarchy.
          if (_dateRangeUC.Hierarchy != null)
            _dateRangeUC.Hierarchy.SliceConfig = null;

          _treeSlice.Save();
        }
        else
          _dateRangeUC.Hierarchy.SliceConfig = _dateRangeUC.ConfigurationGet();

        DialogResult = DialogResult.OK;
      }

      if (e.CommandKey.Equals(FixedCommand.Cancel))
        DialogResult = DialogResult.Cancel;

      return null;
    }

    #endregion Events

    #region Methods

    private void SetVisibleSelectionPanel(HierarchySelectionKindEnum aKind)
    {
      // Suspending layout makes the swap of the two panels lay out once, and the finally block
      // resumes it even if a step throws.
      SuspendLayout();

      try
      {
        // In both cases the Save state is recomputed from the newly visible panel, so it does not
        // carry over from the hidden one.
        switch (aKind)
        {
          case HierarchySelectionKindEnum.skKeyRange:
            _dateRangeUC.Visible = true;
            _pnlSlice.Visible = false;

            _appButtons.Actions.Enable(FixedCommand.Save, _dateRangeUC.ActionSaveEnable());
            break;
          case HierarchySelectionKindEnum.skTree:
            _pnlSlice.Visible = true;
            _dateRangeUC.Visible = false;
            _appButtons.Actions.Enable(FixedCommand.Save, _treeSlice.TreeNodeCheckedCheck(null));
            break;
        }
      }
      finally
      {
        ResumeLayout(false);
      }
    }
    #endregion Methods

    #region Razing

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) components.Dispose();
      base.Dispose(disposing);
    }
    #endregion Razing

    #region IFormsFrameworkCallDataPersistance

    /// <summary>
    /// The hierarchy is cast to IDateRangeHierarchy without a check, so a hierarchy that does not
    /// implement it throws InvalidCastException here.
    /// </summary>
    public void DataInit(IDimensionHierarchy aHierarchy)
    {
      _treeSlice.DataSource = aHierarchy;
      _treeSlice.DataBind();

      if (((IDateRangeHierarchy)aHierarchy).IsDateRange == false)
      {
        // A hierarchy that is not a date range is forced to the tree view, and the kind selector
        // is hidden.
        _rgKind.SelectedIndex = 1;
        _pnlKind.Visible = false;
      }
      else
      {
        _dateRangeUC.DataInit(aHierarchy as IDateRangeHierarchy);
        // The date-range view opens only when a slice is already defined and a date-range
        // configuration exists; otherwise the tree opens.
        _rgKind.SelectedIndex = (aHierarchy.HasSliceDefined && ((IDateRangeHierarchy)aHierarchy).SliceConfig != null) ? (int)HierarchySelectionKindEnum.skKeyRange : (int)HierarchySelectionKindEnum.skTree;
        // A missing configuration is first created and stored on the hierarchy, so the control
        // edits the configuration object that the hierarchy holds.
        _dateRangeUC.ConfigurationSet((((IDateRangeHierarchy)aHierarchy).SliceConfig) ?? (((IDateRangeHierarchy)aHierarchy).SliceConfig = new DateRangeSliceConfiguration()));
      }
    }
    #endregion IFormsFrameworkCallDataPersistance
  }
}
