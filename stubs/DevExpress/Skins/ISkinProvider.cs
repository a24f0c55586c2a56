// Stand-in for DevExpress.Skins.ISkinProvider (DevExpress WinForms).
namespace DevExpress.Skins
{
  public interface ISkinProvider
  {
    string SkinName { get; }
  }
}
