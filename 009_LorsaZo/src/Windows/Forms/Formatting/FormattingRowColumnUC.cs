/*
 * User control that edits one format rule per dimension level. Initialize copies the caller's
 * rules into a working list and binds a level tree. Each change of the focused node calls
 * RuleShow, which first saves the open editors into the current rule through DataGet and then
 * binds the font and layout editors to the new level's rule, creating that rule from the default
 * if it is missing. FormatRulesGet saves pending edits and wraps the working list in a new
 * FormatRulesClass.
 */
using System.Collections.Generic;
using FormsFramework;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using OlapFormsFramework.Windows.Forms.Editors;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFramework.Olap.Metadata;

namespace LorsaZo.Windows.Forms.Formatting
{
  /// <summary>
  /// Represents UC for editing the formatting of row or column members, one rule per level;
  /// the rule with an empty ItemID is the default.
  /// </summary>
  public class FormattingRowColumnUC : FormsFramework.Common.Module.ModuleBase
  {
    #region Private Fields

    /// <summary>
    /// Shared by every instance. Initialize uses its images 3 and 4 for the tree's expand buttons.
    /// </summary>
    private static DevExpress.Utils.Images _image = AdvancedImageCollection.ImageCollectionGet(typeof(FormattingDataUC), new System.Drawing.Size(12, 12)).Images;
    private AdvancedGroupControl _gcLevels;
    private AdvancedGroupControl _gcLayout;
    private AdvancedGroupControl _gcFont;
    private BusinessObjectDMC _dmcLayout;
    private BusinessObjectDMC _dmcFont;
    private OlapTree _otLevels;
    private AdvancedButton _btnUpdate;
    /// <summary>
    /// Levels currently edited.
    /// </summary>
    private OlapDimensionCollectionBase _dimensions;
    /// <summary>
    /// Format rules currently edited.
    /// </summary>
    private List<FormatRuleClass> _formatRules;
    /// <summary>
    /// Set by RuleShow when the empty-ID rule is shown. Until then it is null, and FormatRuleGet
    /// leaves new rules with whatever FormatRuleClass(false) gives them.
    /// </summary>
    private FormatRuleClass _formatRuleDefault;
    /// <summary>
    /// The rule bound to the editors, or null while a non-level node is focused.
    /// </summary>
    private FormatRuleClass _formatRuleCurrent;
    /// <summary>
    /// Carried unchanged from the input rules into FormatRulesGet's result.
    /// </summary>
    private bool _toolTipsShow;

    #endregion

    #region Constructor

