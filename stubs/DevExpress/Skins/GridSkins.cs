// Stand-in for DevExpress.Skins.GridSkins (DevExpress WinForms): the grid part of a skin.
namespace DevExpress.Skins
{
  public class GridSkins
  {
    public const string SkinPlusMinus = "PlusMinus";

    public static Skin GetSkin(ISkinProvider aProvider) => SkinManager.GetSkin(aProvider?.SkinName);
  }
}
