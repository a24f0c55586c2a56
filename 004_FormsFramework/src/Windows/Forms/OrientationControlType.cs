namespace FormsFramework.Windows.Forms
{
  /// <summary>
  /// Вариант ориентации закладок в группе закладок.
  /// </summary>
  public enum OrientationControlType
  {
    /// <summary>
    /// Выбор закладок размещен ниже области отображения содержимого.
    /// </summary>
		octBottom,
    /// <summary>
    /// Выбор закладок размещен слева от области отображения содержимого.
    /// </summary>
		octLeft,
    /// <summary>
    /// Выбор закладок размещен справа от области отображения содержимого.
    /// </summary>
		octRight
	}
}
