/*
 * Provides an editor panel for chart appearance settings: a title text box, a title-position
 * combo, a background colour picker, a show-pane checkbox and four pane tabs. The caller assigns
 * DataSource and then calls DataBind, which copies the settings into the editors and the tabs.
 * Only after that does FIsBound allow edits to flow back. Each edit writes the new value straight
 * into the shared settings object and raises EventEditValueChanged with a code for the kind of
 * change. Pane tabs forward their own change events through the same event.
 */
#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using OlapFormsFramework.Common.EventArguments;
using OlapFormsFramework.Windows.Forms.Grid.Charting.Settings;

#endregion

namespace OlapFormsFramework.Windows.Forms.Grid.Charting
{
    public class OlapChartAppearanceUC : AdvancedUserControl
    {
        /// <summary>
        /// Key for this control's entry in the inherited Events handler list; one static instance
        /// is shared by every control of this type.
        /// </summary>
        private static readonly object EventEditValueChanged_EventKey = new object();
        /// <summary>
        /// Pane tabs in creation order; DataBind walks this list to give each tab its own pane
        /// settings.
        /// </summary>
        private readonly List<ChartPaneTabPage> FTabs;

        /// <summary>
        /// Stays false from construction, and after each DataSource assignment, until DataBind
        /// finishes, so change handlers neither write to FSettings nor raise events meanwhile.
        /// </summary>
        private bool FIsBound;

        private OlapChartAppearanceSettings FSettings;

        public OlapChartAppearanceUC()
        {
            InitializeComponent();

            FTabs = new List<ChartPaneTabPage>(4);

            FillCombo(_cbTitlePosition, typeof(OlapChartTitlePosition));

            // Indexes are 1-based for names and captions only; for example, 2 with ocpPane1 gives
            // a tab named "_tpPane2" whose caption is the localized text followed by " 2".
            InitTab(1, OlapChartPane.ocpPane0);
            InitTab(2, OlapChartPane.ocpPane1);
            InitTab(3, OlapChartPane.ocpPane2);
            InitTab(4, OlapChartPane.ocpPane3);

            _tcChartPanes.SelectedTabPageIndex = 0;
        }

        #region Событие EventEditValueChanged

        /// <summary>
        /// Handlers live in the Events list under EventEditValueChanged_EventKey, not in a delegate
        /// field.
        /// </summary>
        public event EventHandler<EventArgsOlapChartSettingsChanged> EventEditValueChanged
        {
            add { Events.AddHandler(EventEditValueChanged_EventKey, value); }
            remove { Events.RemoveHandler(EventEditValueChanged_EventKey, value); }
        }

        #endregion

        #region Обработчики событий

        private void _ceShowPaneX_EditValueChanged(object sender, EventArgs e)
        {
            // Ignores changes made while unbound, including those caused by DataBind itself.
            if (FIsBound)
            {
                FSettings.ShowPaneX = _ceShowPaneX.Checked;
                DoEventEditValueChanged(OlapChartSettingsChanged.ocscPaneTitle);
            }
        }

        private void _ceBackColor_EditValueChanged(object sender, EventArgs e)
        {
            if (FIsBound)
            {
                FSettings.ColorBack = _ceBackColor.Color;

                DoEventEditValueChanged(OlapChartSettingsChanged.ocscChartBackColor);
            }
        }

        #endregion

        #region Создание вкладок

        private void InitTab(int Aindex, OlapChartPane aenum)
        {
            string tName = "_tpPane" + Aindex.ToString();

            ChartPaneTabPage tTabPage = new ChartPaneTabPage(aenum)
            {
                Name = tName,
                Text = StringGet("OlapChartAppearanceUC_ChartPaneTabPage_Text") + " " + Aindex.ToString()
            };

            // Relays the tab's change code unchanged, so subscribers see pane edits and top-level
            // edits through one event.
            tTabPage.EventEditValueChanged += (Aobj, EArgs) =>
            {
                DoEventEditValueChanged(EArgs.SettingsChanged);
            };

            FTabs.Add(tTabPage);
            _tcChartPanes.TabPages.Add(tTabPage);
        }
        
        #endregion


