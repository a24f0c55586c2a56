/*
 * Base wizard page that marks mandatory fields with asterisks, tints failing fields with an error
 * color and shows tooltip hints for them, and offers virtual hooks for showing, accepting, going
 * back and cancelling. Pages register controls with MandatoryControlsPrepare (asterisk plus
 * checking) or ValidatedControlsPrepare (checking only), and both feed _errorFields.
 * MandatoryControlsCheck flags empty mandatory controls, and ControlsValidate flags controls whose
 * Name has an entry in an error collection. Every failure goes through ShowControlError, which
 * focuses and shows a tooltip for the first focusable failing control, then tints and hooks hover
 * and focus hints on each failing one. ShowProcess and AcceptProcess clear that state through
 * ErrorsHide.
 */
namespace FormsFramework.Windows.Forms.Wizards
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using FormsFramework.Common.Actions;
    using FrameworkBase;
    using FrameworkBase.Business;
    using FrameworkBase.Collections;
    using FrameworkBase.Exceptions;
    using FrameworkBase.Utils;

    public class WizardPage : AdvancedUserControl
    {
        /// <summary>
        /// Maps each mandatory control to its asterisk label; its keys decide what
        /// IsMandatoryControlCheck and both MandatoryControlsCheck overloads treat as mandatory.
        /// </summary>
        private Dictionary<Control, Control> _controlToAsteriskMap = new Dictionary<Control, Control>();
        /// <summary>
        /// Generic text shown when hovering an asterisk.
        /// </summary>
        private string _controlDefaultErrorMessage = ResourceUtils.StringGet("BusinessObjectDMC_Control_MandatoryField", FORMSFRAMEWORK);
        /// <summary>
        /// Fallback tooltip text for a failing control that has no entry in _controlErrorMessages.
        /// </summary>
        private string _businessObjectDefaultErrorMessage = ResourceUtils.StringGet("BusinessObject_ErrorMessage_MandatoryField", FRAMEWORKBASE);
        /// <summary>
        /// Per-control tooltip text; adds skip keys already present, so the first message stored
        /// wins until ErrorsHide removes it.
        /// </summary>
        private Dictionary<Control, string> _controlErrorMessages = new Dictionary<Control, string>();
        /// <summary>
        /// Controls that ControlsValidate checks and ErrorsHide resets; AddRange keeps duplicates
        /// if a control is registered twice.
        /// </summary>
        private List<Control> _errorFields = new List<Control>();
        private Control _defaultFocusedControl;
        private int _finishWarningMessageResourceID;
        private PageType _pageType;
        private WizardForm _wizard;
        private WizardStateBase _wizardState;
        /// <summary>
        /// Returned by the AsyncWaitTime override.
        /// </summary>
        private static readonly TimeSpan GENERAL_ASYNC_WAIT_TIME = TimeSpan.FromMilliseconds(800);
        /// <summary>
        /// Shared by all pages; Color.Empty means the disabled color has not been measured yet.
        /// </summary>
        private static Color _controlDisabledColor = Color.Empty;
        protected static readonly Assembly FRAMEWORKBASE = typeof(FrameworkBaseDefs).Assembly;
        protected static readonly Assembly FORMSFRAMEWORK = typeof(FormsFrameworkDefs).Assembly;

        protected WizardPage()
        {
            base.Size = new Size(400, 270);
        }

        private void BooleanFormatInvertValue(object sender, ConvertEventArgs e)
        {
            // Negating a bool is its own inverse, so the same handler serves both directions.
            e.Value = !(bool) e.Value;
        }

        private void PrepareControlErrorColorWorkaround(Control aControl, EventHandler aMouseEnterEventHandler, EventHandler aEnterEventHandler)
        {
            // The back color doubles as an "already in error" flag, so repeated failures while
            // tinted do not stack duplicate MouseEnter and Enter subscriptions; once
            // ControlErrorHide or ErrorsHide resets the color, the next failure subscribes again.
            if (aControl.BackColor != ControlErrorColor)
            {
                aControl.BackColor = ControlErrorColor;
                aControl.MouseEnter += aMouseEnterEventHandler;
                aControl.Enter += aEnterEventHandler;
            }
        }

        private void ShowHintForErrorControlHoverEvent(object sender, EventArgs e)
        {
            // Hover shows the hint below-left; entering by focus uses right-top, the same spot as
            // the tooltip ShowControlError shows first.
            this.ShowHintForErrorControl(sender, ToolTipLocation.BottomLeft);
        }

        private void ShowHintForErrorControlLeaveFocusEvent(object sender, EventArgs e)
        {
            this.ShowHintForErrorControl(sender, ToolTipLocation.RightTop);
        }

        private void AsteriskMouseEnterEvent(object sender, EventArgs e)
        {
            // Linear search for the control that owns the hovered asterisk; the hint appears only
            // when that control is enabled, so asterisks of disabled fields stay silent.
            foreach (Control control in this._controlToAsteriskMap.Keys)
            {
                if (this._controlToAsteriskMap[control].Equals(sender))
                {
                    if (control.Enabled)
                    {
                        this.ShowControlTooltip(sender, this._controlDefaultErrorMessage, ToolTipLocation.BottomLeft);
                    }
                    break;
                }
            }
        }

        internal void SetNonUserWizard(WizardForm aWizard)
        {
            // Wizard returns this value and stays null until it is set.
            this._wizard = aWizard;
        }

        internal void SetNonUserWizardState(WizardStateBase aWizardState)
        {
            this._wizardState = aWizardState;
        }

        internal int SharedFinishWarningMessageResourceIDGet()
        {
            return this._finishWarningMessageResourceID;
        }

        internal void SharedFinishWarningMessageResourceIDSet(int aFinishWarningMessageResourceID)
        {
            this._finishWarningMessageResourceID = aFinishWarningMessageResourceID;
        }

        protected Binding BindingToBoolInvertedGet(string aProperty, object aSource, string aMember)
        {
            // OnPropertyChanged pushes each change to the source at once instead of waiting for
            // validation.
            return this.BindingToBoolInvertedGet(aProperty, aSource, aMember, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected Binding BindingToBoolInvertedGet(string aProperty, object aSource, string aMember, DataSourceUpdateMode aSourceUpdateMode)
        {
            Binding binding = new Binding(aProperty, aSource, aMember, false, aSourceUpdateMode);
            // Format and Parse are both handled, so the value is inverted on its way to the
            // control and back. The source value must be a non-null bool or the unboxing cast throws.
            binding.Format += new ConvertEventHandler(this.BooleanFormatInvertValue);
            binding.Parse += new ConvertEventHandler(this.BooleanFormatInvertValue);
            return binding;
        }

        protected void ControlErrorHide(Control aControl)
        {
            // Resets to the enabled color even for a disabled control. The stored message is kept,
            // so a later ControlErrorShow for this control reuses it instead of the new text.
            aControl.BackColor = this.ControlEnabledColor;
            // Unsubscribing with new delegate instances works because delegate equality compares
            // target and method.
            aControl.Enter -= new EventHandler(this.ShowHintForErrorControlLeaveFocusEvent);
            aControl.MouseEnter -= new EventHandler(this.ShowHintForErrorControlHoverEvent);
        }

        protected void ControlErrorShow(Control aControl, string aErrorMessage)
        {
            if (!this._controlErrorMessages.ContainsKey(aControl))
            {
                this._controlErrorMessages.Add(aControl, aErrorMessage);
            }
            // Passing true makes ShowControlError skip focusing and the immediate tooltip, so the
            // control is only tinted and the message appears on hover or entry.
            bool cancel = true;
            this.ShowControlError(aControl, ref cancel);
        }

        protected bool ControlsValidate(NameValueCollectionEx aErrors)
        {
            bool validated = true;
            // Starts false so the first focusable failing field takes focus and shows its tooltip;
            // ShowControlError then sets it true and later fields are only tinted.
            bool cancel = false;
            foreach (Control aField in this._errorFields)
            {
                object obj2;
                // Fields are matched by control Name; a non-null value marks the field as failing
                // and becomes its message unless one is already stored.
                aErrors.Find(aField.Name, out obj2);
                if (obj2 != null)
                {
                    if (!this._controlErrorMessages.ContainsKey(aField))
                    {
                        // A non-string value becomes a null message, and ShowControlTooltip then
                        // falls back to the generic business-object text.
                        this._controlErrorMessages.Add(aField, obj2 as string);
                    }
                    this.ShowControlError(aField, ref cancel);
                    // The loop continues so every failing field gets tinted, not just the first.
                    validated = false;
                }
            }
            return validated;
        }

        protected bool EmailFieldValidate(Control aControl)
        {
            // An empty mandatory field returns true here, leaving emptiness to
            // MandatoryControlsCheck; any other text, including an empty optional field, goes to
            // the e-mail check.
            if (!this.IsMandatoryControlCheck(aControl) || !string.IsNullOrEmpty(aControl.Text))
            {
                bool flag;
                if (!(flag = StringUtils.EmailValidate(aControl.Text)))
                {
                    // Goes through ControlErrorShow, so the field is tinted and hinted but not
                    // focused.
                    this.ControlErrorShow(aControl, this.StringGet("Error_Email"));
                    return flag;
                }
                return flag;
            }
            return true;
        }

        protected void ErrorsHide()
        {
            if (this._errorFields != null)
            {
                foreach (Control control in this._errorFields)
                {
                    // Disabled controls get the measured disabled color, enabled CheckEdits take
                    // their parent's back color, and other enabled controls get the window color.
                    control.BackColor = control.Enabled ? ((control is CheckEdit) ? control.Parent.BackColor : this.ControlEnabledColor) : this.ControlDisabledColor;
                    control.MouseEnter -= new EventHandler(this.ShowHintForErrorControlHoverEvent);
                    control.Enter -= new EventHandler(this.ShowHintForErrorControlLeaveFocusEvent);
                    // Dropping the message lets the next validation store fresh text.
                    this._controlErrorMessages.Remove(control);
                }
            }
        }

        protected Image ImageGet(string aImageName)
        {
            return AdvancedImageCollection.ImageGet(this.ResourceAssembly, aImageName);
        }

        protected bool IsMandatoryControlCheck(Control aControl)
        {
            return this._controlToAsteriskMap.ContainsKey(aControl);
        }

        protected bool MandatoryControlsCheck()
        {
            bool validated = true;
            bool cancel = false;
            if (this._controlToAsteriskMap != null)
            {
                foreach (Control control in this._controlToAsteriskMap.Keys)
                {
                    // Only enabled, visible controls with zero-length Text fail, so whitespace
                    // counts as filled.
                    if (control.Enabled && control.Visible && (control.Text.Length == 0))
                    {
                        this.ShowControlError(control, ref cancel);
                        validated = false;
                    }
                }
            }
            return validated;
        }

        protected bool MandatoryControlsCheck(params Control[] aControls)
        {
            bool validated = true;
            bool cancel = false;
            if (this._controlToAsteriskMap != null)
            {
                foreach (Control control in aControls)
                {
                    // Controls passed here that were never registered as mandatory are ignored.
                    if ((this._controlToAsteriskMap.ContainsKey(control) && (control.Enabled && control.Visible)) && (control.Text.Length == 0))
                    {
                        this.ShowControlError(control, ref cancel);
                        validated = false;
                    }
                }
            }
            return validated;
        }

        protected void MandatoryControlsPrepare(params Control[] aControls)
        {
            if (aControls != null)
            {
                // Mandatory controls also join _errorFields so ErrorsHide and ControlsValidate
                // cover them.
                this._errorFields.AddRange(aControls);
                foreach (Control control in aControls)
                {
                    AdvancedLabel label2;
                    // The label sits at the control's location shifted left by
                    // SPACER_BORDER_WIDTH, and is added to the control's Parent, which must exist.
                    label2 = new AdvancedLabel {
                        Text = "*",
                        ForeColor = control.Enabled ? this.AsteriskEnabledColor : this.AsteriskDisabledColor,
                        TextAlign = ContentAlignment.MiddleLeft,
                        AutoSize = true,
                        Location = control.Location - new Size(AdvancedStyles.SPACER_BORDER_WIDTH, 0)
                    };
                    label2.MouseEnter += new EventHandler(this.AsteriskMouseEnterEvent);
                    // Keeps the asterisk and back colors in step with Enabled; any error tint is
                    // overwritten when the enabled state changes. The handler stays attached after
                    // ValidatedAndMandatoryControlsClear, when only the back color is still
                    // updated.
                    control.EnabledChanged += delegate (object sender, EventArgs e) {
                        Control key = (Control) sender;
                        Control asterisk;
                        if (this._controlToAsteriskMap.TryGetValue(key, out asterisk))
                        {
                            asterisk.ForeColor = key.Enabled ? this.AsteriskEnabledColor : this.AsteriskDisabledColor;
                        }
                        key.BackColor = key.Enabled ? this.ControlEnabledColor : this.ControlDisabledColor;
                    };
                    Control.ControlCollection controls = control.Parent.Controls;
                    controls.Add(label2);
                    // Added controls go to the back; moving the label to the control's index puts
                    // it just in front of the control.
                    controls.SetChildIndex(label2, controls.IndexOf(control));
                    // Preparing the same control twice makes this Add throw ArgumentException.
                    this._controlToAsteriskMap.Add(control, label2);
                }
            }
        }

        protected bool PortFieldValidate(Control aControl)
        {
            if (!this.IsMandatoryControlCheck(aControl) || !string.IsNullOrEmpty(aControl.Text))
            {
                bool flag;
                try
                {
                    // Non-numeric or out-of-range text makes int.Parse throw and is caught as
                    // false; the valid range is 1 to 65535, so "0" and "70000" fail while "65535"
                    // passes.
                    int num = int.Parse(aControl.Text);
                    flag = (num > 0) && (num <= 0xffff);
                }
                catch
                {
                    flag = false;
                }
                if (!flag)
                {
                    this.ControlErrorShow(aControl, this.StringGet("Error_Port"));
                    return flag;
                }
                return flag;
            }
            return true;
        }

        protected bool SaveProcessCan(IActionListener aActionListener)
        {
            // Runs the Save action through the listener and reports success when the returned
            // business object has no errors; any other return type makes the cast throw.
            return !((DataPortableBusinessObject) aActionListener.ActionPerform(FixedCommand.Save, null)).HasErrors;
        }

        private void ShowControlError(Control aControl, ref bool aIsCancel)
        {
            // The ref flag lets only the first focusable failing control take focus and show a
            // tooltip; controls that cannot focus leave the flag unset for the next one.
            if (!aIsCancel)
            {
                if (aControl.CanFocus)
                {
                    aControl.Focus();
                    string aMessage = this._controlErrorMessages.ContainsKey(aControl) ? this._controlErrorMessages[aControl] : this._businessObjectDefaultErrorMessage;
                    this.ShowControlTooltip(aControl, aMessage, ToolTipLocation.RightTop);
                    aIsCancel = true;
                }
            }
            // Tinting and hint hooks apply whether or not this control got the focus.
            this.PrepareControlErrorColorWorkaround(aControl, new EventHandler(this.ShowHintForErrorControlHoverEvent), new EventHandler(this.ShowHintForErrorControlLeaveFocusEvent));
        }

        private void ShowHintForErrorControl(object aControl, ToolTipLocation aLocation)
        {
            this.ShowControlTooltip(aControl, null, aLocation);
        }

        private void ShowControlTooltip(object aControl, string aMessage, ToolTipLocation aLocation)
        {
            Control key = (Control) aControl;
            if (string.IsNullOrEmpty(aMessage))
            {
                aMessage = this._controlErrorMessages.ContainsKey(key) ? this._controlErrorMessages[key] : this._businessObjectDefaultErrorMessage;
            }
            // Uses the DevExpress default tooltip controller, anchored to the control.
            ToolTipController.DefaultController.ShowHint(aMessage, (Control) aControl, aLocation);
        }

        protected void ValidatedAndMandatoryControlsClear()
        {
            // Only the lists are cleared; asterisk labels stay on their parents.
            this._errorFields.Clear();
            this._controlToAsteriskMap.Clear();
        }

        protected void ValidatedControlsPrepare(params Control[] aControls)
        {
            if (aControls != null)
            {
                this._errorFields.AddRange(aControls);
            }
        }

        protected Color AsteriskDisabledColor
        {
            get
            {
                return Color.Gray;
            }
        }

        protected Color AsteriskEnabledColor
        {
            get
            {
                return Color.Red;
            }
        }

        protected Color ControlEnabledColor
        {
            get
            {
                return SystemColors.Window;
            }
        }

        protected Color ControlErrorColor
        {
            get
            {
                return Color.MistyRose;
            }
        }

        protected Color ControlDisabledColor
        {
            get
            {
                // Measured once: a tiny borderless disabled TextEdit is hosted on this page so it
                // takes the current look, its BackColor is read, then it is removed. Being static,
                // the first page that asks fixes the value for all pages.
                if (_controlDisabledColor == Color.Empty)
                {
                    TextEdit control = new TextEdit();
                    control.BorderStyle = BorderStyles.NoBorder;
                    control.Location = new Point(0, 0);
                    control.Size = new Size(3, 3);
                    control.Enabled = false;
                    base.Controls.Add(control);
                    _controlDisabledColor = control.BackColor;
                    base.Controls.Remove(control);
                }
                return _controlDisabledColor;
            }
        }

        protected WizardForm Wizard
        {
            get
            {
                return this._wizard;
            }
        }

        protected WizardStateBase WizardState
        {
            get
            {
                return this._wizardState;
            }
        }

        /// <summary>
        /// Clears error marks and accepts; overrides can validate and return false to refuse.
        /// </summary>
        protected internal virtual bool AcceptProcess()
        {
            this.ErrorsHide();
            return true;
        }

        protected internal virtual void BackProcess()
        {
        }

        protected internal virtual void CancelProcess()
        {
        }

        /// <summary>
        /// Clears error marks and focuses the default control if it can take focus.
        /// </summary>
        protected internal virtual void ShowProcess()
        {
            this.ErrorsHide();
            if (this._defaultFocusedControl != null)
            {
                if (this._defaultFocusedControl.CanFocus)
                {
                    this._defaultFocusedControl.Focus();
                }
            }
        }

        protected internal Control DefaultFocusedControl
        {
            get
            {
                return this._defaultFocusedControl;
            }
            set
            {
                this._defaultFocusedControl = value;
            }
        }

        /// <summary>
        /// ID, PageDescription, PageNext and PageTitle throw ExceptionMustBeOverriden in this base,
        /// so each page must override them.
        /// </summary>
        protected internal virtual int ID
        {
            get
            {
                throw new ExceptionMustBeOverriden();
            }
        }

        protected internal virtual string PageDescription
        {
            get
            {
                throw new ExceptionMustBeOverriden();
            }
        }

        protected internal virtual int PageNext
        {
            get
            {
                throw new ExceptionMustBeOverriden();
            }
        }

        protected internal virtual string PageTitle
        {
            get
            {
                throw new ExceptionMustBeOverriden();
            }
        }

        protected internal PageType PageType
        {
            get
            {
                return this._pageType;
            }
        }

        internal void SetPageType(PageType aValue)
        {
            this._pageType = aValue;
        }

        public virtual void CancelPreProcess()
        {
        }

        public virtual void CancelUndoProcess()
        {
        }

        /// <summary>
        /// Defaults to true; pages may override to return false.
        /// </summary>
        protected internal virtual bool ShouldAskToClose
        {
            get
            {
                return true;
            }
        }

        public override TimeSpan AsyncWaitTime
        {
            get
            {
                return GENERAL_ASYNC_WAIT_TIME;
            }
        }
    }
}
