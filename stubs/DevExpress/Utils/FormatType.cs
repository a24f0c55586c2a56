// Stand-in for DevExpress.Utils.FormatType (DevExpress WinForms): how FormatInfo formats a value.
namespace DevExpress.Utils
{
  public enum FormatType { None, Numeric, DateTime, Custom }
}
