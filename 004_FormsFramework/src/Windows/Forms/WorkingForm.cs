/*
 * Shows a modal progress dialog while other threads do work, and closes it when a wait handle from
 * the caller is signalled. A ShowDialog overload queues a pool thread (m_ThreadProc or
 * WaitThreadProc) that blocks on that handle, then ends the animation worker and sets DialogResult
 * on the UI thread. TimeoutWait can end the dialog with Abort after a delay, and the OK/Cancel
 * button ends it by hand. While AutoProgress is on, a BackgroundWorkerEx steps the bar through
 * Invoke every 200 ms. OnClosing refuses to close until m_Finished is set, so each path that sets
 * DialogResult sets m_Finished first.
 */
#region Using System;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
#endregion
using FrameworkBase.Log;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.Editors;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Drawing;

namespace FormsFramework.Windows.Forms
{
  public partial class WorkingForm : AdvancedForm
  {
    #region Private Section

    /// <summary>
    /// Components are disposed only for an explicit Dispose call (aDisposing true), not from the
    /// finalizer.
    /// </summary>
    protected override void Dispose(bool aDisposing)
    {
      lock (m_Lock)
      {
        if (aDisposing && components != null)
          components.Dispose();
        base.Dispose(aDisposing);
      }
    }

    // Infrastructure
    private TransparentPanel m_pnlTransparentTop;

    // Configuration
    private bool m_CanCancel;
    /// <summary>
    /// OnClosing cancels any close while this is false.
    /// </summary>
    private bool m_Finished;
    /// <summary>
    /// When false, WaitThreadProc leaves the dialog open once the work is done and turns the button
    /// into OK.
    /// </summary>
    private bool m_CloseOnFinish;
    /// <summary>
    /// Chooses the button's outcome: true makes a click return OK, false aborts the wait thread and
    /// returns Cancel.
    /// </summary>
    private bool m_CloseOnCancel;
    /// <summary>
    /// Built once here and passed to Invoke on every animation tick.
    /// </summary>
    private MethodInvoker m_MethodUpdate;

    private void InitializeForm()
    {
      // The handle is created first, since the Invoke and BeginInvoke calls from the worker and
      // wait threads need one even before the dialog is shown.
      CreateHandle();

      InitializeComponent();
      // BuildForm replaces this default text whenever the label is the visible part.
      m_lblText.Text = ResourceUtils.StringGet("WorkingForm_defaultLabel", ResourceAssembly);

      m_MethodUpdate = m_UpdateDelegate;
      // Attached to a window only in ShowWithTransparentTop, where it fills the owner's top-level
      // control.
      m_pnlTransparentTop = new TransparentPanel();
      m_pnlTransparentTop.Dock = DockStyle.Fill;
    }

    /// <summary>
    /// Created for each showing when AutoProgress is on, and set to null by EndBackgroundWorker.
    /// </summary>
    private BackgroundWorkerEx m_BackgroundWorker;
    /// <summary>
    /// Exists only while ShowWithTransparentTop pumps messages; the close paths set it when not
    /// null and otherwise just set DialogResult.
    /// </summary>
    private AutoResetEvent m_CloseEvent;
    private bool m_InvertProgress;
    /// <summary>
    /// Pool thread running TimeoutWait; the button aborts it so a late timeout cannot change the
    /// result.
    /// </summary>
    private Thread m_TimeoutThread;
    private bool m_TimeoutThreadWasAborted;
    private bool m_ShowOKCancel;
    /// <summary>
    /// Stored by the wait thread itself so the button can abort it.
    /// </summary>
    private Thread m_WaitThread;
    /// <summary>
    /// Handshake: ShowDialog blocks on it until WaitThreadProc has stored m_WaitThread.
    /// </summary>
    private AutoResetEvent m_WorkingFormFinishedSleepEvent;
    private bool m_ShowMemo;
    /// <summary>
    /// Tick of the bar animation and of the message-pump poll in ShowWithTransparentTop.
    /// </summary>
    private static readonly TimeSpan m_cAnimationUpdateInterval = TimeSpan.FromMilliseconds(200);
    private bool m_AutoProgress = true;
    public MethodInvoker EventShown;
    /// <summary>
    /// Shared by Dispose, m_ThreadProc and WaitThreadProc.
    /// </summary>
    private readonly object m_Lock = new object();

