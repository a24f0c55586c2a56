namespace FormsFramework.Utils.Hooks
{
  /// <summary>
  /// Обработчик уведомления о системном вызове оконного хука.
  /// </summary>
  /// <param name="aAction">Действие, определяемое конфигурацией оконных хуков.</param>
  public delegate void WindowHookProc(WindowHookAction aAction);
}
