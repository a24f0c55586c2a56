namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие до взаимодействия с бизнес-объектом.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerBOBefore(EventArgsBOBefore aEventArgs);
}
