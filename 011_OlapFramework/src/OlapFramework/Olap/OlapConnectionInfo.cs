/*
 * Describes how to reach OLAP data, either through a server or a local cube, and carries status
 * for a single request. The connection type is derived from which info object is set, and
 * ServerVersion and ToString both branch on it. Extra connection options arrive as one
 * "key=value;..." string that AdditionalParametersSet splits into a dictionary. OlapRequestInfo
 * exposes busy and ping values publicly but lets only this assembly change them.
 */
using System;
using System.Collections.Specialized;

using FrameworkBase.Data;

namespace OlapFramework.Olap
{
  #region class OlapConnectionInfo

  [Serializable()]
  public class OlapConnectionInfo : XmlSerializableBase
  {
    private StringDictionary _AdditionalParameters;
    private OlapConnectionMode _ConnectionMode;
    private LocalCubeInfo _LocalCubeInfo;
    private MDXUniqueNameStyle _MDXUniqueNameStyle;
    private ASServerInfo _ServerInfo;
    private ASAccessInfo _AccessInfo;

    #region Construction

    public OlapConnectionInfo()
      : base()
    {
    }
    /// <summary>
    /// Local cube form: ServerInfo and AccessInfo stay null, so Type reports octLocalCube.
    /// </summary>
    public OlapConnectionInfo(LocalCubeInfo aLocalCubeInfo, MDXUniqueNameStyle aMDXUniqueNameStyle)
      : base()
    {
      _LocalCubeInfo = aLocalCubeInfo;
      _MDXUniqueNameStyle = aMDXUniqueNameStyle;
    }
    /// <summary>
    /// Uses the unsKeyPath naming style.
    /// </summary>
    public OlapConnectionInfo(ASServerInfo aServerInfo)
      : this(aServerInfo, MDXUniqueNameStyle.unsKeyPath)
    {
    }
    /// <summary>
    /// Creates a fresh ASAccessInfo and leaves ConnectionMode at the enum's default value.
    /// </summary>
    public OlapConnectionInfo(ASServerInfo aServerInfo, MDXUniqueNameStyle aMDXUniqueNameStyle)
      : base()
    {
      _AccessInfo = new ASAccessInfo();
      _ServerInfo = aServerInfo;
      _MDXUniqueNameStyle = aMDXUniqueNameStyle;
    }
    /// <summary>
    /// Explicit access info implies ocmSpecified mode.
    /// </summary>
    public OlapConnectionInfo(ASServerInfo aServerInfo, ASAccessInfo aAccessInfo)
      : this(aServerInfo, aAccessInfo, OlapConnectionMode.ocmSpecified, MDXUniqueNameStyle.unsKeyPath)
    {
    }
    public OlapConnectionInfo(ASServerInfo aServerInfo, ASAccessInfo aAccessInfo, MDXUniqueNameStyle aMDXUniqueNameStyle)
      : this(aServerInfo, aAccessInfo, OlapConnectionMode.ocmSpecified, aMDXUniqueNameStyle)
    {
    }
    public OlapConnectionInfo(ASServerInfo aServerInfo, ASAccessInfo aAccessInfo, OlapConnectionMode aMode, MDXUniqueNameStyle aMDXUniqueNameStyle)
      : base()
    {
      _AccessInfo = aAccessInfo;
      _ServerInfo = aServerInfo;
      _ConnectionMode = aMode;
      _MDXUniqueNameStyle = aMDXUniqueNameStyle;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Stays null until AdditionalParametersSet receives a non-empty string.
    /// </summary>
    public StringDictionary AdditionalParameters
    {
      get
      {
        return _AdditionalParameters;
      }
    }
    public ASAccessInfo AccessInfo
    {
      get
      {
        return _AccessInfo;
      }
      set
      {
        _AccessInfo = value;
      }
    }
    public OlapConnectionMode ConnectionMode
    {
      get
      {
        return _ConnectionMode;
      }
      set
      {
        _ConnectionMode = value;
      }
    }
    public LocalCubeInfo LocalCubeInfo
    {
      get
      {
        return _LocalCubeInfo;
      }
      set
      {
        _LocalCubeInfo = value;
      }
    }
    public MDXUniqueNameStyle MDXUniqueNameStyle
    {
      get
      {
        return _MDXUniqueNameStyle;
      }
      set
      {
        _MDXUniqueNameStyle = value;
      }
    }
    public ASServerInfo ServerInfo
    {
      get
      {
        return _ServerInfo;
      }
      set
      {
        _ServerInfo = value;
      }
    }
    /// <summary>
    /// Reads the version from whichever info object Type selected, and falls back to as2005 when
    /// neither is set.
    /// </summary>
    public ASServerVersion ServerVersion
    {
      get
      {
        switch (this.Type)
        {
          case OlapConnectionType.octAS:
            return this._ServerInfo.ServerVersion;
          case OlapConnectionType.octLocalCube:
            return this._LocalCubeInfo.ServerVersion;
          default:
            return ASServerVersion.as2005;
        }
      }
    }
    /// <summary>
    /// ServerInfo wins when both ServerInfo and LocalCubeInfo are set.
    /// </summary>
    public OlapConnectionType Type
    {
      get
      {
        if (ServerInfo != null)
          return OlapConnectionType.octAS;
        else if (LocalCubeInfo != null)
          return OlapConnectionType.octLocalCube;
        else
          return OlapConnectionType.octUnknown;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// A null or empty argument keeps the previous dictionary; any other value replaces it. Items
    /// split on ';', blank items are skipped, and each pair splits at its first '=' only. For
    /// example, "Timeout = 30; Trace; k=a=b" gives Timeout→"30", Trace→"" and k→"a=b".
    /// StringDictionary keys are case-insensitive, and a repeated key makes Add throw
    /// ArgumentException.
    /// </summary>
    public void AdditionalParametersSet(string aAdditionalParameter)
    {
      if (!String.IsNullOrEmpty(aAdditionalParameter))
      {
        this._AdditionalParameters = new StringDictionary();

        string[] lList = aAdditionalParameter.Split(new char[] { ';' });
        foreach (string lItem in lList)
        {
          if (!String.IsNullOrEmpty(lItem.Trim()))
          {
            string[] lPair = lItem.Split(new char[] { '=' }, 2);
            this._AdditionalParameters.Add(lPair[0].Trim(), lPair.Length > 1 ? lPair[1].Trim() : String.Empty);
          }
        }
      }
    }

    #endregion

    #region Object members

    /// <summary>
    /// Returns the text of whichever info object Type selects, or "Unknown" when neither is set.
    /// </summary>
    public override string ToString()
    {
      switch (Type)
      {
        case OlapConnectionType.octAS:
          return ServerInfo.ToString();
        case OlapConnectionType.octLocalCube:
          return LocalCubeInfo.ToString();
        default:
          return "Unknown";
      }
    }

    #endregion
  }

  #endregion

  #region class OlapRequestInfo

  /// <summary>
  /// Status for one request: its kind, plus whether the server was busy and the wait and ping
  /// timings.
  /// </summary>
  [Serializable()]
  public class OlapRequestInfo : XmlSerializableBase
  {
    private RequestKind _RequestKind;
    private bool _ServerBusy;
    /// <summary>
    /// -1 means no value has been set through the internal setters.
    /// </summary>
    private int _BusyWaitTime = -1;
    private int _PingInterval = -1;

    #region Construction

    public OlapRequestInfo()
      : base()
    {
      // Requests default to rkSimpleOrSecurity.
      _RequestKind = RequestKind.rkSimpleOrSecurity;
    }
    public OlapRequestInfo(RequestKind aRequestKind)
      : base()
    {
      _RequestKind = aRequestKind;
    }

    #endregion

    #region Properties

    public int BusyWaitTime
    {
      get
      {
        return _BusyWaitTime;
      }
    }
    /// <summary>
    /// These setters are internal, so only code in this assembly can record busy and ping status.
    /// </summary>
    internal void BusyWaitTimeSet(int aValue)
    {
      _BusyWaitTime = aValue;
    }
    public RequestKind Kind
    {
      get
      {
        return _RequestKind;
      }
    }
    public int PingInterval
    {
      get
      {
        return _PingInterval;
      }
    }
    internal void PingIntervalSet(int aValue)
    {
      _PingInterval = aValue;
    }
    public bool ServerBusy
    {
      get
      {
        return _ServerBusy;
      }
    }
    internal void ServerBusySet(bool aValue)
    {
      _ServerBusy = aValue;
    }

    #endregion
  }

  #endregion
}
