namespace FormsFramework
{
  using FormsFramework.Common.EventArguments;

  /// <summary>
  /// Представляет метод, который будет обрабатывать событие нажатия пользовательской кнопки.
  /// </summary>
  /// <param name="aEventArgs">Аргументы данного события.</param>
  public delegate object EventHandlerCustomButtonClick(EventArgsCustomButtonClick aEventArgs);
}
