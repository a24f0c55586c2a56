// Stand-in for DevExpress.Skins.SkinElementInfo (DevExpress WinForms): a skin element to draw.
using DevExpress.Utils.Drawing;

namespace DevExpress.Skins
{
  public class SkinElementInfo : ObjectInfoArgs
  {
    public SkinElementInfo(SkinElement aElement) { Element = aElement; }

    public SkinElement Element { get; }
  }
}
