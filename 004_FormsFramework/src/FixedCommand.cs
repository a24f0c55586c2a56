namespace FormsFramework
{
  /// <summary>
  /// Метод действия команды.
  /// </summary>
  public enum FixedCommand
  {
    /// <summary>
    /// Команда не определена.
    /// </summary>
    Unknown,
    /// <summary>
    /// Команда команды на просмотр записи.
    /// </summary>
    View,
    /// <summary>
    /// Команда на редактирование записи.
    /// </summary>
    Edit,
    /// <summary>
    /// Команда на удаление записи.
    /// </summary>
    Delete,
    /// <summary>
    /// Команда на создание записи.
    /// </summary>
    New,
    /// <summary>
    /// Команда на создание записи на основе текущей.
    /// </summary>
    Clone,
    /// <summary>
    /// Команда на обновление просмотра.
    /// </summary>
    Refresh,
    /// <summary>
    /// Команда на "сохранение", применение данных представления в выбранных формах отображения BO.
    /// </summary>
		Save,
    /// <summary>
    /// Команда на отмену редактирования.
    /// </summary>
		Cancel,
    /// <summary>
    /// Confirms a dialog.
    /// </summary>
		OK,
    /// <summary>
    /// Closes a dialog.
    /// </summary>
		Close
	};
}