    private void CreateBackgroundWorker()
    {
      // The worker is passed to m_Process so the loop can check IsCancelling.
      m_BackgroundWorker = new BackgroundWorkerEx(m_Process, true);
    }

    private void EndBackgroundWorker()
    {
      // Abort background worker if it is still running.
      // For instance this might happen if some background process had immediately show modal message box.
      if (m_BackgroundWorker != null)
        m_BackgroundWorker.Abort();
      // Clearing the field makes later calls from OnClosing, the button or the wait threads do
      // nothing.
      m_BackgroundWorker = null;
    }

    private static void CenterControl(Control aParent, Control aControl)
    {
      Rectangle lParentSize = aParent.ClientRectangle;
      int lParentWidth = lParentSize.Width;

      Control lBarBuff = aControl;

      // Example: a parent client area of 800×600 and a 244×204 control give location (278, 198).
      aControl.Location = new Point((lParentWidth - lBarBuff.Width) / 2, (lParentSize.Height - aControl.Height) /2);
    }


    private void BuildForm(string aLabelText)
    {
      // Example with designer sizes: label 30, memo panel 70, progress panel 20 and button panel
      // 30 sum to 150; without the memo its 70 comes off, without buttons 30 more, leaving 50,
      // then 5 + 5 of padding and the border are added.
      int lHeightFree = 0;
      foreach (Control lControl in m_pnlMain.Controls)
        lHeightFree += lControl.ClientSize.Height;

      // Label and memo take each other's place, so only one of their heights is kept.
      lHeightFree -= m_ShowMemo ? m_lblText.ClientSize.Height : m_pnlMemo.ClientSize.Height;

      // When buttons are shown, the button is set back to Cancel, since ToOKButton may have turned
      // it into OK during an earlier showing.
      if (!m_ShowOKCancel)
        lHeightFree -= m_pnlButton.ClientSize.Height;
      else
        m_btnOkCancel.ResourceID = "WorkingForm_btnCancel";

      m_pnlButton.Visible = m_ShowOKCancel;
      m_btnOkCancel.Enabled = m_CanCancel;
      // Memo visibility becomes ShowMemo and label visibility its opposite; the text is applied
      // only when the label is the visible one.
      if ((m_lblText.Visible = !(m_pnlMemo.Visible = m_ShowMemo)) == true)
        m_lblText.Text = aLabelText;

      // Caption and border height, measured from the live form, so the new height leaves a client
      // area equal to the content.
      int lVerticalBorderSize = Height - ClientSize.Height;
      
      int lHeight = lVerticalBorderSize + lHeightFree + m_pnlMain.Padding.Top + m_pnlMain.Padding.Bottom;
      if (Height != lHeight)
      {
        Height = lHeight;
        m_pnlMain.Height = lHeight;
      }
    }

    private void m_UpdateDelegate()
    {
      // Steps one position per tick and wraps: with Minimum 0 and Maximum 20, position 20 goes
      // back to 0 (0 to 20 when inverted), so a full sweep takes 21 ticks of 200 ms.
      if (!m_InvertProgress)
          m_pb.Position = (m_pb.Position < m_pb.Properties.Maximum) ? m_pb.Position + 1 : m_pb.Properties.Minimum;
        else
          m_pb.Position = (m_pb.Position > m_pb.Properties.Minimum) ? m_pb.Position - 1 : m_pb.Properties.Maximum;
    }

    private void m_Process(BackgroundWorkerEx aWorker, DoWorkEventArgs aArguments)
    {
      while (!aWorker.IsCancelling)
      {
        if (CanInvoke)
          try
          {
            // The sleep comes first, so the first step shows one interval after start; Invoke runs
            // the step on the UI thread and blocks until it is done.
            Thread.Sleep(m_cAnimationUpdateInterval);
            Invoke(m_MethodUpdate);
          }
          catch (ObjectDisposedException)
          {
            // Swallow. this is usually caused by young background animation threads, 
            // when user quickly opens and closes this dialog.
          }
      }
    }

