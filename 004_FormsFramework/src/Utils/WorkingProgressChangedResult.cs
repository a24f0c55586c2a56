namespace FormsFramework.Utils
{
  /// <summary>
  /// Answer of a WorkingProgressChangedEventHandler: what the working dialog shows for one
  /// progress report.
  /// </summary>
  public class WorkingProgressChangedResult
  {
    /// <summary>
    /// Progress in percent shown by the dialog's bar.
    /// </summary>
    public int ProgressPercentage { get; set; }

    /// <summary>
    /// Text shown above the bar.
    /// </summary>
    public string Label { get; set; }

    /// <summary>
    /// Lets the dialog process its pending messages before it is updated.
    /// </summary>
    public bool ForceRefresh { get; set; }
  }
}
