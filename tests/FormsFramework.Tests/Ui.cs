using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FrameworkBase.Business.Attributes;

[assembly: DefaultNamespace("FormsFramework.Tests")]

namespace FormsFramework.Tests
{
  /// <summary>Finds controls and answers modal dialogs the way a user would.</summary>
  internal static class Ui
  {
    public static IEnumerable<T> Find<T>(Control aParent) where T : Control
    {
      foreach (Control vChild in aParent.Controls)
      {
        if (vChild is T) yield return (T)vChild;
        foreach (T vFound in Find<T>(vChild)) yield return vFound;
      }
    }

    /// <summary>Once a form of type T is shown (under a modal loop), runs aAnswer on it.</summary>
    public static Timer When<T>(Action<T> aAnswer) where T : Form
    {
      var vTimer = new Timer { Interval = 100 };
      vTimer.Tick += (s, e) =>
      {
        T vForm = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
        if (vForm == null) return;
        vTimer.Stop();
        aAnswer(vForm);
      };
      vTimer.Start();
      return vTimer;
    }
  }
}
