namespace FormsFramework
{
  /// <summary>
  /// Визуальный стиль границы.
  /// </summary>
  public enum AdvancedBorderStyle
  {
    /// <summary>
    /// Граница не рисуется.
    /// </summary>
    NoBorder = 0,
    /// <summary>
    /// Простая граница - тонкая граница.
    /// </summary>
    Simple,
    /// <summary>
    /// Плоская граница.
    /// </summary>
    Flat,
    /// <summary>
    /// Плоская подсвечиваемая граница.
    /// </summary>
    HotFlat,
    /// <summary>
    /// Ультра-плоская граница.
    /// </summary>
    UltraFlat,
    /// <summary>
    /// Объемная граница.
    /// </summary>
    Style3D,
    /// <summary>
    /// Офисная граница.
    /// </summary>
    Office2003,
    /// <summary>
    /// Стиль границы определяется состоянием.
    /// </summary>
    Default = 7
  };
}
