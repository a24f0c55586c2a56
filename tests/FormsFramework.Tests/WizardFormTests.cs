/*
 * Builds a wizard of three TestPages chained 1, 2, 3 through ID and PageNext, and clicks the
 * form's buttons. Each check tells which page is current by whether that page has a Parent. The
 * middle page refuses while Accept is false, so Next leaves the wizard on it until the flag is
 * set.
 */
using System.Linq;
using System.Windows.Forms;
using FormsFramework.Windows.Forms.Wizards;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>
  /// A wizard goes Next, Back and Finish through its pages; a page whose AcceptProcess refuses keeps the wizard on it.
  /// </summary>
  public class WizardFormTests
  {
    public class TestState : WizardStateBase { }

    private class TestPage : WizardPage
    {
      private readonly int mId, mNext;
      public bool Accept = true;
      public TestPage(int aId, int aNext) { mId = aId; mNext = aNext; }
      protected override int ID { get { return mId; } }
      protected override int PageNext { get { return mNext; } }
      protected override string PageTitle { get { return "Page " + mId; } }
      protected override string PageDescription { get { return string.Empty; } }
      /// <summary>
      /// Both the base check and the Accept flag must pass, so clearing Accept alone keeps the
      /// wizard on this page.
      /// </summary>
      protected override bool AcceptProcess() { return base.AcceptProcess() && Accept; }
    }

    private static void Press(IButtonControl aButton)
    {
      aButton.PerformClick();
      // DoEvents lets the page switch started by the click run before the caller inspects Parent.
      Application.DoEvents();
    }

    private static Button BackButton(Form aForm)
    {
      // Back is the first button, found depth-first in the _pnlButtons panel, that is neither the
      // accept button nor the cancel button.
      return ButtonsGet(aForm.Controls.Find("_pnlButtons", true)[0]).First(b => b != aForm.AcceptButton && b != aForm.CancelButton);
    }

    private static System.Collections.Generic.IEnumerable<Button> ButtonsGet(Control aControl)
    {
      foreach (Control vChild in aControl.Controls)
      {
        if (vChild is Button) yield return (Button)vChild;
        foreach (var vButton in ButtonsGet(vChild)) yield return vButton;
      }
    }

    [Fact]
    public void Wizard_GoesNextBackAndFinish_AndStaysWhenAPageRefuses()
    {
      var vStart = new TestPage(1, 2);
      var vMiddle = new TestPage(2, 3) { Accept = false };
      var vFinish = new TestPage(3, 0);
      using (var vForm = new WizardForm(null, "Wizard", null, typeof(TestState)))
      {
        vForm.PageAdd(vStart, PageType.ptStart);
        vForm.PageAdd(vMiddle, PageType.ptNormal);
        vForm.PageAdd(vFinish, PageType.ptFinish);
        vForm.Show();
        Application.DoEvents();
        Assert.NotNull(vStart.Parent);

        Press(vForm.AcceptButton);
        Assert.NotNull(vMiddle.Parent);
        Assert.Null(vStart.Parent);

        Press(vForm.AcceptButton);
        Assert.NotNull(vMiddle.Parent);

        Press(BackButton(vForm));
        Assert.NotNull(vStart.Parent);

        // Next from the start page leads back to the still refusing middle page; only after Accept
        // is set does Next reach the finish page.
        Press(vForm.AcceptButton);
        vMiddle.Accept = true;
        Press(vForm.AcceptButton);
        Assert.NotNull(vFinish.Parent);

        Press(vForm.AcceptButton);
        Assert.Equal(DialogResult.OK, vForm.DialogResult);
        Assert.False(vForm.Visible);
      }
    }
  }
}
