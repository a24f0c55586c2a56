using System;

namespace FrameworkBase.Utils.Security
{
  /// <summary>
  /// Result of a web method: its own properties plus the status and, on failure, the exception's texts.
  /// </summary>
  [Serializable]
  public abstract class WebMethodResult : SecurityParameterBase
  {
    private const string PROP_STATUS = "STATUS";
    private const string PROP_EXCEPTION_MESSAGE = "EXCEPTION_MESSAGE";
    private const string PROP_EXCEPTION_FULL_TEXT = "EXCEPTION_FULL_TEXT";

    protected WebMethodResult() : base() { }

    /// <summary>sError once an exception was set.</summary>
    public Status Status
    {
      get { return PropertyGet<Status>(PROP_STATUS, Status.sSuccess); }
      set { PropertySet<Status>(PROP_STATUS, value); }
    }

    /// <summary>Message of the server-side exception.</summary>
    public string ExceptionMessage { get { return PropertyGet<string>(PROP_EXCEPTION_MESSAGE, string.Empty); } }

    /// <summary>Full text (type, message, stack, inner exceptions) of the server-side exception.</summary>
    public string ExceptionFullText { get { return PropertyGet<string>(PROP_EXCEPTION_FULL_TEXT, string.Empty); } }

    /// <summary>Records a server-side failure: sets the status to sError and keeps the exception's texts.</summary>
    public Exception Exception
    {
      set
      {
        Status = value == null ? Status.sSuccess : Status.sError;
        PropertySet<string>(PROP_EXCEPTION_MESSAGE, value == null ? null : value.Message);
        PropertySet<string>(PROP_EXCEPTION_FULL_TEXT, value == null ? null : value.ToString());
      }
    }
  }
}
