using System;
using Microsoft.Win32;

abstract partial class LicenseStorageBase
{
  /// <summary>
  /// Where a value is read and written: the plain key or its hidden twin, in HKCU or HKLM.
  /// The modes share numbers by position (0 plain, 1 hidden), so a value cast from 0 or 1 works for both hives.
  /// </summary>
  protected enum StorageMode
  {
    CUDefault = 0,
    CUHide1 = 1,
    LMDefault = 0,
    LMHide1 = 1,
  }

  /// <summary>
  /// Creates the key in HKCU, with its hidden twin, and stores the value in both, so that either mode reads it.
  /// </summary>
  protected static bool StoreUserGuid(string aKeyHive, string aValName, Guid aGuid)
  {
    try
    {
      foreach (string vKeyHive in new string[] { aKeyHive, KeyHiveToCU(aKeyHive) })
      {
        using (var rk = Registry.CurrentUser.CreateSubKey(vKeyHive))
        {
          rk.SetValue(aValName, aGuid);
        }
      }
      return true;
    }
    catch
    {
      return false;
    }
  }

  /// <summary>
  /// Creates the key in HKLM, with its hidden twin, and stores the value in both, so that either mode reads it.
  /// </summary>
  protected static bool StoreMachineGuid(string aKeyHive, string aValName, Guid aGuid)
  {
    try
    {
      foreach (string vKeyHive in new string[] { aKeyHive, KeyHiveToLM(aKeyHive) })
      {
        using (var rk = Registry.LocalMachine.CreateSubKey(vKeyHive))
        {
          rk.SetValue(aValName, aGuid);
        }
      }
      return true;
    }
    catch
    {
      return false;
    }
  }
}
