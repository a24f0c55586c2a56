namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

 /// <summary>
  /// Представляет метод, который будет обрабатывать событие нажатия кнопки на области кнопок.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate bool EventHandlerBOButtonClick(EventArgsBOButtonClick aEventArgs);
}
