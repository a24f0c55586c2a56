/*
 * Dialog that lists every specific culture sorted by English name and preselects the one whose
 * LCID the caller passes. After OK, SelectedLCID reads the LCID back from the chosen item.
 */
namespace LorsaZo.Modules
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using FormsFramework.Windows.Forms;
	using FrameworkBase.Utils;

	/// <summary>
	/// Picks the culture of a new report language; the list holds the specific cultures by English name.
	/// </summary>
	public class ChooseLanguageForm : AdvancedForm
	{
		#region Variables
		private ComboBox _cbLanguage;
		private Button _btnOK;
		private Button _btnCancel;
		#endregion

		public ChooseLanguageForm(int aLCID)
		{
			InitializeComponent();
			CultureInfo[] lCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
			Array.Sort(lCultures, (x, y) => string.Compare(x.EnglishName, y.EnglishName, StringComparison.CurrentCulture));
			foreach (CultureInfo lCulture in lCultures)
			{
				// Each item pairs the display name (First, shown through DisplayMember) with the
				// LCID (Second) that SelectedLCID returns.
				int lIndex = this._cbLanguage.Items.Add(new Pair<string, int>(lCulture.EnglishName, lCulture.LCID));
				// When no culture has the given LCID, the combo box is left with no selection.
				if (lCulture.LCID == aLCID)
					this._cbLanguage.SelectedIndex = lIndex;
			}
		}

		#region Properties
		/// <summary>
		/// LCID of the chosen culture.
		/// </summary>
		public int SelectedLCID
		{
			get { return ((Pair<string, int>)this._cbLanguage.SelectedItem).Second; }
		}
		#endregion

		#region Methods
		private void InitializeComponent()
		{
			this._cbLanguage = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "First", Location = new Point(12, 12), Width = 296 };
			this._btnOK = new Button { DialogResult = DialogResult.OK, Location = new Point(152, 48), Text = ResourceUtils.StringGet("Common_Button_OK", typeof(LorsaZoDefs).Assembly) };
			this._btnCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(233, 48), Text = ResourceUtils.StringGet("Common_Button_Cancel", typeof(LorsaZoDefs).Assembly) };
			this.SuspendLayout();
			this.AcceptButton = this._btnOK;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new Size(320, 84);
			this.Controls.AddRange(new Control[] { this._cbLanguage, this._btnOK, this._btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.Name = "ChooseLanguageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = ResourceUtils.StringGet("ChooseLanguageForm_Text", typeof(LorsaZoDefs).Assembly);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
