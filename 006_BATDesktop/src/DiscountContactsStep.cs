/*
 * A wizard page that collects a name and an email for three contacts and binds six editors to the
 * wizard state's Contact1, Contact2 and Contact3 each time it is shown. AcceptProcess checks, in a
 * fixed order, the base rules, the mandatory fields, each contact's IsValid, that the three emails
 * differ, and that none matches PersonalInfo's email. It then runs RunEmailCheck per contact. The
 * _cc flags remember a passed check until the matching email box raises TextChanged.
 */
using FormsFramework.Windows.Forms;

public sealed class DiscountContactsStep : EmailCheckPage
{
    #region Membres d'instance

    /// <summary>
    /// True once the email check for contact 1 passed. EmailControl1_Change clears it, and
    /// AcceptProcess sets it. All three flags start false, so the first acceptance checks every
    /// contact.
    /// </summary>
    private bool _cc1;
    private bool _cc2;
    private bool _cc3;

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbEmail1;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblEmail1;
    private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbName1;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblName1;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblContact1;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblContact2;
    private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbEmail2;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblEmail2;
    private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbName2;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblName2;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblContact3;
    private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbEmail3;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblEmail3;
    private FormsFramework.Windows.Forms.Editors.AdvancedTextEdit _tbName3;
    private FormsFramework.Windows.Forms.AdvancedLabel _lblName3;

    #endregion

    #region Constructeurs

    public DiscountContactsStep()
    {
        InitializeComponent();

        // Registers all six editors so that MandatoryControlsCheck in AcceptProcess can reject
        // empty ones.
        MandatoryControlsPrepare(_tbName1, _tbEmail1, _tbName2, _tbEmail2, _tbName3, _tbEmail3);
    }

    #endregion

    #region StepControl

    /// <summary>
    /// The page's own ID is 1, and PageNext names page 2 as the one that follows.
    /// </summary>
    protected override int ID
    {
        get { return 1; }
    }

    protected override string PageDescription
    {
        get { return LocalizedStrings.WizardDiscountStepContactsInfoDescription(); }
    }

    protected override int PageNext
    {
        get { return 2; }
    }

