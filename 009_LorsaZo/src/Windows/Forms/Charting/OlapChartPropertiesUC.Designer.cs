namespace LorsaZo.Windows.Forms.Charting
{
    partial class OlapChartPropertiesUC
    {
        #region Components

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private FormsFramework.Windows.Forms.AdvancedLabel _lblLayout;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblArgument;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblType;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblProperties;
        private DevExpress.XtraEditors.ImageComboBoxEdit _cbLayout;
        private OlapFormsFramework.Windows.Forms.Grid.Charting.ChartTypeControl _ctcType;
        private DevExpress.XtraEditors.RadioGroup _rgArgument;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceShowLegend;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceShowLabels;
        private FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit _ceRotate;
        private FormsFramework.Windows.Forms.AdvancedButton _btnSettings;

        #endregion

        #region Methods

        #region Standard methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="aDisposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool aDisposing)
        {
            try
            {
                // Managed resources

                if (aDisposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                // Base
                base.Dispose(aDisposing);
            }
        }

        #region Designer generated code
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._lblLayout = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblArgument = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblType = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblProperties = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._cbLayout = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this._ctcType = new OlapFormsFramework.Windows.Forms.Grid.Charting.ChartTypeControl(this.components);
            this._rgArgument = new DevExpress.XtraEditors.RadioGroup();
            this._ceShowLegend = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._ceShowLabels = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._ceRotate = new FormsFramework.Windows.Forms.Editors.AdvancedCheckEdit();
            this._btnSettings = new FormsFramework.Windows.Forms.AdvancedButton();
            ((System.ComponentModel.ISupportInitialize)(this._cbLayout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgArgument.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceShowLegend.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceShowLabels.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceRotate.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblLayout
            // 
            this._lblLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblLayout.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblLayout.IsResourceIDCustom = false;
            this._lblLayout.Location = new System.Drawing.Point(3, 0);
            this._lblLayout.Name = "_lblLayout";
            this._lblLayout.Reference = null;
            this._lblLayout.ResourceID = "OlapChartPropertiesUC_lblLayout_Text";
            this._lblLayout.Size = new System.Drawing.Size(138, 16);
            this._lblLayout.TabIndex = 0;
            // 
            // _lblArgument
            // 
            this._lblArgument.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblArgument.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblArgument.IsResourceIDCustom = false;
            this._lblArgument.Location = new System.Drawing.Point(3, 42);
            this._lblArgument.Name = "_lblArgument";
            this._lblArgument.Reference = null;
            this._lblArgument.ResourceID = "OlapChartPropertiesUC_lblArgument_Text";
            this._lblArgument.Size = new System.Drawing.Size(138, 16);
            this._lblArgument.TabIndex = 2;
            // 
            // _lblType
            // 
            this._lblType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblType.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblType.IsResourceIDCustom = false;
            this._lblType.Location = new System.Drawing.Point(3, 81);
            this._lblType.Name = "_lblType";
            this._lblType.Reference = null;
            this._lblType.ResourceID = "OlapChartPropertiesUC_lblType_Text";
            this._lblType.Size = new System.Drawing.Size(138, 16);
            this._lblType.TabIndex = 4;
            // 
            // _lblProperties
            // 
            this._lblProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._lblProperties.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblProperties.IsResourceIDCustom = false;
            this._lblProperties.Location = new System.Drawing.Point(3, 126);
            this._lblProperties.Name = "_lblProperties";
            this._lblProperties.Reference = null;
            this._lblProperties.ResourceID = "OlapChartPropertiesUC_lblProperties_Text";
            this._lblProperties.Size = new System.Drawing.Size(138, 16);
            this._lblProperties.TabIndex = 6;
            // 
            // _cbLayout
            // 
            this._cbLayout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._cbLayout.Location = new System.Drawing.Point(5, 19);
            this._cbLayout.Name = "_cbLayout";
            this._cbLayout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._cbLayout.Size = new System.Drawing.Size(136, 20);
            this._cbLayout.TabIndex = 1;
            this._cbLayout.EditValueChanged += new System.EventHandler(this.UIEdit_EditValueChanged);
            // 
            // _ctcType
            // 
            this._ctcType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ctcType.Location = new System.Drawing.Point(5, 97);
            this._ctcType.Name = "_ctcType";
            this._ctcType.Size = new System.Drawing.Size(136, 26);
            this._ctcType.TabIndex = 5;
            this._ctcType.EventGalleryItemClick += new DevExpress.XtraBars.Ribbon.GalleryItemClickEventHandler(this.UIChartType_EventGalleryItemClick);
            // 
            // _rgArgument
            // 
            this._rgArgument.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._rgArgument.Location = new System.Drawing.Point(5, 59);
            this._rgArgument.Name = "_rgArgument";
            this._rgArgument.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._rgArgument.Properties.Appearance.Options.UseBackColor = true;
            this._rgArgument.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgArgument.Size = new System.Drawing.Size(136, 20);
            this._rgArgument.TabIndex = 3;
            this._rgArgument.EditValueChanged += new System.EventHandler(this.UIEdit_EditValueChanged);
            // 
            // _ceShowLegend
            // 
            this._ceShowLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ceShowLegend.Location = new System.Drawing.Point(5, 142);
            this._ceShowLegend.Name = "_ceShowLegend";
            this._ceShowLegend.Properties.Caption = "";
            this._ceShowLegend.ResourceID = "OlapChartPropertiesUC_ceShowLegend_Text";
            this._ceShowLegend.Size = new System.Drawing.Size(70, 19);
            this._ceShowLegend.TabIndex = 7;
            this._ceShowLegend.EditValueChanged += new System.EventHandler(this.UIEdit_EditValueChanged);
            // 
            // _ceShowLabels
            // 
            this._ceShowLabels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ceShowLabels.Location = new System.Drawing.Point(80, 142);
            this._ceShowLabels.Name = "_ceShowLabels";
            this._ceShowLabels.Properties.Caption = "";
            this._ceShowLabels.ResourceID = "OlapChartPropertiesUC_ceShowLabels_Text";
            this._ceShowLabels.Size = new System.Drawing.Size(70, 19);
            this._ceShowLabels.TabIndex = 8;
            this._ceShowLabels.EditValueChanged += new System.EventHandler(this.UIEdit_EditValueChanged);
            // 
            // _ceRotate
            // 
            this._ceRotate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ceRotate.Location = new System.Drawing.Point(5, 162);
            this._ceRotate.Name = "_ceRotate";
            this._ceRotate.Properties.Caption = "";
            this._ceRotate.ResourceID = "OlapChartPropertiesUC_ceRotate_Text";
            this._ceRotate.Size = new System.Drawing.Size(117, 19);
            this._ceRotate.TabIndex = 9;
            this._ceRotate.EditValueChanged += new System.EventHandler(this.UIEdit_EditValueChanged);
            // 
            // _btnSettings
            // 
            this._btnSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._btnSettings.IsResourceIDCustom = false;
            this._btnSettings.Location = new System.Drawing.Point(23, 187);
            this._btnSettings.Name = "_btnSettings";
            this._btnSettings.ResourceID = "OlapChartPropertiesUC_BtnSettings_Caption";
            this._btnSettings.Size = new System.Drawing.Size(98, 23);
            this._btnSettings.TabIndex = 10;
            this._btnSettings.Click += new System.EventHandler((e, arg) =>
                {
                    OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer visualizer = EventGetPropertiesChanging();
                    if (visualizer != null)
                    {
                        bool restoreLayoutOnCancel = false;
                        bool visibleChange = false;
                        cngSettingsOld = visualizer.Chart;
                        cngSettingsOldPropertiesChangingResult = false;
                        OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartSettings settings = visualizer.Chart.Settings;
                        OlapFormsFramework.Windows.Forms.Grid.OlapVisualizationLayout layout = visualizer.VisualizationLayout;
                        using (OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartSettingsForm frm = new OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartSettingsForm(visualizer.Chart.Settings, OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartSettingsForm.SettingsPage.ocspGeneral, (OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChart.ChartTypeIsXYChart(visualizer.Chart.Type)) ? OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartSettingsForm.SettingsPage.ocspXAxis : OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartSettingsForm.SettingsPage.ocspAll, (settings1, changed) =>
                            {
                                if (cngSettingsOld != null)
                                {
                                    cngSettingsOldPropertiesChangingResult = true;
                                    OlapFormsFramework.Windows.Forms.Grid.OlapVisualizer setPropertiesChangingResult = EventGetPropertiesChanging();
                                    if (setPropertiesChangingResult != null)
                                    {
                                        setPropertiesChangingResult.VisualizationLayout = settings1.Layout;
                                    }
                                    if (changed != OlapFormsFramework.Windows.Forms.Grid.Charting.OlapChartSettingsChanged.ocscNone)
                                    {
                                        cngSettingsOld.Settings = settings1;
                                        cngSettingsOld.DataUpdate(changed);
                                    }
                                }
                            }, EventMeasuresListRequiredGet(), _ctcType.RibbonControl, visualizer.Chart.PointToScreen(new System.Drawing.Point(0, 0)), visualizer.Chart.Rotate, visualizer.VisualizationMode))
                        {
                            if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                            {
                                _cbLayout.EditValueChanged -= this.UIEdit_EditValueChanged;
                                _cbLayout.EditValue = frm.Settings.Layout;
                                _cbLayout.EditValueChanged += this.UIEdit_EditValueChanged;

                                _rgArgument.EditValueChanged -= this.UIEdit_EditValueChanged;
                                _rgArgument.EditValue = frm.Settings.ChartArgument;
                                _rgArgument.EditValueChanged += this.UIEdit_EditValueChanged;

                                _ctcType.EventGalleryItemClick -= this.UIChartType_EventGalleryItemClick;
                                _ctcType.ChartType = frm.Settings.ChartType;
                                _ceRotate.Enabled = visualizer.Chart.CanRotate;
                                _ctcType.EventGalleryItemClick += this.UIChartType_EventGalleryItemClick;

                                _ceShowLegend.EditValueChanged -= this.UIEdit_EditValueChanged;
                                _ceShowLegend.Checked = frm.Settings.ShowLegend;
                                _ceShowLegend.EditValueChanged += this.UIEdit_EditValueChanged;

                                _ceShowLabels.EditValueChanged -= this.UIEdit_EditValueChanged;
                                _ceShowLabels.Checked = frm.Settings.ShowLabels;
                                _ceShowLabels.EditValueChanged += this.UIEdit_EditValueChanged;

                                _ceRotate.EditValueChanged -= this.UIEdit_EditValueChanged;
                                _ceRotate.EditValue = frm.Settings.ChartRotate;
                                _ceRotate.EditValueChanged += this.UIEdit_EditValueChanged;

                                visibleChange = !frm.Settings.AutomaticPreview;
                                visualizer.Chart.Settings = frm.Settings;

                                restoreLayoutOnCancel = true;
                            }
                        }
                        cngSettingsOld = null;
                        if (restoreLayoutOnCancel)
                        {
                            EventVisualizerChanged(visibleChange);
                        }
                        else
                        {
                            if (cngSettingsOldPropertiesChangingResult)
                            {
                                visualizer.VisualizationLayout = layout;
                                visualizer.Chart.Settings = settings;
                                visualizer.Chart.DataUpdate();
                            }
                        }
                    }
                });
            // 
            // OlapChartPropertiesUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._btnSettings);
            this.Controls.Add(this._ceRotate);
            this.Controls.Add(this._ceShowLabels);
            this.Controls.Add(this._ceShowLegend);
            this.Controls.Add(this._rgArgument);
            this.Controls.Add(this._ctcType);
            this.Controls.Add(this._cbLayout);
            this.Controls.Add(this._lblProperties);
            this.Controls.Add(this._lblType);
            this.Controls.Add(this._lblArgument);
            this.Controls.Add(this._lblLayout);
            this.Name = "OlapChartPropertiesUC";
            this.Size = new System.Drawing.Size(144, 217);
            ((System.ComponentModel.ISupportInitialize)(this._cbLayout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgArgument.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceShowLegend.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceShowLabels.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ceRotate.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		
        #endregion

        #endregion

        #endregion
    }
}
