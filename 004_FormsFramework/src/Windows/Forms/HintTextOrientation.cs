namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Способ вывода текста.
  /// </summary>
  public enum HintTextOrientation
  {
    /// <summary>
    /// Горизонтальный вывод текста.
    /// </summary>
		htoHorizontal,
    /// <summary>
    /// Вертикальный вывод текста.
    /// </summary>
		htoVertical
	}
}
