namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие связывания бизнес-объекта.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerBODataBound(EventArgsBOData aEventArgs);
}
