// Stand-in for DevExpress.Skins.Skin (DevExpress WinForms): a named set of skin elements.
using System.Collections.Generic;

namespace DevExpress.Skins
{
  public class Skin
  {
    private readonly Dictionary<string, SkinElement> fElements = new Dictionary<string, SkinElement>();

    public Skin(string aName) { Name = aName; }

    public string Name { get; }

    public SkinElement this[string aName]
    {
      get
      {
        if (!fElements.TryGetValue(aName, out SkinElement lElement)) fElements[aName] = lElement = new SkinElement(aName);
        return lElement;
      }
    }
  }
}
