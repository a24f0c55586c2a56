namespace FormsFramework
{
  /// <summary>
  /// Тип команды.
  /// </summary>
  public enum ButtonType
  {
    /// <summary>
    /// Команда не определена.
    /// </summary>
		Unknown,
    /// <summary>
    /// Команда - просмотр записи.
    /// </summary>
		RecordView,
    /// <summary>
    /// Команда - редактирование записи.
    /// </summary>
		RecordEdit,
    /// <summary>
    /// Команда - удаление записи.
    /// </summary>
		RecordDelete,
    /// <summary>
    /// Команда - создание записи.
    /// </summary>
		RecordNew,
    /// <summary>
    /// Команда - создание записи на основе текущей.
    /// </summary>
		RecordClone,
    /// <summary>
    /// Команда - обновить просмотр.
    /// </summary>
		GrigRefresh,
    /// <summary>
    /// Команда - начать редактирование данных в просмотре.
    /// </summary>
		GridEditBegin,
    /// <summary>
    /// Команда - завершить редактирование данных в просмотре.
    /// </summary>
		GridEditEnd,
    /// <summary>
    /// Команда - отменить редаетирование данных в просмотре.
    /// </summary>
		GridEditCancel,
    /// <summary>
    /// Команда - перейти на первую запись набора.
    /// </summary>
		MoveFirst,
    /// <summary>
    /// Команда - Перейти на предыдущую страницу
    /// </summary>
    MovePrevPage,
    /// <summary>
    /// Команда - перейти на предыдущую запись.
    /// </summary>
		MovePrev,
    /// <summary>
    /// Команда - перейти на следующую запись.
    /// </summary>
		MoveNext,
    /// <summary>
    /// Команда - Перейти на следующую страницу
    /// </summary>
    MoveNextPage,
    /// <summary>
    /// Команда - перейти на последнюю запись набора.
    /// </summary>
		MoveLast
	};
}
