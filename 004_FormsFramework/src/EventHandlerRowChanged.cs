namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие смены текущей строки.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerRowChanged(EventArgsRowChanged aEventArgs);
}
