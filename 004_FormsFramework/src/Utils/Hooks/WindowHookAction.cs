namespace FormsFramework.Utils.Hooks
{
  /// <summary>
  /// Действия внешних локальных средств оконных хуков.
  /// </summary>
  public enum WindowHookAction
  {
    /// <summary>
    /// Уведомление об активации окна.
    /// </summary>
    whaActivated
  }
}
