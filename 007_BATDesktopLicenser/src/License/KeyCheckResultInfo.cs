/*
 * Carries the user-facing message and supplementary detail, such as an error code or exception
 * text, produced by KeyCheckResult.InfoGet.
 */
namespace BATDesktopLicenser.License
{
  public class KeyCheckResultInfo
  {
    private string mAdditionalMessage;
    private string mMessage;
    public string AdditionalMessage
    {
      get
      {
        return mAdditionalMessage;
      }
      set
      {
        mAdditionalMessage = value;
      }
    }
    public string Message
    {
      get
      {
        return mMessage;
      }
      set
      {
        mMessage = value;
      }
    }
  }
}
