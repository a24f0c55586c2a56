namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

 /// <summary>
  /// Представляет метод, который будет обрабатывать событие добавления бизнес-объекта.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerBOAdded(EventArgsBOAdded aEventArgs);
}
