/*
 * Shows AdvancedMessageBox twice through Ask, answering each box from a Ui.When timer while it is
 * modal. The same bool goes by ref to both calls, so the second call receives the tick the first
 * one wrote back.
 */
using System.Linq;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>The "don't ask again" box: ticked and answered the first time, the stored choice comes back ticked the second time.</summary>
  public class AdvancedMessageBoxTests
  {
    /// <summary>
    /// aSeen runs before anything is touched, so a caller reads the box as shown. The single check
    /// box is then toggled only when aTick is set, and the button whose DialogResult equals aPress
    /// is clicked.
    /// </summary>
    private static DialogResult Ask(ref bool aDontAsk, bool aTick, DialogResult aPress, System.Action<AdvancedMessageBox> aSeen)
    {
      using (Ui.When<AdvancedMessageBox>(b =>
      {
        aSeen(b);
        if (aTick) Ui.Find<AdvancedCheckEdit>(b).Single().Toggle();
        Ui.Find<AdvancedButton>(b).Single(x => x.DialogResult == aPress).PerformClick();
      }))
        return AdvancedMessageBox.Show(null, new[] { "Overwrite the file?", null, null, "Don't ask again" }, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, ref aDontAsk);
    }

    [Fact]
    public void Show_WithDontAskAgain_ReturnsTheTickAndShowsTheStoredChoiceNextTime()
    {
      bool vDontAsk = false, vShownTicked = false;
      string vCaption = null;
      Assert.Equal(DialogResult.Yes, Ask(ref vDontAsk, true, DialogResult.Yes, b => vCaption = b.Text));
      Assert.True(vDontAsk);
      Assert.Equal("Question", vCaption);

      Assert.Equal(DialogResult.No, Ask(ref vDontAsk, false, DialogResult.No, b => vShownTicked = Ui.Find<AdvancedCheckEdit>(b).Single().Checked));
      Assert.True(vShownTicked && vDontAsk);
    }
  }
}
