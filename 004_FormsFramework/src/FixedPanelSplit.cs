namespace FormsFramework
{
  /// <summary>
  /// Отображение закрепленного содержимого и его вид
  /// Панели разделяются друг от друга сплиттером.
  /// </summary>
  /// <code>
  /// +----------------+----------------+
  /// |        Panel1  |        Panel2  |
  /// +----------------+----------------+
  /// </code>
  /// <example>             
  /// ballonTip1.FixedPanelSplit = FormsFramework.FixedPanelSplit.Panel1;
  /// </example>
  public enum FixedPanelSplit
  {
    /// <summary>
    /// Норма(по умолчанию)
    /// </summary>
    None,
     /// <summary>
     /// Левая панель фиксирована
     ///<code>
    /// +----------------+----------------+
    /// |    * Panel1 *  |        Panel2  |
    /// +----------------+----------------+
     /// </code>
     /// </summary>
    Panel1,
     /// <summary>
    /// Правая панель фиксирована
     ///<code>
    /// +----------------+----------------+
    /// |        Panel1  |    * Panel2 *  |
    /// +----------------+----------------+
     /// </code>
     /// </summary>
    Panel2
	};
}
