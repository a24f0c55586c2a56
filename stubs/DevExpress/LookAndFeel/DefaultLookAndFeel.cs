// Stand-in for DevExpress.LookAndFeel.DefaultLookAndFeel (DevExpress WinForms): a component giving access to the application-wide look and feel.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
  public class DefaultLookAndFeel : Component
  {
    public DefaultLookAndFeel() { }
    public DefaultLookAndFeel(IContainer aContainer) { aContainer?.Add(this); }

    public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
  }
}