    /// <summary>
    /// Wait thread for ShowDialog(aOwner, aLabelText, aCloseEvent); aWaitHandle must be a
    /// WaitHandle. The close is posted with BeginInvoke, so this thread does not wait for the UI
    /// thread.
    /// </summary>
    private void m_ThreadProc(object aWaitHandle)
    {
      MethodInvoker lMethodClose = null;

      // Register this thread for abort after the main thread will finish
      m_WaitThread = Thread.CurrentThread;

      // Wait for close
      WaitHandle lEvent = (WaitHandle)aWaitHandle;
      // No timeout here: if the handle is never signalled, the thread waits until something aborts
      // it, such as the Cancel button.
      lEvent.WaitOne();

      // m_Lock is held while ending the worker and posting the close, and Dispose takes the same
      // lock, so disposal cannot interleave with this thread ending the worker and closing the form.
      lock (m_Lock)
      {
        // Abort background worker from another thread.
        // This frees background worker thread from doing anything when AC finished
        EndBackgroundWorker();

        // Close working form if started
        if (CanInvoke)
        {
          if (lMethodClose == null)
            lMethodClose = delegate
            {
              if (m_CloseEvent != null)
                m_CloseEvent.Set();
              m_Finished = true;
              DialogResult = DialogResult.OK;
            };
          BeginInvoke(lMethodClose);
        }
      }

    }

    /// <summary>
    /// Puts a zero-length selection after the last character and scrolls to it so appended text
    /// stays in view; the memo takes focus first when it can.
    /// </summary>
    private void ScrollTextToEnd()
    {
      m_Memo.SuspendLayout();
      if (!m_Memo.Focused)
      {
        if (m_Memo.CanFocus)
          m_Memo.Focus();
      }
      m_Memo.Select(m_Memo.Text.Length, 0);
      m_Memo.ScrollToCaret();
      m_Memo.ResumeLayout(false);
    }

    /// <summary>
    /// Instead of a modal form, shows m_pnlMain inside the owner's top-level control above the
    /// transparent panel, pumps messages until m_CloseEvent is set, then moves the panel back into
    /// this form.
    /// </summary>
    private DialogResult ShowWithTransparentTop(Control aOwner)
    {
      Control lBarParent = GetTopLevelControl(aOwner);
      lBarParent.SuspendLayout();

      // Plug in the transparent panel as first to the owner
      lBarParent.Controls.Add(m_pnlTransparentTop);
      m_pnlTransparentTop.BringToFront();

      // The panel must leave this form's Controls before the owner can take it.
      Controls.Remove(m_pnlMain);
      m_pnlMain.Dock = DockStyle.None;
      m_pnlMain.Size = ClientSize;
      m_pnlMain.BorderStyle = AdvancedBorderStyle.Simple;
      CenterControl(lBarParent, m_pnlMain);

      lBarParent.Controls.Add(m_pnlMain);
      // Brought to front after the transparent panel, so it lies above it.
      m_pnlMain.BringToFront();
      lBarParent.ResumeLayout();

      // Wait for m_CloseEvent.Set() to get called from thread

      m_CloseEvent = new AutoResetEvent(false);


      if (EventShown != null)
        EventShown();


            // DoEvents after each 200 ms wait keeps the owner painting and the button clickable;
            // only a close path calling Set ends the loop.
            while (!m_CloseEvent.WaitOne(m_cAnimationUpdateInterval, false))
      {
        Application.DoEvents();
        
          // Timeout -> exit this procedure and hope that we get Set() message
      }
      // Cleared so close paths that run afterwards no longer signal it.
      m_CloseEvent = null;

      lBarParent.SuspendLayout();
      lBarParent.Controls.Remove(m_pnlMain);
      lBarParent.Controls.Remove(m_pnlTransparentTop);
      
      Controls.Add(m_pnlMain);
      m_pnlMain.Dock = DockStyle.Fill;
      m_pnlMain.BorderStyle = AdvancedBorderStyle.Default;
      lBarParent.ResumeLayout();

      // Holds whatever the close path set: OK, Cancel or Abort.
      return DialogResult;
    }

