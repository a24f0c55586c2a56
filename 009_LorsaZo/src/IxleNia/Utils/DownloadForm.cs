/*
 * Displays progress for a run of downloads that the calling code drives step by step. The caller
 * sets TotalBytes once and CurrentBytesTotal for each file, then calls DownloadStart,
 * CurrentProgressReset and repeated ProgressReport, and logs outcomes through the status methods.
 * Cancel sets an auto-reset event, exposed as WHCancel, which Wait and DownloadComplete poll once
 * a second. Between polls they pump messages with Application.DoEvents so that the click can be
 * handled. Closing the form zeroes the counters and bars.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace IxleNia.Utils
{
	public class DownloadForm : Form
	{
		private long _bytesProcessed;
		private long _currentBytes;
		private string _currentFileName;
		/// <summary>
		/// Auto-reset, so one Cancel click releases a single wait, whether in Wait, in
		/// DownloadComplete or in a caller waiting on WHCancel; a signal consumed in one place is
		/// not seen by the others.
		/// </summary>
		private AutoResetEvent _waitForCancel = new AutoResetEvent(false);
		private long _totalBytesProcessed;
		private long _totalBytes;
		private static readonly Color _normal = Color.Black;
		private static readonly Color _warning = Color.Red;
		private IContainer components;
		private ProgressBar _pbCurrent;
		private Label _lblTop;
		private ProgressBar _pbTotal;
		private Label _lblCurrentProgress;
		private Label _lblTotalProgress;
		private Button _btnCancel;
		private Panel _pnlCurrentProgress;
		private Label _lblCurrent;
		private Panel _pnlTotalProgress;
		private Label _lblTotal;
		private TextBox _tbDownloadStatus;
		private Label _lblWait;

		public DownloadForm()
		{
			InitializeComponent();
			_lblTop.Text = "Loading components. Please, wait...";
			_tbDownloadStatus.Text = string.Empty;
			_currentFileName = string.Empty;
			_lblWait.Text = string.Empty;
		}

		private string GetCurrentProgressString(long aCurrent, long aTotal)
		{
			// Integer division truncates to whole kilobytes; for example, 1500 bytes shows as 1
			// KB.
			return string.Format("Downloaded: {0} KB of {1} KB", aCurrent / 1024, aTotal / 1024);
		}

		private string GetProgressPercentString(int aPercent)
		{
			return string.Format("Completed: {0}%", aPercent);
		}

		private string GetTryAgainString(string aFileName, int aTime)
		{
			return string.Format(
				"Download of {0} failed. Retrying in {1} seconds...",
				aFileName,
				aTime);
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs aEventArgs)
		{
			base.OnClosing(aEventArgs);

			// Zeroing here lets a reused instance start a new run from empty counters and bars.
			_totalBytesProcessed = 0;
			_totalBytes = 0;
			_bytesProcessed = 0;
			_currentBytes = 0;
			_pbCurrent.Value = _pbCurrent.Minimum;
			_pbTotal.Value = _pbTotal.Minimum;
		}

		public void CurrentProgressReset(long aBytesToRead)
		{
			_bytesProcessed = 0;
			_pbCurrent.Value = _pbCurrent.Minimum;
			string strCurrentProgress = string.Format("{0}, {1}",
			                                          GetCurrentProgressString(0, aBytesToRead),
			                                          GetProgressPercentString(_pbCurrent.Minimum));
			_lblCurrent.Text = strCurrentProgress;
		}

		/// <summary>
		/// Relabels Cancel as OK and blocks until it is clicked, since that click signals the same
		/// event.
		/// </summary>
		public void DownloadComplete()
		{
			_btnCancel.Text = "OK";
			Application.DoEvents();
			bool res = _waitForCancel.WaitOne(1000, false);
			while (!res)
			{
				Application.DoEvents();
				res = _waitForCancel.WaitOne(1000, false);
			}
		}

		public void DownloadStart(string aCurrentFileName)
		{
			_tbDownloadStatus.AppendText(string.Format("{0} ..... Started \r\n", aCurrentFileName));
			_currentFileName = aCurrentFileName;
		}

		public void DownloadStatusErrorSet(int aTryNo, string aLastExceptionMessage)
		{
			_tbDownloadStatus.AppendText(
				string.Format("{0} ..... Attempt {1} error : \r\n {2} \r\n", _currentFileName, aTryNo, aLastExceptionMessage));
		}

		public void DownloadStatusOkSet()
		{
			_tbDownloadStatus.AppendText(string.Format("{0} ..... Ok \r\n", _currentFileName));
		}

		public void ProgressReport(long aBytesRead)
		{
			_totalBytesProcessed += aBytesRead;
			_bytesProcessed += aBytesRead;
			// Scales bytes to the bar's range; with 50000 of 200000 bytes and the default Maximum
			// of 100, 0.25 * 100 gives 25. The clamp below handles reports that run past the
			// announced size.
			int updatedCurrent = (int)Math.Round((float)_bytesProcessed / (float)_currentBytes * _pbCurrent.Maximum);
			
			if (updatedCurrent > _pbCurrent.Maximum) updatedCurrent = _pbCurrent.Maximum;
			
			_pbCurrent.Value = updatedCurrent;
			
			// Uses the same scaling over the running total, which CurrentProgressReset leaves
			// alone; only the per-file count restarts for each file.
			int updatedTotal = (int)Math.Round((float)_totalBytesProcessed / (float)_totalBytes * _pbTotal.Maximum);
			
			if (updatedTotal > _pbTotal.Maximum) updatedTotal = _pbTotal.Maximum;
			
			_pbTotal.Value = updatedTotal;
			
			string strCurrentProgress = string.Format("{0}, {1}",
			                                          GetCurrentProgressString(_bytesProcessed, _currentBytes),
			                                          GetProgressPercentString(_pbCurrent.Value));
			
			string strTotalProgress = string.Format("{0}, {1}",
				GetCurrentProgressString(_totalBytesProcessed, _totalBytes),
				GetProgressPercentString(_pbTotal.Value));
			_lblCurrent.Text = strCurrentProgress;
			_lblTotal.Text = strTotalProgress;
		}

		/// <summary>
		/// Counts down five seconds in one-second steps and refreshes the retry label each step; at
		/// time 2000 it shows 3 seconds. It returns false as soon as Cancel signals, leaving the
		/// label in place. It returns true after the full wait, clearing the label.
		/// </summary>
		public bool Wait(string aFileName)
		{
			int time = 0;
			while (time < 5000)
			{
				_lblWait.Text = GetTryAgainString(aFileName,(5000-time)/1000);
				_lblWait.ForeColor = _warning;
				Application.DoEvents();
				bool captured = _waitForCancel.WaitOne(1000, false);
				if (captured)
					return false;
				else
					time += 1000;
			}
			_lblWait.Text = string.Empty;
			_lblTop.ForeColor = _normal;
			return true;
		}

		public long CurrentBytesTotal
		{
			get { return _currentBytes; }
			set { _currentBytes = value; }
		}

		public long TotalBytes
		{
			get { return _totalBytes; }
			set { _totalBytes = value; }
		}
		
		public WaitHandle WHCancel
		{
			get { return _waitForCancel; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this._pbCurrent = new System.Windows.Forms.ProgressBar();
			this._lblTop = new System.Windows.Forms.Label();
			this._pbTotal = new System.Windows.Forms.ProgressBar();
			this._lblCurrentProgress = new System.Windows.Forms.Label();
			this._lblTotalProgress = new System.Windows.Forms.Label();
			this._btnCancel = new System.Windows.Forms.Button();
			this._pnlCurrentProgress = new System.Windows.Forms.Panel();
			this._lblCurrent = new System.Windows.Forms.Label();
			this._pnlTotalProgress = new System.Windows.Forms.Panel();
			this._lblTotal = new System.Windows.Forms.Label();
			this._tbDownloadStatus = new System.Windows.Forms.TextBox();
			this._lblWait = new System.Windows.Forms.Label();
			this._pnlCurrentProgress.SuspendLayout();
			this._pnlTotalProgress.SuspendLayout();
			this.SuspendLayout();
			// 
			// _pbCurrent
			// 
			this._pbCurrent.Location = new System.Drawing.Point(18, 68);
			this._pbCurrent.Name = "_pbCurrent";
			this._pbCurrent.Size = new System.Drawing.Size(439, 23);
			this._pbCurrent.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this._pbCurrent.TabIndex = 0;
			// 
			// _lblTop
			// 
			this._lblTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._lblTop.Location = new System.Drawing.Point(18, 13);
			this._lblTop.Name = "_lblTop";
			this._lblTop.Size = new System.Drawing.Size(439, 29);
			this._lblTop.TabIndex = 2;
			this._lblTop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _pbTotal
			// 
			this._pbTotal.Location = new System.Drawing.Point(18, 262);
			this._pbTotal.Name = "_pbTotal";
			this._pbTotal.Size = new System.Drawing.Size(439, 23);
			this._pbTotal.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this._pbTotal.TabIndex = 3;
			// 
			// _lblCurrentProgress
			// 
			this._lblCurrentProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._lblCurrentProgress.Location = new System.Drawing.Point(15, 42);
			this._lblCurrentProgress.Name = "_lblCurrentProgress";
			this._lblCurrentProgress.Size = new System.Drawing.Size(442, 23);
			this._lblCurrentProgress.TabIndex = 4;
			this._lblCurrentProgress.Text = "Current Progress";
			this._lblCurrentProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lblTotalProgress
			// 
			this._lblTotalProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._lblTotalProgress.Location = new System.Drawing.Point(15, 236);
			this._lblTotalProgress.Name = "_lblTotalProgress";
			this._lblTotalProgress.Size = new System.Drawing.Size(442, 23);
			this._lblTotalProgress.TabIndex = 5;
			this._lblTotalProgress.Text = "Total Progress";
			this._lblTotalProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _btnCancel
			// 
			this._btnCancel.Location = new System.Drawing.Point(382, 314);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 23);
			this._btnCancel.TabIndex = 6;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.UseVisualStyleBackColor = true;
			this._btnCancel.Click += delegate
				{
					_waitForCancel.Set();
				};
			// 
			// _pnlCurrentProgress
			// 
			this._pnlCurrentProgress.Controls.Add(this._lblCurrent);
			this._pnlCurrentProgress.Location = new System.Drawing.Point(18, 97);
			this._pnlCurrentProgress.Name = "_pnlCurrentProgress";
			this._pnlCurrentProgress.Size = new System.Drawing.Size(439, 20);
			this._pnlCurrentProgress.TabIndex = 8;
			// 
			// _lblCurrent
			// 
			this._lblCurrent.BackColor = System.Drawing.Color.Transparent;
			this._lblCurrent.Dock = System.Windows.Forms.DockStyle.Top;
			this._lblCurrent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._lblCurrent.Location = new System.Drawing.Point(0, 0);
			this._lblCurrent.Name = "_lblCurrent";
			this._lblCurrent.Size = new System.Drawing.Size(439, 20);
			this._lblCurrent.TabIndex = 2;
			this._lblCurrent.Text = "Downloaded: 1 of 555 KB";
			// 
			// _pnlTotalProgress
			// 
			this._pnlTotalProgress.Controls.Add(this._lblTotal);
			this._pnlTotalProgress.Location = new System.Drawing.Point(18, 291);
			this._pnlTotalProgress.Name = "_pnlTotalProgress";
			this._pnlTotalProgress.Size = new System.Drawing.Size(439, 20);
			this._pnlTotalProgress.TabIndex = 9;
			// 
			// _lblTotal
			// 
			this._lblTotal.BackColor = System.Drawing.Color.Transparent;
			this._lblTotal.Dock = System.Windows.Forms.DockStyle.Top;
			this._lblTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._lblTotal.Location = new System.Drawing.Point(0, 0);
			this._lblTotal.Name = "_lblTotal";
			this._lblTotal.Size = new System.Drawing.Size(439, 20);
			this._lblTotal.TabIndex = 2;
			this._lblTotal.Text = "Downloaded: 1 of 555 KB";
			// 
			// _tbDownloadStatus
			// 
			this._tbDownloadStatus.Location = new System.Drawing.Point(18, 120);
			this._tbDownloadStatus.Multiline = true;
			this._tbDownloadStatus.Name = "_tbDownloadStatus";
			this._tbDownloadStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._tbDownloadStatus.Size = new System.Drawing.Size(439, 84);
			this._tbDownloadStatus.TabIndex = 10;
			// 
			// _lblWait
			// 
			this._lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this._lblWait.Location = new System.Drawing.Point(18, 207);
			this._lblWait.Name = "_lblWait";
			this._lblWait.Size = new System.Drawing.Size(439, 29);
			this._lblWait.TabIndex = 11;
			this._lblWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DownloadForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(469, 357);
			this.ControlBox = false;
			this.Controls.Add(this._lblWait);
			this.Controls.Add(this._tbDownloadStatus);
			this.Controls.Add(this._pnlTotalProgress);
			this.Controls.Add(this._pnlCurrentProgress);
			this.Controls.Add(this._btnCancel);
			this.Controls.Add(this._lblTotalProgress);
			this.Controls.Add(this._lblCurrentProgress);
			this.Controls.Add(this._pbTotal);
			this.Controls.Add(this._lblTop);
			this.Controls.Add(this._pbCurrent);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DownloadForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this._pnlCurrentProgress.ResumeLayout(false);
			this._pnlTotalProgress.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
