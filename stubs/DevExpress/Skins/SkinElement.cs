// Stand-in for DevExpress.Skins.SkinElement (DevExpress WinForms): one named part of a skin.
namespace DevExpress.Skins
{
  public class SkinElement
  {
    public SkinElement(string aName) { ElementName = aName; }

    public string ElementName { get; }
    public SkinImage Image { get; } = new SkinImage();
  }
}
