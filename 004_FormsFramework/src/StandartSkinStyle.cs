namespace FormsFramework
{
  /// <summary>
  /// Стили оформления приложения стандартной коллекцией.
  /// </summary>
  public enum StandartSkinStyle
  {
    /// <summary>
    /// Стиль Caramel.
    /// </summary>
    Caramel,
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
    Blue
  }
}
