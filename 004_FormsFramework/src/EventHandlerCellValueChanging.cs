namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие изменения значения ячейки.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerCellValueChanging(EventArgsCellValueChanging aEventArgs);
}
