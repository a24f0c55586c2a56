// Stand-in for DevExpress.Data.DataController (DevExpress WinForms): the rows of a grid view's data source.
using System;
using System.Collections;
using System.ComponentModel;

namespace DevExpress.Data
{
  public class DataController
  {
    public event EventHandler Refreshed;

    /// <summary>The list the rows come from.</summary>
    public IList DataSource { get; set; }

    public int RowCount => DataSource?.Count ?? 0;

    public object GetRow(int aRowHandle) => aRowHandle >= 0 && aRowHandle < RowCount ? DataSource[aRowHandle] : null;

    /// <summary>The handle of the first row whose field holds the value, or -1.</summary>
    public int FindRowByValue(string aFieldName, object aValue)
    {
      for (int i = 0; i < RowCount; i++)
      {
        object lRow = DataSource[i];
        PropertyDescriptor lProperty = lRow == null ? null : TypeDescriptor.GetProperties(lRow)[aFieldName];
        if (lProperty != null && Equals(lProperty.GetValue(lRow), aValue)) return i;
      }
      return -1;
    }

    public void RaiseRefreshed() => Refreshed?.Invoke(this, EventArgs.Empty);
  }
}