    public FormattingRowColumnUC()
    {
      InitializeComponent();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Gets (and creates from the default, if missing) the format rule with the given ID.
    /// </summary>
    private FormatRuleClass FormatRuleGet(string aID)
    {
      // Linear search: if two rules share an ID, only the first is ever returned.
      foreach (FormatRuleClass formatRule in _formatRules)
      {
        if (formatRule.ItemID == aID)
        {
          return formatRule;
        }
      }
      // A missing rule is added to the working list, so merely focusing a level puts a rule for it
      // into FormatRulesGet's result.
      var result = new FormatRuleClass(false);
      result.ItemID = aID;
      if (_formatRuleDefault != null)
      {
        // Clones, so editing a level's rule never changes the default.
        result.Font = (FontSettings)_formatRuleDefault.Font.Clone();
        result.Layout = (LayoutSettings)_formatRuleDefault.Layout.Clone();
      }
      _formatRules.Add(result);
      return result;
    }

    /// <summary>
    /// Writes pending edits of the controls into the current rule.
    /// </summary>
    private void DataGet()
    {
      // An unbound font editor means no rule has been shown yet; RuleShow always binds both
      // editors together.
      if (this._dmcFont.DataSource == null)
      {
        return;
      }
      ((IActionListener)this._dmcFont).ActionPerform(FixedCommand.Save, null);
      ((IActionListener)this._dmcLayout).ActionPerform(FixedCommand.Save, null);
    }

    private void RuleShow(OlapMetadataObjectBase aLevel)
    {
      // Saves pending edits into the previous rule before the data sources change.
      DataGet();
      // Only levels have rules, so dimensions and hierarchies hide the editors and the button.
      _gcLayout.Visible = _gcFont.Visible = _btnUpdate.Visible = aLevel is OlapLevelObjectBase;
      if (!(aLevel is OlapLevelObjectBase))
      {
        _formatRuleCurrent = null;
        return;
      }
      _formatRuleCurrent = FormatRuleGet(aLevel.ID);
      // An empty ItemID marks the default rule; from here on, new rules copy it.
      if (_formatRuleCurrent.ItemID.Length == 0)
      {
        _formatRuleDefault = _formatRuleCurrent;
      }
      // On the default rule the button applies the rule to all levels; on any other level it
      // resets that level to the default.
      _btnUpdate.ResourceID = _formatRuleCurrent.ItemID.Length == 0 ? "Common_Action_SetForAll" : "Common_Action_SetDefault";
      _dmcLayout.DataSource = _formatRuleCurrent.Layout;
      _dmcLayout.DataBind();
      _dmcFont.DataSource = _formatRuleCurrent.Font;
      _dmcFont.DataBind();
    }

    private void _btnUpdate_Click(object sender, System.EventArgs e)
    {
      // As in FormattingDataUC: the default rule drops all others, any other rule takes copies
      // of the default.
      if (ReferenceEquals(_formatRuleCurrent, _formatRuleDefault))
      {
        // The button is visible only while a level is focused, so _formatRuleCurrent is set here.
        // Saving first makes the default include pending edits before the other rules are dropped.
        DataGet();
        // Example: with rules for "", L1 and L2, only "" remains, and focusing L1 later creates a
        // fresh copy of the default.
        _formatRules.RemoveAll(rule => !ReferenceEquals(rule, _formatRuleDefault));
        return;
      }
      // Overwrites the level's settings with clones of the default and rebinds, so unsaved edits
      // need no DataGet here.
      _dmcLayout.DataSource = _formatRuleCurrent.Layout = (LayoutSettings)_formatRuleDefault.Layout.Clone();
      _dmcLayout.DataBind();
      _dmcFont.DataSource = _formatRuleCurrent.Font = (FontSettings)_formatRuleDefault.Font.Clone();
      _dmcFont.DataBind();
    }

    /// <summary>
    /// Finds the level with the given ID among the levels of aObjects.
    /// </summary>
    private static OlapMetadataObjectBase LevelFind(OlapMetadataCollectionBase aObjects, string aID)
    {
      // A null child collection ends the descent.
      if (aObjects == null)
      {
        return null;
      }
      // Checks for a direct hit by key at this depth before searching deeper.
      if (aObjects.Contains(aID))
      {
        return aObjects[aID];
      }
      foreach (OlapMetadataObjectBase item in aObjects.Values)
      {
        // Levels are leaves for this search; dimensions and hierarchies are descended depth-first,
        // and the first match wins.
        OlapMetadataObjectBase result = item is OlapLevelObjectBase ? null : LevelFind(item.Children, aID);
        if (result != null)
        {
          return result;
        }
      }
      return null;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Initializes instance.
    /// </summary>
    /// <param name="aDimensions">Dimensions whose levels are displayed.</param>
    /// <param name="aFormatRules">Format rules to edit.</param>
    public void Initialize(OlapDimensionCollectionBase aDimensions, FormatRulesClass aFormatRules)
    {
      _dimensions = aDimensions;
      _toolTipsShow = aFormatRules.ToolTipsShow;
      // Only the list is copied: rules are added or removed locally, while the rule objects
      // themselves are shared with aFormatRules.
      _formatRules = new List<FormatRuleClass>(aFormatRules.Rules);
      _dmcFont.ResourceAssembly = ResourceAssembly;
      _dmcLayout.ResourceAssembly = ResourceAssembly;
      // Three buttons, i = 0..2, placed 17 pixels apart at the top right of the levels group.
      // Example: with the tree's Right at 200 they sit at x 150, 167 and 184, and each 16-pixel
      // button is centred on half the tree's top offset.
      for (int i = 0; i <= 2; i++)
      {
        var btnExpand = new AdvancedButton();
        btnExpand.AllowFocus = false;
        btnExpand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        btnExpand.Image = _image[i == 0 ? 3 : 4];
        btnExpand.Location = new System.Drawing.Point(this._otLevels.Right + i * 17 - 50, (this._otLevels.Top >> 1) - 8);
        btnExpand.Size = new System.Drawing.Size(16, 16);
        btnExpand.Tag = i;
        btnExpand.ShowToolTips = true;
        // The tooltip keys run from FormattingRowColumnUC_btnExpand0_ToolTip to
        // FormattingRowColumnUC_btnExpand2_ToolTip.
        btnExpand.ToolTip = FrameworkBase.Utils.ResourceUtils.StringGet(string.Format("FormattingRowColumnUC_btnExpand{0}_ToolTip", i), ResourceAssembly);
        // 0 collapses all, 1 opens the dimensions, 2 expands all.
        btnExpand.Click += (sender, args) =>
        {
          int kind = (int)((AdvancedButton)sender).Tag;
          // Collapsing first makes kind 1 open exactly the top-level nodes.
          _otLevels.CollapseAll();
          if (kind == 1)
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in _otLevels.Nodes)
              node.Expanded = true;
          else if (kind == 2)
            _otLevels.ExpandAll();
        };
        _gcLevels.Controls.Add(btnExpand);
      }
      _otLevels.DataSource = aDimensions;
      _otLevels.DataBind();
      // Clears the focus before the handler is attached, so the select below changes focus and
      // runs RuleShow for the default entry.
      _otLevels.SelectNode(null);
      // A node whose Tag is not metadata is handled like no node, which hides the editors.
      _otLevels.FocusedNodeChanged += (sender, args) => RuleShow(args.Node == null ? null : args.Node.Tag as OlapMetadataObjectBase);
      // The "" entry leads to the default rule; showing it sets _formatRuleDefault.
      _otLevels.SelectNode(aDimensions[""]);
    }

    /// <summary>
    /// Selects the level with the given ID, or the default entry when there is none.
    /// </summary>
    public void SelectNode(string aLevelID)
    {
      // An unknown ID falls back to the default entry.
      _otLevels.SelectNode(LevelFind(_dimensions, aLevelID) ?? _dimensions[""], true);
    }

    /// <summary>
    /// Retrieves format rules.
    /// </summary>
    public FormatRulesClass FormatRulesGet()
    {
      // Saves the open editors first so that the last edits are included.
      DataGet();
      // The result holds every rule in the working list, including rules created only by focusing
      // a level.
      return new FormatRulesClass(_formatRules, _toolTipsShow);
    }

    #endregion

    #region Component Designer generated code

    /// <summary>
    /// The levels tree docks left at 200 pixels wide, the layout and font groups dock at the top
    /// beside it, and the update button sits below them at x 204.
    /// </summary>
    private void InitializeComponent()
    {
      this._gcLevels = new AdvancedGroupControl();
      this._otLevels = new OlapTree();
      this._gcLayout = new AdvancedGroupControl();
      this._dmcLayout = new BusinessObjectDMC();
      this._gcFont = new AdvancedGroupControl();
      this._dmcFont = new BusinessObjectDMC();
      this._btnUpdate = new AdvancedButton();
      this.SuspendLayout();
      this._otLevels.Dock = System.Windows.Forms.DockStyle.Fill;
      this._otLevels.Name = "_otLevels";
      this._otLevels.OptionsBehavior.Editable = false;
      this._otLevels.OptionsView.ShowColumns = false;
      this._otLevels.OptionsView.ShowIndicator = false;
      this._gcLevels.Controls.Add(this._otLevels);
      this._gcLevels.Dock = System.Windows.Forms.DockStyle.Left;
      this._gcLevels.Name = "_gcLevels";
      this._gcLevels.Size = new System.Drawing.Size(200, 600);
      this._dmcLayout.ConfigurationFile = "Windows.Forms.Formatting.Config.LayoutSettingsDMC.xml";
      this._dmcLayout.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dmcLayout.Name = "_dmcLayout";
      this._dmcLayout.SizeMode = SizeMode.Auto;
      this._gcLayout.Controls.Add(this._dmcLayout);
      this._gcLayout.Dock = System.Windows.Forms.DockStyle.Top;
      this._gcLayout.Name = "_gcLayout";
      this._gcLayout.ResourceID = "Common_CaptionCap_Layout";
      this._gcLayout.Size = new System.Drawing.Size(400, 116);
      this._dmcFont.ConfigurationFile = "Windows.Forms.Formatting.Config.FontSettingsDMC.xml";
      this._dmcFont.Dock = System.Windows.Forms.DockStyle.Fill;
      this._dmcFont.Name = "_dmcFont";
      this._dmcFont.SizeMode = SizeMode.Auto;
      this._gcFont.Controls.Add(this._dmcFont);
      this._gcFont.Dock = System.Windows.Forms.DockStyle.Top;
      this._gcFont.Name = "_gcFont";
      this._gcFont.ResourceID = "Common_CaptionCap_Font";
      this._gcFont.Size = new System.Drawing.Size(400, 228);
      this._btnUpdate.Location = new System.Drawing.Point(204, 354);
      this._btnUpdate.Name = "_btnUpdate";
      this._btnUpdate.Size = new System.Drawing.Size(160, 23);
      this._btnUpdate.Click += this._btnUpdate_Click;
      this.Controls.Add(this._btnUpdate);
      this.Controls.Add(this._gcFont);
      this.Controls.Add(this._gcLayout);
      this.Controls.Add(this._gcLevels);
      this.Name = "FormattingRowColumnUC";
      this.Size = new System.Drawing.Size(600, 600);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