        private void FillCombo(AdvancedComboBox combo, Type type)
        {
            CollectionBaseEx dic = new CollectionBaseEx(0);

            // Maps each enum value to its localized display text; the enum value becomes the
            // combo's selected value.
            foreach (ValueType value in Enum.GetValues(type))
            {
                ((IDictionary)dic).Add(value, ResourceUtils.StringGet(value, ResourceAssembly));
            }

            combo.Properties.DataSource = dic;
            combo.Properties.DataBind();
            // Index 0 is selected during construction, while FIsBound is false, so the resulting
            // change event is ignored.
            combo.SelectedIndex = 0;
        }

        private void DoEventEditValueChanged(OlapChartSettingsChanged Asettings)
        {
            // With no subscribers the lookup returns null and nothing is raised.
            if (Events[EventEditValueChanged_EventKey] != null)
            {
                EventHandler<EventArgsOlapChartSettingsChanged> handler = (EventHandler<EventArgsOlapChartSettingsChanged>) Events[EventEditValueChanged_EventKey];
                handler(this, new EventArgsOlapChartSettingsChanged(Asettings));
            }
        }

        private void _txtChartTitle_EditValueChanged(object sender, EventArgs e)
        {
            if (FIsBound)
            {
                FSettings.ChartTitle = _txtChartTitle.Text;

                DoEventEditValueChanged(OlapChartSettingsChanged.ocscChartTitle);
            }
        }

        ///<summary>
        ///Освобождает ресурсы, занятые объектом 
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private AdvancedLabel _lblChartTitle;
        private AdvancedTextEdit _txtChartTitle;
        private AdvancedLabel _lblTitlePosition;
        private AdvancedComboBox _cbTitlePosition;
        private AdvancedLabel _lblBackColor;
        private DevExpress.XtraEditors.ColorEdit _ceBackColor;
        private AdvancedCheckEdit _ceShowPaneX;
        private AdvancedTabControl _tcChartPanes;

