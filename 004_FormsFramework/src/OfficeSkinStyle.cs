namespace FormsFramework
{
  /// <summary>
  /// Стили оформления приложения офисной коллекцией.
  /// </summary>
  public enum OfficeSkinStyle
  {
    /// <summary>
    /// Стиль Office2007 Blue.
    /// </summary>
    Office2007Blue      = 96,
    /// <summary>
    /// Стиль Office2007 Black.
    /// </summary>
    Office2007Black,
    /// <summary>
    /// Стиль Office2007 Silver.
    /// </summary>
    Office2007Silver,
    /// <summary>
    /// Стиль Office2000.
    /// </summary>
    Office2000      = 128,
    /// <summary>
    /// Стиль Office2003.
    /// </summary>
    Office2003,
    /// <summary>
    /// Стиль OfficeXP.
    /// </summary>
    OfficeXP
  }
}
