using System.Windows.Forms;
using DevExpress.XtraEditors;
using FormsFramework.Windows.Forms.Editors;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>The file picker's and the file saver's buttons open their file dialogs; cancelling one keeps the path already in the box.</summary>
  public class FilePickerTests
  {
    [Fact]
    public void ButtonClick_DialogCancelled_KeepsThePath()
    {
      string vPath = System.IO.Path.GetTempFileName();
      foreach (ButtonEdit vEditor in new ButtonEdit[] { new FilePicker { Text = vPath }, new FileSaver { Text = vPath } })
        using (vEditor)
        {
          using (Ui.When<Form>(f => f.DialogResult = DialogResult.Cancel))
            vEditor.PerformClick(vEditor.Properties.Buttons[0]);
          Assert.Equal(vPath, vEditor.Text);
        }
      System.IO.File.Delete(vPath);
    }
  }
}