    protected override string PageTitle
    {
        get { return LocalizedStrings.WizardDiscountStepContactsInfoText(); }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Called on every show, so the existing bindings are cleared first. WinForms throws
    /// ArgumentException when a second binding is added for the same "EditValue" property. The
    /// contacts are read through GetWizardState() each time, so the editors follow the current
    /// state objects.
    /// </summary>
    private void DataBind()
    {
        _tbName1.DataBindings.Clear();
        _tbEmail1.DataBindings.Clear();

        _tbName2.DataBindings.Clear();
        _tbEmail2.DataBindings.Clear();

        _tbName3.DataBindings.Clear();
        _tbEmail3.DataBindings.Clear();

        _tbName1.DataBindings.Add("EditValue", GetWizardState().Contact1, "Name");
        _tbEmail1.DataBindings.Add("EditValue", GetWizardState().Contact1, "Email");

        _tbName2.DataBindings.Add("EditValue", GetWizardState().Contact2, "Name");
        _tbEmail2.DataBindings.Add("EditValue", GetWizardState().Contact2, "Email");

        _tbName3.DataBindings.Add("EditValue", GetWizardState().Contact3, "Name");
        _tbEmail3.DataBindings.Add("EditValue", GetWizardState().Contact3, "Email");
    }

    #endregion

    #region Gestionnaires d'évènements

    /// <summary>
    /// Only the email boxes are wired to these handlers. Editing a name keeps the cached result,
    /// but editing an email forces RunEmailCheck on the next acceptance.
    /// </summary>
    private void EmailControl1_Change(object sender, System.EventArgs e)
    {
        _cc1 = false;
    }

    private void EmailControl2_Change(object sender, System.EventArgs e)
    {
        _cc2 = false;
    }


    private void EmailControl3_Change(object sender, System.EventArgs e)
    {
        _cc3 = false;
    }

    #endregion

    #region StepAccessControl

    /// <summary>
    /// Stops at the first failing rule and returns false after showing the error on the relevant
    /// box or boxes. Later rules, including the email checks, are not evaluated in that pass.
    /// </summary>
    protected override bool AcceptProcess()
    {
        if (!base.AcceptProcess())
            return false;

        if (!base.MandatoryControlsCheck())
            return false;

        // Le premier contact doit avoir un nom d'enseigne et un email valide

        if (!GetWizardState().Contact1.IsValid)
        {
            base.ControlErrorShow(_tbEmail1, LocalizedStrings.WizardDiscountBadMailAddress());
            return false;
        }

        // Le second contact doit avoir un nom d'enseigne et un email valide

        if (!GetWizardState().Contact2.IsValid)
        {
            base.ControlErrorShow(_tbEmail2, LocalizedStrings.WizardDiscountBadMailAddress());
            return false;
        }

        if (!GetWizardState().Contact3.IsValid)
        {
            base.ControlErrorShow(_tbEmail3, LocalizedStrings.WizardDiscountBadMailAddress());
            return false;
        }



        // Les contacts doivent avoir deux emails différents

        if (GetWizardState().Contact1.Email.Trim(' ').Equals(GetWizardState().Contact2.Email.Trim(' '), System.StringComparison.InvariantCultureIgnoreCase))
        {
            // Both clashing boxes are flagged so the user sees which pair collides.
            base.ControlErrorShow(_tbEmail1, LocalizedStrings.WizardDiscountMailAddressShouldDiffer());
            base.ControlErrorShow(_tbEmail2, LocalizedStrings.WizardDiscountMailAddressShouldDiffer());

            return false;
        }

        if (GetWizardState().Contact2.Email.Trim(' ').Equals(GetWizardState().Contact3.Email.Trim(' '), System.StringComparison.InvariantCultureIgnoreCase))
        {
            base.ControlErrorShow(_tbEmail2, LocalizedStrings.WizardDiscountMailAddressShouldDiffer());
            base.ControlErrorShow(_tbEmail3, LocalizedStrings.WizardDiscountMailAddressShouldDiffer());

            return false;
        }

        if (GetWizardState().Contact1.Email.Trim(' ').Equals(GetWizardState().Contact3.Email.Trim(' '), System.StringComparison.InvariantCultureIgnoreCase))
        {
            base.ControlErrorShow(_tbEmail1, LocalizedStrings.WizardDiscountMailAddressShouldDiffer());
            base.ControlErrorShow(_tbEmail3, LocalizedStrings.WizardDiscountMailAddressShouldDiffer());

            return false;
        }

        // Les contacts doivent avoir un email différent de celui du propriétaire

        if (GetWizardState().PersonalInfo.Email.Trim(' ').Equals(GetWizardState().Contact1.Email.Trim(' '), System.StringComparison.InvariantCultureIgnoreCase))
        {
            // Each contact is compared against the owner's email in PersonalInfo, with the same
            // trimming and case rule as above.
            base.ControlErrorShow(_tbEmail1, LocalizedStrings.WizardDiscountMailAddressShouldDifferYourMail());
            return false;
        }

        if (GetWizardState().PersonalInfo.Email.Trim(' ').Equals(GetWizardState().Contact2.Email.Trim(' '), System.StringComparison.InvariantCultureIgnoreCase))
        {
            base.ControlErrorShow(_tbEmail2, LocalizedStrings.WizardDiscountMailAddressShouldDifferYourMail());
            return false;
        }

        if (GetWizardState().PersonalInfo.Email.Trim(' ').Equals(GetWizardState().Contact3.Email.Trim(' '), System.StringComparison.InvariantCultureIgnoreCase))
        {
            base.ControlErrorShow(_tbEmail3, LocalizedStrings.WizardDiscountMailAddressShouldDifferYourMail());
            return false;
        }

        // Vérification de l'email de chaque contact

        string strMessage;

        // When _cc1 is already true, the && short-circuits and RunEmailCheck is skipped. The
        // progress text is the localized format with the contact number, 1, filled in. On failure
        // the returned strMessage goes to the email box and _cc1 stays false.
        if (!_cc1 && !RunEmailCheck(string.Format(LocalizedStrings.WorkingFormContactEmailValidate(), 1), GetWizardState().Contact1.Email, out strMessage))
        {
            base.ControlErrorShow(_tbEmail1, strMessage);
            return false;
        }

        // Set only after the check passed or was already cached. A later acceptance without edits
        // to box 1 then skips it, even if contact 2 or 3 failed this time.
        _cc1 = true;

        // Reached only once contact 1 passed. After the user fixes contact 2, contact 1 is not
        // rechecked.
        if (!_cc2 && !RunEmailCheck(string.Format(LocalizedStrings.WorkingFormContactEmailValidate(), 2), GetWizardState().Contact2.Email, out strMessage))
        {
            base.ControlErrorShow(_tbEmail2, strMessage);
            return false;
        }

        _cc2 = true;

        if (!_cc3 && !RunEmailCheck(string.Format(LocalizedStrings.WorkingFormContactEmailValidate(), 3), GetWizardState().Contact3.Email, out strMessage))
        {
            base.ControlErrorShow(_tbEmail3, strMessage);
            return false;
        }

        _cc3 = true;

        return true;
    }

    /// <summary>
    /// The base runs first, then the editors are rebound to the current wizard state.
    /// </summary>
    protected override void ShowProcess()
    {
        base.ShowProcess();

        DataBind();
    }
    #endregion


    /// <summary>
    /// components is disposed only on an explicit dispose, not from a finalizer. The base is called
    /// in both cases.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants
    /// <summary>
    /// The Properties objects stay between BeginInit and EndInit, and layout stays suspended, while
    /// every control is configured. TextChanged is hooked to the three email boxes only. The
    /// control's Name is set to "StepContactsInfo", not the class name.
    /// </summary>
    private void InitializeComponent()
    {
        this._tbEmail1 = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
        this._lblEmail1 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._tbName1 = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
        this._lblName1 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._lblContact1 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._lblContact2 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._tbEmail2 = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
        this._lblEmail2 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._tbName2 = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
        this._lblName2 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._lblContact3 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._tbEmail3 = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
        this._lblEmail3 = new FormsFramework.Windows.Forms.AdvancedLabel();
        this._tbName3 = new FormsFramework.Windows.Forms.Editors.AdvancedTextEdit();
        this._lblName3 = new FormsFramework.Windows.Forms.AdvancedLabel();
        ((System.ComponentModel.ISupportInitialize)(this._tbEmail1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbName1.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbEmail2.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbName2.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbEmail3.Properties)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbName3.Properties)).BeginInit();
        this.SuspendLayout();
        // 
        // _tbEmail1
        // 
        this._tbEmail1.Location = new System.Drawing.Point(140, 50);
        this._tbEmail1.Name = "_tbEmail1";
        this._tbEmail1.Size = new System.Drawing.Size(223, 20);
        this._tbEmail1.TabIndex = 7;
        this._tbEmail1.TextChanged += new System.EventHandler(this.EmailControl1_Change);
        // 
        // _lblEmail1
        // 
        this._lblEmail1.IsResourceIDCustom = false;
        this._lblEmail1.Location = new System.Drawing.Point(34, 53);
        this._lblEmail1.Name = "_lblEmail1";
        this._lblEmail1.Reference = null;
        this._lblEmail1.ResourceID = "Wizard_Discount_lblEmail";
        this._lblEmail1.Size = new System.Drawing.Size(100, 23);
        this._lblEmail1.TabIndex = 6;
        // 
        // _tbName1
        // 
        this._tbName1.Location = new System.Drawing.Point(140, 27);
        this._tbName1.Name = "_tbName1";
        this._tbName1.Size = new System.Drawing.Size(223, 20);
        this._tbName1.TabIndex = 5;
        // 
        // _lblName1
        // 
        this._lblName1.IsResourceIDCustom = false;
        this._lblName1.Location = new System.Drawing.Point(34, 30);
        this._lblName1.Name = "_lblName1";
        this._lblName1.Reference = null;
        this._lblName1.ResourceID = "Wizard_Discount_lblName";
        this._lblName1.Size = new System.Drawing.Size(100, 23);
        this._lblName1.TabIndex = 4;
        // 
        // _lblContact1
        // 
        this._lblContact1.IsResourceIDCustom = false;
        this._lblContact1.Location = new System.Drawing.Point(18, 7);
        this._lblContact1.Name = "_lblContact1";
        this._lblContact1.Reference = null;
        this._lblContact1.ResourceID = "Wizard_Discount_StepContactsInfo_lblContact1";
        this._lblContact1.Size = new System.Drawing.Size(100, 23);
        this._lblContact1.TabIndex = 8;
        this._lblContact1.Font = new System.Drawing.Font(this._lblContact1.Font, System.Drawing.FontStyle.Bold);
        // 
        // _lblContact2
        // 
        this._lblContact2.IsResourceIDCustom = false;
        this._lblContact2.Location = new System.Drawing.Point(18, 86);
        this._lblContact2.Name = "_lblContact2";
        this._lblContact2.Reference = null;
        this._lblContact2.ResourceID = "Wizard_Discount_StepContactsInfo_lblContact2";
        this._lblContact2.Size = new System.Drawing.Size(100, 23);
        this._lblContact2.TabIndex = 13;
        this._lblContact2.Font = new System.Drawing.Font(this._lblContact2.Font, System.Drawing.FontStyle.Bold);
        // 
        // _tbEmail2
        // 
        this._tbEmail2.Location = new System.Drawing.Point(140, 129);
        this._tbEmail2.Name = "_tbEmail2";
        this._tbEmail2.Size = new System.Drawing.Size(223, 20);
        this._tbEmail2.TabIndex = 12;
        this._tbEmail2.TextChanged += new System.EventHandler(this.EmailControl2_Change);
        // 
        // _lblEmail2
        // 
        this._lblEmail2.IsResourceIDCustom = false;
        this._lblEmail2.Location = new System.Drawing.Point(34, 132);
        this._lblEmail2.Name = "_lblEmail2";
        this._lblEmail2.Reference = null;
        this._lblEmail2.ResourceID = "Wizard_Discount_lblEmail";
        this._lblEmail2.Size = new System.Drawing.Size(100, 23);
        this._lblEmail2.TabIndex = 11;
        // 
        // _tbName2
        // 
        this._tbName2.Location = new System.Drawing.Point(140, 106);
        this._tbName2.Name = "_tbName2";
        this._tbName2.Size = new System.Drawing.Size(223, 20);
        this._tbName2.TabIndex = 10;
        // 
        // _lblName2
        // 
        this._lblName2.IsResourceIDCustom = false;
        this._lblName2.Location = new System.Drawing.Point(34, 109);
        this._lblName2.Name = "_lblName2";
        this._lblName2.Reference = null;
        this._lblName2.ResourceID = "Wizard_Discount_lblName";
        this._lblName2.Size = new System.Drawing.Size(100, 23);
        this._lblName2.TabIndex = 9;
        // 
        // _lblContact3
        // 
        this._lblContact3.IsResourceIDCustom = false;
        this._lblContact3.Location = new System.Drawing.Point(18, 165);
        this._lblContact3.Name = "_lblContact3";
        this._lblContact3.Reference = null;
        this._lblContact3.ResourceID = "Wizard_Discount_StepContactsInfo_lblContact3";
        this._lblContact3.Size = new System.Drawing.Size(100, 23);
        this._lblContact3.TabIndex = 18;
        this._lblContact3.Font = new System.Drawing.Font(this._lblContact3.Font, System.Drawing.FontStyle.Bold);
        // 
        // _tbEmail3
        // 
        this._tbEmail3.Location = new System.Drawing.Point(140, 208);
        this._tbEmail3.Name = "_tbEmail3";
        this._tbEmail3.Size = new System.Drawing.Size(223, 20);
        this._tbEmail3.TabIndex = 17;
        this._tbEmail3.TextChanged += new System.EventHandler(this.EmailControl3_Change);
        // 
        // _lblEmail3
        // 
        this._lblEmail3.IsResourceIDCustom = false;
        this._lblEmail3.Location = new System.Drawing.Point(34, 211);
        this._lblEmail3.Name = "_lblEmail3";
        this._lblEmail3.Reference = null;
        this._lblEmail3.ResourceID = "Wizard_Discount_lblEmail";
        this._lblEmail3.Size = new System.Drawing.Size(100, 23);
        this._lblEmail3.TabIndex = 16;
        // 
        // _tbName3
        // 
        this._tbName3.Location = new System.Drawing.Point(140, 185);
        this._tbName3.Name = "_tbName3";
        this._tbName3.Size = new System.Drawing.Size(223, 20);
        this._tbName3.TabIndex = 15;
        // 
        // _lblName3
        // 
        this._lblName3.IsResourceIDCustom = false;
        this._lblName3.Location = new System.Drawing.Point(34, 188);
        this._lblName3.Name = "_lblName3";
        this._lblName3.Reference = null;
        this._lblName3.ResourceID = "Wizard_Discount_lblName";
        this._lblName3.Size = new System.Drawing.Size(100, 23);
        this._lblName3.TabIndex = 14;
        // 
        // DiscountContactsStep
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._lblContact3);
        this.Controls.Add(this._tbEmail3);
        this.Controls.Add(this._lblEmail3);
        this.Controls.Add(this._tbName3);
        this.Controls.Add(this._lblName3);
        this.Controls.Add(this._lblContact2);
        this.Controls.Add(this._tbEmail2);
        this.Controls.Add(this._lblEmail2);
        this.Controls.Add(this._tbName2);
        this.Controls.Add(this._lblName2);
        this.Controls.Add(this._lblContact1);
        this.Controls.Add(this._tbEmail1);
        this.Controls.Add(this._lblEmail1);
        this.Controls.Add(this._tbName1);
        this.Controls.Add(this._lblName1);
        this.Name = "StepContactsInfo";
        this.Size = new System.Drawing.Size(396, 241);
        ((System.ComponentModel.ISupportInitialize)(this._tbEmail1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbName1.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbEmail2.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbName2.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbEmail3.Properties)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this._tbName3.Properties)).EndInit();
        this.ResumeLayout(false);

    }
    #endregion
}
