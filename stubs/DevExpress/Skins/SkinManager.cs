// Stand-in for DevExpress.Skins.SkinManager (DevExpress WinForms): the registered skins.
using System.Collections.Generic;

namespace DevExpress.Skins
{
  /// <summary>
  /// Any name, null included, gets an empty skin here, unlike the skins DevExpress registers, which
  /// carry images.
  /// </summary>
  public class SkinManager
  {
    private static readonly Dictionary<string, Skin> sSkins = new Dictionary<string, Skin>();

    public static bool AllowFormSkins { get; private set; }

    public static void EnableFormSkins() => AllowFormSkins = true;

    internal static void SkinsRegister(params string[] aNames) { foreach (string lName in aNames) GetSkin(lName); }

    internal static Skin GetSkin(string aName)
    {
      string lName = aName ?? string.Empty;
      if (!sSkins.TryGetValue(lName, out Skin lSkin)) sSkins[lName] = lSkin = new Skin(lName);
      return lSkin;
    }
  }
}
