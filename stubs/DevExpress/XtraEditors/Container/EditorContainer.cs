// Stand-in for DevExpress.XtraEditors.Container.EditorContainer (DevExpress WinForms): the base of controls that host in-place editors.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Container
{
  public class EditorContainer : Control, ISupportInitialize
  {
    public virtual void BeginInit() => SuspendLayout();
    public virtual void EndInit() => ResumeLayout();
  }
}