        ///<summary>
        ///Требуемый метод для поддержки конструктора - не изменяйте 
        ///содержимое этого метода с помощью редактора кода.
        ///</summary>
        void InitializeComponent()
        {
            this._lblChartTitle = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._txtChartTitle = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
            this._lblTitlePosition = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._cbTitlePosition = new FormsFramework.Windows.Forms.Editors.AdvancedComboBox();
            this._lblBackColor = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._ceBackColor = new DevExpress.XtraEditors.ColorEdit();
            this._ceShowPaneX = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._tcChartPanes = new FormsFramework.Windows.Forms.AdvancedTabControl();
            ((System.ComponentModel.ISupportInitialize)(this._txtChartTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceShowPaneX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tcChartPanes)).BeginInit();
            this._tcChartPanes.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lblChartTitle
            // 
            this._lblChartTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._lblChartTitle.AutoSize = true;
            this._lblChartTitle.Location = new System.Drawing.Point(9, 11);
            this._lblChartTitle.Name = "_lblChartTitle";
            this._lblChartTitle.ResourceID = "OlapChartAppearanceUC_lblChartTitle_Text";
            this._lblChartTitle.Size = new System.Drawing.Size(110, 13);
            this._lblChartTitle.TabIndex = 0;
            // 
            // _txtChartTitle
            // 
            this._txtChartTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._txtChartTitle.AutoSize = false;
            this._txtChartTitle.Location = new System.Drawing.Point(125, 9);
            this._txtChartTitle.Name = "_txtChartTitle";
            this._txtChartTitle.Size = new System.Drawing.Size(200, 20);
            this._txtChartTitle.TabIndex = 1;
            this._txtChartTitle.Text = "";
            this._txtChartTitle.EditValueChanged += new System.EventHandler(this._txtChartTitle_EditValueChanged);
            // 
            // _lblTitlePosition
            // 
            this._lblTitlePosition.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._lblTitlePosition.AutoSize = true;
            this._lblTitlePosition.Location = new System.Drawing.Point(9, 37);
            this._lblTitlePosition.Name = "_lblTitlePosition";
            this._lblTitlePosition.ResourceID = "OlapChartAppearanceUC_lblTitlePosition_Text";
            this._lblTitlePosition.Size = new System.Drawing.Size(110, 13);
            this._lblTitlePosition.TabIndex = 2;
            // 
            // _cbTitlePosition
            // 
            this._cbTitlePosition.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._cbTitlePosition.AutoSize = false;
            this._cbTitlePosition.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this._cbTitlePosition.Location = new System.Drawing.Point(125, 35);
            this._cbTitlePosition.Name = "_cbTitlePosition";
            this._cbTitlePosition.Size = new System.Drawing.Size(200, 20);
            this._cbTitlePosition.TabIndex = 3;
            this._cbTitlePosition.EditValueChanged += delegate(object sender, EventArgs e)
            {
                if (FIsBound)
                {
                    FSettings.TitlePosition = (OlapChartTitlePosition)_cbTitlePosition.SelectedValue;

                    DoEventEditValueChanged(OlapChartSettingsChanged.ocscChartTitle);
                }
            };
            // 
            // _lblBackColor
            // 
            this._lblBackColor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._lblBackColor.AutoSize = true;
            this._lblBackColor.Location = new System.Drawing.Point(9, 63);
            this._lblBackColor.Name = "_lblBackColor";
            this._lblBackColor.ResourceID = "OlapChartAppearanceUC_lblBackColor_Text";
            this._lblBackColor.Size = new System.Drawing.Size(110, 13);
            this._lblBackColor.TabIndex = 4;
            // 
            // _ceBackColor
            // 
            this._ceBackColor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._ceBackColor.AutoSize = false;
            this._ceBackColor.Location = new System.Drawing.Point(125, 61);
            this._ceBackColor.Name = "_ceBackColor";
            this._ceBackColor.Size = new System.Drawing.Size(200, 20);
            this._ceBackColor.TabIndex = 5;
            this._ceBackColor.EditValueChanged += new System.EventHandler(this._ceBackColor_EditValueChanged);
            // 
            // _ceShowPaneX
            // 
            this._ceShowPaneX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._ceShowPaneX.AutoSize = false;
            this._ceShowPaneX.Location = new System.Drawing.Point(12, 93);
            this._ceShowPaneX.Name = "_ceShowPaneX";
            this._ceShowPaneX.ResourceID = "OlapChartAppearanceUC_ceShowPaneX_Text";
            this._ceShowPaneX.Size = new System.Drawing.Size(300, 18);
            this._ceShowPaneX.TabIndex = 6;
            this._ceShowPaneX.EditValueChanged += new System.EventHandler(this._ceShowPaneX_EditValueChanged);
            // 
            // _tcChartPanes
            // 
            this._tcChartPanes.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._tcChartPanes.Location = new System.Drawing.Point(0, 120);
            this._tcChartPanes.Name = "_tcChartPanes";
            this._tcChartPanes.Size = new System.Drawing.Size(344, 100);
            this._tcChartPanes.TabIndex = 7;
            this._tcChartPanes.Text = "";
            // 
            // OlapChartAppearanceUC
            // 
            this.Appearance.Options.UseBackColor = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._lblChartTitle);
            this.Controls.Add(this._txtChartTitle);
            this.Controls.Add(this._lblTitlePosition);
            this.Controls.Add(this._cbTitlePosition);
            this.Controls.Add(this._lblBackColor);
            this.Controls.Add(this._ceBackColor);
            this.Controls.Add(this._ceShowPaneX);
            this.Controls.Add(this._tcChartPanes);
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.MinimumSize = new System.Drawing.Size(344, 220);
            this.Name = "OlapChartAppearanceUC";
            ((System.ComponentModel.ISupportInitialize)(this._txtChartTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceShowPaneX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._tcChartPanes)).EndInit();
            this._tcChartPanes.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
        

        #region Свойства

        /// <summary>
        /// Setting this unbinds the control; edits are ignored until DataBind runs again.
        /// </summary>
        public OlapChartAppearanceSettings DataSource
        {
            get { return FSettings; }
            set { FIsBound = false; FSettings = value; }
        }


        #endregion Свойства
        
        /// <summary>
        /// Requires DataSource to be set first, because a null FSettings is dereferenced at once
        /// and throws NullReferenceException.
        /// </summary>
        public void DataBind()
        {
            _txtChartTitle.Text = FSettings.ChartTitle;
            _cbTitlePosition.SelectedValue = FSettings.TitlePosition;

            _ceBackColor.Color = FSettings.ColorBack;
            _ceShowPaneX.Checked = FSettings.ShowPaneX;

            foreach (ChartPaneTabPage tPage in FTabs)
            {
                // Each tab fetches its own pane's settings by the pane value it was created with.
                tPage.DataSource = FSettings.ChartPaneGet(tPage.ID);
                tPage.DataBind();
            }

            // Set last so the EditValueChanged events raised by the assignments above are ignored
            // rather than written back.
            FIsBound = true;
        }
    }
}
