namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие подготовки заголовка элемента данных.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerDataItemCaptionPrepare(EventArgsDataItemCaptionPrepare aEventArgs);
}