    /// <summary>
    /// Wait thread of ShowDialog(aOwner, aSyncRoot, …): lets the caller go on once it is
    /// registered, waits for the worker's finished handle, ends the worker and then closes the
    /// form (or turns Cancel into OK when the form stays open).
    /// </summary>
    private void WaitThreadProc(object aSyncRoot)
    {
      lock (m_Lock)
      {
        // Register this thread for abort after the main thread will finish
        m_WaitThread = Thread.CurrentThread;
        // m_Lock is held from here until the close has run, so Dispose waits for this whole
        // section.
        m_WorkingFormFinishedSleepEvent.Set();

        ((WaitHandle)aSyncRoot).WaitOne();
        // The animation stops before the bar is completed or the form is closed.
        EndBackgroundWorker();

        // The work may end before the dialog is shown; wait until it can be closed.
        while (!CanInvoke && !m_Finished && !IsDisposed)
          Thread.Sleep(50);
        // Invoke rather than BeginInvoke, so the lock is held until the close or the switch to OK
        // has run on the UI thread.
        if (CanInvoke)
          Invoke((MethodInvoker)delegate
          {
            if (m_CloseOnFinish)
              WorkingFinished();
            else
            {
              // From now on a click returns OK instead of aborting this thread.
              m_CloseOnCancel = true;
              ToOKButton();
            }
          });
      }
    }

    /// <summary>
    /// aWakeUpDelay is the boxed millisecond count from ShowDialog, queued only when above 0.
    /// </summary>
    private void TimeoutWait(object aWakeUpDelay)
    {
      MethodInvoker lCancelWaiting = null;
      try
      {
        m_TimeoutThread = Thread.CurrentThread;
        
        Thread.Sleep((int)aWakeUpDelay);
        
        // The delegate marks the form finished and then closes it with Abort.
        if (!m_TimeoutThreadWasAborted)
        {
          if (lCancelWaiting == null)
            lCancelWaiting = delegate
            {
              if (m_CloseEvent != null)
                m_CloseEvent.Set();
              m_Finished = true;
              DialogResult = DialogResult.Abort;
            };
          Invoke(lCancelWaiting);
        }
      }
      catch (ThreadAbortException ex)
      {
        // Logged at Info because the button aborts this thread on purpose; the runtime rethrows
        // the abort when the catch block ends.
        Tracer.Write(TraceLevel.Info, "WorkingForm.TimeoutWait.catch.1", 
          string.Format("Thread '{0}' was aborted", Thread.CurrentThread.ManagedThreadId), ex);
      }
    }

    #region Auxlillary

    private static bool IsForm(Control control)
    {
      return GetTopLevelControl(control) is Form;
    }

    private static Control GetTopLevelControl(Control control)
    {
      // Recurses through Parent and returns the first control that has none, which is the control
      // itself when it has no parent.
      if (control.Parent == null)
        return control;
      return GetTopLevelControl(control.Parent);
    }

    #endregion

    #endregion

    #region Protected Section

    protected override void OnClosing(CancelEventArgs aEventArgs)
    // This event handler is necessary to recognize, 
    // if the user attempts to close the dialog in the middle 
    // of a progress process
    {
      // Closes asked for while work runs, such as Alt+F4, are cancelled.
      if (!m_Finished)
      {
        aEventArgs.Cancel = true;
      }
      else
      {
        EndBackgroundWorker();
        base.OnClosing(aEventArgs);
      }
    }

    protected override void OnShown(EventArgs aEventArgs)
    {
      base.OnShown(aEventArgs);

      if (EventShown != null)
      EventShown();

      // Text added before showing may be longer than the memo, so it is scrolled once visible.
      if (m_ShowMemo)
        ScrollTextToEnd();

    }
    #endregion

    #region Public Section

    public WorkingForm()
    {
      InitializeForm();
    }

