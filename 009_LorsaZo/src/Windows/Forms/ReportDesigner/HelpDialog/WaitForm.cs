/*
 * Shows a countdown message that finishes by itself after a given number of seconds unless the
 * user cancels. ShowDialog stores the wait time, starts a one-second timer and shows the form
 * modally. Each tick lowers the displayed count until the count is used up; then the result
 * becomes OK. The timer closes the form when no wait event exists, or sets the event when
 * PanelDialogShow is pumping messages. The panel path instead moves the form's controls onto a
 * panel over the owner's top-level control, dimmed by a full-size transparent backdrop, and puts
 * them back afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using FormsFramework;
using FormsFramework.Windows.Forms;
using FrameworkBase.Utils;

namespace LorsaZo.Windows.Forms.ReportDesigner.HelpDialog
{
    /// <summary>
    /// Form zobrazujici odpocet po zadany cas
    /// </summary>
    public class WaitForm : AdvancedForm
    {
        /// <summary>
        /// Fill-docked backdrop laid over the owner's top-level control while the panel version is
        /// shown.
        /// </summary>
        private readonly TransparentPanel PanelBackGround;

        /// <summary>
        /// Non-null only while PanelDialogShow is waiting; the timer tick checks it to decide
        /// between Close() and Set().
        /// </summary>
        private AutoResetEvent wait;
        /// <summary>
        /// Seconds elapsed so far; ShowDialog resets it to 0 afterwards so the form can be shown
        /// again.
        /// </summary>
        int _CurrentTime = 0;
        int _WaitTime = 0;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public WaitForm()
            : base()
        {
            InitializeComponent();
            PanelBackGround = new TransparentPanel();
            PanelBackGround.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Centres aDialog in aParent's client area, e.g. an 800-wide parent and a 300-wide panel
        /// give x = (800 - 300) / 2 = 250.
        /// </summary>
        private static void PanelDialogCenter(Control aParent, Control aDialog)
        {
            Rectangle lRect = aParent.ClientRectangle;
            int lWidth = lRect.Width;
            aDialog.Location = new Point((lWidth - aDialog.Width) / 2, (lRect.Height - aDialog.Height) / 2);
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift the indexes still to visit; this reverses the
        /// control order, and PanelControlsMoveBack reverses it again.
        /// </summary>
        private void PanelControlsMove(AdvancedPanel aContainerControls)
        {
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                Control lControl = this.Controls[i];
                Controls.RemoveAt(i);
                aContainerControls.Controls.Add(lControl);
            }
        }

        private void PanelControlsMoveBack(AdvancedPanel aContainerControls)
        {
            for (int i = aContainerControls.Controls.Count - 1; i >= 0; i--)
            {
                Control lControl = aContainerControls.Controls[i];
                aContainerControls.Controls.RemoveAt(i);
                this.Controls.Add(lControl);
            }
        }

        /// <summary>
        /// Blocks without a modal loop, pumping messages every 100 ms until the timer sets the wait
        /// event, then restores the controls and returns the DialogResult the tick set.
        /// </summary>
        private DialogResult PanelDialogShow(Control aOwner)
        {
            Control lMain = ControlMainGet(aOwner);
            lMain.Controls.Add(PanelBackGround);
            // The backdrop goes to the front first and the panel after it, so the panel sits above
            // the backdrop.
            PanelBackGround.BringToFront();

            AdvancedPanel lPanel = new AdvancedPanel();
            lPanel.Size = Size;
            lPanel.BorderStyle = AdvancedBorderStyle.Simple;
            PanelControlsMove(lPanel);
            lMain.Controls.Add(lPanel);
            PanelDialogCenter(lMain, lPanel);
            lPanel.BringToFront();

            wait = new AutoResetEvent(false);
            while (!wait.WaitOne(100, false))
            {
                Application.DoEvents();
            }
            // Cleared so that later ticks fall back to Close().
            wait = null;

            lMain.Controls.Remove(lPanel);
            lMain.Controls.Remove(PanelBackGround);
            PanelControlsMoveBack(lPanel);
            return DialogResult;
        }

        /// <summary>
        /// Metoda zobrazujici cekacku po zadany cas, pote ji zavre.
        /// </summary>
        /// <param name="aWaitTime">Odpocet v sekundach</param>
        /// <returns>Vysledek dialogu</returns>
        public DialogResult ShowDialog(Control aOwner, int aWaitTime)
        {
            _WaitTime = aWaitTime;
            // Shows the full wait time before the first tick. With aWaitTime 3 the label reads 3,
            // then 2, 1 and 0 on later ticks, and the tick after 0 ends the dialog with OK.
            _lblTime.Text = ResourceUtils.StringFormat(ResourceAssembly, "WaitForm_lblTime_Text", new object[] { _WaitTime });

            timer1.Enabled = true;
            // The Cancel button and Esc end this modal call with Cancel before the timer does.
            DialogResult lResult = base.ShowDialog(aOwner);
            timer1.Enabled = false;
            _CurrentTime = 0;
            
            return lResult;
        }

        /// <summary>
        /// Climbs Parent links recursively and returns the top-level control, or aControl itself
        /// when it has no parent.
        /// </summary>
        private static Control ControlMainGet(Control aControl)
        {
            if (aControl.Parent == null)
                return aControl;
            else
                return ControlMainGet(aControl.Parent);
        }

        private static bool ControlIsTypeOfForm(Control aControl)
        {
            return ControlMainGet(aControl) is Form;
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._lblTime = new FormsFramework.Windows.Forms.AdvancedLabel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this._btnCancel = new FormsFramework.Windows.Forms.AdvancedButton();
            this.SuspendLayout();
            // 
            // _lblTime
            // 
            this._lblTime.Cursor = System.Windows.Forms.Cursors.Default;
            this._lblTime.Location = new System.Drawing.Point(12, 9);
            this._lblTime.Name = "_lblTime";
            this._lblTime.Reference = null;
            this._lblTime.ResourceID = null;
            this._lblTime.Size = new System.Drawing.Size(269, 49);
            this._lblTime.TabIndex = 0;
            this._lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(
                (o, e) =>
                    {
                        if (_CurrentTime == _WaitTime)
                        {
                            timer1.Enabled = false;
                            this.DialogResult = DialogResult.OK;
                            if (wait == null)
                                Close();
                            else
                                wait.Set();
                        }
                        else
                        {
                            _lblTime.Text = ResourceUtils.StringFormat(ResourceAssembly, "WaitForm_lblTime_Text", new object[] { _WaitTime - ++_CurrentTime });
                            _lblTime.Refresh();
                        }
                    });
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Location = new System.Drawing.Point(209, 61);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.ResourceID = null;
            this._btnCancel.Size = new System.Drawing.Size(72, 23);
            this._btnCancel.TabIndex = 1;
            this._btnCancel.Text = "Cancel";
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this._btnCancel;
            this.ClientSize = new System.Drawing.Size(293, 96);
            this.ControlBox = false;
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._lblTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitForm";
            this.ResourceID = "WaitForm_FormCaption_Text";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private AdvancedLabel _lblTime;
        private System.Windows.Forms.Timer timer1;
        private AdvancedButton _btnCancel;

    }
}
