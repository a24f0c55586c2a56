/*
 * Edits an ordered list of highlight rules in a dialog, with one tab page per rule and a
 * HighlightRuleUC on each page, kept in the page's Tag. The constructor builds a page for each
 * given rule. The navigator panel adds, removes, copies and reorders pages, and AdjustButtons runs
 * again on every selection or collection change so that only the possible moves are enabled. Only
 * the selected page's control is subscribed to name changes, so its tab caption follows the rule
 * name. The OK command checks every page before closing, and HighlightRulesGet then reads the
 * rules back in tab order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using FormsFramework.Common.EventArguments;

using LorsaZo.Olap.Designer;

using OlapFormsFramework.Windows.Forms.Grid.Formatting;

using OlapFramework.Data;

using FrameworkBase.Utils;

using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;


namespace LorsaZo.Windows.Forms.Highlight {
   public class  HighlightRulesForm : FormsFramework.Windows.Forms.AdvancedForm {
      #region Fields
      /// <summary>
      /// True for view-only mode: the navigator is hidden, AdjustButtons returns at once, and each
      /// page control is built read-only.
      /// </summary>
      readonly bool fViewMode;
      readonly FormatRulesClass fFormatRules;
      /// <summary>
      /// Passed to every page control; when it is null or empty, the Add action stays disabled.
      /// </summary>
      readonly DesignerMeasureCollection fMeasures;
      readonly OlapDataArray fOlapDataArray;
      #endregion
      #region GUI
      DevExpress.XtraTab.XtraTabControl _tcMain;
      FormsFramework.Windows.Forms.AdvancedLabel _lblHint;
      FormsFramework.Windows.Forms.DMC.ActionPanel _apButtons;
      FormsFramework.Windows.Forms.DMC.ActionPanel _apNavigator;
      #endregion

      public HighlightRulesForm(DesignerMeasureCollection aMeasures, List<OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass> aHighlightRules,
			OlapDataArray aOlapDataArray, FormatRulesClass aFormatRules, bool aViewMode) {
			// Required-Methoden
			InitializeComponent();
			fOlapDataArray = aOlapDataArray;
			fFormatRules = aFormatRules;
			// The assignment inside the condition sets fViewMode once, and each branch picks its
			// own caption, hint and button configuration.
			if (fViewMode = aViewMode) {
				// View only Mode
				ResourceID = @"HighlightRulesForm_FormCaption_Text_ViewMode";
				_lblHint.ResourceID = @"HighlightRulesForm_lblAddHighlightHint_Text_ViewMode";
				_apButtons.ConfigurationFile = @"Windows.Forms.Highlight.Config.HighlightRulesFormButtonsViewMode.xml";
			} else {
				// Edit Mode
				ResourceID = @"HighlightRulesForm_FormCaption_Text";
				_lblHint.ResourceID = @"HighlightRulesForm_lblAddHighlightHint_Text";
				_apButtons.ConfigurationFile = @"Windows.Forms.Highlight.Config.HighlightRulesFormButtons.xml";
			}			
			// Subscribed before any page is added, so each AddTabPage call in the loop below
			// refreshes the buttons and the hint label.
			_tcMain.TabPages.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(TabPageCollectionChanged);
			fMeasures = aMeasures;
			_apNavigator.DataBind();
			_apNavigator.Visible = !fViewMode;
			_apButtons.DataBind();
			AcceptButton = _apButtons.AcceptButton;
			CancelButton = _apButtons.CancelButton;
			if (aHighlightRules != null) {				
				foreach(HighlightRuleClass iHighlightRule in aHighlightRules) {
					AddTabPage(iHighlightRule, fViewMode);
				}
				// AddTabPage selects each page it adds, which leaves the last one selected, so the
				// first page is selected again here.
				_tcMain.SelectedTabPageIndex = 0;
			}
			AdjustButtons();
		}
      // Setzen von Button-Enabled
      void AdjustButtons() {
         // View only-Modus
         if (fViewMode) return;
         // Add depends only on having at least one measure, not on the page count.
         _apNavigator.Actions.Enable("Add", (fMeasures != null) && (fMeasures.Count > 0));
         if (_tcMain.TabPages.Count == 0) {
			_apNavigator.Actions.Enable("Remove", false);
			_apNavigator.Actions.Enable("Copy", false);
			_apNavigator.Actions.Enable("First", false);
			_apNavigator.Actions.Enable("Prev", false);
			_apNavigator.Actions.Enable("Next", false);
			_apNavigator.Actions.Enable("Last", false);
         } else {
			_apNavigator.Actions.Enable("Remove", true);
			_apNavigator.Actions.Enable("Copy", true);
			// Example with three pages: at index 0, First and Prev are off and Next and Last are
			// on; at index 2 it is the reverse; at index 1 all four are on.
			if (_tcMain.SelectedTabPageIndex > 0) {
				_apNavigator.Actions.Enable("First", true);
				_apNavigator.Actions.Enable("Prev", true);
			} else {
				_apNavigator.Actions.Enable("First", false);
				_apNavigator.Actions.Enable("Prev", false);
			}
			if (_tcMain.SelectedTabPageIndex < _tcMain.TabPages.Count - 1) {
				_apNavigator.Actions.Enable("Next", true);
				_apNavigator.Actions.Enable("Last", true);
			} else {
				_apNavigator.Actions.Enable("Next", false);
				_apNavigator.Actions.Enable("Last", false);
			}
         }
      }

      object ActionPanelButtonClick(EventArgsCustomButtonClick e) {            
	    if (e.CommandKey == null) return null;
	    switch ((string)e.CommandKey) {
 			case "Add":
				OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass highlightRule;
				highlightRule = new HighlightRuleClass();
				// A new rule is named with the default prefix plus one more than the highest
				// number already following that prefix in a tab caption.
				highlightRule.Name = base.StringGet(@"HighlightRulesForm_DefaultNamePrefix") + AddPageNumberGet();
				AddTabPage(highlightRule, fViewMode);
				break;
			case "Remove":
				// Removing raises CollectionChanged, which runs AdjustButtons again and shows the
				// hint once the last page is gone.
				_tcMain.TabPages.Remove(_tcMain.SelectedTabPage);
				break;
			case "Copy":
				// The copy is built from the selected page's rule and renamed against all current
				// tab captions.
				OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass copyHighlightRule = new HighlightRuleClass(((HighlightRuleUC)_tcMain.SelectedTabPage.Tag).HighlightRule);
				List<string> copyPageNames = new List<string>(_tcMain.TabPages.Count);
				foreach (DevExpress.XtraTab.XtraTabPage item in _tcMain.TabPages) {
					copyPageNames.Add(item.Text);
				}
				copyHighlightRule.Name = StringUtils.PageCopyNameGet(copyHighlightRule.Name, copyPageNames);
				// Read before AddTabPage, because that call makes the new page the selected one;
				// after it, SelectedTabPage refers to the copy.
				bool copySelectCurrentMeasure = ((HighlightRuleUC)_tcMain.SelectedTabPage.Tag).SelectCurrentMeasure;
				AddTabPage(copyHighlightRule, fViewMode);
				((HighlightRuleUC)_tcMain.SelectedTabPage.Tag).SelectCurrentMeasure = copySelectCurrentMeasure;
				break;
			case "First":
				_tcMain.TabPages.Move(0, _tcMain.SelectedTabPage);
				break;
			case "Prev":
				_tcMain.TabPages.Move(_tcMain.SelectedTabPageIndex - 1, _tcMain.SelectedTabPage);
				break;
			case "Next":
				_tcMain.TabPages.Move(_tcMain.SelectedTabPageIndex + 2, _tcMain.SelectedTabPage);
				break;
			case "Last":
				_tcMain.TabPages.Move(_tcMain.TabPages.Count, _tcMain.SelectedTabPage);
				break;
			default:
				break;
         } // switch
         return null;
     }

      /// <summary>
      /// Also wires the OK handler: on the Edit command it runs ValidCheck on each page in tab
      /// order. It selects the first page that fails and shows a message naming it. Only when every
      /// page passes does it set DialogResult to OK and close.
      /// </summary>
      void InitializeComponent() {
         _apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel(ResourceAssembly);
         _apNavigator = new FormsFramework.Windows.Forms.DMC.ActionPanel(ResourceAssembly);
         _tcMain = new DevExpress.XtraTab.XtraTabControl();
         _lblHint = new  FormsFramework.Windows.Forms.AdvancedLabel();
         ((System.ComponentModel.ISupportInitialize)(this._apNavigator)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this._tcMain)).BeginInit();
         this._tcMain.SuspendLayout();
         this.SuspendLayout();
         // 
         // _apNavigator
         // 
         this._apNavigator.Dock = System.Windows.Forms.DockStyle.Bottom;
         this._apNavigator.Location = new System.Drawing.Point(0, 302);
         this._apNavigator.Name = "_apNavigator";
         this._apNavigator.Size = new System.Drawing.Size(510, 28);
         this._apNavigator.TabIndex = 0;
         this._apNavigator.ConfigurationFile = "Windows.Forms.Highlight.Config.HighlightRulesFormNavigator.xml";
         this._apNavigator.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(ActionPanelButtonClick);
         // 
         // _apButtons
         // 
         this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
         this._apButtons.Location = new System.Drawing.Point(0, 302);
         this._apButtons.Name = "_apButtons";
         this._apButtons.Size = new System.Drawing.Size(510, 28);
         this._apButtons.TabIndex = 0;
         this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick((FormsFramework.Common.EventArguments.EventArgsCustomButtonClick e) =>
         {
             if (!object.Equals(e.CommandKey, FormsFramework.FixedCommand.Edit)) return null;
             foreach (DevExpress.XtraTab.XtraTabPage item in _tcMain.TabPages) {
                 if (!((HighlightRuleUC)item.Tag).ValidCheck()) {
                     this._tcMain.SelectedTabPage = item;
                     FormsFramework.Windows.Forms.AdvancedMessageBox.Show(this, FrameworkBase.Utils.ResourceUtils.StringFormat(this.ResourceAssembly, @"HighlightRulesForm_MSG_SelectAtLeastOneMeasure", new object[] { item.Text }), null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                     return null;
                 }
             }
             DialogResult = DialogResult.OK;
             Close();
             return null;
         });
         // 
         // _tcMain
         // 
         this._tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
         this._tcMain.Location = new System.Drawing.Point(0, 0);
         this._tcMain.Name = "_tcMain";
         this._tcMain.Size = new System.Drawing.Size(510, 302);
         this._tcMain.TabIndex = 1;
         this._tcMain.Text = "xtraTabControl1";
      
		 this._tcMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(SelectedTabPageChanged);
         // 
         // _lblHint
         // 
         this._lblHint.Dock = System.Windows.Forms.DockStyle.Fill;
         this._lblHint.Location = new System.Drawing.Point(3, 3);
         this._lblHint.Name = "_lblHint";
         this._lblHint.Size = new System.Drawing.Size(501, 293);
         this._lblHint.TabIndex = 0;
         this._lblHint.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // HighlightRulesForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
         this.ClientSize = new System.Drawing.Size(510, 390);
         this.Controls.Add(this._lblHint);
         this.Controls.Add(this._tcMain);
         this.Controls.Add(this._apNavigator);
         this.Controls.Add(this._apButtons);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "HighlightRulesForm";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         ((System.ComponentModel.ISupportInitialize)(this._apNavigator)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this._tcMain)).EndInit();
         this._tcMain.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Moves the EventNameChanged subscription from the previous page's control to the new one.
      /// TabPageTextSet always writes to the selected page, so a single subscription keeps each
      /// caption on its own tab.
      /// </summary>
      void SelectedTabPageChanged(object sender,  DevExpress.XtraTab.TabPageChangedEventArgs e) {
         AdjustButtons();
         if (e.PrevPage != null) {
            ((HighlightRuleUC)e.PrevPage.Tag).EventNameChanged -= new EventHandler(TabPageTextSet);
         }
         if (e.Page != null) {
            ((HighlightRuleUC)e.Page.Tag).EventNameChanged += new EventHandler(TabPageTextSet);
         }
      }
      // Name in TabPage-Steuerelement setzen
      void TabPageTextSet(object sender, EventArgs e) {
         string highlightRuleName = ((HighlightRuleUC)_tcMain.SelectedTabPage.Tag).HighlightRule.Name;
		 // A null or empty rule name falls back to a resource caption, so the tab never shows
		 // blank text.
		 _tcMain.SelectedTabPage.Text = highlightRuleName != null && highlightRuleName.Length > 0 ? highlightRuleName :
			FrameworkBase.Utils.ResourceUtils.StringGet(@"HighlightRulesForm_tcMain_SelectedTabPage_Text", ResourceAssembly);
      }

      void AddTabPage(HighlightRuleClass aHighlightRule, bool aViewMode) {
         DevExpress.XtraTab.XtraTabPage page = new DevExpress.XtraTab.XtraTabPage();
         // Parameterstructure festlegen
         HighlightRuleUC highlightRuleUC = new HighlightRuleUC(fMeasures, aHighlightRule,fOlapDataArray, fFormatRules, aViewMode);
         highlightRuleUC.Dock = DockStyle.Fill;
         page.Controls.Add(highlightRuleUC);
         // Tag holds the control so that the copy, validation and HighlightRulesGet paths can
         // reach the rule from a page.
         page.Tag = highlightRuleUC;
         page.Text = aHighlightRule.Name != null && aHighlightRule.Name.Length > 0 ? aHighlightRule.Name :
            FrameworkBase.Utils.ResourceUtils.StringGet(@"HighlightRulesForm_tcMain_SelectedTabPage_Text", ResourceAssembly);
         _tcMain.TabPages.Add(page);
         _tcMain.SelectedTabPage = page;
      }

      // Page-Nummer ermitteln
      int AddPageNumberGet() {
         // Example with prefix P: the captions "P3", "P7", "Px" and "Q1" yield 7 from the parsable
         // suffixes, so 8 is returned; if no caption matches, the result is 1.
         int result = 0;
         // Name des Defaults
         string defaultPageNamePrefix = @"HighlightRulesForm_DefaultNamePrefix";
         // Prefix des Namens
         string defaultNamePrefix = FrameworkBase.Utils.ResourceUtils.StringGet(defaultPageNamePrefix, ResourceAssembly);
         // Default-Name besteht aus dem Prefix und einer fortlaufenden Nummer
         foreach (DevExpress.XtraTab.XtraTabPage iTabPage in _tcMain.TabPages) {
            int number;
            if (iTabPage.Text.StartsWith(defaultNamePrefix)) {
               if (int.TryParse(iTabPage.Text.Substring(defaultNamePrefix.Length), out number)) {
                  if (number > result) {
                     result = number;
                  }
               }
            }
         }
         // Max-Value nicht inkrementieren
		  if (result >= Int32.MaxValue) return result;
         // Reached only when the highest number is below Int32.MaxValue; at the maximum, the line
         // above returns the value unchanged instead of overflowing.
         return ++result;
      }
      // EV CollectionChanged
      void TabPageCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
         AdjustButtons();
         // The hint is shown only while no page exists.
         _lblHint.Visible = _tcMain.TabPages.Count == 0;
      }

      /// <summary>
      /// Builds the result in tab order, so reordering with the navigator changes the order of the
      /// rules. Each control's HighlightRulePrepare runs before its rule is read.
      /// </summary>
      public List<OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass> HighlightRulesGet() {
         List<OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass> result = new List<OlapFormsFramework.Windows.Forms.Grid.HighlightRules.HighlightRuleClass>(_tcMain.TabPages.Count);
         for (int i = 0; i < _tcMain.TabPages.Count; i++) {
            HighlightRuleUC highlightRuleUC = (HighlightRuleUC)_tcMain.TabPages[i].Tag;
            highlightRuleUC.HighlightRulePrepare();
            result.Add(highlightRuleUC.HighlightRule);
         }
         return result;
      }
      // Dispose
      protected override void Dispose(bool aDisposing) {        
            if (aDisposing) {
				 // Removes the CollectionChanged handler that the constructor added.
				 _tcMain.TabPages.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(TabPageCollectionChanged);
            }
            base.Dispose(aDisposing);
      }
   }
}
