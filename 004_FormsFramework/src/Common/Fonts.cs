namespace FormsFramework.Common
{
  using System.Collections;
  using System.Drawing;

  /// <summary>
  /// The installed font families, name to name and sorted, as a data source for font pickers.
  /// </summary>
  public class Fonts : SortedList
  {
    public Fonts()
    {
      foreach (FontFamily lFamily in FontFamily.Families)
        this[lFamily.Name] = lFamily.Name;
    }
  }
}
