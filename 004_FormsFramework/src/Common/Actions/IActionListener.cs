namespace FormsFramework.Common.Actions
{
  /// <summary>
  /// Определяет класс, получающий публикацию действия извне.
  /// </summary>
  public interface IActionListener
  {
    /// <summary>
    /// Runs the action keyed by aKey with aState and returns its result.
    /// </summary>
    object ActionPerform(object aKey, object aState);
    ActionCollection Actions { get;}

    bool ReadOnly { get; }
  }
}