    public void MemoHeightSet(int aNewHeight)
    {
      // Heights outside 70 to 700 inclusive are ignored without error.
      if(aNewHeight >=70 && aNewHeight <= 700)   
      m_pnlMemo.Height = aNewHeight;
    }

    public void MemoClear()
    {
      m_Memo.Text = string.Empty;

      ScrollTextToEnd();
    }

    public void MemoTextAdd(string aText)
    {
      Control lMemo = m_Memo;

      string lMemoText = lMemo.Text;

      lMemo.Text = lMemoText + aText;

      ScrollTextToEnd();
    }

    public void MemoLineAdd(string aLineText)
    {
      AdvancedMemoEdit lMemo = m_Memo;

      string lMemoText = lMemo.Text;

      // The line break goes in only when Lines is not empty, so the first line does not start
      // blank.
      lMemo.Text = lMemoText + ((m_Memo.Lines.Length > 0) ? Environment.NewLine : string.Empty) + aLineText;

      ScrollTextToEnd();
    }

    public void ProgressComplete()
    {
      AdvancedProgressBar lBar = m_pb;

      // Complete is the end the animation moves toward: Maximum normally, Minimum when inverted.
      lBar.Position = m_InvertProgress ? lBar.Properties.Minimum : lBar.Properties.Maximum;
    }

    public void ProgressReport(int aPercents)
    {
      AdvancedProgressBar lBar = m_pb;

      // Xtra progress bar has base at 0
      int MAX_PERCENTS = lBar.Properties.Maximum;

      int lValue = aPercents;

      // Integer arithmetic comes before the cast: with Maximum 20, 37 percent gives 740 / 100 = 7.
      // InvertProgress is not applied here.
      lBar.Position = (int)Math.Round((double)(MAX_PERCENTS * lValue / 100));
    }

    public void ProgressReset()
    {
      AdvancedProgressBar lBar = m_pb;

      // The starting end, opposite to ProgressComplete.
      lBar.Position = m_InvertProgress ? lBar.Properties.Maximum : lBar.Properties.Minimum;
    }

    /// <summary>
    /// On signal, m_ThreadProc closes with OK whatever CloseOnFinish says, and this overload has no
    /// timeout.
    /// </summary>
    public DialogResult ShowDialog(Control aOwner, string aLabelText, WaitHandle aCloseEvent)
    {
      // Start thread to wait for close
      WaitCallback lWaitCallback = m_ThreadProc;

      bool lStatus = ThreadPool.QueueUserWorkItem(lWaitCallback, aCloseEvent);

      // Ready to go
      if (m_AutoProgress)
        CreateBackgroundWorker();

      BuildForm(aLabelText);
      // Blocks in the modal loop until a close path sets DialogResult.
      return ShowDialog(aOwner);
    }

    public DialogResult ShowDialog(Control aOwner, object aSyncRoot)
    {
      // These overloads pass the current label text, true for close on finish and -1 for no
      // timeout.
      return ShowDialog(aOwner, aSyncRoot, m_lblText.Text, true, -1);
    }
    
    public DialogResult ShowDialog(Control aOwner, object aSyncRoot, int aMilliSecondsTimeout)
    {
      return ShowDialog(aOwner, aSyncRoot, m_lblText.Text, true, aMilliSecondsTimeout);
    }

    public DialogResult ShowDialog(Control aOwner, object aSyncRoot, bool aCloseOnFinish)
    {
      return ShowDialog(aOwner, aSyncRoot, m_lblText.Text, aCloseOnFinish, -1);
    }

    public DialogResult ShowDialog(Control aOwner, object aSyncRoot, string aLabelText)
    {
      return ShowDialog(aOwner, aSyncRoot, aLabelText, true, -1);
    }

    public DialogResult ShowDialog(Control aOwner, object aSyncRoot, string aLabelText, bool aCloseOnFinish)
    {
      return ShowDialog(aOwner, aSyncRoot, aLabelText, aCloseOnFinish, -1);
    }

