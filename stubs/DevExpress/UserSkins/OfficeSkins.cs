// Stand-in for DevExpress.UserSkins.OfficeSkins (DevExpress WinForms): registers the Office skin names.
namespace DevExpress.UserSkins
{
  public class OfficeSkins
  {
    public static void Register() => DevExpress.Skins.SkinManager.SkinsRegister("Office 2007 Blue", "Office 2007 Black", "Office 2007 Silver");
  }
}
