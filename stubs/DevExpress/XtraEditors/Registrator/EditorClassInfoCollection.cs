// Stand-in for DevExpress.XtraEditors.Registrator.EditorClassInfoCollection (DevExpress WinForms): registered editors by name.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Registrator
{
  public class EditorClassInfoCollection : Collection<EditorClassInfo>
  {
    public EditorClassInfo this[string aName]
    {
      get
      {
        foreach (EditorClassInfo lInfo in this) if (lInfo.Name == aName) return lInfo;
        return null;
      }
    }
  }
}
