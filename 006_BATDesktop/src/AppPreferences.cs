/*
 * Static wrapper over the BATDesktopRegSettings singleton. Its getters and setters work only on
 * the in-memory settings, SaveSettings writes them out, and ApplyDrillthroughMaxRows copies the
 * stored row limit into MideLia.
 */
using LorsaZo.Windows.Forms;
using BATDesktop.AppSettings;

public static class AppPreferences
{
  public static void ApplyDrillthroughMaxRows()
  {
    // Reads the stored value, so a value just passed to SetDrillthroughMaxRows takes effect here
    // even before SaveSettings is called.
    MideLia.DrillthroughMaxRows = GetDrillthroughMaxRows();
  }

  public static void SaveSettings()
  {
    BATDesktopRegSettings.Instance.Save();
  }

  public static bool GetAutoUpdates()
  {
    return BATDesktopRegSettings.Instance.AutoUpdates;
  }

  public static void SetAutoUpdates(bool value)
  {
    BATDesktopRegSettings.Instance.AutoUpdates = value;
  }

  public static int GetDrillthroughMaxRows()
  {
    return BATDesktopRegSettings.Instance.DrillThroughMaxRows;
  }

  public static void SetDrillthroughMaxRows(int value)
  {
    BATDesktopRegSettings.Instance.DrillThroughMaxRows = value;
  }
}
