namespace FormsFramework
{
  /// <summary>
  /// Стили оформления приложения бонусной коллекцией.
  /// </summary>
  public enum BonusSkinStyle
  {
    /// <summary>
    /// Стиль BonusSkins Coffee.
    /// </summary>
    Coffee = 64,

    /// <summary>
    /// Стиль BonusSkins LiquidSky.
    /// </summary>
    LiquidSky,

    /// <summary>
    /// Стиль BonusSkins LondonLiquidSky.
    /// </summary>
    LondonLiquidSky,

    /// <summary>
    /// Стиль BonusSkins GlassOceans.
    /// </summary>
    GlassOceans,

    /// <summary>
    /// Стиль BonusSkins Stardust.
    /// </summary>
    Stardust,
  }
}
