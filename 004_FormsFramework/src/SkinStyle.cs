namespace FormsFramework
{
  /// <summary>
  /// Стили оформления приложения.
  /// </summary>
  public enum SkinStyle
  {
    /// <summary>
    /// Стиль Caramel.
    /// </summary>
    Caramel           = 0,
    /// <summary>
    /// Стиль MoneyTwins.
    /// </summary>
    MoneyTwins,
    /// <summary>
    /// Стиль Lilian.
    /// </summary>
    Lilian,
    /// <summary>
    /// Стиль TheAsphaltWorld.
    /// </summary>
    TheAsphaltWorld,
    /// <summary>
    /// Стиль iMaginary.
    /// </summary>
    iMaginary,
    /// <summary>
    /// Стиль Black.
    /// </summary>
    Black,
    /// <summary>
    /// Стиль Blue.
    /// </summary>
    Blue,
    /// <summary>
    /// Стиль BonusSkins Coffee.
    /// </summary>
    Coffee            = 64,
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
    /// <summary>
    /// Стиль Office2007 Blue.
    /// </summary>
    Office2007Blue    = 96,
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
    Office2000        = 128,
    /// <summary>
    /// Стиль Office2003.
    /// </summary>
    Office2003,
    /// <summary>
    /// Стиль OfficeXP.
    /// </summary>
    OfficeXP,
    /// <summary>
    /// Стиль Windows.
    /// </summary>
    Windows           = 131,
    /// <summary>
    /// Стиль WindowsXP.
    /// </summary>
    WindowsXP,
  }
}
