/*
 * Puts an OrderedSelectionFromListUC on a shown form, clicks its unselect-one and Down buttons,
 * and checks the keys that SelectionGet returns afterwards.
 */
using System.Windows.Forms;
using FormsFramework.Windows.Forms;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>An OrderedSelectionFromListUC removes a chosen item and leaves the order alone when Down finds no selection.</summary>
  public class OrderedSelectionFromListUCTests
  {
    [Fact]
    public void Down_AfterRemovingTheSelectedItem_KeepsTheOrder()
    {
      using (var vForm = new Form())
      {
        var vControl = new OrderedSelectionFromListUC();
        vForm.Controls.Add(vControl);
        vForm.Show();
        vControl.Initialize(new[] { "Alpha", "Beta", "Gamma" }, new[] { "a", "b", "c" }, new[] { "a", "b", "c" });
        Application.DoEvents();

        ((Button)vControl.Controls["_btnUnselectOne"]).PerformClick();
        ((Button)vControl.Controls["_btnDown"]).PerformClick();
        // Expecting b, c means the first item was removed, and Down, with nothing selected, left
        // the rest in place.
        Assert.Equal(new[] { "b", "c" }, vControl.SelectionGet());
      }
    }
  }
}