    /// <summary>
    /// aSyncRoot must be a WaitHandle; WaitThreadProc casts it on the pool thread.
    /// </summary>
    public DialogResult ShowDialog(Control aOwner, object aSyncRoot, string aLabelText, bool aCloseOnFinish, int aMilliSecondsTimeout)
    {
      // Set up fields
      m_CloseOnCancel = false;
      m_TimeoutThreadWasAborted = false;
      m_CloseOnFinish = aCloseOnFinish;

      m_WaitThread = null;
      m_TimeoutThread = null;
      m_WorkingFormFinishedSleepEvent = new AutoResetEvent(false);

      // Start thread to wait for close
      ThreadPool.QueueUserWorkItem(WaitThreadProc, aSyncRoot);
      // Waits until WaitThreadProc has stored m_WaitThread, so the button can always abort it.
      m_WorkingFormFinishedSleepEvent.WaitOne();

      // Ready to go
      if (m_AutoProgress)
        CreateBackgroundWorker();

      BuildForm(aLabelText);

      // Zero or negative means no timeout thread.
      if (aMilliSecondsTimeout > 0)
        ThreadPool.QueueUserWorkItem(TimeoutWait, aMilliSecondsTimeout);

      return ShowDialog(aOwner);
    }

    #endregion

    #region Public Properties

    public bool AutoProgress
    {
      get { return m_AutoProgress; }
      set
      {
        m_AutoProgress = value;
        // The percent title shows only when the bar is driven by hand, not while it animates.
        m_pb.Properties.ShowTitle = !value;
      }
    }

    /// <summary>
    /// Read only by BuildForm, as the button's Enabled state, so changes apply at the next
    /// ShowDialog.
    /// </summary>
    public bool CanCancel
    {
      get{ return m_CanCancel; }
      set { m_CanCancel = value; }
    }

    /// <summary>
    /// ShowDialog overwrites this from its aCloseOnFinish argument.
    /// </summary>
    public bool CloseOnFinish
    {
      get { return m_CloseOnFinish; }
      set { m_CloseOnFinish = value; }
    }

    /// <summary>
    /// Sets the direction of the animation and which ends ProgressReset and ProgressComplete use.
    /// </summary>
    public bool InvertProgress
    {
      get { return m_InvertProgress; }
      set { m_InvertProgress = value; }
    }

    public string LabelText
    {
      get { return m_lblText.Text; }
      set
      {
        AdvancedLabel lLabel = m_lblText;
        string lLabelText = value;
        lLabel.Text = lLabelText;
      }
    }

    public string MemoText
    {
      get { return m_Memo.Text; }
      set
      {
        AdvancedMemoEdit lMemo = m_Memo;
        string lNewText = value;
        lMemo.Text = lNewText;
      }
    }

    /// <summary>
    /// Read by BuildForm, so changes apply at the next ShowDialog.
    /// </summary>
    public bool ShowOKCancel
    {
      get { return m_ShowOKCancel; }
      set { m_ShowOKCancel = value; }
    }

