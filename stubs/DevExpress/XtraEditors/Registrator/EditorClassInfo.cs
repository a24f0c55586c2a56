// Stand-in for DevExpress.XtraEditors.Registrator.EditorClassInfo (DevExpress WinForms): ties an editor name to its editor, repository item and view info types.
using System;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.XtraEditors.Registrator
{
  public class EditorClassInfo
  {
    public EditorClassInfo(string aName, Type aEditorType, Type aRepositoryType, Type aViewInfoType)
      : this(aName, aEditorType, aRepositoryType, aViewInfoType, new BaseEditPainter(), true, EditImageIndexes.TextEdit, null) { }

    public EditorClassInfo(string aName, Type aEditorType, Type aRepositoryType, Type aViewInfoType, BaseEditPainter aPainter,
      bool aDesignTimeVisible, EditImageIndexes aImageIndex, Type aAccessibleType)
    {
      Name = aName; EditorType = aEditorType; RepositoryType = aRepositoryType; ViewInfoType = aViewInfoType;
      Painter = aPainter; DesignTimeVisible = aDesignTimeVisible; ImageIndex = aImageIndex; AccessibleType = aAccessibleType;
    }

    public string Name { get; }
    public Type EditorType { get; }
    public Type RepositoryType { get; }
    public Type ViewInfoType { get; }
    public BaseEditPainter Painter { get; }
    public bool DesignTimeVisible { get; }
    public EditImageIndexes ImageIndex { get; }
    public Type AccessibleType { get; }
  }
}
