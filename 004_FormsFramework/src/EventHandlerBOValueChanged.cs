namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

 /// <summary>
  /// Представляет метод, который будет обрабатывать событие изменения данных в бизнес-объекте.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerBOValueChanged(EventArgsBOValueChanged aEventArgs);
}
