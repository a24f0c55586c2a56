// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress WinForms), built on System.Windows.Forms.Form.
using System;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
  public class XtraForm : Form
  {
    private UserLookAndFeel fLookAndFeel;

    public XtraForm() { Appearance.Changed += AppearanceChanged; }

    public AppearanceObject Appearance { get; } = new AppearanceObject();
    public UserLookAndFeel LookAndFeel => fLookAndFeel ?? (fLookAndFeel = new UserLookAndFeel(this));

    private void AppearanceChanged(object aSender, EventArgs aArgs)
    {
      if (Appearance.Options.UseBackColor) BackColor = Appearance.BackColor;
      if (Appearance.Options.UseForeColor) ForeColor = Appearance.ForeColor;
      if (Appearance.Options.UseFont) Font = Appearance.Font;
    }
  }
}
