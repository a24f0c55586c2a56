using System;

namespace InstallFramework.Utils
{
  /// <summary>
  /// SQL Server collation flags
  /// </summary>
  [Flags]
  public enum SQLCollation
  {
    /// Unknown.
    scUnknown = 0,
    /// Accent sensitive.
    scAccentSensitive = 1,
    /// Accent insensitive.
    scAccentInsensitive = 2,
    /// Case sensitive.
    scCaseSensitive = 4,
    /// Case insensitive.
    scCaseInsensitive = 8,
    /// Kana sensitive.
    scKanaSensitive = 16,
    /// Kana insensitive.
    scKanaInsensitive = 32,
    /// Width sensitive.
    scWidthSensitive = 64,
    /// Width insensitive.
    scWidthInsensitive = 128,
    /// Binary.
    scBinary = 256
  }

  /// <summary>
  /// SQL Server version
  /// </summary>
  public enum SQLVersion
  {
    /// Unknown.
    Unknown = 0,
    /// SQL Server 2000.
    SQL2000 = 1,
    /// SQL Server 2005.
    SQL2005 = 2,
    /// SQL Server 2008.
    SQL2008 = 3
  }
}
