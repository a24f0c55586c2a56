namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor
{
    partial class AdvancedMDXEditor
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        new private void InitializeComponent()
        {
            this._sccMain = new DevExpress.XtraEditors.SplitContainerControl();
            this._sccTrees = new DevExpress.XtraEditors.SplitContainerControl();
            this._sccMetadata = new DevExpress.XtraEditors.SplitContainerControl();
            this._sccSetsFunctions = new DevExpress.XtraEditors.SplitContainerControl();
            this._lblMDXEditor = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._meMDXEditor = new OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor();
            this._mftDynamicSets = new OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.DynamicSetsTree();
            this._mftMDXFunctions = new OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.MDXFunctionsTree();
            this._lblDimensions = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblMeasures = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._otDimensions = new OlapFormsFramework.Windows.Forms.Editors.OlapTree();
            this._otMeasures = new OlapFormsFramework.Windows.Forms.Editors.OlapTree();
            this._lblDynamicSets = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._lblMDXFunctions = new FormsFramework.Windows.Forms.AdvancedLabel();
            ((System.ComponentModel.ISupportInitialize)(this._sccMain)).BeginInit();
            this._sccMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sccTrees)).BeginInit();
            this._sccTrees.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sccMetadata)).BeginInit();
            this._sccMetadata.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sccSetsFunctions)).BeginInit();
            this._sccSetsFunctions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._otDimensions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._otMeasures)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mftMDXFunctions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mftDynamicSets)).BeginInit();
            this.SuspendLayout();
            // 
            // _sccMain
            // 
            this._sccMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._sccMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sccMain.Horizontal = false;
            this._sccMain.Location = new System.Drawing.Point(0, 0);
            this._sccMain.Name = "_sccMain";
            // 
            // _sccMain.Panel1
            // 
            this._sccMain.Panel1.Controls.Add(this._lblMDXEditor);
            this._sccMain.Panel1.Controls.Add(this._meMDXEditor);
            this._sccMain.Panel1.Text = "Panel1";
            // 
            // _sccMain.Panel2
            // 
            this._sccMain.Panel2.Controls.Add(this._sccTrees);
            this._sccMain.Panel2.Text = "Panel2";
            this._sccMain.Size = new System.Drawing.Size(822, 470);
            this._sccMain.SplitterPosition = 229;
            this._sccMain.TabIndex = 0;
            // 
            // _sccTrees
            // 
            this._sccTrees.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._sccTrees.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sccTrees.Location = new System.Drawing.Point(0, 0);
            this._sccTrees.Name = "_sccTrees";
            // 
            // _sccTrees.Panel1
            // 
            this._sccTrees.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._sccTrees.Panel1.Controls.Add(this._sccMetadata);
            this._sccTrees.Panel1.Text = "Panel1";
            // 
            // _sccTrees.Panel2
            // 
            this._sccTrees.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._sccTrees.Panel2.Controls.Add(this._sccSetsFunctions);
            this._sccTrees.Panel2.Text = "Panel2";
            this._sccTrees.Size = new System.Drawing.Size(822, 261);
            this._sccTrees.SplitterPosition = 470;
            this._sccTrees.TabIndex = 0;
            // 
            // _sccMetadata
            // 
            this._sccMetadata.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._sccMetadata.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sccMetadata.Location = new System.Drawing.Point(0, 0);
            this._sccMetadata.Name = "_sccMetadata";
            // 
            // _sccMetadata.Panel1
            // 
            this._sccMetadata.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._sccMetadata.Panel1.Controls.Add(this._lblDimensions);
            this._sccMetadata.Panel1.Controls.Add(this._otDimensions);
            this._sccMetadata.Panel1.Text = "Panel1";
            // 
            // _sccMetadata.Panel2
            // 
            this._sccMetadata.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._sccMetadata.Panel2.Controls.Add(this._lblMeasures);
            this._sccMetadata.Panel2.Controls.Add(this._otMeasures);
            this._sccMetadata.Panel2.Text = "Panel2";
            this._sccMetadata.Size = new System.Drawing.Size(465, 261);
            this._sccMetadata.SplitterPosition = 237;
            this._sccMetadata.TabIndex = 0;
            // 
            // _sccSetsFunctions
            // 
            this._sccSetsFunctions.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
            this._sccSetsFunctions.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sccSetsFunctions.Location = new System.Drawing.Point(0, 0);
            this._sccSetsFunctions.Name = "_sccSetsFunctions";
            // 
            // _sccSetsFunctions.Panel1
            // 
            this._sccSetsFunctions.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._sccSetsFunctions.Panel1.Controls.Add(this._lblDynamicSets);
            this._sccSetsFunctions.Panel1.Controls.Add(this._mftDynamicSets);
            this._sccSetsFunctions.Panel1.Text = "Panel1";
            // 
            // _sccSetsFunctions.Panel2
            // 
            this._sccSetsFunctions.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._sccSetsFunctions.Panel2.Controls.Add(this._lblMDXFunctions);
            this._sccSetsFunctions.Panel2.Controls.Add(this._mftMDXFunctions);
            this._sccSetsFunctions.Panel2.Text = "Panel2";
            this._sccSetsFunctions.Size = new System.Drawing.Size(340, 261);
            this._sccSetsFunctions.SplitterPosition = 175;
            this._sccSetsFunctions.TabIndex = 0;
            // 
            // _lblMDXEditor
            // 
            this._lblMDXEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
            this._lblMDXEditor.AutoSize = false;
            this._lblMDXEditor.Location = new System.Drawing.Point(4, 9);
            this._lblMDXEditor.Name = "_lblMDXEditor";
            this._lblMDXEditor.ResourceID = "AdvancedMDXEdit_lblMDXEditor_Text";
            this._lblMDXEditor.Size = new System.Drawing.Size(200, 13);
            this._lblMDXEditor.TabIndex = 1;
            // 
            // _meMDXEditor
            // 
            this._meMDXEditor.AcceptsTab = true;
            this._meMDXEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._meMDXEditor.AutoWordSelection = false;
            this._meMDXEditor.DetectUrls = false;
            this._meMDXEditor.HideSelection = false;
            this._meMDXEditor.Location = new System.Drawing.Point(0, 25);
            this._meMDXEditor.Name = "_meMDXEditor";
            this._meMDXEditor.Size = new System.Drawing.Size(818, 200);
            this._meMDXEditor.TabIndex = 0;
            this._meMDXEditor.WordWrap = true;
            // 
            // _lblDynamicSets
            // 
            this._lblDynamicSets.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._lblDynamicSets.AutoSize = false;
            this._lblDynamicSets.Location = new System.Drawing.Point(4, 9);
            this._lblDynamicSets.Name = "_lblDynamicSets";
            this._lblDynamicSets.Size = new System.Drawing.Size(160, 13);
            this._lblDynamicSets.TabIndex = 1;
            this._lblDynamicSets.ResourceID = "AdvancedMDXEdit_lblDynamicSets_Text";
            // 
            // _mftDynamicSets
            // 
            this._mftDynamicSets.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._mftDynamicSets.Location = new System.Drawing.Point(3, 25);
            this._mftDynamicSets.Name = "_mftMDXFunctions";
            this._mftDynamicSets.Size = new System.Drawing.Size(169, 233);
            this._mftDynamicSets.TabIndex = 0;
            this._mftDynamicSets.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._mf_AdvancedMDXFunctions_MouseDoubleClick);
            // 
            // _lblMDXFunctions
            // 
            this._lblMDXFunctions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._lblMDXFunctions.AutoSize = false;
            this._lblMDXFunctions.Location = new System.Drawing.Point(4, 9);
            this._lblMDXFunctions.Name = "_lblMDXFunctions";
            this._lblMDXFunctions.Size = new System.Drawing.Size(160, 13);
            this._lblMDXFunctions.TabIndex = 1;
            this._lblMDXFunctions.ResourceID = "AdvancedMDXEdit_lblMDXFunctions_Text";
            // 
            // _mftMDXFunctions
            // 
            this._mftMDXFunctions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._mftMDXFunctions.Location = new System.Drawing.Point(3, 25);
            this._mftMDXFunctions.Name = "_mftMDXFunctions";
            this._mftMDXFunctions.Size = new System.Drawing.Size(153, 233);
            this._mftMDXFunctions.TabIndex = 0;
            this._mftMDXFunctions.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._mf_AdvancedMDXFunctions_MouseDoubleClick);
            // 
            // _lblDimensions
            // 
            this._lblDimensions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._lblDimensions.AutoSize = false;
            this._lblDimensions.Location = new System.Drawing.Point(4, 9);
            this._lblDimensions.Name = "_lblDimensions";
            this._lblDimensions.ResourceID = "AdvancedMDXEdit_lblDimensions_Text";
            this._lblDimensions.Size = new System.Drawing.Size(200, 13);
            this._lblDimensions.TabIndex = 1;
            // 
            // _lblMeasures
            // 
            this._lblMeasures.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._lblMeasures.AutoSize = false;
            this._lblMeasures.Location = new System.Drawing.Point(4, 9);
            this._lblMeasures.Name = "_lblMeasures";
            this._lblMeasures.ResourceID = "AdvancedMDXEdit_lblMeasures_Text";
            this._lblMeasures.Size = new System.Drawing.Size(200, 13);
            this._lblMeasures.TabIndex = 1;
            // 
            // _otDimensions
            // 
            this._otDimensions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._otDimensions.Location = new System.Drawing.Point(3, 25);
            this._otDimensions.Name = "_otDimensions";
            this._otDimensions.RootAlwaysExpanded = true;
            this._otDimensions.Size = new System.Drawing.Size(231, 233);
            this._otDimensions.TabIndex = 0;
            this._otDimensions.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._mf_AdvancedMDXFunctions_MouseDoubleClick);
            // 
            // _otMeasures
            // 
            this._otMeasures.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._otMeasures.TreeType = OlapFormsFramework.Windows.Forms.Editors.OlapTreeType.ottMeasures;
            this._otMeasures.Location = new System.Drawing.Point(3, 25);
            this._otMeasures.Name = "_otMeasures";
            this._otMeasures.Size = new System.Drawing.Size(216, 233);
            this._otMeasures.TabIndex = 0;
            this._otMeasures.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._mf_AdvancedMDXFunctions_MouseDoubleClick);
            // 
            // AdvancedMDXEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(822, 470);
            this.Controls.Add(this._sccMain);
            this.Name = "AdvancedMDXEditor";
            this.AllowDrop = true;
            ((System.ComponentModel.ISupportInitialize)(this._sccMain)).EndInit();
            this._sccMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccTrees)).EndInit();
            this._sccTrees.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccMetadata)).EndInit();
            this._sccMetadata.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccSetsFunctions)).EndInit();
            this._sccSetsFunctions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._otDimensions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._otMeasures)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mftDynamicSets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mftMDXFunctions)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SplitContainerControl _sccMain;
        private DevExpress.XtraEditors.SplitContainerControl _sccTrees;
        private DevExpress.XtraEditors.SplitContainerControl _sccMetadata;
        private DevExpress.XtraEditors.SplitContainerControl _sccSetsFunctions;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblMDXEditor;
        private OlapFormsFramework.Windows.Forms.MDXEditor.MDXEditor _meMDXEditor;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblDimensions;
        private OlapFormsFramework.Windows.Forms.Editors.OlapTree _otDimensions;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblMeasures;
        private OlapFormsFramework.Windows.Forms.Editors.OlapTree _otMeasures;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblDynamicSets;
        private DynamicSetsTree _mftDynamicSets;
        private FormsFramework.Windows.Forms.AdvancedLabel _lblMDXFunctions;
        private MDXFunctionsTree _mftMDXFunctions;
    }
}
