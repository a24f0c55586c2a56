using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace FormsFramework.Tests
{
  /// <summary>Finds controls and answers modal dialogs the way a user would (also linked into InstallFramework.Tests).</summary>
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

    /// <summary>Until disposed, runs aAnswer once on every form of type T that shows (under a modal loop).</summary>
    public static Timer When<T>(Action<T> aAnswer) where T : Form
    {
      var vSeen = new HashSet<Form>();
      var vTimer = new Timer { Interval = 100 };
      vTimer.Tick += (s, e) => { foreach (T vForm in Application.OpenForms.OfType<T>().Where(f => f.Visible && vSeen.Add(f)).ToList()) aAnswer(vForm); };
      vTimer.Start();
      return vTimer;
    }
  }
}
