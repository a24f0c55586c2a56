namespace LorsaZo.Windows.Forms.ReportDesigner
{
	partial class InitParamsGetForm
	{
		#region Designer generated code

		/// <summary>
		/// Генерирует код, необходимый для работы формы.
		/// </summary>
		private void InitializeComponent()
		{
			this._apButtons = new FormsFramework.Windows.Forms.DMC.ActionPanel();
			this._odcHierarchies = new OlapFormsFramework.Windows.Forms.OlapDragableContainer();
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._odcHierarchies)).BeginInit();
			this.SuspendLayout();
			// 
			// _apButtons
			// 
			this._apButtons.ConfigurationFile = "Windows.Forms.ReportDesigner.Config.InitParamsGetForm.xml";
			this._apButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._apButtons.Location = new System.Drawing.Point(0, 410);
			this._apButtons.Name = "_apButtons";
			this._apButtons.Size = new System.Drawing.Size(312, 43);
			this._apButtons.TabIndex = 1;
			this._apButtons.EventButtonClick += new FormsFramework.EventHandlerCustomButtonClick(this.apButtons_EventButtonClick);
			// 
			// _odcHierarchies
			// 
			this._odcHierarchies.Dock = System.Windows.Forms.DockStyle.Fill;
			this._odcHierarchies.Horizontal = false;
			this._odcHierarchies.Location = new System.Drawing.Point(0, 0);
			this._odcHierarchies.Name = "_odcHierarchies";
			this._odcHierarchies.Size = new System.Drawing.Size(312, 410);
			this._odcHierarchies.TabIndex = 2;
			this._odcHierarchies.EventChangedConfiguration += delegate(object sender, System.EventArgs args) { this.DennyLevelsUpdate(); };
			// 
			// InitParamsGetForm
			// 
			this.ClientSize = new System.Drawing.Size(312, 453);
			this.Controls.Add(this._odcHierarchies);
			this.Controls.Add(this._apButtons);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Text = "jdoe: Do not remove this text";
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ControlBox = false;
			this.Name = "InitParamsGetForm";
			this.ResourceID = "InitParamsGetForm_FormCaption_Text";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.InitParamsGetForm_Closing);
			((System.ComponentModel.ISupportInitialize)(this._apButtons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._odcHierarchies)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region Declaration

		/// <summary>
		/// Используется при генерации кода.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Панель управляющих кнопок.
		/// </summary>
		private FormsFramework.Windows.Forms.DMC.ActionPanel _apButtons;

		/// <summary>
		/// Контейнер.
		/// </summary>
		private OlapFormsFramework.Windows.Forms.OlapDragableContainer _odcHierarchies;

		#endregion
	}
}
