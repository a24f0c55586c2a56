using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using FormsFramework.Common.Actions;
using FormsFramework.Windows.Forms;
using Xunit;

namespace FormsFramework.Tests
{
  /// <summary>One action bound to a bar item and a button: Enabled and Visible reach both, a click on either runs the listener.</summary>
  public class ActionTests
  {
    /// <summary>
    /// Records every key that ActionPerform receives, so the test can count clicks that reached the
    /// listener.
    /// </summary>
    private class ListenerForm : AdvancedForm, IActionListener
    {
      public readonly List<object> Performed = new List<object>();
      public ListenerForm() { Actions = new ActionCollection(this); }
      public ActionCollection Actions { get; }
      public bool ReadOnly { get { return false; } }
      public object ActionPerform(object aKey, object aState) { Performed.Add(aKey); return null; }
    }

    [Fact]
    public void Action_KeepsBarItemAndButtonInStep_AndRunsTheListener()
    {
      using (var vForm = new ListenerForm())
      using (var vManager = new BarManager())
      {
        var vItem = new BarButtonItem { Caption = "Refresh" };
        var vBar = new Bar();
        vManager.Bars.Add(vBar);
        vBar.AddItem(vItem);
        vManager.Form = vForm;
        var vButton = new AdvancedButton { Text = "Refresh" };
        vForm.Controls.Add(vButton);
        // Both actions share the key "Refresh", so one Enable or Visible call by that key reaches
        // the bar item and the button alike.
        vForm.Actions.Add(new Action("Refresh", new ActionItemBarItem(vItem)));
        vForm.Actions.Add(new Action("Refresh", new ActionItemAdvancedButton(vButton)));
        vForm.Show();
        // The bar item is looked up below as a ToolStrip item on the form, so the form is shown
        // and its messages pumped first.
        Application.DoEvents();
        ToolStripItem vToolItem = Ui.Find<ToolStrip>(vForm).SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Refresh");

        vForm.Actions.Enable("Refresh", false);
        vForm.Actions.Visible("Refresh", false);
        Assert.False(vItem.Enabled || vToolItem.Enabled || vButton.Enabled || vButton.Visible);
        Assert.Equal(BarItemVisibility.Never, vItem.Visibility);
        // Clicks on a disabled and hidden item or button must not reach the listener.
        vToolItem.PerformClick();
        vButton.PerformClick();
        Assert.Empty(vForm.Performed);

        vForm.Actions.Enable("Refresh", true);
        vForm.Actions.Visible("Refresh", true);
        Assert.True(vItem.Enabled && vToolItem.Enabled && vButton.Enabled && vButton.Visible);
        Assert.Equal(BarItemVisibility.Always, vItem.Visibility);
        vToolItem.PerformClick();
        vButton.PerformClick();
        // One entry per click, in click order.
        Assert.Equal(new object[] { "Refresh", "Refresh" }, vForm.Performed);
      }
    }
  }
}
