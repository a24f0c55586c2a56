using System.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>The file saver's button opens the save dialog; cancelling it keeps the path already in the box.</summary>
  public class FileSaverTests
  {
    [Fact]
    public void ButtonClick_DialogCancelled_KeepsThePath()
    {
      string vPath = System.IO.Path.GetTempFileName();
      using (var vSaver = new FileSaver { Text = vPath })
      {
        using (Ui.When<Form>(f => f.DialogResult = DialogResult.Cancel))
          vSaver.PerformClick(vSaver.Properties.Buttons[0]);
        Assert.Equal(vPath, vSaver.Text);
      }
      System.IO.File.Delete(vPath);
    }
  }
}
