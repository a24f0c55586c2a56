// Stand-in for DevExpress.UserSkins.BonusSkins (DevExpress WinForms): registers the bonus skin names.
namespace DevExpress.UserSkins
{
  public class BonusSkins
  {
    public static void Register() => DevExpress.Skins.SkinManager.SkinsRegister("Coffee", "Liquid Sky", "London Liquid Sky", "Glass Oceans", "Stardust", "Money Twins", "Lilian", "The Asphalt World", "iMaginary", "Black", "Blue");
  }
}
