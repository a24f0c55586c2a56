namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Варианты позиций указателя для графической подсказки.
  /// </summary>
  public enum HintPointerLocation
  {
    /// <summary>
    /// Указывающий угол стороржки разположен ближе к началу основания.
    /// </summary>
    hplNear,
    /// <summary>
    /// Указывающий угол короржки разположен посередине в основании.
    /// </summary>
    hplCenter,
    /// <summary>
    /// Указывающий угол короржки разположен ближе к концу основания.
    /// </summary>
    hplFar
  }
}
