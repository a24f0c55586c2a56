using System.Windows.Forms;
using FormsFramework.Windows.Forms.Editors;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>The file picker's button opens the file dialog; cancelling it keeps the path already in the box.</summary>
  public class FilePickerTests
  {
    [Fact]
    public void ButtonClick_DialogCancelled_KeepsThePath()
    {
      string vPath = System.IO.Path.GetTempFileName();
      using (var vPicker = new FilePicker { Text = vPath })
      {
        using (Ui.When<Form>(f => f.DialogResult = DialogResult.Cancel))
          vPicker.PerformClick(vPicker.Properties.Buttons[0]);
        Assert.Equal(vPath, vPicker.Text);
      }
      System.IO.File.Delete(vPath);
    }
  }
}
