namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

 /// <summary>
  /// Представляет метод, который будет обрабатывать событие после взаимодействия с бизнес-объектом.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerBOAfter(EventArgsBOAfter aEventArgs);
}
