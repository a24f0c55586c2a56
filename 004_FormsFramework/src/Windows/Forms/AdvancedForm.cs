using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FormsFramework.Common;
using FormsFramework.Utils;
using FrameworkBase;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms
{
    /// <summary>
    /// formulář typovaný ikonou a ovládacími prvky
    /// </summary>
    /// <description>
    /// AdvancedForm má přednastavenou ikonu a připravené ověřování povinných prvků.
    /// </description>
    [ToolboxItem(false)]
    public class AdvancedForm : XtraForm, IMultiLanguage
    {
        #region Constructor

        /// <summary>
        /// inicializace instance typu <see cref="AdvancedForm"/>
        /// </summary>
        public AdvancedForm()
            : base()
        {
            // Scaling is switched off on the base property because the public AutoScaleMode of
            // this class ignores every assignment.
            base.AutoScaleMode = AutoScaleMode.None;
            // GetType returns the runtime type, so resources are looked up in the assembly that
            // declares the concrete form.
            this.ResourceAssemblySet(base.GetType().Assembly);
            Assembly a = ApplicationBase.EntryAssembly;
            if (a != null)
            {
                // The icon is read from the entry assembly under its default-namespace suffix plus
                // MainIcon.ico. If there is no entry assembly or no such resource, the default
                // icon stays.
                Stream f = a.GetManifestResourceStream(SystemUtils.DefaultNamespaceAttributeGet(a).DefaultNamespaceSufix + @"MainIcon.ico");
                if (f != null)
                {
                    this.Icon = new Icon(f);
                }
            }
            _DepressionPanel = new PanelControl();
            _DepressionPanel.Dock = DockStyle.Fill;
            // The overlay starts hidden and is shown only during a restore in OnResize.
            _DepressionPanel.Visible = false;
            return;
        }

        static AdvancedForm()
        {
            // This is the default AsyncWaitTime before the progress dialog appears.
            _WorkingTimeSpan = TimeSpan.FromSeconds(1.0);
            // _CanEmbed and _ExternalAssembly must be set here. The instance field initializers
            // for the two mandatory-field captions read them, and a static constructor always runs
            // before the first instance is built.
            _CanEmbed = typeof(FrameworkBaseDefs).Assembly;
            _ExternalAssembly = typeof(FormsFrameworkDefs).Assembly;
            // Reading DefaultController runs its getter once, during type initialization. The hash
            // value itself is discarded.
            int i = AdvancedDefaultToolTipController.DefaultController.GetHashCode();
            return;
        }

        #endregion

        #region Method

        /// <summary>
        /// rekurzivní vyvolání události <see cref="System.Windows.Forms.Control.Resize"/>
        /// na přiřazených potomcích formuláře se zobrazenými controly
        /// </summary>
        /// <param name="aContainerControl">ovládací prvek</param>
        private static void ChildControlsReset(Control aContainerControl)
        {
            Size i;
            foreach (Control w in aContainerControl.Controls)
            {
                // Hidden controls and scroll bars are left alone. Their subtrees are not visited
                // either.
                if (w.Visible && !(w is ScrollBarBase))
                {
                    i = w.Size;
                    w.SuspendLayout();
                    // Growing each visible child by one pixel and setting it back raises Resize
                    // twice, so the child lays itself out again. The size ends unchanged.
                    w.Size = new Size(i.Width + 1, i.Height + 1);
                    w.Size = i;
                    // The walk is depth first, and each child stays suspended while its own
                    // children are nudged. ResumeLayout(false) then skips an extra layout pass.
                    ChildControlsReset(w);
                    w.ResumeLayout(false);
                }
            }
            return;
        }

        /// <summary>
        /// indikuje povinný ovládací prvek
        /// </summary>
        /// <param name="aControl">ovládací prvek</param>
        /// <param name="aMouseEnterEventHandler">controlu obslužná metoda události response</param>
        /// <param name="aMouseLeaveEventHandler">controlu obslužná metoda události request</param>
        private void ControlErrorControl(Control aControl, EventHandler aMouseLeaveEventHandler, EventHandler aMouseEnterEventHandler)
        {
            // The error back colour doubles as the "already marked" flag, so repeated checks
            // attach the Enter and MouseEnter handlers only once. ErrorsHide or ControlErrorHide
            // must reset the colour before handlers can be attached again.
            if (aControl.BackColor != this.ControlErrorColor)
            {
                aControl.BackColor = this.ControlErrorColor;
                // Handlers are crossed relative to the parameter names: MouseEnter gets the
                // bottom-left hint, and Enter (keyboard focus) gets the right-top hint.
                aControl.MouseEnter += aMouseEnterEventHandler;
                aControl.Enter += aMouseLeaveEventHandler;
            }
            return;
        }

        /// <summary>
        /// obslužná metoda události vyvolané ikonou nápovědy ve formuláři
        /// </summary>
        /// <param name="aSender">odesílatel této události</param>
        /// <param name="aArgs">argument události</param>
        private void HelpButtonClickedEventHandler(object aSender, CancelEventArgs aArgs)
        {
            // Cancelling stops the default help mode, and the class name of the concrete form is
            // shown instead.
            aArgs.Cancel = true;
            AdvancedMessageBox.Show(this, "Current form class: ", this.GetType().ToString());
            return;
        }

        /// <summary>
        /// inicializace ikony nápovědy
        /// </summary>
        private void HelpButtonInitialize()
        {
            base.HelpButton = true;
            base.HelpButtonClicked += new CancelEventHandler(HelpButtonClickedEventHandler);
            return;
        }

        /// <summary>
        /// indikuje povinný ovládací prvek
        /// </summary>
        /// <param name="aSender">odesílatel této události</param>
        /// <param name="aArgs">argument události</param>
        private void MouseEnterEventHandler(object aSender, EventArgs aArgs)
        {
            this.PanelErrorToolTipShow(aSender, ToolTipLocation.BottomLeft);
            return;
        }

        /// <summary>
        /// indikuje povinný ovládací prvek
        /// </summary>
        /// <remarks>
        /// metoda se používá jako obsluha události Enter
        /// </remarks>
        /// <param name="aSender">odesílatel této události</param>
        /// <param name="aArgs">argument události</param>
        private void MouseLeaveEventHandler(object aSender, EventArgs aArgs)
        {
            this.PanelErrorToolTipShow(aSender, ToolTipLocation.RightTop);
            return;
        }

        /// <summary>
        /// indikuje povinný ovládací prvek
        /// </summary>
        /// <param name="aControl">ovládací prvek</param>
        private void MouseLeaveMouseEnterEventHandlersInitialize(Control aControl)
        {
            if (aControl.CanFocus)
            {
                aControl.Focus();
                this.PanelErrorToolTipShow(aControl, ToolTipLocation.RightTop);
            }
            this.ControlErrorControl(aControl, MouseLeaveEventHandler, MouseEnterEventHandler);
            return;
        }

        /// <summary>
        /// reakce na změnu dostupnosti povinného ovládacího prvku
        /// </summary>
        /// <param name="aSender">odesílatel této události</param>
        /// <param name="aArgs">argument události</param>
        private void MandatoryControlEnabledChanged(object aSender, EventArgs aArgs)
        {
            (_AsteriskControlDictionary[(Control)aSender]).ForeColor = ((Control)aSender).Enabled ? AsteriskEnabledColor : AsteriskDisabledColor;
            ((Control)aSender).BackColor = ((Control)aSender).Enabled ? ControlEnabledColor : ControlDisabledColor;
            return;
        }

        /// <summary>
        /// zobrazení nápovědy ke značce povinného controlu
        /// </summary>
        /// <param name="aSender">odesílatel této události</param>
        /// <param name="aArgs">argument události</param>
        private void MandatoryControlLeave(object aSender, EventArgs aArgs)
        {
            foreach (Control cControl in _AsteriskControlDictionary.Keys)
            {
                if (_AsteriskControlDictionary[cControl].Equals(aSender))
                {
                    if (cControl.Enabled)
                    {
                        this.PanelErrorToolTipShow(aSender, _PanelControlCaptionDMC, ToolTipLocation.BottomLeft);
                    }
                    break;
                }
            }
            return;
        }

        /// <summary>
        /// překlad formuláře
        /// </summary>
        private void FormLanguageUpdate()
        {
            // A null ResourceID leaves the current title untouched.
            if (_ResourceID != null)
            {
                this.Text = _IsCustomResourceID ? ResourceUtils.CustomStringGet(_ResourceID, this.ResourceAssembly) : ResourceUtils.StringGet(_ResourceID, this.ResourceAssembly);
            }
            return;
        }

        /// <summary>
        /// zobrazení nápovědy na povinný ovládací prvek
        /// </summary>
        /// <param name="aSender">odesílatel této události</param>
        /// <param name="aToolTipLocation">zarovnání nápovědy</param>
        private void PanelErrorToolTipShow(object aSender, ToolTipLocation aToolTipLocation)
        {
            this.PanelErrorToolTipShow(aSender, null, aToolTipLocation);
            return;
        }

        /// <summary>
        /// zobrazení nápovědy na povinný ovládací prvek
        /// </summary>
        /// <param name="aSender">odesílatel této události</param>
        /// <param name="aPanelControlCaption">text nápovědy</param>
        /// <param name="aToolTipLocation">zarovnání nápovědy</param>
        private void PanelErrorToolTipShow(object aSender, string aPanelControlCaption, ToolTipLocation aToolTipLocation)
        {
            // Caption precedence: an explicit caption first, then the message registered by
            // ControlErrorShow for this control, then the generic mandatory-field caption. aSender
            // must be a Control.
            string lText = !String.IsNullOrEmpty(aPanelControlCaption) ? aPanelControlCaption : (this._PanelControlDictionary.ContainsKey((Control)aSender) ? this._PanelControlDictionary[(Control)aSender] : this._PanelControlCaption);
            DevExpress.Utils.ToolTipController.DefaultController.ShowHint(lText, (Control)aSender, aToolTipLocation);
            return;
        }
        /// <summary>
        /// vyhledání uživatelského textového řetězce podle dané identifikace
        /// </summary>
        /// <param name="aResourceID">identifikace uživatelského textového řetězce</param>
        /// <returns>uživatelský textový řetězec</returns>
        protected string CustomStringGet(string aResourceID)
        {
            return ResourceUtils.CustomStringGet(aResourceID, this.ResourceAssembly);
        }

        /// <summary>
        /// vyhledání uživatelského textového řetězce podle dané identifikace
        /// </summary>
        /// <param name="aResourceID">identifikace uživatelského textového řetězce</param>
        /// <param name="aParams">parametry uživatelského textového řetězce</param>
        /// <returns>uživatelský textový řetězec</returns>
        protected string CustomStringGet(string aResourceID, params object[] aParams)
        {
            return ResourceUtils.CustomStringFormat(this.ResourceAssembly, aResourceID, aParams);
        }

        /// <summary>
        /// vyhledání textového řetězce podle dané identifikace
        /// </summary>
        /// <param name="aResourceID">identifikace textového řetězce</param>
        /// <returns>textový řetězec</returns>
        protected string StringGet(string aResourceID)
        {
            return ResourceUtils.StringGet(aResourceID, this.ResourceAssembly);
        }

        /// <summary>
        /// vyhledání textového řetězce podle dané identifikace
        /// </summary>
        /// <param name="aResourceID">identifikace textového řetězce</param>
        /// <param name="aParams">parametry textového řetězce</param>
        /// <returns>textový řetězec</returns>
        protected string StringGet(string aResourceID, params object[] aParams)
        {
            return ResourceUtils.StringFormat(this.ResourceAssembly, aResourceID, aParams);
        }

        /// <summary>
        /// zrušit indikaci chybného ovládacího prvku
        /// </summary>
        /// <param name="aControl">ovládací prvek</param>
        protected void ControlErrorHide(Control aControl)
        {
            // This resets colour and handlers but keeps the registered message. Removing a handler
            // that was never attached does nothing.
            aControl.BackColor = this.ControlEnabledColor;
            aControl.Enter -= MouseLeaveEventHandler;
            aControl.MouseEnter -= MouseEnterEventHandler;
            return;
        }

        /// <summary>
        /// indikovat chybný ovládací prvek
        /// </summary>
        /// <param name="aControl">ovládací prvek</param>
        /// <param name="aErrorMessage">zpráva o chybě</param>
        protected void ControlErrorShow(Control aControl, string aErrorMessage)
        {
            // The first message registered for a control wins. A different message is taken only
            // after ErrorsHide removes the entry.
            if (!_PanelControlDictionary.ContainsKey(aControl))
            {
                _PanelControlDictionary.Add(aControl, aErrorMessage);
            }
            this.MouseLeaveMouseEnterEventHandlersInitialize(aControl);
            return;
        }

        /// <summary>
        /// obnovit předchozí stav ukazatele myši (kurzoru)
        /// </summary>
        protected void CursorRestore()
        {
            // Restore does nothing unless a switch is pending, and it clears the saved cursor so a
            // second call has no effect.
            if (_CursorPrevious != null)
            {
                Cursor.Current = _CursorPrevious;
                _CursorPrevious = null;
            }
            return;
        }

        /// <summary>
        /// přepnout ukazatele myši (kurzoru)
        /// </summary>
        /// <param name="aToCursor">vzhled kurzoru</param>
        protected void CursorSwitch(Cursor aToCursor)
        {
            // Only one previous cursor is kept, so a nested switch overwrites the saved one.
            _CursorPrevious = Cursor.Current;
            Cursor.Current = aToCursor;
            return;
        }

        /// <summary>
        /// vyčištění zdrojů používaných instancí
        /// </summary>
        /// <param name="aDisposing">signál odstartování vyčišťovací metody (true - "run it", false - "skip it")</param>
        protected override void Dispose(bool aDisposing)
        {
            try
            {
                if (aDisposing)
                {
                    // The holder is disposed only if it was created. The BarManager assigned from
                    // outside is not disposed here.
                    if (_BarManagerHolder != null)
                    {
                        ((IDisposable)_BarManagerHolder).Dispose();
                    }
                    _CursorPrevious = null;
                }
            }
            finally
            {
                base.Dispose(aDisposing);
            }
            return;
        }

        /// <summary>
        /// zrušení indikace chyb všech povinných polí panelu
        /// </summary>
        protected void ErrorsHide()
        {
            if (_AsteriskControlDictionary != null)
            {
                foreach (Control cControl in _AsteriskControlDictionary.Keys)
                {
                    // Disabled controls get the disabled colour. An enabled CheckEdit takes its
                    // parent's colour, and any other enabled control takes the window colour.
                    cControl.BackColor = cControl.Enabled ? cControl is CheckEdit ? cControl.Parent.BackColor : this.ControlEnabledColor : this.ControlDisabledColor;
                    cControl.MouseEnter -= MouseEnterEventHandler;
                    cControl.Enter -= MouseLeaveEventHandler;
                    // Only mandatory controls lose their registered messages here. Messages from
                    // ControlErrorShow for other controls remain.
                    _PanelControlDictionary.Remove(cControl);
                }
            }
            return;
        }

        /// <summary>
        /// překlad formuláře
        /// </summary>
        protected virtual void LanguageUpdate()
        {
            // Bars are translated before the title. Overrides should call this base method to keep
            // both.
            if (_BarManagerHolder != null)
            {
                ((IMultiLanguage)_BarManagerHolder).LanguageUpdate();
            }
            this.FormLanguageUpdate();
            return;
        }

        /// <summary>
        /// kontrola zadání povinných controlů, pokud není zadáno vše,
        /// nezadaná pole se zvýrazní
        /// </summary>
        /// <returns>true - vše je v pořádku (zadávací panel může uživatel uzavřít,
        /// false - nezadal všechno - je nutné osekávat zpracování akce uživatele</returns>
        protected bool MandatoryControlsCheck()
        {
            bool rResult = true;
            if (this._AsteriskControlDictionary != null)
            {
                foreach (Control cControl in _AsteriskControlDictionary.Keys)
                {
                    // Only enabled, visible controls with empty Text fail. Whitespace counts as
                    // filled in. Marks from earlier checks are not cleared here.
                    if (cControl.Enabled && cControl.Visible && cControl.Text.Length == 0)
                    {
                        // Every empty control is focused in turn. The last one visited keeps focus
                        // and its hint.
                        this.MouseLeaveMouseEnterEventHandlersInitialize(cControl);
                        rResult = false;
                    }
                }
            }
            return rResult;
        }

        /// <summary>
        /// kontrola zadání povinných controlů, pokud není zadáno vše,
        /// nezadaná pole se zvýrazní
        /// </summary>
        /// <param name="aControls">pole controlů k validaci</param>
        /// <returns>true - vše je v pořádku (zadávací panel může uživatel uzavřít,
        /// false - nezadal všechno - je nutné osekávat zpracování akce uživatele</returns>
        protected bool MandatoryControlsCheck(Control[] aControls)
        {
            bool rResult = true;
            if (this._AsteriskControlDictionary != null)
            {
                foreach (Control cControl in aControls)
                {
                    // Controls not registered as mandatory are ignored. aControls must not be
                    // null.
                    if (this._AsteriskControlDictionary.ContainsKey(cControl) && cControl.Enabled && cControl.Visible && cControl.Text.Length == 0)
                    {
                        this.MouseLeaveMouseEnterEventHandlersInitialize(cControl);
                        rResult = false;
                    }
                }
            }
            return rResult;
        }

        /// <summary>
        /// vyčištění slovníku povinných controlů
        /// </summary>
        protected void MandatoryControlsClear()
        {
            // Errors are hidden first, while the dictionary still lists the controls whose colours
            // and handlers need resetting.
            this.ErrorsHide();
            if (_AsteriskControlDictionary != null)
            {
                foreach (KeyValuePair<Control, Control> cKeyValuePair in _AsteriskControlDictionary)
                {
                    // Each star is removed from its parent and then disposed. The dictionary is
                    // cleared only after the loop, so it never changes while it is being
                    // enumerated.
                    using (cKeyValuePair.Value)
                    {
                        cKeyValuePair.Value.Parent.Controls.Remove(cKeyValuePair.Value);
                    }
                    // This unhooks EnabledChanged, since MandatoryControlEnabledChanged looks the
                    // sender up in the dictionary and would throw once the entry is gone.
                    cKeyValuePair.Key.EnabledChanged -= MandatoryControlEnabledChanged;
                }
                _AsteriskControlDictionary.Clear();
            }
            return;
        }

        /// <summary>
        /// nastavení povinné editace ovládacího prvku
        /// </summary>
        /// <param name="aControls">pole ovládacích prvků</param>
        protected void MandatoryControlsPrepare(params Control[] aControls)
        {
            if (aControls != null)
            {
                foreach (Control cControl in aControls)
                {
                    AdvancedLabel lAsteriskStarMark = new AdvancedLabel();
                    lAsteriskStarMark.Text = "*";
                    lAsteriskStarMark.MouseEnter += (e, m) =>
                    {
                        // The handler searches for the control whose star raised the event. The
                        // hint appears only while that control is enabled, so a greyed star shows
                        // nothing.
                        foreach (Control cControl2 in _AsteriskControlDictionary.Keys)
                        {
                            if (_AsteriskControlDictionary[cControl2].Equals(e))
                            {
                                if (cControl2.Enabled)
                                {
                                    this.PanelErrorToolTipShow(e, _PanelControlCaptionDMC, ToolTipLocation.BottomLeft);
                                }
                                break;
                            }
                        }
                        return;
                    };
                    lAsteriskStarMark.ForeColor = cControl.Enabled ? this.AsteriskEnabledColor : this.AsteriskDisabledColor;
                    lAsteriskStarMark.TextAlign = ContentAlignment.MiddleLeft;
                    lAsteriskStarMark.AutoSize = true;
                    // The star sits SPACER_BORDER_WIDTH pixels left of the control, at the same
                    // top. For example, a width of 8 puts the star for a control at (120, 40) at
                    // (112, 40).
                    lAsteriskStarMark.Location = cControl.Location - new Size(AdvancedStyles.SPACER_BORDER_WIDTH, 0);
                    cControl.EnabledChanged += MandatoryControlEnabledChanged;
                    // The control must already sit in a parent container, because the star is
                    // placed in the same parent.
                    cControl.Parent.Controls.Add(lAsteriskStarMark);
                    // WinForms draws lower child indices in front. The label was just added at the
                    // end, so moving it to the control's current index places the star in front of
                    // the control and pushes the control back by one.
                    cControl.Parent.Controls.SetChildIndex(lAsteriskStarMark, cControl.Parent.Controls.IndexOf(cControl));
                    // A control may be registered only once. A second Prepare for the same control
                    // throws here, after its label has already been added and EnabledChanged
                    // hooked, so call MandatoryControlsClear before preparing again.
                    _AsteriskControlDictionary.Add(cControl, lAsteriskStarMark);
                }
            }
            return;
        }

        /// <summary>
        /// událost je generována při aktivaci formuláře
        /// </summary>
        /// <param name="aEventArgs">argument události</param>
        protected override void OnActivated(EventArgs aEventArgs)
        {
            base.OnActivated(aEventArgs);
            // A weak reference keeps this static field from holding closed forms in memory.
            _FormLastActive = new WeakReference(this);
            return;
        }

        /// <summary>
        /// událost je generována při každé změně velikosti formuláře,
        /// po obnovení z minimalizovaného stavu se překreslí potomci formuláře
        /// </summary>
        /// <param name="aEventArgs">argument události</param>
        protected override void OnResize(EventArgs aEventArgs)
        {
            base.OnResize(aEventArgs);
            // The repaint workaround applies only when EnvironmentEx.IsWin32 is false, and only on
            // the transition out of Minimized.
            if (!EnvironmentEx.IsWin32)
            {
                if (_WindowStatePrevious == FormWindowState.Minimized && this.WindowState != FormWindowState.Minimized)
                {
                    try
                    {
                        base.SuspendLayout();
                        // The overlay covers the form while the children are nudged, so the
                        // intermediate sizes are not drawn.
                        _DepressionPanel.BringToFront();
                        _DepressionPanel.Visible = true;
                        base.ResumeLayout(true);
                        AdvancedForm.ChildControlsReset(this);
                    }
                    finally
                    {
                        // This runs in finally, so the overlay is hidden again even if resetting a
                        // child throws.
                        _DepressionPanel.Visible = false;
                    }
                }
            }
            // The state is recorded on every resize, so the next call can detect a restore by
            // comparing against it.
            _WindowStatePrevious = this.WindowState;
            return;
        }

        /// <summary>
        /// události vyvolané v okamžiku zobrazení formuláře s obálkou
        /// </summary>
        /// <param name="aEventArgs">argument události</param>
        protected override void OnShown(EventArgs aEventArgs)
        {
            base.OnShown(aEventArgs);
            NativeUtils.WindowOpen(this.Handle);
            // The overlay joins the form only after the first show. Until then it has no parent
            // and stays hidden.
            this.Controls.Add(_DepressionPanel);
            return;
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel)
        {
            object rResult;
            // The result is discarded. The owner is this form, and cancelling uses Cancel rather
            // than Abort.
            return this.ThreadExecute(aInvoker, aArgument, aCanCancel, out rResult);
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <param name="aAbortOnCancel">true - ABORT při signálu cancel
        /// false - metoda Cancel při signálu cancel</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, bool aAbortOnCancel)
        {
            object rResult;
            // The result is discarded, and the owner is this form.
            return this.ThreadExecute(aInvoker, aArgument, aCanCancel, aAbortOnCancel, out rResult);
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aOwner">vlastník</param>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel)
        {
            object rResult;
            // The result is discarded, and cancelling uses Cancel rather than Abort.
            return this.ThreadExecute(aOwner, aInvoker, aArgument, aCanCancel, false, out rResult);
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <param name="aResult">ukazatel na návratovou hodnotu</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, out object aResult)
        {
            return this.ThreadExecute(this, aInvoker, aArgument, aCanCancel, false, out aResult);
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aOwner">vlastník</param>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <param name="aResult">ukazatel na návratovou hodnotu</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, out object aResult)
        {
            return this.ThreadExecute(aOwner, aInvoker, aArgument, aCanCancel, false, out aResult);
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <param name="aAbortOnCancel">true - ABORT při signálu cancel
        /// false - metoda Cancel při signálu cancel</param>
        /// <param name="aResult">ukazatel na návratovou hodnotu</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, bool aAbortOnCancel, out object aResult)
        {
            return this.ThreadExecute(this, aInvoker, aArgument, aCanCancel, aAbortOnCancel, out aResult);
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aOwner">vlastník</param>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <param name="aAbortOnCancel">true - ABORT při signálu cancel
        /// false - metoda Cancel při signálu cancel</param>
        /// <param name="aResult">ukazatel na návratovou hodnotu</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, object aArgument, bool aCanCancel, bool aAbortOnCancel, out object aResult)
        {
            // aResult stays null unless the work completes without being cancelled.
            aResult = null;
            this.CursorSwitch(Cursors.WaitCursor);
            BackgroundWorkerEx lBackgroundWorker = new BackgroundWorkerEx(aInvoker, true, aArgument);
            // The work gets AsyncWaitTime (one second by default) to finish. Only when Join
            // reports it still running does the progress dialog appear, so short actions show no
            // dialog.
            if (!lBackgroundWorker.Join(this.AsyncWaitTime))
            {
                using (WorkingForm lWorkingForm = new WorkingForm())
                {
                    lWorkingForm.ShowOKCancel = lWorkingForm.CanCancel = aCanCancel;
                    // Any dialog result other than Cancel falls through to the normal completion
                    // path.
                    if (lWorkingForm.ShowDialog(aOwner, lBackgroundWorker.SyncRoot, true).Equals(DialogResult.Cancel))
                    {
                        // aAbortOnCancel picks between Abort and Cancel on the worker. Every
                        // overload that lacks the flag passes false.
                        if (aAbortOnCancel)
                        {
                            lBackgroundWorker.Abort();
                        }
                        else
                        {
                            lBackgroundWorker.Cancel();
                        }
                        // An exception the worker already captured is rethrown before returning
                        // false, so a failed action is not reported as a plain cancel.
                        lBackgroundWorker.ExceptionThrowIfAny();
                        return false;
                    }
                }
            }
            this.CursorRestore();
            // This waits without a time limit, so the method returns only after the work has
            // ended.
            lBackgroundWorker.Join();
            // Exceptions from the worker propagate to the caller instead of turning into a false
            // return. false means cancelled only.
            lBackgroundWorker.ExceptionThrowIfAny();
            aResult = lBackgroundWorker.Result;
            return true;
        }

        /// <summary>
        /// prostředí k asynchronní akci - volání je synchronní,
        /// hlídání neplatných argumentů, ABORT, vyjímky
        /// </summary>
        /// <param name="aOwner">vlastník</param>
        /// <param name="aInvoker">akce vyvolatelná v threadu</param>
        /// <param name="aWorkingProgressChangedEventHandler">obslužná metoda události ProgressChanged</param>
        /// <param name="aArgument">argument akce</param>
        /// <param name="aCanCancel">žádost uživateli o možnost zrušení akce</param>
        /// <param name="aAbortOnCancel">true - ABORT při signálu cancel
        /// false - metoda Cancel při signálu cancel</param>
        /// <param name="aResult">ukazatel na návratovou hodnotu</param>
        /// <returns>skutečnost, zda proces skončil normálně</returns>
        protected bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, WorkingProgressChangedEventHandler aWorkingProgressChangedEventHandler, object aArgument, bool aCanCancel, bool aAbortOnCancel, out object aResult)
        {
            aResult = null;
            bool lAutoProgress = true;
            WorkingForm lWorkingForm = null;
            this.CursorSwitch(Cursors.WaitCursor);
            BackgroundWorkerEx lBackgroundWorker = new BackgroundWorkerEx(aInvoker, true, aArgument);
            if (aWorkingProgressChangedEventHandler != null)
            {
                // The handler runs on whatever thread raises EventProgressChanged. Only the dialog
                // update is marshalled to the dialog's thread.
                lBackgroundWorker.EventProgressChanged += (e, m) =>
                {
                    WorkingProgressChangedResult lWorkingProgressChangedResult = aWorkingProgressChangedEventHandler(m);
                    // lWorkingForm is captured and remains null until the dialog is created after
                    // the wait. Progress reported during the first AsyncWaitTime is computed but
                    // not shown.
                    if (lWorkingForm != null && lWorkingForm.CanInvoke)
                    {
                        // Invoke is synchronous, so the reporting thread waits until the dialog
                        // has been updated.
                        lWorkingForm.Invoke((System.Windows.Forms.MethodInvoker)(() =>
                        {
                            if (lWorkingProgressChangedResult.ForceRefresh)
                            {
                                Application.DoEvents();
                            }
                            lWorkingForm.ProgressReport(lWorkingProgressChangedResult.ProgressPercentage);
                            lWorkingForm.LabelText = lWorkingProgressChangedResult.Label;
                        }));
                    }
                    return;
                };
                // Once a caller supplies progress values, the dialog's own automatic progress is
                // turned off.
                lAutoProgress = false;
            }
            if (!lBackgroundWorker.Join(this.AsyncWaitTime))
            {
                // This assigns the captured variable, which lets the progress handler reach the
                // dialog from here on.
                using (lWorkingForm = new WorkingForm())
                {
                    lWorkingForm.AutoProgress = lAutoProgress;
                    lWorkingForm.ShowOKCancel = lWorkingForm.CanCancel = aCanCancel;
                    if (lWorkingForm.ShowDialog(aOwner, lBackgroundWorker.SyncRoot, true).Equals(DialogResult.Cancel))
                    {
                        if (aAbortOnCancel)
                        {
                            lBackgroundWorker.Abort();
                        }
                        else
                        {
                            lBackgroundWorker.Cancel();
                        }
                        lBackgroundWorker.ExceptionThrowIfAny();
                        return false;
                    }
                }
            }
            this.CursorRestore();
            lBackgroundWorker.Join();
            lBackgroundWorker.ExceptionThrowIfAny();
            aResult = lBackgroundWorker.Result;
            return true;
        }

        #endregion

        #region Property

        /// <summary>
        /// správce lišt formuláře, vytvořený při prvním přístupu
        /// </summary>
        protected BarManagerHolder BarManagerHolder
        {
            get
            {
                // The holder is created on first access from the current BarManager and
                // ResourceAssembly. Later changes to either are not picked up.
                BarManagerHolder rResult = _BarManagerHolder;
                if (rResult == null)
                {
                    rResult = _BarManagerHolder = new BarManagerHolder(this.BarManager, this.ResourceAssembly);
                }
                return rResult;
            }
        }

        /// <summary>
        /// barva značky neaktivního povinného controlu
        /// </summary>
        protected Color AsteriskDisabledColor
        {
            get
            {
                return Color.Gray;
            }
        }

        /// <summary>
        /// barva značky aktivního povinného controlu
        /// </summary>
        protected Color AsteriskEnabledColor
        {
            get
            {
                return Color.Red;
            }
        }

        /// <summary>
        /// interval čekaní na stav zaneprázdnění akce pro starter threadu
        /// </summary>
        protected virtual TimeSpan AsyncWaitTime
        {
            // Override this to change how long work may run before the progress dialog appears.
            get
            {
                return _WorkingTimeSpan;
            }
        }

        /// <summary>
        /// barva neaktivního prvku
        /// </summary>
        protected Color ControlDisabledColor
        {
            get
            {
                // Color.Empty marks "not yet measured". The value is static, so it is measured
                // once per process and shared by all forms.
                if (_ControlDisabledColor == Color.Empty)
                {
                    // A borderless, disabled TextEdit is briefly hosted on this form to read the
                    // back colour disabled editors get. Reading this property therefore changes
                    // Controls and belongs on the UI thread.
                    TextEdit lTextEdit = new TextEdit();
                    lTextEdit.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                    lTextEdit.Location = new Point(0, 0);
                    lTextEdit.Size = new Size(3, 3);
                    lTextEdit.Enabled = false;
                    this.Controls.Add(lTextEdit);
                    _ControlDisabledColor = lTextEdit.BackColor;
                    this.Controls.Remove(lTextEdit);
                }
                return _ControlDisabledColor;
            }
        }

        /// <summary>
        /// barva aktivního prvku
        /// </summary>
        protected Color ControlEnabledColor
        {
            get
            {
                return SystemColors.Window;
            }
        }

        /// <summary>
        /// barva povinných controlů se zápornými ERRORy (<see cref="ControlErrorShow"/>)
        /// </summary>
        protected Color ControlErrorColor
        {
            get
            {
                return Color.MistyRose;
            }
        }

        /// <summary>
        /// assembly obsahující design data a resources formuláře
        /// </summary>
        protected virtual Assembly ResourceAssembly
        {
            get
            {
                return _ResourceAssembly;
            }
        }

        /// <summary>
        /// inicializace assembly obsahujícího design data a resources formuláře
        /// </summary>
        /// <param name="aAssembly">assembly obsahující design data a resources formuláře</param>
        private void ResourceAssemblySet(Assembly aAssembly)
        {
            _ResourceAssembly = aAssembly;
            return;
        }

        #endregion

        #region From IMultiLanguage interface

        /// <summary>
        /// překlad formuláře
        /// </summary>
        void IMultiLanguage.LanguageUpdate()
        {
            // Layout is suspended while the title and bars are translated, and ResumeLayout(false)
            // does not force a layout pass afterwards.
            this.SuspendLayout();
            try
            {
                this.LanguageUpdate();
            }
            finally
            {
                this.ResumeLayout(false);
            }
            return;
        }

        /// <summary>
        /// assembly obsahující resources formuláře
        /// </summary>
        Assembly IMultiLanguage.ResourceAssembly
        {
            get
            {
                return this.ResourceAssembly;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// zobrazit panel jako modální
        /// </summary>
        /// <remarks>
        /// vrací se z modálního formuláře
        /// <see cref="DialogResult.OK"/>
        /// <see cref="DialogResult.Cancel"/>
        /// </remarks>
        /// <param name="aWindow">okno vlastníka</param>
        /// <returns>návratová hodnota</returns>
        public new DialogResult ShowDialog(IWin32Window aWindow)
        {
            // This hides the base method, so it is used only when the call is made through an
            // AdvancedForm reference.
            return base.ShowDialog(AdvancedUserControl.ValidModalHandleGet(aWindow, false));
        }

        /// <summary>
        /// This hides the base property and has an empty setter. Designer or user code that assigns
        /// AutoScaleMode through an AdvancedForm reference cannot undo the None set in the
        /// constructor. An assignment through a Form reference still reaches the base property.
        /// </summary>
        public new AutoScaleMode AutoScaleMode
        {
            get
            {
                return base.AutoScaleMode;
            }
            set
            {
                // NOOP
            }
        }

        /// <summary>
        /// vizuální prvek manažující zobrazení menu a toolbaru v aplikační liště
        /// aplikačního panelu
        /// </summary>
        [Browsable(false)]
        public virtual BarManager BarManager
        {
            get
            {
                return _BarManager;
            }
            set
            {
                _BarManager = value;
            }
        }

        /// <summary>
        /// příznak, že resource identifikace odkazuje na uživatelský textový řetězec
        /// </summary>
        public bool IsResourceIDCustom
        {
            get
            {
                return _IsCustomResourceID;
            }
            set
            {
                // Changing the flag reruns the whole LanguageUpdate, bars included. Assigning the
                // same value does nothing.
                if (_IsCustomResourceID != value)
                {
                    _IsCustomResourceID = value;
                    this.LanguageUpdate();
                }
                return;
            }
        }

        /// <summary>
        /// proměnná obsahující poslední aktivní formulář nebo jeho mateřský formulář,
        /// pokud poslední aktivní formulář je MDI child - používat pro modální dialogy,
        /// které je nutné zobrazit nezávisle na strukturách MDI (_Desktop) aplikace.
        /// </summary>
        /// <returns>poslední aktivní formulář</returns>
        public static Form LastActiveForm
        {
            get
            {
                if (_FormLastActive != null && _FormLastActive.IsAlive)
                {
                    Form rResult = (Form)_FormLastActive.Target;
                    // A form with no handle, one being disposed, or a disposed MDI child is
                    // replaced by its MdiParent. For a non-MDI form that is null, so callers must
                    // handle a null result.
                    if (!rResult.IsHandleCreated || rResult.Disposing || (rResult.IsDisposed && rResult.IsMdiChild))
                    {
                        return rResult.MdiParent;
                    }
                    return rResult;
                }
                // If nothing has been recorded, or the form has been collected, the current
                // ActiveForm is used.
                return ActiveForm;
            }
        }

        /// <summary>
        /// resource identifikace
        /// </summary>
        public string ResourceID
        {
            get
            {
                return _ResourceID;
            }
            set
            {
                // Only the title is retranslated here, and assigning the same value does nothing.
                if (_ResourceID != value)
                {
                    _ResourceID = value;
                    this.FormLanguageUpdate();
                }
                return;
            }
        }

        /// <summary>
        /// ověření vitality formuláře
        /// </summary>
        public bool CanInvoke
        {
            get
            {
                // Invoke is possible only with a created handle and while the form is neither
                // disposed nor disposing.
                if (!base.IsDisposed && !base.Disposing)
                {
                    return base.IsHandleCreated;
                }
                return false;
            }
        }

        #endregion

        #region Field

        /// <summary>
        /// výchozí interval čekání na dokončení akce
        /// </summary>
        private static readonly TimeSpan _WorkingTimeSpan;

        /// <summary>
        /// cash barev neaktivního prvku
        /// </summary>
        private static Color _ControlDisabledColor = Color.Empty;

        /// <summary>
        /// assembly s resources FrameworkBase
        /// </summary>
        private static readonly Assembly _CanEmbed;

        /// <summary>
        /// assembly s resources FormsFramework
        /// </summary>
        private static readonly Assembly _ExternalAssembly;

        /// <summary>
        /// poslední aktivní formulář
        /// </summary>
        private static WeakReference _FormLastActive;

        /// <summary>
        /// správce lišt formuláře
        /// </summary>
        private BarManagerHolder _BarManagerHolder;

        /// <summary>
        /// panel překrývající formulář při obnově z minimalizovaného stavu
        /// </summary>
        private readonly PanelControl _DepressionPanel;

        /// <summary>
        /// příznak uživatelské resource identifikace
        /// </summary>
        private bool _IsCustomResourceID;

        /// <summary>
        /// slovník controlů a jim odpovídajícím značkám
        /// </summary>
        private readonly Dictionary<Control, Control> _AsteriskControlDictionary = new Dictionary<Control, Control>();

        /// <summary>
        /// caption pro povinné controly
        /// </summary>
        private readonly string _PanelControlCaption = ResourceUtils.StringGet(@"BusinessObject_ErrorMessage_MandatoryField", _CanEmbed);

        /// <summary>
        /// caption pro povinné controly z FormsFramework resources
        /// </summary>
        private readonly string _PanelControlCaptionDMC = ResourceUtils.StringGet(@"BusinessObjectDMC_Control_MandatoryField", _ExternalAssembly);

        /// <summary>
        /// slovník povinných controlů a jejich caption, pokud je definován
        /// </summary>
        private readonly Dictionary<Control, string> _PanelControlDictionary = new Dictionary<Control, string>();

        /// <summary>
        /// předchozí ukazatel myši
        /// </summary>
        private Cursor _CursorPrevious;

        /// <summary>
        /// předchozí stav okna
        /// </summary>
        private FormWindowState _WindowStatePrevious;

        /// <summary>
        /// resource identifikace titulku
        /// </summary>
        private string _ResourceID;

        /// <summary>
        /// assembly obsahující design data a resources formuláře
        /// </summary>
        private Assembly _ResourceAssembly;

        /// <summary>
        /// manažer menu a toolbaru
        /// </summary>
        private BarManager _BarManager;

        #endregion
    }
}
