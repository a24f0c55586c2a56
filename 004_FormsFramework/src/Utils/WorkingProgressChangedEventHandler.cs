namespace FormsFramework.Utils
{
  using System.ComponentModel;

  /// <summary>
  /// Обработчик события изменения прогресса выполнения рабочого процесса.
  /// </summary>
  /// <param name="aEventArgs">Аргументы события изменения прогресса выполнения рабочего процесса.</param>
  public delegate WorkingProgressChangedResult WorkingProgressChangedEventHandler(ProgressChangedEventArgs aEventArgs);
}
