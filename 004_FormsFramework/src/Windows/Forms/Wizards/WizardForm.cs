/*
 * Hosts a multi-page wizard dialog. Pages are registered with PageAdd and shown one at a time
 * inside the content panel. The user moves between them with the Accept, Back and Cancel buttons
 * of an action panel configured from an XML resource. Clicks arrive in DoButtonClicked, which lets
 * the current page run its own accept or back step and then calls CurrentPageChange to swap pages,
 * relabel Accept and enable the other buttons by page type. Each forward move records the
 * departing page's ID on the new page, so Back retraces the path actually taken. Every close
 * attempt passes through WizardClosing, which prompts unless _canClose was set just before
 * closing.
 */
using DevExpress.XtraEditors;
using FormsFramework.Common.Actions;
using FormsFramework.Common.EventArguments;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.DMC;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.Wizards {
    public class WizardForm : AdvancedForm, IActionListener {

        /// <summary>
        /// Set to true immediately before a close that must skip the confirmation prompt; every
        /// page change resets it to false.
        /// </summary>
        private bool _canClose;
        /// <summary>
        /// Backing field of CanClose; when false, a user close attempt that would prompt is refused
        /// silently instead.
        /// </summary>
        private bool _canCloseInternal = true;
        private ActionPanel _actionPanel;
        private AdvancedPanel _pnlContent;
        private Panel _pnlHeader;
        private Panel _pnlLogoLeft;

        private WizardPage _pageCancel;
        private WizardPage _pageCurrent;
        private WizardPage _pageStart;
        private WizardPage _prevPage;

        /// <summary>
        /// Every registered page, keyed by its ID; Next and Back resolve their target pages here by
        /// ID.
        /// </summary>
        private FrameworkBase.Collections.KeyValueCollectionEx _pages = new FrameworkBase.Collections.KeyValueCollectionEx();

        /// <summary>
        /// One state object created per wizard and handed to every page in PageAdd, so pages share
        /// data through it.
        /// </summary>
        private WizardStateBase _state;

        protected enum DirectionType {
            dtNext,
            dtBack,
            dtCancel,
            dtStart
        }

        private AdvancedLabel _lblStepDescription;
        private AdvancedLabel _lblStepTitle;
        private Label _lblLineTop;
        private Label _lblLineBottom;

        public WizardForm() {
        }

        public WizardForm(IWin32Window aParent, string aTitle, Image aHeaderImage, Type aWizardStateType) {
            InitializeComponent();
            _actionPanel.ResourceAssembly = typeof(WizardForm).Assembly;
            // The given type must derive from WizardStateBase and have a public parameterless
            // constructor, otherwise this line throws.
            _state = (WizardStateBase)Activator.CreateInstance(aWizardStateType);

            _pnlHeader.BackgroundImage = aHeaderImage;
            Text = aTitle;

            // Without an owner the wizard acts as a standalone window with a taskbar entry; with
            // one it is a centred child dialog.
            if (aParent == null) {
                MinimizeBox = true;
                ShowInTaskbar = true;
                StartPosition = FormStartPosition.CenterScreen;
            } else {
                MinimizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
            }
            // Buttons exist only after DataBind loads the configuration, so Enter and Escape are
            // wired to them afterwards.
            _actionPanel.DataBind();
            AcceptButton = _actionPanel.AcceptButton;
            CancelButton = _actionPanel.CancelButton;
        }

        private void InitializeComponent() {
            _pnlContent = new AdvancedPanel();
            _pnlHeader = new Panel();
            _pnlLogoLeft = new Panel();
            _lblStepDescription = new AdvancedLabel();
            _lblStepTitle = new AdvancedLabel();
            _lblLineTop = new Label();
            _lblLineBottom = new Label();
            _actionPanel = new ActionPanel();
            ((ISupportInitialize)_actionPanel).BeginInit();
            _actionPanel.SuspendLayout();
            ((ISupportInitialize)_pnlContent).BeginInit();
            _pnlHeader.SuspendLayout();
            SuspendLayout();
            // 
            // _pnlLogoLeft
            // 
            _pnlLogoLeft.BackgroundImageLayout = ImageLayout.Stretch;
            _pnlLogoLeft.Dock = DockStyle.Left;
            _pnlLogoLeft.Location = new Point(0, 0);
            _pnlLogoLeft.Name = "_pnlLogoLeft";
            _pnlLogoLeft.Size = new Size(106, 338);
            _pnlLogoLeft.TabIndex = 2;
            _pnlLogoLeft.Visible = false;
            // 
            // _pnlHeader
            // 
            _pnlHeader.BackColor = Color.White;
            _pnlHeader.BackgroundImageLayout = ImageLayout.Stretch;
            _pnlHeader.Controls.Add(_lblStepDescription);
            _pnlHeader.Controls.Add(_lblStepTitle);
            _pnlHeader.Controls.Add(_lblLineTop);
            _pnlHeader.Dock = DockStyle.Top;
            _pnlHeader.Location = new Point(106, 0);
            _pnlHeader.Name = "_pnlHeader";
            _pnlHeader.Size = new Size(400, 68);
            _pnlHeader.TabIndex = 0;
            // 
            // _lblStepDescription
            // 
            _lblStepDescription.BackColor = Color.Transparent;
            _lblStepDescription.Cursor = Cursors.Default;
            _lblStepDescription.Dock = DockStyle.Top;
            _lblStepDescription.Location = new Point(0, 35);
            _lblStepDescription.Name = "_lblStepDescription";
            _lblStepDescription.Padding = new Padding(12, 0, 0, 0);
            _lblStepDescription.Reference = null;
            _lblStepDescription.ResourceID = null;
            _lblStepDescription.Size = new Size(400, 32);
            _lblStepDescription.TabIndex = 10;
            _lblStepDescription.Text = "Step Description";
            // 
            // _lblStepTitle
            // 
            _lblStepTitle.BackColor = Color.Transparent;
            _lblStepTitle.Cursor = Cursors.Default;
            _lblStepTitle.Dock = DockStyle.Top;
            _lblStepTitle.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            _lblStepTitle.Padding = new Padding(10, 10, 0, 0);
            _lblStepTitle.Location = new Point(0, 0);
            _lblStepTitle.Name = "_lblStepTitle";
            _lblStepTitle.Size = new Size(400, 35);
            _lblStepTitle.Reference = null;
            _lblStepTitle.ResourceID = null;
            _lblStepTitle.TabIndex = 9;
            _lblStepTitle.Text = "Step Title";
            // 
            // _lblLineTop
            // 
            _lblLineTop.BackColor = Color.Black;
            _lblLineTop.Dock = DockStyle.Bottom;
            _lblLineTop.Location = new Point(0, 67);
            _lblLineTop.Name = "_lblLineTop";
            _lblLineTop.Size = new Size(400, 1);
            _lblLineTop.TabIndex = 7;
            // 
            // _lblLineBottom
            // 
            _lblLineBottom.BackColor = Color.Black;
            _lblLineBottom.Dock = DockStyle.Top;
            _lblLineBottom.Location = new Point(0, 0);
            _lblLineBottom.Name = "_lblLineBottom";
            _lblLineBottom.Size = new Size(506, 1);
            _lblLineBottom.TabIndex = 8;
            // 
            // _actionPanel
            // 
            _actionPanel.ConfigurationFile = "Windows.Forms.Wizards.WizardButtons.xml";
            _actionPanel.Controls.Add(_lblLineBottom);
            _actionPanel.Dock = DockStyle.Bottom;
            _actionPanel.Location = new Point(0, 338);
            _actionPanel.Name = "_pnlButtons";
            _actionPanel.Size = new Size(516, 42);
            _actionPanel.TabIndex = 1;
            _actionPanel.EventButtonClick += DoButtonClicked;
            // 
            // _pnlContent
            // 
            _pnlContent.Dock = DockStyle.Fill;
            _pnlContent.Location = new Point(106, 68);
            _pnlContent.Name = "_pnlContent";
            _pnlContent.Size = new Size(400, 270);
            _pnlContent.TabIndex = 3;
            // 
            // WizardForm
            // 
            AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            ClientSize = new Size(506, 380);
            Controls.Add(_pnlContent);
            Controls.Add(_pnlHeader);
            Controls.Add(_pnlLogoLeft);
            Controls.Add(_actionPanel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "WizardForm";
            StartPosition = FormStartPosition.CenterParent;
            Closing += WizardClosing;
            _pnlHeader.ResumeLayout(false);
            ((ISupportInitialize)_actionPanel).EndInit();
            _actionPanel.ResumeLayout(false);
            ((ISupportInitialize)_pnlContent).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Does nothing until a page is shown; the returned value is always null.
        /// </summary>
        private object DoButtonClicked(EventArgsCustomButtonClick e) {
            if (_pageCurrent != null) {
                if (e.CommandKey.Equals(WizardCommand.Accept)) { // ACCEPT
                    if (_pageCurrent.AcceptProcess()) {
                        // A page's AcceptProcess returning false keeps the wizard on that page. On
                        // cancel and finish pages, _canClose is raised first so WizardClosing lets
                        // the close through without a prompt.
                        if (_pageCurrent.PageType == PageType.ptCancel) {
                            _canClose = true;
                            DialogResult = DialogResult.Cancel;
                            Close();
                        } else if (_pageCurrent.PageType == PageType.ptFinish) {
                            _canClose = true;
                            DialogResult = DialogResult.OK;
                            Close();
                        } else {
                            CurrentPageChange(DirectionType.dtNext);
                        }
                    }
                } else if (e.CommandKey.Equals(WizardCommand.Cancel)) { // CANCEL
                    // Routes through WizardClosing, which may ask the user, refuse, or redirect to
                    // the cancel page.
                    Close();
                } else if (e.CommandKey.Equals(WizardCommand.Back)) { // BACK
                    _pageCurrent.BackProcess();
                    CurrentPageChange(DirectionType.dtBack);
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the target page for the direction, sets the button captions and enabled states
        /// for that page's type, then moves the target into the content panel and refreshes the
        /// header. A target equal to the current page changes nothing.
        /// </summary>
        protected void CurrentPageChange(DirectionType aDirectionType) {
            WizardPage vPage = null;
            switch (aDirectionType) {
                case DirectionType.dtNext:
                    vPage = (WizardPage)_pages[_pageCurrent.PageNext];
                    break;
                case DirectionType.dtCancel:
                    vPage = _pageCancel;
                    break;
                case DirectionType.dtStart:
                    vPage = _pageStart;
                    break;
                case DirectionType.dtBack:
                    // Reads back the ID that the forward move into this page stored (see
                    // SharedFinishWarningMessageResourceIDSet below).
                    vPage = (WizardPage)_pages[_pageCurrent.SharedFinishWarningMessageResourceIDGet()];
                    break;
            }
            if (vPage == _pageCurrent) {
                return;
            }
            // Any earlier close permission is dropped once a new page is shown.
            _canClose = false;
            switch (vPage.PageType) {
                case PageType.ptFinish:
                    _actionPanel.ButtonText(WizardCommand.Accept, "Wizard_Form_Button_Finish");
                    Actions.Enable(WizardCommand.Accept, true);
                    // An installer-style state allows no going back or cancelling from the finish
                    // page.
                    Actions.Enable(WizardCommand.Back, !_state.IsInstaller);
                    Actions.Enable(WizardCommand.Cancel, !_state.IsInstaller);
                    break;
                case PageType.ptStart:
                    _actionPanel.ButtonText(WizardCommand.Accept, "Wizard_Form_Button_Start");
                    Actions.Enable(WizardCommand.Accept, true);
                    Actions.Enable(WizardCommand.Back, false);
                    Actions.Enable(WizardCommand.Cancel, true);
                    break;
                case PageType.ptCancel:
                    _actionPanel.ButtonText(WizardCommand.Accept, "Wizard_Form_Button_Close");
                    Actions.Enable(WizardCommand.Accept, true);
                    Actions.Enable(WizardCommand.Back, false);
                    Actions.Enable(WizardCommand.Cancel, false);
                    break;
                case PageType.ptNormal:
                    _actionPanel.ButtonText(WizardCommand.Accept, "Wizard_Form_Button_Next");
                    Actions.Enable(WizardCommand.Accept, true);
                    Actions.Enable(WizardCommand.Back, true);
                    Actions.Enable(WizardCommand.Cancel, true);
                    break;
            }
            if (_pageCurrent != null) {
                // Only forward moves record the origin. A Back move leaves the earlier page's
                // stored link intact, so repeated Back presses walk further toward the start page.
                if (aDirectionType == DirectionType.dtNext || aDirectionType == DirectionType.dtStart) {
                    vPage.SharedFinishWarningMessageResourceIDSet(_pageCurrent.ID);
                }
                // Detaching the old page keeps exactly one page inside the content panel.
                _pageCurrent.Parent = null;
            }
            _prevPage = _pageCurrent;
            _pageCurrent = vPage;
            _pageCurrent.Dock = DockStyle.Fill;
            _pageCurrent.Parent = _pnlContent;
            _lblStepDescription.Text = _pageCurrent.PageDescription;
            _lblStepTitle.Text = _pageCurrent.PageTitle;
            // ShowProcess runs after the page is parented and the header updated, so the page sees
            // its final layout.
            _pageCurrent.Select();
            _pageCurrent.ShowProcess();
        }
		
		/// <summary>
		/// Called from WizardClosing only when a cancel page exists.
		/// </summary>
		protected virtual void CurrentPageChangeOnCancel(){
			CurrentPageChange(DirectionType.dtCancel);
		}

        /// <summary>
        /// Prompts only when a page is shown, no close was pre-approved, the page is not the cancel
        /// page and the page asks for it. Answering Yes runs CancelProcess, then either closes or,
        /// if a cancel page exists, keeps the form open and shows that page. Answering No runs
        /// CancelUndoProcess.
        /// </summary>
        protected virtual void WizardClosing(object aSender, CancelEventArgs aCancelEventArgs) {
            if (_pageCurrent != null && !_canClose && _pageCurrent.PageType != PageType.ptCancel && _pageCurrent.ShouldAskToClose) {
                if (_canCloseInternal) {
                    _pageCurrent.CancelPreProcess();
                    // The default button is No, and any answer but Yes keeps the form open.
                    aCancelEventArgs.Cancel = AdvancedMessageBox.Show(this, ResourceUtils.StringGet("WizardForm_CancelAndClose", ResourceAssembly), null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes;
                    if (!aCancelEventArgs.Cancel) {
                        _pageCurrent.CancelProcess();
                        if (_pageCancel != null) {
                            aCancelEventArgs.Cancel = true;
                            CurrentPageChangeOnCancel();
                        }
                    } else {
                        _pageCurrent.CancelUndoProcess();
                    }
                } else {
                    aCancelEventArgs.Cancel = true;
                }
            } else {
                // Pre-approved closes pass here even when CanClose is false.
                aCancelEventArgs.Cancel = false;
            }
        }

        protected bool IsWizardClosing {
            get {
                return _canClose;
            }
        }

        protected WizardPage PageCancel {
            get {
                return _pageCancel;
            }
        }

        protected WizardPage PageCurrent {
            get {
                return _pageCurrent;
            }
        }

        protected WizardPage PageStart {
            get {
                return _pageStart;
            }
        }


        /// <summary>
        /// Bypasses both the prompt and the CanClose refusal, since _canClose is checked first.
        /// </summary>
        public void ForceClose() {
            _canClose = true;
            Close();
        }

        /// <summary>
        /// Gives the page its wizard, shared state and type before storing it under its ID.
        /// </summary>
        public void PageAdd(WizardPage aPage, PageType aType) {
            aPage.SetNonUserWizard(this);
            aPage.SetNonUserWizardState(_state);
            aPage.SetPageType(aType);
            // The first page added becomes the start page, and any later start-type page replaces
            // it.
            if (_pages.Count == 0 || aPage.PageType == PageType.ptStart) {
                _pageStart = aPage;
            }
            // If several cancel-type pages are added, the last one wins.
            if (aPage.PageType == PageType.ptCancel) {
                _pageCancel = aPage;
            }
            _pages.Add(aPage.ID, aPage);
            // Shows the start page after every addition. When the start page is unchanged, the
            // equality check in CurrentPageChange makes this a no-op.
            CurrentPageChange(DirectionType.dtStart);
        }

        public FormsFramework.Common.Actions.ActionCollection Actions {
            get {
                return _actionPanel.Actions;
            }
        }

        public bool CanClose {
            get {
                return _canCloseInternal;
            }
            set {
                _canCloseInternal = value;
            }
        }

        [global::System.ComponentModel.DefaultValue(true)]
        public bool HeaderVisible {
            get {
                return _pnlHeader.Visible;
            }
            set {
                _pnlHeader.Visible = value;
            }
        }

        public Image LogoLeft {
            get {
                return _pnlLogoLeft.BackgroundImage;
            }
            // A null image also hides the panel, and any image shows it.
            set {
                _pnlLogoLeft.SuspendLayout();
                _pnlLogoLeft.BackgroundImage = value;
                _pnlLogoLeft.Visible = (value != null);
                _pnlLogoLeft.ResumeLayout(false);
            }
        }

        public bool LogoLeftVisible {
            get {
                return _pnlLogoLeft.Visible;
            }
            set {
                _pnlLogoLeft.Visible = value;
            }
        }

        /// <summary>
        /// The page shown before the most recent change, in any direction.
        /// </summary>
        public WizardPage PreviousPage {
            get {
                return _prevPage;
            }
            set {
                _prevPage = value;
            }
        }

        public WizardStateBase State {
            get {
                return _state;
            }
        }

        /// <summary>
        /// Commands sent to the form are handled by the action panel.
        /// </summary>
        object IActionListener.ActionPerform(object aSender, object aCommandKey) {
            return ((IActionListener)_actionPanel).ActionPerform(aSender, aCommandKey);
        }

        bool IActionListener.ReadOnly {
            get { return false; }
        }
    }
}
