namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие изменения данных бизнес-объекта в форме редактирования.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate void EventHandlerEditFormBOValueChanged(EventArgsEditFormBOValueChanged aEventArgs);
}
