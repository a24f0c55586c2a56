// Stand-in for DevExpress.LookAndFeel.UserLookAndFeel (DevExpress WinForms): holds a control's style and skin name, or follows the default one.
using System;
using DevExpress.Skins;

namespace DevExpress.LookAndFeel
{
  /// <summary>
  /// Keeps a style and skin name for each owner and defers to the shared Default while
  /// UseDefaultLookAndFeel holds. Its Painter is one shared set whatever the style, whereas
  /// DevExpress picks painters by the active style.
  /// </summary>
  public class UserLookAndFeel : ISkinProvider
  {
    private static UserLookAndFeel sDefault;
    private static readonly LookAndFeelPainters sPainters = new LookAndFeelPainters();
    private LookAndFeelStyle fStyle = LookAndFeelStyle.Skin;
    private string fSkinName = "Caramel";
    private bool fUseDefault = true, fUseWindowsXPTheme;

    public UserLookAndFeel(object aOwner) { Owner = aOwner; }

    public static UserLookAndFeel Default => sDefault ?? (sDefault = new UserLookAndFeel(null) { fUseDefault = false });

    public event EventHandler StyleChanged;

    public object Owner { get; }
    public LookAndFeelPainters Painter => sPainters;
    public LookAndFeelStyle Style { get => fStyle; set { fStyle = value; if (this != Default) fUseDefault = false; OnStyleChanged(); } }
    public string SkinName { get => fSkinName; set { fSkinName = value; OnStyleChanged(); } }
    public bool UseDefaultLookAndFeel { get => fUseDefault; set { fUseDefault = value; OnStyleChanged(); } }
    public bool UseWindowsXPTheme { get => fUseWindowsXPTheme; set { fUseWindowsXPTheme = value; OnStyleChanged(); } }

    public ActiveLookAndFeelStyle ActiveStyle
    {
      get
      {
        if (fUseDefault && this != Default) return Default.ActiveStyle;
        if (fUseWindowsXPTheme) return ActiveLookAndFeelStyle.WindowsXP;
        return (ActiveLookAndFeelStyle)Enum.Parse(typeof(ActiveLookAndFeelStyle), fStyle.ToString());
      }
    }

    public string ActiveSkinName => fUseDefault && this != Default ? Default.ActiveSkinName : fSkinName;

    public void SetSkinStyle(string aSkinName) { fSkinName = aSkinName; fUseWindowsXPTheme = false; Style = LookAndFeelStyle.Skin; }
    public void SetFlatStyle() { fUseWindowsXPTheme = false; Style = LookAndFeelStyle.Flat; }
    public void SetUltraFlatStyle() { fUseWindowsXPTheme = false; Style = LookAndFeelStyle.UltraFlat; }
    public void SetStyle3D() { fUseWindowsXPTheme = false; Style = LookAndFeelStyle.Style3D; }
    public void SetOffice2003Style() { fUseWindowsXPTheme = false; Style = LookAndFeelStyle.Office2003; }
    public void SetWindowsXPStyle() { fUseWindowsXPTheme = true; Style = LookAndFeelStyle.Flat; }

    protected internal void OnStyleChanged() => StyleChanged?.Invoke(this, EventArgs.Empty);
  }
}
