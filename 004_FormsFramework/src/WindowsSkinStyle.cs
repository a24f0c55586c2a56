namespace FormsFramework
{
  /// <summary>
  /// Стили оформления приложения платформенной коллекцией.
  /// </summary>
  public enum WindowsSkinStyle
  {
    /// <summary>
    /// Стиль Windows.
    /// </summary>
    Windows = 131,
    /// <summary>
    /// Стиль WindowsXP.
    /// </summary>
    WindowsXP,
  }
}
