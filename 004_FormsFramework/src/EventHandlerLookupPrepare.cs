namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие обращения к выпадающему списку.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerLookupPrepare(EventArgsLookupPrepare aEventArgs);
}
