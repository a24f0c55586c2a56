/*
 * Builds a modal message dialog at run time and returns the button the user chose. Every public
 * Show overload fills in defaults and ends in the eleven-parameter Show. That method creates a
 * fresh instance and stacks the optional texts, drop-down and check box down _pnlContent, tracking
 * a running height and the widest width. It then adds the icon, the buttons and an optional
 * details memo in the hidden _pnlMoreInfo, sizes _pnlAll from those totals and places the buttons
 * with PositionalizeButtons. After the form is shown, the check box and drop-down values are
 * copied back into the caller's parameters, and the More Info button grows or shrinks the form to
 * show or hide the details.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using FrameworkBase.Business;
using FrameworkBase.Utils;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms.Editors;
using FormsFramework.Windows.Forms.RepositoryItems;

namespace FormsFramework.Windows.Forms
{
    /// <summary>
    /// Message box dialog with optional additional text, drop-down, check box and details panel.
    /// </summary>
    [ToolboxItem(false)]
    public class AdvancedMessageBox : AdvancedForm
    {
        #region Fields

        /// <summary>
        /// Whether the details panel is currently shown; it starts false and flips on each More
        /// Info click, which also sets the button text and the form height.
        /// </summary>
        private bool _detailsVisible;
        /// <summary>
        /// A 32x32 picture placed at (12,12) inside _pnlIcon; Show assigns one of the shared images
        /// to it, or leaves it empty when the icon panel is hidden.
        /// </summary>
        private PictureBox _icon;
        /// <summary>
        /// The More Info button, set only when details text was given; its Click handler reads this
        /// field, so the field must be assigned before the user can click.
        /// </summary>
        private AdvancedButton _moreInfo;

        /// <summary>
        /// Panel tree: _pnlEverything fills the form and holds _pnlAll and _pnlMoreInfo, while
        /// _pnlAll holds the content, icon and button panels and its size becomes the form's client
        /// size.
        /// </summary>
        private AdvancedPanel _pnlEverything, _pnlAll, _pnlContent;
        /// <summary>
        /// Docked left and 52 pixels wide; Show hides it when no icon is requested and otherwise
        /// adds its width to the dialog width.
        /// </summary>
        private AdvancedPanel _pnlIcon;
        /// <summary>
        /// Docked at the bottom of _pnlAll and 43 pixels high; AddButton fills it and
        /// PositionalizeButtons arranges its buttons.
        /// </summary>
        private AdvancedPanel _pnlButtons;
        // more info:
        private AdvancedPanel _pnlMoreInfo;
        /// <summary>
        /// Controls created by Show; each stays null when its part of the dialog is not requested,
        /// and CheckEditValueGet and ComboBoxValueGet rely on that to return defaults.
        /// </summary>
        private AdvancedLabel _label;
        private AdvancedLabel _belowMemoLabel;
        private AdvancedMemoEdit _aboveMemo;
        private AdvancedMemoEdit _belowMemo;
        private AdvancedCheckEdit _checkEdit;
        private AdvancedComboBox _advancedComboBox;
        
        /// <summary>
        /// Shared by all instances and loaded once by the static constructor; Show picks entries 0
        /// to 3 by icon kind.
        /// </summary>
        private static DevExpress.Utils.Images _iconImages;
        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Runs once before the type is first used, so every dialog reuses the same 32x32 image
        /// collection instead of loading it per call.
        /// </summary>
        static AdvancedMessageBox(){
            _iconImages = AdvancedImageCollection.ImageCollectionGet(typeof(AdvancedMessageBox), new Size(32, 32)).Images;
        }

        /// <summary>
        /// Private, so instances come only from the static Show methods, which fill in the content
        /// after this panel skeleton exists.
        /// </summary>
        private AdvancedMessageBox()
        {
        
            InitializeAdvancedMessageBox();
        }

        #endregion Constructors 

        #region Methods

        #region private methods

        /// <summary>
        /// local init method: init layout and overcome deficiences of WinForms
        /// designer.
        /// </summary>
        private void InitializeAdvancedMessageBox()
        {
            // Creates the fixed panel skeleton only; Show adds the content, buttons and details
            // later and recomputes the sizes given here.
            this._pnlEverything = new AdvancedPanel();
            this._pnlAll = new AdvancedPanel();
            this._pnlContent = new AdvancedPanel();
            this._pnlIcon = new AdvancedPanel();
            this._icon = new PictureBox();
            this._pnlButtons = new AdvancedPanel();
            this._pnlMoreInfo = new AdvancedPanel();

            ((System.ComponentModel.ISupportInitialize)(this._pnlEverything)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlMoreInfo)).BeginInit();
            // Init and layout are suspended around all the property changes, so the panels lay out
            // once at the matching EndInit and ResumeLayout calls at the end rather than after
            // every assignment.
            this._pnlEverything.SuspendLayout();
            this._pnlAll.SuspendLayout();
            this._pnlMoreInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pnlContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlIcon)).BeginInit();
            this._pnlIcon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).BeginInit();
            this.SuspendLayout();
            // 
            // _pnlEverything
            // 
            this._pnlEverything.BorderStyle = AdvancedBorderStyle.NoBorder;
            // Neither child is docked, so Show has to place _pnlMoreInfo directly below _pnlAll by
            // hand.
            this._pnlEverything.Controls.Add(this._pnlAll);
            this._pnlEverything.Controls.Add(this._pnlMoreInfo);
            this._pnlEverything.Location = new System.Drawing.Point(0, 0);
            this._pnlEverything.Name = "_pnlEverything";
            this._pnlEverything.Size = new System.Drawing.Size(388, 168);
            // Because this panel fills the form, the form's client height decides whether
            // _pnlMoreInfo below _pnlAll is within view.
            this._pnlEverything.Dock = DockStyle.Fill;
            this._pnlEverything.TabIndex = 0;
            // 
            // _pnlAll
            // 
            this._pnlAll.BorderStyle = AdvancedBorderStyle.NoBorder;
            // Add order matters: WinForms docks the last-added control first, so the bottom button
            // panel and the left icon panel claim their edges and the Fill content panel takes
            // whatever space remains.
            this._pnlAll.Controls.Add(this._pnlContent);
            this._pnlAll.Controls.Add(this._pnlIcon);
            this._pnlAll.Controls.Add(this._pnlButtons);
            this._pnlAll.Location = new System.Drawing.Point(0, 0);
            this._pnlAll.Name = "_pnlAll";
            this._pnlAll.Size = new System.Drawing.Size(388, 168);
            this._pnlAll.TabIndex = 0;
            this._pnlAll.Text = "advancedPanel1";
            // 
            // _pnlContent
            // 
            this._pnlContent.BorderStyle = AdvancedBorderStyle.NoBorder;
            this._pnlContent.Dock = DockStyle.Fill;
            this._pnlContent.Location = new System.Drawing.Point(52, 0);
            this._pnlContent.Name = "_pnlContent";
            this._pnlContent.Size = new System.Drawing.Size(336, 125);
            this._pnlContent.TabIndex = 5;
            // 
            // _pnlIcon
            // 
            this._pnlIcon.BorderStyle = AdvancedBorderStyle.NoBorder;
            this._pnlIcon.Controls.Add(this._icon);
            this._pnlIcon.Dock = DockStyle.Left;
            this._pnlIcon.Location = new System.Drawing.Point(0, 0);
            this._pnlIcon.Name = "_pnlIcon";
            this._pnlIcon.Size = new System.Drawing.Size(52, 125);
            this._pnlIcon.TabIndex = 4;
            // 
            // _icon
            // 
            this._icon.Location = new System.Drawing.Point(12, 12);
            this._icon.Name = "_icon";
            this._icon.Size = new System.Drawing.Size(32, 32);
            this._icon.TabIndex = 0;
            this._icon.TabStop = false;
            // 
            // _pnlButtons
            // 
            this._pnlButtons.BorderStyle = AdvancedBorderStyle.NoBorder;
            this._pnlButtons.Dock = DockStyle.Bottom;
            this._pnlButtons.Location = new System.Drawing.Point(0, 125);
            this._pnlButtons.Name = "_pnlButtons";
            this._pnlButtons.Size = new System.Drawing.Size(388, 43);
            this._pnlButtons.TabIndex = 3;
            // 
            // _pnlMoreInfo
            //
            this._pnlMoreInfo.BorderStyle = AdvancedBorderStyle.NoBorder;
            // Not docked and hidden at start; Show moves it under _pnlAll and widens it, and the
            // More Info click toggles its visibility.
            this._pnlMoreInfo.Location = new System.Drawing.Point(0, 125);
            this._pnlMoreInfo.Name = "_pnlMoreInfo";
            this._pnlMoreInfo.Size = new Size(200, 100);
            this._pnlMoreInfo.Visible = false;
            this._pnlMoreInfo.TabIndex = 4;
            //
            // this
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            // Initial value only; Show overwrites the client size with the computed size of
            // _pnlAll.
            this.ClientSize = new System.Drawing.Size(388, 169);
            this.Controls.Add(this._pnlEverything);
            // A fixed border without maximize or minimize keeps the user from resizing, so the
            // computed layout is the one shown.
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedMessageBox";
            this.ShowInTaskbar = false;
            // A default only; Show switches to CenterScreen when no owner is passed.
            this.StartPosition = FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this._pnlAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlMoreInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlEverything)).EndInit();
            this._pnlAll.ResumeLayout(false);
            this._pnlMoreInfo.ResumeLayout(false);
            this._pnlEverything.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pnlContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pnlIcon)).EndInit();
            this._pnlIcon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pnlButtons)).EndInit();
            this.ResumeLayout(false);
            
        }


        // new with 2.6
        #region AddButton overloads
        int AddButton(DialogResult button, MessageBoxDefaultButton defaultButton, bool hasMoreInfo)
        {
            // Adds one button and returns the width the button row needs: 10 + 75 = 85, less the
            // trailing 10, gives 75; with a More Info button 80 wide it becomes 75 + 10 + 80 =
            // 165.
            int width=0;
            AdvancedButton myBtn = new AdvancedButton();
            myBtn.Size = new System.Drawing.Size(75, 23);
            // Captions come from resources keyed by the DialogResult value and looked up in
            // ResourceAssembly.
            myBtn.Text = ResourceUtils.StringGet(button, ResourceAssembly);
            myBtn.DialogResult = button;
            this.DialogResult = button;
            _pnlButtons.Controls.Add(myBtn);
            // defaultButton
            this.AcceptButton = myBtn;
            // With a single button it serves as both accept and cancel button, so Enter and Escape
            // both close the dialog with this result.
            this.CancelButton = myBtn;
            width = 10 + myBtn.Width;

            // moreInfoButton
            if(hasMoreInfo){
                // Stored in the field here because the button's Click handler reads _moreInfo to
                // change its caption.
                _moreInfo = AddMoreInfoButton(_pnlButtons);
                _pnlButtons.Controls.Add(_moreInfo);
                width += 10 + _moreInfo.Width;
            }
            ((AdvancedButton)AcceptButton).Select();
            // correct width: decrement margin
            return width-10;
        }
        /// <summary>
        /// Two-button variant: buttons are added in argument order, which is also their
        /// left-to-right order after PositionalizeButtons; without More Info it returns 10 + 75 +
        /// 10 + 75 - 10 = 160.
        /// </summary>
        int AddButton(DialogResult button1, DialogResult button2, MessageBoxDefaultButton defaultButton, bool hasMoreInfo)
        {
            int width=0;
            AdvancedButton myBtn1 = new AdvancedButton();
            myBtn1.Size = new System.Drawing.Size(75, 23);
            myBtn1.Text = ResourceUtils.StringGet(button1, ResourceAssembly);
            myBtn1.DialogResult = button1;
            _pnlButtons.Controls.Add(myBtn1);
            width += 10 + myBtn1.Width;

            AdvancedButton myBtn2 = new AdvancedButton();
            myBtn2.Size = new System.Drawing.Size(75, 23);
            myBtn2.Text = ResourceUtils.StringGet(button2, ResourceAssembly);
            myBtn2.DialogResult = button2;
            _pnlButtons.Controls.Add(myBtn2);
            width += 10 + myBtn1.Width;

            // moreInfoButton
            if(hasMoreInfo){
                _moreInfo = AddMoreInfoButton(_pnlButtons);
                _pnlButtons.Controls.Add(_moreInfo);
                width += 10 + _moreInfo.Width;
            }
            // defaultButton
            if(defaultButton==MessageBoxDefaultButton.Button1)
                this.AcceptButton = myBtn1;
            else 
                this.AcceptButton = myBtn2;

            ((AdvancedButton)AcceptButton).Select();
            // correct width: decrement margin
            return width-10;
        }
        /// <summary>
        /// Three-button variant; any default other than Button1 or Button2 selects the third
        /// button, and without More Info it returns 3 × (10 + 75) - 10 = 245.
        /// </summary>
        int AddButton(DialogResult button1, DialogResult button2, DialogResult button3, 
            MessageBoxDefaultButton defaultButton, bool hasMoreInfo)
        {
            int width=0;
            AdvancedButton myBtn1 = new AdvancedButton();
            myBtn1.Size = new System.Drawing.Size(75, 23);
            myBtn1.Text = ResourceUtils.StringGet(button1, ResourceAssembly);
            myBtn1.DialogResult = button1;
            _pnlButtons.Controls.Add(myBtn1);
            width += 10 + myBtn1.Width;

            AdvancedButton myBtn2 = new AdvancedButton();
            myBtn2.Size = new System.Drawing.Size(75, 23);
            myBtn2.Text = ResourceUtils.StringGet(button2, ResourceAssembly);
            myBtn2.DialogResult = button2;
            _pnlButtons.Controls.Add(myBtn2);
            width += 10 + myBtn2.Width;

            AdvancedButton myBtn3 = new AdvancedButton();
            myBtn3.Size = new System.Drawing.Size(75, 23);
            myBtn3.Text = ResourceUtils.StringGet(button3, ResourceAssembly);
            myBtn3.DialogResult = button3;
            _pnlButtons.Controls.Add(myBtn3);
            width += 10 + myBtn3.Width;

            // moreInfoButton
            if(hasMoreInfo){
                _moreInfo = AddMoreInfoButton(_pnlButtons);
                _pnlButtons.Controls.Add(_moreInfo);
                width += 10 + _moreInfo.Width;
            }
            // defaultButton
            if(defaultButton==MessageBoxDefaultButton.Button1)
                this.AcceptButton = myBtn1;
            else if(defaultButton==MessageBoxDefaultButton.Button2)
                this.AcceptButton = myBtn2;
            else 
                this.AcceptButton = myBtn3;

            ((AdvancedButton)AcceptButton).Select();
            // correct width: decrement margin
            return width-10;
        }
        #endregion AddButton overloads

        /// <summary>
        /// Lays out every AdvancedButton in aPanel in one row in Controls order, left to right,
        /// vertically centered. Positions are first computed right-aligned with a 10-pixel margin
        /// and 10-pixel gaps, then shifted left by half the free space when there is no More Info
        /// button, which centers the row.
        /// </summary>
        static void PositionalizeButtons(AdvancedPanel aPanel, bool hasMoreInfo)
        {
            // when a "More Info"-Button is displayed the other displayed buttons are
            // located right -- else they are ordered centered.
            // => one button layout method handles both alternatives

            // collect buttons
            System.Collections.ArrayList btnList = new System.Collections.ArrayList();
            // Only AdvancedButton children take part; any other control in the panel keeps its
            // position.
            foreach(Control c in aPanel.Controls)
            {
                AdvancedButton rb = c as AdvancedButton;
                if(rb!=null) btnList.Add(rb);
            }

            // calculate one step left adjustment depending on _pnlButtons margins
            // and assume button height to be equal (otherwise it wouldn't look
            // nice anyway)
            int localBtnRight = aPanel.Width-10; // button initially located at right margin
            // spaceLeft starts at the panel width so the first step leaves the 10-pixel right
            // margin; after the loop it holds the left edge of the leftmost button.
            int spaceLeft = localBtnRight+10;    // initially the space between buttons is 10 pixel
            // With no buttons both arrays are empty and neither loop moves anything.
            int[] tops = new int[btnList.Count];
            int[] lefts = new int[btnList.Count];
            // Walks backwards so the last-added button ends at the right edge. Example for a 388
            // by 43 panel with two 75 by 23 buttons: lefts[1] = 388 - 10 - 75 = 303, lefts[0] =
            // 303 - 10 - 75 = 218, and each top is (43 - 23) / 2 = 10.
            for(int i=btnList.Count-1; i>=0; i--){
                AdvancedButton rb = (AdvancedButton)btnList[i];
                tops[i] = (aPanel.Height-rb.Height)/2;
                lefts[i] = spaceLeft = spaceLeft-10-rb.Width;
            }

            // now position the buttons depending on "moreinfo"-shortcut space reserve
            int offset = hasMoreInfo ? 0 : (spaceLeft-10)/2;
            // Continuing the example without More Info, offset = (218 - 10) / 2 = 104, so the
            // buttons land at 114 and 199 and leave 114 pixels free on each side; with More Info
            // the offset is 0 and the row stays right-aligned.
            for(int i=0; i<btnList.Count;i++){
                AdvancedButton rb = (AdvancedButton)btnList[i];
                rb.Anchor = AnchorStyles.Top | AnchorStyles.Left; // needed to correctly set the location
                rb.Location = new Point(lefts[i]-offset, tops[i]);
            }
        }

        /// <summary>
        /// Creates the check box at aPoint in _pnlContent; the local variable hides the field of
        /// the same name, and Show stores the returned control into the field.
        /// </summary>
        private AdvancedCheckEdit AddCheckEdit(string aText, Point aPoint, bool isChecked)
        {
            AdvancedCheckEdit _checkEdit = new AdvancedCheckEdit();
            _checkEdit.Text = aText;
            _checkEdit.Location = aPoint;
            _checkEdit.Checked = isChecked;
            this._pnlContent.Controls.Add(_checkEdit);
            return _checkEdit;
        }

        /// <summary>
        /// Binds the dictionary to a new combo box through its RIAdvancedComboBox properties, sizes
        /// it and selects the first entry before adding it to _pnlContent.
        /// </summary>
        private AdvancedComboBox AddComboBox(System.Collections.IDictionary aDropDownCollection, string aDataMember, Point aPoint)
        {
            AdvancedComboBox _advancedComboBox = new AdvancedComboBox();
            ((RIAdvancedComboBox)_advancedComboBox.Properties).DataSource = aDropDownCollection;
            _advancedComboBox.Properties.DataMember = aDataMember;
            _advancedComboBox.Properties.DataBind();
            _advancedComboBox.EditValue = null;
            // Measured after DataBind; a best width under 300 pixels is raised to 300.
            Size size = _advancedComboBox.CalcBestSize();
            if (size.Width < 300)
                size.Width = 300;
            _advancedComboBox.Size = size;
            _advancedComboBox.Location = aPoint;
            // EditValue is cleared first and index 0 selected last, so the first item is the value
            // returned when the user changes nothing.
            _advancedComboBox.SelectedIndex = 0;
            this._pnlContent.Controls.Add(_advancedComboBox);
            return _advancedComboBox;
        }

        /// <summary>
        /// Used only when no caption was passed. A Form owner gives its own title, or its MDI
        /// parent's title if it is an MDI child, and any other control gives its containing form's
        /// title. Without a usable owner the title comes from a resource keyed by icon kind, e.g.
        /// Exclamation gives AdvancedMessageBox_Caption_Warning.
        /// </summary>
        private static string GetCaption(IWin32Window aOwner, MessageBoxIcon aIcon)
        {
            // The Form test must come first because a Form is also a Control, and the Control
            // branch would skip the MDI parent rule.
            if(aOwner is Form){
                Form formOwner = (Form)aOwner;
                if(formOwner.IsMdiChild && formOwner.MdiParent!=null)
                    return formOwner.MdiParent.Text;
                else return formOwner.Text;
            }else if(aOwner is Control){
                // FindForm can return null for a control not placed on a form; that case falls
                // through to the resource caption.
                Form formOwner = ((Control)aOwner).FindForm();
                if(formOwner != null) return formOwner.Text;
            }
            return ResourceUtils.StringGet("AdvancedMessageBox_Caption_"+GetMessageBoxIconText(aIcon), Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Maps the icon to the resource key suffix; Error, Stop, Information and Warning share
        /// values with Hand, Asterisk and Exclamation in MessageBoxIcon, so they map here too, and
        /// None or any other value gives "None".
        /// </summary>
        private static string GetMessageBoxIconText(MessageBoxIcon aIcon)
        {
            switch (aIcon){
                case MessageBoxIcon.Hand: return "Error";
                case MessageBoxIcon.Question: return "Question";
                case MessageBoxIcon.Asterisk: return "Information";
                case MessageBoxIcon.Exclamation: return "Warning";
            }
            return "None";
        }

        //new with 2.6
        private AdvancedLabel AddLabel(string aText, Point aPoint)
        {
            // Auto-sized so Show can read the text's natural width and height; Show later switches
            // AutoSize off to force a common width.
            AdvancedLabel _label = new AdvancedLabel();
            _label.Text = aText;
            _label.Location = aPoint;            
            _label.AutoSize = true;
            _label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _label.UseCompatibleTextRendering = false;
            this._pnlContent.Controls.Add(_label);
            return _label;
        }

        //new with 2.6
        private AdvancedMemoEdit AddMemoEdit(string aText, Point aPoint)
        {
            // Main-content memo, placed in _pnlContent and allowed up to 6 × 100 = 600 pixels
            // high.
            return AddMemoEdit(aText, aPoint, this._pnlContent, 6);
        }
        //new with 2.6
        private AdvancedMemoEdit AddMemoEdit(string aText, Point aPoint, AdvancedPanel aPanel, int numRowsMax)
        {
            // Creates a read-only memo whose best size is clamped to 300..900 pixels wide and
            // 100..numRowsMax × 100 pixels high; aText must not be null, and both callers check
            // for that first.
            AdvancedMemoEdit memoEdit = new AdvancedMemoEdit();
            memoEdit.Location = aPoint;
            // Line feeds are expanded to CR LF pairs so that each one starts a new line in the
            // memo.
            memoEdit.Text = aText.Replace("\n", "\r\n");
            memoEdit.Properties.ReadOnly = true;
            aPanel.Controls.Add(memoEdit);

            // Example: a best size of 1200 by 40 becomes 900 by 100, and with numRowsMax 2 a best
            // height of 350 becomes 200.
            Size size = memoEdit.CalcBestSize();
            if (size.Width < 300)
                size.Width = 300;
            else if (size.Width > 900) 
                size.Width = 900;

            if (size.Height < 100)
                size.Height = 100;
            else if (size.Height > numRowsMax*100) 
                size.Height = numRowsMax*100;

            memoEdit.Size = size;

            return memoEdit;
        }

        /// <summary>
        /// Details memo: it lives in _pnlMoreInfo and is capped at 2 × 100 = 200 pixels high.
        /// </summary>
        private AdvancedMemoEdit AddMoreInfoMemoEdit(string aText, Point aPoint)
        {
            return AddMemoEdit(aText, aPoint, this._pnlMoreInfo, 2);
        }

        /// <summary>
        /// Creates the toggle button; DialogResult.None keeps a click from closing the dialog, and
        /// five pixels are added to its best width.
        /// </summary>
        private AdvancedButton AddMoreInfoButton(AdvancedPanel aPanel)
        {
            AdvancedButton button = new AdvancedButton();
            // The caption starts as the MoreInfo resource; the click handler swaps it with the
            // LessInfo resource on every toggle.
            button.Text = ResourceUtils.StringGet("AdvancedMessageBox_Button_MoreInfo", this.ResourceAssembly);
            button.DialogResult = DialogResult.None;
            Size size = button.CalcBestSize();
            button.Size = new System.Drawing.Size(size.Width + 5, size.Height);
            // The handler uses this._moreInfo, not the local button, so the caller must store the
            // returned button in _moreInfo before it can be clicked, as AddButton does.
            button.Click += new EventHandler( delegate(object sender, EventArgs e)
            {
            	this.SuspendLayout();
                this._detailsVisible = !this._detailsVisible;
                // Expanding first grows the client height by the details panel and then shows it,
                // while collapsing hides it first and then shrinks back to _pnlAll's height.
                // Example: _pnlAll 95 high with details 140 high gives 235 when open and 95 when
                // closed.
                if (this._detailsVisible)
                {
                    this._moreInfo.Text = ResourceUtils.StringGet("AdvancedMessageBox_Button_LessInfo", this.ResourceAssembly);
                    this.ClientSize = new Size(this.ClientSize.Width, _pnlAll.Height + _pnlMoreInfo.Height);
                    _pnlMoreInfo.Visible = true;
                }
                else
                {
                    this._moreInfo.Text = ResourceUtils.StringGet("AdvancedMessageBox_Button_MoreInfo", this.ResourceAssembly);
                    _pnlMoreInfo.Visible = false;
                    this.ClientSize = new Size(this.ClientSize.Width, _pnlAll.Height);
                }
                // Applies the caption, size and visibility changes above in one layout pass.
                this.ResumeLayout();
            });
            return button;
        }
        #endregion private methods 

        #endregion Methods 

        #region public methods

        /// <summary>
        /// Returns false when no check box was shown, that is when aText had fewer than four
        /// entries or a null fourth entry.
        /// </summary>
        public bool CheckEditValueGet()
        {
            if (this._checkEdit == null) return false;
            return this._checkEdit.Checked;
        }

        /// <summary>
        /// Returns null when no drop-down was shown, otherwise the combo box's current EditValue.
        /// </summary>
        public object ComboBoxValueGet()
        {
            if (this._advancedComboBox == null) return null;
            return this._advancedComboBox.EditValue;
        }


        /// <summary>
        /// Shows a fixed information box with a single OK button; the returned result is not used.
        /// </summary>
        public static void NotImpementedYet(IWin32Window aOwner)
        {
            DialogResult res = Show(aOwner, "Not implemented yet.", "Not implemented yet", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// The overloads below only fill in defaults before calling the next one: a null caption
        /// resolved later from owner or icon, an OK button, no icon, Button1 as default, and no
        /// drop-down, check box or details.
        /// </summary>
        public static DialogResult Show(IWin32Window aOwner, string aText)
        {
            return Show(aOwner, aText, null);
        }

        public static DialogResult Show(IWin32Window aOwner, string aText, MessageBoxIcon aIcon)
        {
            return Show(aOwner, aText, null, MessageBoxButtons.OK, aIcon);
        }

        public static DialogResult Show(IWin32Window aOwner, string aText, MessageBoxIcon aIcon, string aMoreInfo)
        {
            return Show(aOwner, aText, null, MessageBoxButtons.OK, aIcon, aMoreInfo);
        }

        /// <summary>
        /// The array passes through unchanged, so the index rules of the full Show apply: 0 main
        /// label, 1 memo, 2 second label, 3 check box label.
        /// </summary>
        public static DialogResult Show(IWin32Window aOwner, string[] aText, MessageBoxIcon aIcon)
        {
            return Show(aOwner, aText, null, MessageBoxButtons.OK, aIcon);
        }

        public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption)
        {
            return Show(aOwner, aText, aCaption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons)
        {
            return Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon)
        {
            return Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, null);
        }

        public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, string aMoreInfo)
        {
            return Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, aMoreInfo);
        }

        /// <summary>
        /// Wraps the single text into a two-element array with a null second slot, so only the main
        /// label appears; selectedValue and isChecked only satisfy the full Show's parameters and
        /// are discarded.
        /// </summary>
        public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton)
        {
            object selectedValue;
            bool isChecked = false;
            return Show(
                aOwner, 
                new string[] {aText, null}, 
                aCaption, 
                aButtons, 
                aIcon, 
                aDefaultButton, 
                null, 
                null, 
                out selectedValue, 
                null,
                ref isChecked);
        }

        /// <summary>
        /// Same as the previous overload, but it also passes a details text for the More Info
        /// panel.
        /// </summary>
        public static DialogResult Show(IWin32Window aOwner, string aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton, string aMoreInfo)
        {
            object selectedValue;
            bool isChecked = false;
            return Show(
                aOwner, 
                new string[] {aText, null}, 
                aCaption, 
                aButtons, 
                aIcon, 
                aDefaultButton, 
                null, 
                null, 
                out selectedValue,
                aMoreInfo,
                ref isChecked);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText)
        {
            return Show(aOwner, aText, null);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption)
        {
            return Show(aOwner, aText, aCaption, MessageBoxButtons.OK);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons)
        {
            return Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon)
        {
            object selectedValue;
            bool isChecked = false;
            return Show(
                aOwner,
                aText,
                aCaption,
                aButtons,
                aIcon,
                MessageBoxDefaultButton.Button1,
                null,
                null,
                out selectedValue,
                null,
                ref isChecked);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, string aMoreInfo)
        {
            object selectedValue;
            bool isChecked = false;
            return Show(
                aOwner,
                aText,
                aCaption,
                aButtons,
                aIcon,
                MessageBoxDefaultButton.Button1,
                null,
                null,
                out selectedValue,
                aMoreInfo,
                ref isChecked);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton)
        {
            object selectedValue;
            bool isChecked = false;
            return Show(
                aOwner,
                aText,
                aCaption,
                aButtons,
                aIcon,
                aDefaultButton,
                null,
                null,
                out selectedValue,
                null,
                ref isChecked);
        }

        /// <summary>
        /// Drop-down overloads: the bound collection adds a combo box, and its value when the
        /// dialog closes comes back through aSelectedValue.
        /// </summary>
        public static DialogResult Show(IWin32Window aOwner, string[] aText, FrameworkBase.Business.DataPortableBusinessCollection aDropDownCollection, string aDataMember, out object aSelectedValue)
        {
            return Show(aOwner, aText, null, aDropDownCollection, aDataMember, out aSelectedValue);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, FrameworkBase.Business.DataPortableBusinessCollection aDropDownCollection, string aDataMember, out object aSelectedValue)
        {
            return Show(aOwner, aText, aCaption, MessageBoxButtons.OK, aDropDownCollection, aDataMember, out aSelectedValue);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, FrameworkBase.Business.DataPortableBusinessCollection aDropDownCollection, string aDataMember, out object aSelectedValue)
        {
            // The explicit cast to IDictionary throws InvalidCastException at run time if the
            // collection does not implement that interface.
            return Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None, (System.Collections.IDictionary)aDropDownCollection, aDataMember, out aSelectedValue);
        }
        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, System.Collections.IDictionary aDropDownCollection, string aDataMember, out object aSelectedValue)
        {
            bool isChecked = false;
            return Show(
                aOwner,
                aText,
                aCaption,
                aButtons,
                aIcon,
                MessageBoxDefaultButton.Button1,
                aDropDownCollection,
                aDataMember,
                out aSelectedValue,
                null,
                ref isChecked);
        }        
        /// <summary>
        /// Check-box overloads: aText[3] supplies the check box label, aCheckEditValue its starting
        /// state, and the final state is written back to the same variable.
        /// </summary>
        public static DialogResult Show(IWin32Window aOwner, string[] aText, ref bool aCheckEditValue)
        {
            return Show(aOwner, aText, null, ref aCheckEditValue);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, ref bool aCheckEditValue)
        {
            return Show(aOwner, aText, aCaption, MessageBoxButtons.OK, ref aCheckEditValue);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, ref bool aCheckEditValue)
        {
            return Show(aOwner, aText, aCaption, aButtons, MessageBoxIcon.None, ref aCheckEditValue);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, ref bool aCheckEditValue)
        {
            return Show(aOwner, aText, aCaption, aButtons, aIcon, MessageBoxDefaultButton.Button1, ref aCheckEditValue);
        }

        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton, ref bool aCheckEditValue)
        {
            object selectedValue;
            return Show(
                aOwner,
                aText,
                aCaption,
                aButtons,
                aIcon,
                aDefaultButton,
                null,
                null,
                out selectedValue,
                null,
                ref aCheckEditValue);
        }

        /// <summary>
        /// shows the message box.
        /// </summary>
        /// <param name="aOwner"><see cref="IWin32Window"/> owner of the dialog</param>
        /// <param name="aText">string[] array containing message text at index 0 and additional text at 1..n[</param>
        /// <param name="aCaption">dialog title</param>
        /// <param name="aButtons"><see cref="MessageBoxButtons"/> buttons to show</param>
        /// <param name="aIcon"><see cref="MessageBoxIcon"/> icon to show</param>
        /// <param name="aDefaultButton"><see cref="MessageBoxDefaultButton"/> default button</param>
        /// <param name="aDropDownCollection">collection bound to ADCE if not null</param>
        /// <param name="aDataMember">aDataMember identifying column of class contained in 
        /// aDropDownCollection</param>
        /// <param name="aSelectedValue">ADCE value if aDropDownCollection != null</param>
        /// <param name="aMoreInfoText">text for MoreInfoPanel</param>
        /// <param name="aCheckEditValue">value for CheckBox</param>
        /// <returns><see cref="DialogResult"/></returns>
        public static DialogResult Show(IWin32Window aOwner, string[] aText, string aCaption, MessageBoxButtons aButtons, MessageBoxIcon aIcon, MessageBoxDefaultButton aDefaultButton, System.Collections.IDictionary aDropDownCollection, string aDataMember, out object aSelectedValue, string aMoreInfoText, ref bool aCheckEditValue)
        {
            // The form is disposed when this block ends, after ShowDialog has returned and the
            // outputs have been read.
            using (AdvancedMessageBox messageBox = new AdvancedMessageBox())
            {
                // 1. Dialog construction

                // If no owner given, center on the screen.
                messageBox.StartPosition = (aOwner == null)
                                               ? FormStartPosition.CenterScreen
                                               : FormStartPosition.CenterParent;

                if (messageBox._pnlContent.Controls.Count == 1)
                {
                    messageBox._pnlContent.Controls[0].Dock = DockStyle.Fill;
                }

                // actualHeight is the top of the next control, starting at a 10-pixel margin with
                // a 5-pixel gap after each control; width tracks the widest control so far.
                int actualHeight = 10;
                int width = 0;

                #region 1.1    add main text
                // aText must hold at least one element because index 0 is read without a length
                // check; a null first entry just omits the main label.
                if (aText[0] != null)
                {
                    messageBox._label = messageBox.AddLabel(aText[0], new Point(10, actualHeight));
                    Size size = messageBox._label.Size; // just for convienience

                    // Example: a 250 by 13 label moves actualHeight from 10 to 10 + 13 + 5 = 28
                    // and sets width to 250.
                    width = size.Width;
                    actualHeight += size.Height + 5;
                }
                #endregion 1.1

                #region 1.2 second text element: show it in high visibility (is more information really supposed to be read?)

                // Index 1 becomes a read-only memo clamped to at least 300 pixels wide, so any
                // second text makes the content at least 300 pixels wide.
                if (aText.Length > 1 && aText[1] != null)
                {
                    messageBox._aboveMemo = messageBox.AddMemoEdit(aText[1], new Point(10, actualHeight));
                    Size size = messageBox._aboveMemo.Size; // just for convienience

                    actualHeight += size.Height + 5;
                    if (size.Width > width) width = size.Width;
                }
                #endregion 1.2

                #region 1.3 third text element: show it in another colour while not that highly visible as other one
                // Index 2 becomes a second auto-sized label, which widens only as far as its text.
                if (aText.Length > 2 && aText[2] != null)
                {
                    messageBox._belowMemoLabel = messageBox.AddLabel(aText[2], new Point(10, actualHeight));
                    Size size = messageBox._belowMemoLabel.Size; // just for convienience

                    actualHeight += size.Height + 5;
                    if (size.Width > width) width = size.Width;
                }
                #endregion 1.3

                #region 1.4 add DropDown_ITEM (i.e. 4th row) (option)
                // The drop-down depends on aDropDownCollection rather than on aText; it is placed
                // after the texts and before the check box.
                if (aDropDownCollection != null)
                {
                    messageBox._advancedComboBox = messageBox.AddComboBox(aDropDownCollection, aDataMember, new Point(10, actualHeight));
                    Size size = messageBox._advancedComboBox.Size; // just for convienience

                    actualHeight += size.Height + 5;
                    if (size.Width > width) width = size.Width;
                }
                #endregion 1.4
                #region 1.5 add CheckEdit_ITEM (i.e. 4th row) (option)
                // Index 3 becomes the check box label, and aCheckEditValue sets the initial check
                // state.
                if (aText.Length > 3 && aText[3] != null)
                {
                    messageBox._checkEdit = messageBox.AddCheckEdit(aText[3], new Point(10, actualHeight), aCheckEditValue);
                    Size size = messageBox._checkEdit.Size; // just for convienience

                    actualHeight += size.Height + 5;
                    if (size.Width > width) width = size.Width;
                }
                #endregion 1.5
                #region 1.6 Ensure all controls have same width

                // Every content control is stretched to the widest one so that their right edges
                // line up.
                foreach (Control c in messageBox._pnlContent.Controls)
                {
                    // An auto-sized label would snap back to its text width, so AutoSize is
                    // switched off while keeping the height it measured.
                    if (c is AdvancedLabel)
                    {
                        int height = c.Height;
                        c.AutoSize = false;
                        c.Height = height;
                    }
                    c.Width = width;
                }

                #endregion 1.6
                // 2. Title & Icon

                // Set title of window if the caption is passed, otherwise use the
                // icon type as the caption, just like the MessageBox does.
                messageBox.Text = aCaption != null ? aCaption : GetCaption(aOwner, aIcon);

                #region 2.1 icon hide if no icon is wanted or the icon integer value is 0.
                // Stays 0 when no icon is shown, so the hidden icon panel adds no width.
                int iconWidth = 0;
                if (aIcon == MessageBoxIcon.None)
                {
                    messageBox._pnlIcon.Visible = false;
                }
                else
                {
                    // Example: the icon is 32 pixels high, so the content must reach 52 pixels,
                    // and the 28 left after a single label rises to 52.
                    iconWidth = messageBox._pnlIcon.Width; // 52
                    // messageBox height should be high enough to avoid icon to
                    // overlap buttons (20 is just margin)
                    int minContentHeight = 20 + messageBox._icon.Height;
                    if (minContentHeight > actualHeight) actualHeight = minContentHeight;
                    // Hand, Asterisk, Question and Exclamation take entries 0, 1, 2 and 3 of the
                    // shared collection.
                    switch (aIcon)
                    {
                        case MessageBoxIcon.Hand:
                            messageBox._icon.Image = _iconImages[0];
                            break;
                        case MessageBoxIcon.Asterisk:
                            messageBox._icon.Image = _iconImages[1];
                            break;
                        case MessageBoxIcon.Question:
                            messageBox._icon.Image = _iconImages[2];
                            break;
                        case MessageBoxIcon.Exclamation:
                            messageBox._icon.Image = _iconImages[3];
                            break;
                    }
                }
                #endregion 2.1

                #region 2.2 Content height must be adjusted one time after all elements have been added to the content _panel.
                // With a single control in the content panel, that control is stretched to the
                // content height less the top margin. A lone label, whose AutoSize is already off,
                // then spans e.g. 52 - 10 = 42 pixels beside the icon, and its MiddleLeft
                // alignment centers the text vertically.
                if (messageBox._pnlContent.Controls.Count == 1)
                {
                    messageBox._pnlContent.Controls[0].Height = actualHeight - 10;
                }
                #endregion 2.2


                // 3 adjust modal box height/width
                bool hasMoreInfo = !string.IsNullOrEmpty(aMoreInfoText);
                // Receives the total width of the button row from AddButton and serves below as a
                // lower bound for the dialog width.
                int buttonWidth = 0;

                // 3.a. Buttons
                switch (aButtons)
                {
                    // A MessageBoxButtons value not listed here adds no buttons and leaves
                    // buttonWidth at 0.
                    case MessageBoxButtons.OK:
                        buttonWidth = messageBox.AddButton(DialogResult.OK, aDefaultButton, hasMoreInfo);
                        break;
                    case MessageBoxButtons.OKCancel:
                        buttonWidth = messageBox.AddButton(DialogResult.OK,
                                                           DialogResult.Cancel,
                                                           aDefaultButton,
                                                           hasMoreInfo);
                        break;
                    case MessageBoxButtons.RetryCancel:
                        buttonWidth = messageBox.AddButton(DialogResult.Retry,
                                                           DialogResult.Cancel,
                                                           aDefaultButton,
                                                           hasMoreInfo);
                        break;
                    case MessageBoxButtons.YesNo:
                        buttonWidth = messageBox.AddButton(DialogResult.Yes, DialogResult.No, aDefaultButton, hasMoreInfo);
                        break;

                    case MessageBoxButtons.AbortRetryIgnore:
                        buttonWidth = messageBox.AddButton(DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore,
                                                           aDefaultButton, hasMoreInfo);
                        break;
                    case MessageBoxButtons.YesNoCancel:
                        buttonWidth = messageBox.AddButton(DialogResult.Yes,
                                                           DialogResult.No,
                                                           DialogResult.Cancel,
                                                           aDefaultButton,
                                                           hasMoreInfo);
                        break;
                }

                // 3.b. add MemoEdit to Panel _pnlMoreInfo if there is some
                if(hasMoreInfo)
                {
                    // The memo starts 10 pixels in, and its width is set from the panel's initial
                    // 200 pixels to 180. Anchored on all sides, it grows with the panel when step
                    // 4.a widens it and keeps 10-pixel margins.
                    messageBox._belowMemo = messageBox.AddMoreInfoMemoEdit(aMoreInfoText, new Point(10, 10));                                        
                    // The details panel is the memo height plus 10 pixels above and below, so
                    // between 120 and 220 pixels.
                    messageBox._pnlMoreInfo.Height = messageBox._belowMemo.Height + 20;
                    messageBox._belowMemo.Width = messageBox._pnlMoreInfo.Width - 20;
                    messageBox._belowMemo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    
                }

                // 3.c. adjust width of modal box depending on content and selected buttons
                width += iconWidth;
                // Example: 250 pixels of content plus 52 of icon makes 302, which beats a
                // 160-pixel button row; with the 20-pixel margin _pnlAll becomes 322 wide.
                if (width < buttonWidth)
                {
                    width = buttonWidth;
                }
                
                // ensure minimum width
                if (width < 100)
                {
                    // 100 pixels is the narrowest content width allowed, whatever the texts and
                    // buttons need.
                    width = 100;
                }

                // 4. resize window
                messageBox._pnlAll.ClientSize = new Size(
                    // additional 20 px horizontal space as margin
                    20 + width, 
                    // icon or text with max height must fully displayed and additional 
                    // vertical space for buttons must be ensured (margins already calculated by
                    // complete height calculation)
                    actualHeight + messageBox._pnlButtons.Height);

                // 4.a adjust moreInfoPanel style
                if (hasMoreInfo)
                {                    
                  // Placed directly under _pnlAll and given its width; it stays hidden until More
                  // Info is clicked, which extends the form by its height.
                  messageBox._pnlMoreInfo.Location = new Point(0, messageBox._pnlAll.Height);
                  messageBox._pnlMoreInfo.Width = messageBox._pnlAll.Width;
                }

                // 5. layout buttons
                // due to concernings of the framework it is not simply doable without
                // changing designer code: enforce correct layout of _pnlButtons child controls.
                PositionalizeButtons(messageBox._pnlButtons, hasMoreInfo);

                // 6. reset AdvancedMessageBox ClientSize
                messageBox.ClientSize = messageBox._pnlAll.Size;
                
                // 7. Show dialog modally.
                DialogResult result = messageBox.ShowDialog(aOwner);

                // 8. set output parameters
                aCheckEditValue = messageBox.CheckEditValueGet();
                // Both outputs are read inside the using block, before Dispose. With no check box
                // the caller's flag is overwritten with false, and with no drop-down
                // aSelectedValue becomes null.
                aSelectedValue = messageBox.ComboBoxValueGet();

                // 9. Return the result of the dialog (which button was clicked).
                return result;
            }
        }

        #endregion public methods
    }
}