    /// <summary>
    /// Read by BuildForm to pick memo or label, so set it before ShowDialog.
    /// </summary>
    public bool ShowMemo
    {
      get { return m_ShowMemo; }
      set { m_ShowMemo = value; }
    }
    #endregion
    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      
      m_pb = new AdvancedProgressBar();
      m_pnlMemo = new AdvancedPanel();
      m_Memo = new FormsFramework.Windows.Forms.Editors.AdvancedMemoEdit();
      m_pnlButton = new AdvancedPanel();
      m_btnOkCancel = new AdvancedButton();
      m_pnlMain = new AdvancedPanel();
      m_lblText = new AdvancedLabel();
      AdvancedPanel lPanel = new AdvancedPanel();
      ((ISupportInitialize)(lPanel)).BeginInit();
      lPanel.SuspendLayout();
      ((ISupportInitialize)(m_pb.Properties)).BeginInit();
      ((ISupportInitialize)(m_pnlMemo)).BeginInit();
      this.m_pnlMemo.SuspendLayout();
      ((ISupportInitialize)(m_Memo.Properties)).BeginInit();
      ((ISupportInitialize)(m_pnlButton)).BeginInit();
      this.m_pnlButton.SuspendLayout();
      ((ISupportInitialize)(m_pnlMain)).BeginInit();
      this.m_pnlMain.SuspendLayout();
      this.SuspendLayout();
      // 
      // pnlProgressBar
      // 
      lPanel.Controls.Add(this.m_pb);
      lPanel.Dock = DockStyle.Top;
      lPanel.Location = new Point(5, 105);
      lPanel.Name = "pnlProgressBar";
      lPanel.Size = new Size(234, 20);
      lPanel.TabIndex = 6;
      // 
      // pb
      // 
      this.m_pb.Dock = DockStyle.Top;
      this.m_pb.Location = new Point(0, 0);
      this.m_pb.Margin = new Padding(0);
      this.m_pb.Name = "_pb";
      this.m_pb.Properties.Maximum = 20;
      this.m_pb.Properties.PercentView = true;
      this.m_pb.Properties.Step = 1;
      this.m_pb.Size = new Size(234, 20);
      this.m_pb.TabIndex = 5;
      // 
      // pnlMemo
      // 
      this.m_pnlMemo.Controls.Add(this.m_Memo);
      this.m_pnlMemo.Dock = DockStyle.Top;
      this.m_pnlMemo.Location = new Point(5, 35);
      this.m_pnlMemo.Margin = new Padding(0);
      this.m_pnlMemo.Name = "_pnlMemo";
      this.m_pnlMemo.Padding = new Padding(0, 0, 0, 10);
      this.m_pnlMemo.Size = new Size(234, 70);
      this.m_pnlMemo.TabIndex = 8;
      // 
      // memo
      // 
      this.m_Memo.Dock = DockStyle.Fill;
      this.m_Memo.EditValue = "";
      this.m_Memo.Location = new Point(0, 0);
      this.m_Memo.Name = "_memo";
      this.m_Memo.Properties.Appearance.BackColor = System.Drawing.Color.White;
      this.m_Memo.Properties.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
      this.m_Memo.Properties.Appearance.Options.UseBackColor = true;
      this.m_Memo.Properties.Appearance.Options.UseFont = true;
      this.m_Memo.Properties.MaxLength = 5000;
      this.m_Memo.Properties.ReadOnly = true;
      this.m_Memo.Size = new Size(234, 60);
      this.m_Memo.TabIndex = 1;
      // 
      // pnlButton
      // 
      this.m_pnlButton.Controls.Add(this.m_btnOkCancel);
      this.m_pnlButton.Dock = DockStyle.Top;
      this.m_pnlButton.Location = new Point(5, 125);
      this.m_pnlButton.Name = "_pnlButton";
      this.m_pnlButton.Padding = new Padding(0, 6, 0, 0);
      this.m_pnlButton.Size = new Size(234, 30);
      this.m_pnlButton.TabIndex = 7;
      // 
      // btnOkCancel
      // 
      this.m_btnOkCancel.Dock = DockStyle.Right;
      this.m_btnOkCancel.IsResourceIDCustom = false;
      this.m_btnOkCancel.Location = new Point(162, 6);
      this.m_btnOkCancel.Name = "_btnOkCancel";
      this.m_btnOkCancel.ResourceID = "WorkingForm_btnCancel";
      this.m_btnOkCancel.Size = new Size(72, 24);
      this.m_btnOkCancel.TabIndex = 1;
      this.m_btnOkCancel.Click += delegate
      {
        EndBackgroundWorker();
        if (m_TimeoutThread != null)
          AbortThread(m_TimeoutThread);
        if (!m_CloseOnCancel)
        {
          if(m_WaitThread != null)
          AbortThread(m_WaitThread);
          var mCloseEvent = m_CloseEvent;
          if (mCloseEvent != null)
            mCloseEvent.Set();
          m_Finished = true;
          DialogResult = DialogResult.Cancel;
        }
        else
        {
          var mCloseEvent = m_CloseEvent;
          if (mCloseEvent != null)
            mCloseEvent.Set();
          
          m_Finished = true;
          DialogResult = DialogResult.OK;
        }
      };
      // 
      // pnlMain
      // 
      this.m_pnlMain.Controls.Add(this.m_pnlButton);
      this.m_pnlMain.Controls.Add(lPanel);
      this.m_pnlMain.Controls.Add(this.m_pnlMemo);
      this.m_pnlMain.Controls.Add(this.m_lblText);
      this.m_pnlMain.Dock = DockStyle.Fill;
      this.m_pnlMain.Location = new Point(0, 0);
      this.m_pnlMain.Margin = new Padding(0);
      this.m_pnlMain.Name = "_pnlMain";
      this.m_pnlMain.Padding = new Padding(5);
      this.m_pnlMain.Size = new Size(244, 204);
      this.m_pnlMain.TabIndex = 4;
      // 
      // lblText
      // 
      this.m_lblText.Cursor = Cursors.Default;
      this.m_lblText.Dock = DockStyle.Top;
      this.m_lblText.IsResourceIDCustom = false;
      this.m_lblText.Location = new Point(5, 5);
      this.m_lblText.Name = "_lblText";
      this.m_lblText.Reference = null;
      this.m_lblText.ResourceID = null;
      this.m_lblText.Size = new Size(234, 30);
      this.m_lblText.TabIndex = 1;
      // 
      // WorkingForm
      // 
      this.ClientSize = new Size(244, 204);
      this.ControlBox = false;
      this.Controls.Add(this.m_pnlMain);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "WorkingForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = SizeGripStyle.Hide;
      this.StartPosition = FormStartPosition.CenterParent;
      ((ISupportInitialize)(lPanel)).EndInit();
      lPanel.ResumeLayout(false);
      ((ISupportInitialize)(m_pb.Properties)).EndInit();
      ((ISupportInitialize)(m_pnlMemo)).EndInit();
      this.m_pnlMemo.ResumeLayout(false);
      ((ISupportInitialize)(m_Memo.Properties)).EndInit();
      ((ISupportInitialize)(m_pnlButton)).EndInit();
      this.m_pnlButton.ResumeLayout(false);
      ((ISupportInitialize)(m_pnlMain)).EndInit();
      this.m_pnlMain.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    /// <summary>
    /// Aborts a thread that has started and not stopped, or one blocked in a wait, sleep or join;
    /// others are left alone.
    /// </summary>
    private void AbortThread(Thread aThread)
    {
      bool lIsAlive = (aThread.ThreadState & (System.Threading.ThreadState.Stopped | System.Threading.ThreadState.Unstarted)) == 0;
      bool lIsWaiting = (aThread.ThreadState & System.Threading.ThreadState.WaitSleepJoin) == System.Threading.ThreadState.WaitSleepJoin;
      if (lIsAlive || lIsWaiting)
      {
        try
        {
          aThread.Abort();
        }
        catch (Exception ex)
        {
          Tracer.Write(TraceLevel.Verbose, "WorkingForm.ThreadAbort", "Failed to abort a thread", ex);
          // It might happen if called several times from different sources (say, double click on the Close button)
          // Swallowing the error is safe.
        }
      }
    }

    /// <summary>
    /// Close path for finished work with CloseOnFinish: signals m_CloseEvent if it is pumping, and
    /// sets m_Finished before DialogResult so OnClosing lets the close through.
    /// </summary>
    private void WorkingFinished()
    {
      if (m_CloseEvent != null)
        m_CloseEvent.Set();

      m_Finished = true;
      DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Fills the bar and relabels the button, leaving the dialog open until it is clicked.
    /// </summary>
    private void ToOKButton()
    {
    ProgressComplete();
      m_btnOkCancel.ResourceID = "WorkingForm_btnOK";
    }


    #endregion
    #region Designer Fields

    private IContainer components;
    private AdvancedLabel m_lblText;
    AdvancedProgressBar m_pb;
    private AdvancedButton m_btnOkCancel;
    AdvancedPanel m_pnlMain;
    private AdvancedPanel m_pnlButton;
    private AdvancedMemoEdit m_Memo;
    private AdvancedPanel m_pnlMemo;
    #endregion
  }
}
