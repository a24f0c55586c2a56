using System.Linq;
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>
  /// The "don't ask again" box: ticked and answered the first time, the stored choice comes back ticked the second time.
  /// </summary>
  public class AdvancedMessageBoxTests
  {
    private static DialogResult Ask(ref bool aDontAsk, bool aTick, DialogResult aPress, System.Action<AdvancedMessageBox> aSeen)
    {
      Ui.When<AdvancedMessageBox>(aBox =>
      {
        AdvancedCheckEdit vCheck = Ui.Find<AdvancedCheckEdit>(aBox).Single();
        aSeen(aBox);
        if (aTick) vCheck.Toggle();
        Ui.Find<AdvancedButton>(aBox).Single(b => b.DialogResult == aPress).PerformClick();
      });
      return AdvancedMessageBox.Show(null, new[] { "Overwrite the file?", null, null, "Don't ask again" }, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question, ref aDontAsk);
    }

    [Fact]
    public void Show_WithDontAskAgain_ReturnsTheTickAndShowsTheStoredChoiceNextTime()
    {
      bool vDontAsk = false;
      string vCaption = null;
      Assert.Equal(DialogResult.Yes, Ask(ref vDontAsk, true, DialogResult.Yes, b => vCaption = b.Text));
      Assert.True(vDontAsk);
      Assert.Equal("Question", vCaption);

      bool vShownTicked = false;
      Assert.Equal(DialogResult.No, Ask(ref vDontAsk, false, DialogResult.No, b => vShownTicked = Ui.Find<AdvancedCheckEdit>(b).Single().Checked));
      Assert.True(vShownTicked);
      Assert.True(vDontAsk);
    }
  }
}
