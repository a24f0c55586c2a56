using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FrameworkBase.Exceptions;
using FrameworkBase.Utils;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>
  /// AdvancedForm.ThreadExecute runs work on a BackgroundWorkerEx: it returns the result (at once, or after the wait
  /// dialog closed itself), rethrows the work's exception, and returns false when the user cancels in the wait dialog.
  /// </summary>
  public class ThreadExecuteTests
  {
    private class WorkForm : AdvancedForm
    {
      protected override TimeSpan AsyncWaitTime { get { return TimeSpan.FromMilliseconds(200); } }
      public bool Run(DoWorkEventHandlerEx aWork, object aArgument, out object aResult) { return ThreadExecute(aWork, aArgument, true, out aResult); }
    }

    [Fact]
    public void ThreadExecute_ReturnsResult_RethrowsException_AndCancels()
    {
      using (var vForm = new WorkForm())
      {
        vForm.Show();
        object vResult;
        Assert.True(vForm.Run((w, e) => e.Result = (int)e.Argument * 2, 21, out vResult));
        Assert.Equal(42, vResult);

        Assert.True(vForm.Run((w, e) => { Thread.Sleep(1000); e.Result = "late"; }, null, out vResult));
        Assert.Equal("late", vResult);

        var vError = Assert.Throws<ExceptionInAnotherThread>(() => vForm.Run((w, e) => { throw new InvalidOperationException("boom"); }, null, out vResult));
        Assert.Equal("boom", vError.InnerException.Message);

        bool vStopped = false;
        using (Ui.When<WorkingForm>(f => Ui.Find<AdvancedButton>(f).Single().PerformClick()))
          Assert.False(vForm.Run((w, e) => { while (!w.IsCancelling) Thread.Sleep(20); vStopped = true; e.Result = "never"; }, null, out vResult));
        Assert.Null(vResult);
        Thread.Sleep(200);
        Assert.True(vStopped);
      }
    }
  }
}
