namespace FormsFramework.Utils
{
  using System;
  using System.Windows.Forms;
  using FormsFramework.Common;
  using FormsFramework.Windows.Forms;
  using FrameworkBase.Utils;

  /// <summary>
  /// Helpers for windows that are not an AdvancedForm: translation of a control tree and the
  /// synchronous run of an action in a thread with the progress dialog.
  /// </summary>
  public static class FormUtils
  {
    /// <summary>
    /// Time the action may run before the progress dialog appears.
    /// </summary>
    private static readonly TimeSpan _AsyncWaitTime = TimeSpan.FromSeconds(1.0);

    /// <summary>
    /// Translates the control and all controls under it that are IMultiLanguage.
    /// </summary>
    public static void LanguageUpdate(Control aControl)
    {
      IMultiLanguage lMultiLanguage = aControl as IMultiLanguage;
      if (lMultiLanguage != null)
      {
        lMultiLanguage.LanguageUpdate();
      }
      foreach (Control lChild in aControl.Controls)
      {
        LanguageUpdate(lChild);
      }
      return;
    }

    /// <summary>
    /// Runs the action in a thread and waits for it; the progress dialog shows once the action
    /// runs longer than a second. Returns false when the user cancelled.
    /// </summary>
    public static bool ThreadExecute(Control aOwner, DoWorkEventHandlerEx aInvoker, WorkingProgressChangedEventHandler aWorkingProgressChangedEventHandler, object aArgument, bool aCanCancel, bool aAbortOnCancel, out object aResult)
    {
      aResult = null;
      WorkingForm lWorkingForm = null;
      Cursor lCursorPrevious = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      BackgroundWorkerEx lBackgroundWorker = new BackgroundWorkerEx(aInvoker, true, aArgument);
      if (aWorkingProgressChangedEventHandler != null)
      {
        lBackgroundWorker.EventProgressChanged += (e, m) =>
        {
          WorkingProgressChangedResult lResult = aWorkingProgressChangedEventHandler(m);
          if (lWorkingForm != null && lWorkingForm.CanInvoke)
          {
            lWorkingForm.Invoke((MethodInvoker)(() =>
            {
              if (lResult.ForceRefresh)
              {
                Application.DoEvents();
              }
              lWorkingForm.ProgressReport(lResult.ProgressPercentage);
              lWorkingForm.LabelText = lResult.Label;
            }));
          }
        };
      }
      if (!lBackgroundWorker.Join(_AsyncWaitTime))
      {
        using (lWorkingForm = new WorkingForm())
        {
          lWorkingForm.AutoProgress = aWorkingProgressChangedEventHandler == null;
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
      Cursor.Current = lCursorPrevious;
      lBackgroundWorker.Join();
      lBackgroundWorker.ExceptionThrowIfAny();
      aResult = lBackgroundWorker.Result;
      return true;
    }
  }
}
