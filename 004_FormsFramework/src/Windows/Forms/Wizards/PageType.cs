/*
 * Role of a wizard page: normal, start, finish or cancel page.
 */
namespace FormsFramework.Windows.Forms.Wizards
{
  public enum PageType
  {
    ptNormal,
    ptStart,
    ptFinish,
    ptCancel
  }
}
