// Stand-in for DevExpress.Utils.FormatInfo (DevExpress WinForms): a format string, kind and provider that format a value.
using System;

namespace DevExpress.Utils
{
  public class FormatInfo
  {
    public string FormatString { get; set; } = string.Empty;
    public FormatType FormatType { get; set; }
    public IFormatProvider Format { get; set; }

    public void Assign(FormatInfo aInfo)
    {
      FormatString = aInfo.FormatString;
      FormatType = aInfo.FormatType;
      Format = aInfo.Format;
    }

    public string GetDisplayText(object aValue)
    {
      if (aValue == null || aValue == DBNull.Value) return string.Empty;
      if (FormatType == FormatType.None || (string.IsNullOrEmpty(FormatString) && Format == null)) return aValue.ToString();
      return string.Format(Format, string.IsNullOrEmpty(FormatString) ? "{0}" : "{0:" + FormatString + "}", aValue);
    }
  }
}
