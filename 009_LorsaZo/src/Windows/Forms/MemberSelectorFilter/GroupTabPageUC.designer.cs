namespace LorsaZo.Windows.Forms.MemberSelectorFilter
{
    partial class GroupTabPageUC
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._tbGroupTabName = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
            this._lblGroupTabName = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._tcConditions = new FormsFramework.Windows.Forms.AdvancedTabControl();
            this._btnConditionAdd = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnConditionRemove = new FormsFramework.Windows.Forms.AdvancedButton();
            this._rgConditionsJoinType = new DevExpress.XtraEditors.RadioGroup();
            this._lblConditionsJoinType = new FormsFramework.Windows.Forms.AdvancedLabel();
            this._btnConditionMoveLeft = new FormsFramework.Windows.Forms.AdvancedButton();
            this._btnConditionMoveRight = new FormsFramework.Windows.Forms.AdvancedButton();
            this._tcConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rgConditionsJoinType.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _tbGroupTabName
            // 
            this._tbGroupTabName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tbGroupTabName.Location = new System.Drawing.Point(107, 7);
            this._tbGroupTabName.Name = "_tbGroupTabName";
            this._tbGroupTabName.Size = new System.Drawing.Size(206, 20);
            this._tbGroupTabName.TabIndex = 1;
            this._tbGroupTabName.TextChanged += new System.EventHandler(this.OnGroupTabNameTextChanged);
            // 
            // _lblGroupTabName
            // 
            this._lblGroupTabName.Location = new System.Drawing.Point(1, 10);
            this._lblGroupTabName.Name = "_lblGroupTabName";
            this._lblGroupTabName.Size = new System.Drawing.Size(105, 13);
            this._lblGroupTabName.TabIndex = 0;
            this._lblGroupTabName.ResourceID = "GroupTabPageUC_lblGroupTabName_Text";
            // 
            // _tcConditions
            // 
            this._tcConditions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._tcConditions.Location = new System.Drawing.Point(0, 72);
            this._tcConditions.Name = "_tcConditions";
            this._tcConditions.Size = new System.Drawing.Size(323, 341);
            this._tcConditions.TabIndex = 9;
            this._tcConditions.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler((object sender, DevExpress.XtraTab.TabPageChangedEventArgs e) => {
                this.AvailibilityUpdate();
                if (this._tcConditions.SelectedTabPage != null)
                {
                    ((ConditionTabPageUC)this._tcConditions.SelectedTabPage).DataUpdate();
                }
            });
            this._tcConditions.Deselecting += new DevExpress.XtraTab.TabPageCancelEventHandler(this.OnDeselecting);
            // 
            // _btnConditionAdd
            // 
            this._btnConditionAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnConditionAdd.Location = new System.Drawing.Point(280, 51);
            this._btnConditionAdd.Name = "_btnConditionAdd";
            this._btnConditionAdd.Size = new System.Drawing.Size(20, 20);
            this._btnConditionAdd.TabIndex = 5;
            this._btnConditionAdd.Click += new System.EventHandler(this.OnAdd);
            this._btnConditionAdd.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._btnConditionAdd.Image = m_toolBarIcons[2];
            // 
            // _btnConditionRemove
            // 
            this._btnConditionRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnConditionRemove.Enabled = false;
            this._btnConditionRemove.Location = new System.Drawing.Point(301, 51);
            this._btnConditionRemove.Name = "_btnConditionRemove";
            this._btnConditionRemove.Size = new System.Drawing.Size(20, 20);
            this._btnConditionRemove.TabIndex = 6;
            this._btnConditionRemove.Click += new System.EventHandler(this.OnRemove);
            this._btnConditionRemove.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._btnConditionRemove.Image = m_toolBarIcons[3];
            // 
            // _rgConditionsJoinType
            // 
            this._rgConditionsJoinType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._rgConditionsJoinType.Location = new System.Drawing.Point(1, 47);
            this._rgConditionsJoinType.Name = "_rgConditionsJoinType";
            this._rgConditionsJoinType.Enabled = false;
            this._rgConditionsJoinType.Size = new System.Drawing.Size(231, 23);
            this._rgConditionsJoinType.TabIndex = 0;
            this._rgConditionsJoinType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._rgConditionsJoinType.Properties.Appearance.Options.UseBackColor = true;
            this._rgConditionsJoinType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgConditionsJoinType.EditValueChanged += new System.EventHandler((object sender, System.EventArgs e) => {
                this.SetAsDirty();
            });
            // 
            // _lblConditionsJoinType
            // 
            this._lblConditionsJoinType.AutoSize = true;
            this._lblConditionsJoinType.Location = new System.Drawing.Point(1, 30);
            this._lblConditionsJoinType.Name = "_lblConditionsJoinType";
            this._lblConditionsJoinType.Size = new System.Drawing.Size(74, 9);
            this._lblConditionsJoinType.ResourceID = "GroupTabPageUC_lblConditionsJoinType_Text";
            this._lblConditionsJoinType.Enabled = false;
            // 
            // _btnConditionMoveLeft
            // 
            this._btnConditionMoveLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnConditionMoveLeft.Location = new System.Drawing.Point(238, 51);
            this._btnConditionMoveLeft.Name = "_btnConditionMoveLeft";
            this._btnConditionMoveLeft.Size = new System.Drawing.Size(20, 20);
            this._btnConditionMoveLeft.TabIndex = 3;
            this._btnConditionMoveLeft.Click += new System.EventHandler(this.OnMoveLeft);
            this._btnConditionMoveLeft.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._btnConditionMoveLeft.Image = m_toolBarIcons[0];
            this._btnConditionMoveLeft.Enabled = false;
            // 
            // _btnConditionMoveRight
            // 
            this._btnConditionMoveRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnConditionMoveRight.Location = new System.Drawing.Point(259, 51);
            this._btnConditionMoveRight.Name = "_btnConditionMoveRight";
            this._btnConditionMoveRight.Size = new System.Drawing.Size(20, 20);
            this._btnConditionMoveRight.TabIndex = 4;
            this._btnConditionMoveRight.Click += new System.EventHandler(this.OnMoveRight);
            this._btnConditionMoveRight.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this._btnConditionMoveRight.Image = m_toolBarIcons[1];
            this._btnConditionMoveRight.Enabled = false;
            // 
            // GroupTabPageUC
            // 
            this.Controls.Add(this._tbGroupTabName);
            this.Controls.Add(this._lblGroupTabName);
            this.Controls.Add(this._tcConditions);
            this.Controls.Add(this._btnConditionAdd);
            this.Controls.Add(this._btnConditionRemove);
            this.Controls.Add(this._rgConditionsJoinType);
            this.Controls.Add(this._lblConditionsJoinType);
            this.Controls.Add(this._btnConditionMoveLeft);
            this.Controls.Add(this._btnConditionMoveRight);
            this.Size = new System.Drawing.Size(323, 413);
            this.Name = "GroupTabPageUC";
            this.Padding = new System.Windows.Forms.Padding(3);
            this._tcConditions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._rgConditionsJoinType.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        
        #endregion
    }
}
