/*
 * About dialog built in code. InitializeComponent stacks five auto-sized labels 24 pixels apart
 * and adds one OK button that both accepts and cancels the dialog.
 */
namespace LorsaZo.Modules
{
	using System.Drawing;
	using System.Windows.Forms;
	using FormsFramework.Windows.Forms;

	/// <summary>
	/// The About box: product, version, company, contact e-mail and credits.
	/// </summary>
	public class AboutForm : AdvancedForm
	{
		#region Variables
		private Label _lblProduct;
		private Label _lblVersion;
		private Label _lblCompany;
		private Label _lblEmail;
		private Label _lblCredits;
		private Button _btnOK;
		#endregion

		public AboutForm()
		{
			InitializeComponent();
		}

		#region Methods
		private static Label LabelCreate(string aText, int aTop)
		{
			// The left margin is fixed at 12, so callers pass only the vertical offset.
			return new Label { AutoSize = true, Location = new Point(12, aTop), Text = aText };
		}

		private void InitializeComponent()
		{
			this._lblProduct = LabelCreate(LorsaZoDefs.PRODUCT_GROUP_NAME, 12);
			this._lblProduct.Font = new Font(this.Font, FontStyle.Bold);
			this._lblVersion = LabelCreate(Strings.AboutForm_lblVersion_Text() + " " + ProductInfo.Version, 36);
			this._lblCompany = LabelCreate(LorsaZoDefs.ASSEMBLY_COMPANY, 60);
			this._lblEmail = LabelCreate(Strings.AboutForm_lblEmail_Text() + " " + LorsaZoDefs.ERROR_SEND_MAIL_ADDRESS, 84);
			this._lblCredits = LabelCreate(Strings.AboutForm_lblCredits_Text() + " " + Strings.AboutForm_Credits_Text(), 108);
			this._btnOK = new Button { DialogResult = DialogResult.OK, Location = new Point(232, 140), Text = "OK" };
			this.SuspendLayout();
			this.AcceptButton = this.CancelButton = this._btnOK;
			this.ClientSize = new Size(320, 172);
			this.Controls.AddRange(new Control[] { this._lblProduct, this._lblVersion, this._lblCompany, this._lblEmail, this._lblCredits, this._btnOK });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.AboutForm_Text();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
