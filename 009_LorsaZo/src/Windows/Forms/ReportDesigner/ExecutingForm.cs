/*
 * Shows a modal progress dialog while another thread does work, and closes itself with OK once the
 * caller's wait handle becomes signalled. ShowDialog stores that handle and starts a one-second
 * timer that polls it. Worker threads report progress through DownloadCallback, which marshals
 * onto the UI thread with Invoke. Before the form is visible, DownloadCallback only stores the
 * values, and OnShown replays them. Closing without OK signals CancelDownloadEvent so the worker
 * can stop.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading;

using LorsaZo;

using FormsFramework;
using FormsFramework.Windows.Forms;

using FrameworkBase.Utils;
using System.Web;

namespace LorsaZo.Windows.Forms.ReportDesigner {
	#region ExecutingForm - business class
	public class ExecutingForm : AdvancedForm {
		public ExecutingForm() {
			// Cancel is the default, so any close other than the timer's OK path counts as a
			// cancel.
			DialogResult= DialogResult.Cancel;
			mStartTime= DateTime.Now;

			// Invoke in DownloadCallback needs a window handle, so one is created here before the
			// form is shown.
			CreateHandle();

			this.InitializeComponent();

			mTransparentPanel= new TransparentPanel();
			mTransparentPanel.Dock= DockStyle.Fill;
		}

		private static void MakeCenter(Control rPanel, Control rChild) {
			Rectangle vPanelRect= rPanel.ClientRectangle;
			int vPanelWidth= vPanelRect.Width;

			rChild.Location= new Point((vPanelWidth-rChild.Width)/2, (vPanelRect.Height-rChild.Height)/2);
		}

		private void CopyControls(AdvancedPanel rPanel) {
			// Iterating backwards keeps indices valid while removing. It also reverses the order,
			// which CopyBackControls reverses again.
			for (int vIndex= Controls.Count-1; vIndex>=0; vIndex--) {
				Control vControl= this.Controls[vIndex];

				Controls.RemoveAt(vIndex);
				rPanel.Controls.Add(vControl);
			}
		}

		private void CopyBackControls(AdvancedPanel rPanel) {
			for (int vIndex= rPanel.Controls.Count-1; vIndex>=0; vIndex--) {
				Control vControl= rPanel.Controls[vIndex];

				rPanel.Controls.RemoveAt(vIndex);
				Controls.Add(vControl);
			}
		}
		
		/// <summary>
		/// A total of -1 means the size is unknown, so only the bytes read are shown. When the read
		/// count reaches the total, the form switches to a non-closable "please wait" state and
		/// restarts the elapsed timer.
		/// </summary>
		private void RefreshProgress(long aReadBytes, long aTotalBytes) {
			if (aReadBytes==0) {
				mTimeLabel.Visible= false;
				mTimeLabel.Refresh();

				if (aTotalBytes!=-1) {
					mProgressBar.Properties.Minimum= 0;
					// The cast assumes the total fits in an int.
					mProgressBar.Properties.Maximum= (int)aTotalBytes;
					mProgressBar.Visible= true;
					mProgressBar.Refresh();
				}
			}

			if (aTotalBytes==-1) {
				mLabel.Text= ResourceUtils.StringFormat(ResourceAssembly, "ExecutingForm_lblStatus_Text", new object[] { ByteStr(aReadBytes)});

				return;
			}
			else {
				String vTotalBytesStr= ByteStr(aTotalBytes);

				// Percentage example: 512 of 2048 bytes gives 25.0.
				Text= ResourceUtils.StringFormat(ResourceAssembly, "ExecutingForm_FormCaption_PorcessingData_Text", new object[] {Math.Round(aReadBytes*100.0/aTotalBytes, 1), vTotalBytesStr});
				mProgressBar.Position= (int)aReadBytes;
				mLabel.Text= ResourceUtils.StringFormat(ResourceAssembly, "ExecutingForm_lblStatus_Text2", new object[] { ByteStr(aReadBytes), vTotalBytesStr});
			}

			if (aReadBytes==aTotalBytes) {
				ResourceID= "ExecutingForm_FormCaption_PleaseWait_Text";
				mLabel.ResourceID= "ExecutingForm_lblStatus_Text3";
				// Elapsed time is counted from the end of the transfer, not from construction.
				mStartTime= DateTime.Now;
				mButton.Visible= false;
				mTimeLabel.ResourceID= "ExecutingForm_lblText_Text2";
				mTimeLabel.Visible= true;
				mProgressBar.Visible= false;
				ControlBox= false;
				mCanClose= false;
			}

			Refresh();
			// Pumps messages so the updates paint while the caller keeps the UI thread busy.
			Application.DoEvents();
		}

		private void ExecutingForm_Closed(object sender, EventArgs e) {
			if (DialogResult==DialogResult.OK) {
				return;
			}

			// Any non-OK close tells the worker to abandon the download.
			mCancelDownload.Set();
		}

		private void ExecutingForm_Closing(object sender, CancelEventArgs e) {e.Cancel = !mCanClose;}

		private void mButton_Click(object sender, EventArgs e) {
			mTimer.Enabled= false;
			// Releases the PopupCore wait loop when the form is embedded rather than shown
			// modally.
			if (mWaitHandle!=null) {
				mWaitHandle.Set();
			}

			Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.mLabel = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.mTimeLabel = new FormsFramework.Windows.Forms.AdvancedLabel();
			this.mButton = new FormsFramework.Windows.Forms.AdvancedButton();
			this.mTimer = new System.Windows.Forms.Timer(this.components);
			this.mProgressBar = new DevExpress.XtraEditors.ProgressBarControl();
			((System.ComponentModel.ISupportInitialize)(this.mProgressBar.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// mLabel
			// 
			this.mLabel.Location = new System.Drawing.Point(12, 12);
			this.mLabel.Name = "_lblStatus";
			this.mLabel.Size = new System.Drawing.Size(268, 23);
			this.mLabel.TabIndex = 0;
			this.mLabel.ResourceID = "ExecutingForm_lblExecutingRequest_Text";
			// 
			// mTimeLabel
			// 
			this.mTimeLabel.Location = new System.Drawing.Point(12, 36);
			this.mTimeLabel.Name = "_lblTime";
			this.mTimeLabel.Size = new System.Drawing.Size(268, 23);
			this.mTimeLabel.TabIndex = 1;
			this.mTimeLabel.ResourceID = "ExecutingForm_lblTimeElapsed_Text";
			// 
			// mButton
			// 
			this.mButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mButton.Location = new System.Drawing.Point(200, 68);
			this.mButton.Name = "_btnCancel";
			this.mButton.TabIndex = 2;
			this.mButton.ResourceID = "ExecutingForm_btnCancel";
			this.mButton.Click += new System.EventHandler(this.mButton_Click);
			// 
			// mTimer
			// 
			this.mTimer.Enabled = false;
			this.mTimer.Interval = 1000;
			this.mTimer.Tick += new System.EventHandler(this.mTimer_Tick);
			// 
			// mProgressBar
			// 
			this.mProgressBar.Location = new System.Drawing.Point(12, 36);
			this.mProgressBar.Name = "_pbProgress";
			this.mProgressBar.Size = new System.Drawing.Size(268, 23);
			this.mProgressBar.TabIndex = 3;
			this.mProgressBar.TabStop = false;
			this.mProgressBar.Visible = false;
			this.mProgressBar.Properties.ShowTitle = true;
			this.mProgressBar.Properties.DisplayFormat.FormatString = "{0:#.#\\%}";
			this.mProgressBar.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.mProgressBar.Properties.PercentView = true;
			this.mProgressBar.Properties.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Broken;
			// 
			// ExecutingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.mButton;
			this.ClientSize = new System.Drawing.Size(292, 103);
			this.Controls.Add(this.mProgressBar);
			this.Controls.Add(this.mButton);
			this.Controls.Add(this.mTimeLabel);
			this.Controls.Add(this.mLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExecutingForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResourceID = "ExecutingForm_FormCaption_Text";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ExecutingForm_Closing);
			this.Closed += new System.EventHandler(this.ExecutingForm_Closed);
			((System.ComponentModel.ISupportInitialize)(this.mProgressBar.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		public DialogResult ShowDialog(Control aOwner, WaitHandle aSyncRoot) {return ShowDialog(aOwner, aSyncRoot, true);}

		/// <summary>
		/// aSyncRoot must become signalled to end the dialog with OK. When aCanClose is false, the
		/// user has no button or control box.
		/// </summary>
		public DialogResult ShowDialog(Control aOwner, WaitHandle aSyncRoot, bool aCanClose) {
			mSyncRoot= aSyncRoot;

			mTimer.Enabled= true;

			mButton.Visible= aCanClose;
			mCanClose= aCanClose;
			ControlBox= aCanClose;

			return base.ShowDialog(aOwner);
		}

		public WaitHandle CancelDownloadEvent {get {return mCancelDownload;}}

		private static Control GetTopControl(Control rControl) {
			if (rControl.Parent==null) {
				return rControl;
			}

			return GetTopControl(rControl.Parent);
		}

		private static bool ContainsForm(Control rControl) {return GetTopControl(rControl) is Form;}

		/// <summary>
		/// Embeds the form's controls in a centred panel on the topmost ancestor, covered by a
		/// transparent panel. It then pumps messages every 100 ms until mWaitHandle is set, and
		/// finally moves the controls back.
		/// </summary>
		private DialogResult PopupCore(Control aParent) {
			Control vTopMostControl= GetTopControl(aParent);
			Control.ControlCollection vCollection= vTopMostControl.Controls;

			vCollection.Add(mTransparentPanel);
			mTransparentPanel.BringToFront();

			AdvancedPanel vMainPanel= new AdvancedPanel();

			vMainPanel.Size= ClientSize;
			vMainPanel.BorderStyle= AdvancedBorderStyle.Style3D;
			CopyControls(vMainPanel);

			vTopMostControl.Controls.Add(vMainPanel);
			MakeCenter(vTopMostControl, vMainPanel);
			vMainPanel.BringToFront();

			RefreshPendingProgress();

			// Setting mFinished lets DownloadCallback invoke updates even though this form is not
			// visible.
			mFinished= true;
			mWaitHandle= new AutoResetEvent(false);

			while (!mWaitHandle.WaitOne(100, false)) {Application.DoEvents();}

			mFinished= false;
			mWaitHandle= null;

			vTopMostControl.Controls.Remove(vMainPanel);
			vTopMostControl.Controls.Remove(mTransparentPanel);
			CopyBackControls(vMainPanel);

			return DialogResult;
		}

		/// <summary>
		/// Example: 1,572,864 bytes exceeds 1,048,576 and gives "1.50 MB". 1,500 bytes uses integer
		/// division and gives "1 KB".
		/// </summary>
		private string ByteStr(long aBytes) {
			NumberFormatInfo vProvider= new NumberFormatInfo();

			vProvider.NumberDecimalDigits= 2;

			if (aBytes>1073741824) {
				return String.Format(vProvider, "{0:F} GB", aBytes/1073741824.0);
			}

			if (aBytes>1048576) {
				return String.Format(vProvider, "{0:F} MB", aBytes/1048576.0);
			} 
			
			return String.Format("{0} KB", aBytes/1024);
		}

		private void mTimer_Tick(object sender, EventArgs e) {
			// Polls without blocking. Once the signal is seen, closing is re-enabled so that
			// Closing does not veto the OK close.
			if (mSyncRoot.WaitOne(0, false)) {
				mTimer.Enabled= false;
				DialogResult= DialogResult.OK;
				if (mWaitHandle!=null) {
					mWaitHandle.Set();
				}
				mCanClose= true;

				Close();

				return;
			}

			if (mTimeLabel.Visible) {
				// Trims the fractional seconds, so "00:01:05.1234567" becomes "00:01:05".
				string vTimeStr= (DateTime.Now-mStartTime).ToString();
				int vIndex= vTimeStr.LastIndexOf('.');

				mTimeLabel.Text= ResourceUtils.StringFormat(ResourceAssembly, "ExecutingForm_lblTime_Text", new object[] {vIndex>0 ? vTimeStr.Substring(0, vIndex) : vTimeStr});
				mTimeLabel.Refresh();
			}
		}

		protected override void OnShown(EventArgs aEventArgs) {
			base.OnShown(aEventArgs);

			RefreshPendingProgress();
		}

		private void RefreshPendingProgress() {
			// Both fields stay -1 until DownloadCallback stores a report that arrived before the
			// form was shown.
			if (mBytesRead!=-1 || mByteCount!=-1) {
				RefreshProgress(mBytesRead, mByteCount);
			}
		}

		private delegate void HandleDownloadCallback(long aReadBytes, long aTotalBytes);

		public void DownloadCallback(long aReadBytes, long aTotalBytes) {
			// Only the latest report is kept while hidden. Earlier ones are overwritten.
			if (!Visible && !mFinished) {
				mBytesRead= aReadBytes;
				mByteCount= aTotalBytes;

				return;
			}

			Invoke(new HandleDownloadCallback(RefreshProgress), new object[] {aReadBytes, aTotalBytes});
		}

		#region Private members
		private readonly TransparentPanel mTransparentPanel;

		private AdvancedLabel mLabel, mTimeLabel;
		private AdvancedButton mButton;
		private System.Windows.Forms.Timer mTimer;
		private IContainer components;
		private DateTime mStartTime;
		private bool mCanClose= true, mFinished;
		private DevExpress.XtraEditors.ProgressBarControl mProgressBar;

		private WaitHandle mSyncRoot;
		private readonly ManualResetEvent mCancelDownload= new ManualResetEvent(false);

		private long mBytesRead= -1, mByteCount= -1;
		private AutoResetEvent mWaitHandle;
		#endregion
	}
	#endregion
}
