namespace FormsFramework
{
  /// <summary>
  /// Вариант отображения закладок.
  /// </summary>
  public enum TabHeaderShow
  {
		/// <summary>
		/// Explicit choices that override the application setting that Default follows.
		/// </summary>
		True,
		False,
    /// <summary>
    /// Определить отображение закладок в соответствии с настройками приложения.
    /// </summary>
		Default
	}
}
