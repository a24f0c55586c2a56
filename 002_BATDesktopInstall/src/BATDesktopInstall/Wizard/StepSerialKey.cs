/*
 * Wizard page where the user chooses evaluation or serial-key activation, and the key box is
 * enabled only for serial-key activation. ShowProcess binds _serialKey to the shared
 * WizardState.SerialKey, so the page must be shown before AcceptProcess runs. On accept, the
 * choice is stored in WizardState.IsEvaluation. For a serial key, the dashes are stripped and the
 * key is validated through ThreadExecute. An error found under "Key" is then shown and keeps the
 * wizard on this page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;

using LorsaZo.Utils;
using FrameworkBase.Utils;
using InstallFramework.Utils;


namespace BATDesktopInstall.Wizard
{
  /// <summary>
  /// Desktop Install wizard "Serial Key screen".
  /// </summary>
	public class StepSerialKey : StepBaseDesktop
	{
    #region Fields

    /// <summary>
    /// Null until ShowProcess runs. AcceptProcess writes the key into it and reads its Errors.
    /// </summary>
    private State.SerialKeyClass _serialKey;
    private System.ComponentModel.IContainer components;
    private AdvancedTextEdit _tbSerialKey;
    private DevExpress.XtraEditors.RadioGroup _rgActivationType;

    #endregion

    #region Event handling

    /// <summary>
    /// Select radion button handler.
    /// </summary>
    private void RgActivationType_SelectedIndexChanged(object aSender, EventArgs aEventArgs)
    {
      // The SelectedIndex >= 0 check keeps an empty selection (-1) from indexing past the item
      // list.
      _tbSerialKey.Enabled = (_rgActivationType.SelectedIndex >= 0) && ((ActivationType)((RadioGroupItem)_rgActivationType.Properties.Items[_rgActivationType.SelectedIndex]).Value == ActivationType.atSerialKey);
    }

    #endregion

    #region Protected methods

    protected override bool AcceptProcess()
    {
      base.AcceptProcess();

      // Raised only while accepting; the finally block lowers it again on every return path.
      ProxyHelper.EnsureProxySet = true;
      try
      { 
        // The assignment inside the condition records the evaluation choice. Evaluation skips key
        // validation and accepts at once.
        if ((WizardState.IsEvaluation = ((ActivationType)((RadioGroupItem)_rgActivationType.Properties.Items[_rgActivationType.SelectedIndex]).Value == ActivationType.atEvaluation)) == false)
        {
          string key = "Key";
          // The mask puts a dash after every four characters, so a full eight-group key becomes 32
          // characters here.
          _serialKey.Key = _tbSerialKey.Text.Replace("-", String.Empty);
          // A false result means the validation run did not complete, so the page is not left.
          if ((ThreadExecute(delegate { _serialKey.Validatate(key); }, null, true)) == false)
            return false;

          object q;
          // Validation stores its message for this key under the same "Key" name; q stays null
          // when there is none.
          _serialKey.Errors.Find(key, out q);

          if (q != null)
          {
            AdvancedMessageBox.Show(this, q as string, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
          }
        }

        return true;
      }
      finally
      {
        ProxyHelper.EnsureProxySet = false;
      }
    }

    protected override void ShowProcess()
    {
      base.ShowProcess();

      // Repeats the handler's rule so the box state matches the current selection whenever the
      // page is shown.
      _tbSerialKey.Enabled = (_rgActivationType.SelectedIndex >= 0) && ((ActivationType)((RadioGroupItem)_rgActivationType.Properties.Items[_rgActivationType.SelectedIndex]).Value == ActivationType.atSerialKey);
      _serialKey = WizardState.SerialKey;

      Wizard.LogoLeftVisible = false;
      Wizard.HeaderVisible = true;
    }

    #endregion

    #region Protected properties

    protected override int ID
    {
      get
      {
        // Cast from the desktop step enum, giving 11.
        return (int)BATDesktopInstall.Wizard.WizardStepDesktop.wsdSerialKey;
      }
    }

    protected override string PageDescription
    {
      get 
      {
        return Strings.StepSerialKey_Description;			            
      }
    }

    protected override int PageNext
    {
      get
      {
        return 0;
      }
    }

    protected override string PageTitle
    {
      get
      {
        return Strings.StepSerialKey_Title;									              
      }
    }

    #endregion
	
		#region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public StepSerialKey()
			: base()
		{
      InitializeComponent();

      // Activation type
      _rgActivationType.Properties.Items.Add(new RadioGroupItem(ActivationType.atEvaluation, ResourceUtils.StringGet(ActivationType.atEvaluation, ResourceAssembly)));
      _rgActivationType.Properties.Items.Add(new RadioGroupItem(ActivationType.atSerialKey, ResourceUtils.StringGet(ActivationType.atSerialKey, ResourceAssembly)));
		  // Index 0 is the evaluation item, added first, so evaluation is the default choice.
		  _rgActivationType.SelectedIndex = 0;
		}

		#endregion
		
    #region Private methods
		
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
		
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._tbSerialKey = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
      this._rgActivationType = new DevExpress.XtraEditors.RadioGroup();
      ((System.ComponentModel.ISupportInitialize)(this._rgActivationType.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // _tbSerialKey
      // 
      this._tbSerialKey.Location = new System.Drawing.Point(180, 56);
      this._tbSerialKey.Name = "_tbSerialKey";
      this._tbSerialKey.Size = new System.Drawing.Size(250, 20);
      this._tbSerialKey.TabIndex = 1;
      this._tbSerialKey.Properties.Mask.EditMask = "\\w{4}-\\w{4}-\\w{4}-\\w{4}-\\w{4}-\\w{4}-\\w{4}-\\w{4}";
      this._tbSerialKey.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
      this._tbSerialKey.CausesValidation = false;
      this._tbSerialKey.Properties.Mask.UseMaskAsDisplayFormat = true;
      this._tbSerialKey.Properties.Mask.ShowPlaceHolders = true;
      // 
      // _rgActivationType
      // 
      this._rgActivationType.Location = new System.Drawing.Point(20, 27);
      this._rgActivationType.Name = "_rgActivationType";
      this._rgActivationType.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
      this._rgActivationType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this._rgActivationType.Size = new System.Drawing.Size(150, 57);
      this._rgActivationType.TabIndex = 3;
      this._rgActivationType.SelectedIndexChanged += new System.EventHandler(this.RgActivationType_SelectedIndexChanged);
      // 
      // StepSerialKey
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._rgActivationType);
      this.Controls.Add(this._tbSerialKey);
      this.Name = "StepSerialKey";
      ((System.ComponentModel.ISupportInitialize)(this._rgActivationType.Properties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion
    #endregion
	}
}
