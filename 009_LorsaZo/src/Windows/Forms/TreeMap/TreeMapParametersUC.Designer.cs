namespace LorsaZo.Windows.Forms.TreeMap
{
    partial class TreeMapParametersUC
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeMapParametersUC));
            this._gcSize = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._odcSize = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this._gcColor = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._btnColor = new OlapFormsFramework.Windows.Forms.AdvancedGradientButton();
            this._odcColor = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            this._gcText = new FormsFramework.Windows.Forms.AdvancedGroupControl();
            this._odcText = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
            ((System.ComponentModel.ISupportInitialize)(this._gcSize)).BeginInit();
            this._gcSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._odcSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcColor)).BeginInit();
            this._gcColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._odcColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcText)).BeginInit();
            this._gcText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._odcText)).BeginInit();
            this.SuspendLayout();
            // 
            // _gcSize
            // 
            this._gcSize.Controls.Add(this._odcSize);
            this._gcSize.Dock = System.Windows.Forms.DockStyle.Top;
            this._gcSize.IsResourceIDCustom = false;
            this._gcSize.Location = new System.Drawing.Point(0, 0);
            this._gcSize.Name = "_gcSize";
            this._gcSize.ResourceID = "TreeMapPage_gcSize_Text";
            this._gcSize.Size = new System.Drawing.Size(195, 44);
            this._gcSize.TabIndex = 4;
            // 
            // _odcSize
            // 
            this._odcSize.AllowDrop = true;
            this._odcSize.BorderStyle = FormsFramework.AdvancedBorderStyle.Style3D;
            this._odcSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this._odcSize.Horizontal = false;
            this._odcSize.IsMultiItem = false;
            this._odcSize.Location = new System.Drawing.Point(2, 20);
            this._odcSize.Name = "_odcSize";
            this._odcSize.Size = new System.Drawing.Size(191, 25);
            this._odcSize.TabIndex = 9;
            // 
            // _gcColor
            // 
            this._gcColor.Controls.Add(this._btnColor);
            this._gcColor.Controls.Add(this._odcColor);
            this._gcColor.Dock = System.Windows.Forms.DockStyle.Top;
            this._gcColor.IsResourceIDCustom = false;
            this._gcColor.Location = new System.Drawing.Point(0, 47);
            this._gcColor.Name = "_gcColor";
            this._gcColor.ResourceID = "TreeMapPage_gcColor_Text";
            this._gcColor.Size = new System.Drawing.Size(195, 71);
            this._gcColor.TabIndex = 8;
            this._gcColor.Resize += new System.EventHandler(this._btnColor_Resize);
            // 
            // _btnColor
            // 
            this._btnColor.Enabled = false;
            this._btnColor.Location = new System.Drawing.Point(4, 45);
            this._btnColor.Name = "_btnColor";
            this._btnColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnColor.TabIndex = 7;
            this._btnColor.Click += new System.EventHandler(this._btnColor_Click);
            // 
            // _odcColor
            // 
            this._odcColor.AllowDrop = true;
            this._odcColor.BorderStyle = FormsFramework.AdvancedBorderStyle.Style3D;
            this._odcColor.Dock = System.Windows.Forms.DockStyle.Top;
            this._odcColor.Horizontal = false;
            this._odcColor.IsMultiItem = false;
            this._odcColor.Location = new System.Drawing.Point(2, 20);
            this._odcColor.Name = "_odcColor";
            this._odcColor.Size = new System.Drawing.Size(191, 21);
            this._odcColor.TabIndex = 5;
            // 
            // _gcText
            // 
            this._gcText.Controls.Add(this._odcText);
            this._gcText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcText.IsResourceIDCustom = false;
            this._gcText.Location = new System.Drawing.Point(0, 122);
            this._gcText.Name = "_gcText";
            this._gcText.ResourceID = "TreeMapPage_gcText_Text";
            this._gcText.Size = new System.Drawing.Size(195, 80);
            this._gcText.TabIndex = 9;
            // 
            // _odcText
            // 
            this._odcText.AllowDrop = true;
            this._odcText.BorderStyle = FormsFramework.AdvancedBorderStyle.Style3D;
            this._odcText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._odcText.Horizontal = false;
            this._odcText.Location = new System.Drawing.Point(2, 20);
            this._odcText.Name = "_odcText";
            this._odcText.Size = new System.Drawing.Size(191, 25);
            this._odcText.TabIndex = 9;
            // 
            // TreeMapParametersUC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gcText);
            this.Controls.Add(this._gcColor);
            this.Controls.Add(this._gcSize);
            this.Name = "TreeMapParametersUC";
            this.Size = new System.Drawing.Size(1, 194);
            ((System.ComponentModel.ISupportInitialize)(this._gcSize)).EndInit();
            this._gcSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._odcSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcColor)).EndInit();
            this._gcColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._odcColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcText)).EndInit();
            this._gcText.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._odcText)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private FormsFramework.Windows.Forms.AdvancedGroupControl _gcSize;
        private OlapFormsFramework.Windows.Forms.OlapDragableContainer _odcSize;
        private FormsFramework.Windows.Forms.AdvancedGroupControl _gcColor;
        private OlapFormsFramework.Windows.Forms.OlapDragableContainer _odcColor;
        private OlapFormsFramework.Windows.Forms.AdvancedGradientButton _btnColor;
        private FormsFramework.Windows.Forms.AdvancedGroupControl _gcText;
        private OlapFormsFramework.Windows.Forms.OlapDragableContainer _odcText;
    }
}
