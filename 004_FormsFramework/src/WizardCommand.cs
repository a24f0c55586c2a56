namespace FormsFramework
{
  /// <summary>
  /// Метод действия команды.
  /// </summary>
  public enum WizardCommand
  {
    /// <summary>
    /// Команда на возврат из формы.
    /// </summary>
		Accept,
    /// <summary>
    /// Команда перехода на предыдущую страницу.
    /// </summary>
    Back,
    /// <summary>
    /// Команда на отмену возврата из формы.
    /// </summary>
		Cancel
	};
}
