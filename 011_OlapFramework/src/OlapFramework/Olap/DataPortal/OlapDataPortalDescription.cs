#region Using Directives
using System;

using FrameworkBase.Config;

using System.Configuration;
#endregion

namespace OlapFramework.Olap.DataPortal {
  /// <summary>
  /// Configuration description for Olap DataPortal
  /// </summary>
  public class OlapDataPortalDescription : ConfigElementBase {
    /// <summary>
    /// These strings are both the attribute names in the configuration file and the property keys;
    /// renaming one breaks existing files.
    /// </summary>
    private const String P_id = "id";
    private const String P_isLocal = "isLocal";
    private const String P_statistics = "statistics";
    private const String P_ticketKey = "ticketKey";
    private const String P_ticketTimeout = "ticketTimeout";
    private const String P_ticketUse = "ticketUse";
    private const String P_timeout = "timeout";
    private const String P_url = "url";

    /// <summary>
    /// ID - name of element
    /// </summary>
    [ConfigurationProperty(P_id, IsRequired = true)]
    public String ID {
      // ID is required, so an entry without an id attribute fails when the section loads.
      get { return (String)this[P_id]; }
      set { this[P_id] = value; }
    }

    /// <summary>
    /// Indicator of a local valid webservice
    /// </summary>
    [ConfigurationProperty(P_isLocal, DefaultValue = true)]
    public Boolean IsLocal {
      get { return (Boolean)this[P_isLocal]; }
      set { this[P_isLocal] = value; }
    }

    /// <summary>
    /// Statistics use
    /// </summary>
    [ConfigurationProperty(P_statistics, DefaultValue = false)]
    public Boolean Statistics {
      get { return (Boolean)this[P_statistics]; }
      set { this[P_statistics] = value; }
    }

    /// <summary>
    /// Ticket key no whitespaces!
    /// </summary>
    [ConfigurationProperty(P_ticketKey, DefaultValue = "")]
    public String TicketKey {
      get { return (String)this[P_ticketKey]; }
      set { this[P_ticketKey] = value; }
    }

    /// <summary>
    /// Ticket lifetime after last use
    /// </summary>
    [ConfigurationProperty(P_ticketTimeout, DefaultValue = 0)]
    [IntegerValidator(MinValue = 0)]
    public Int32 TicketTimeout {
      // The validator rejects negative values when the section loads; zero applies when the
      // attribute is absent.
      get { return (Int32)this[P_ticketTimeout]; }
      set { this[P_ticketTimeout] = value; }
    }

    /// <summary>
    /// Enable ticket use
    /// </summary>
    [ConfigurationProperty(P_ticketUse, DefaultValue = false)]
    public Boolean TicketUse {
      get { return (Boolean)this[P_ticketUse]; }
      set { this[P_ticketUse] = value; }
    }

    /// <summary>
    /// Adapter timeout in seconds
    /// </summary>
    [ConfigurationProperty(P_timeout, DefaultValue = 100)]
    [IntegerValidator(MinValue = 0)]
    public Int32 Timeout {
      // An absent attribute gives 100 seconds; negative values are rejected on load.
      get { return (Int32)this[P_timeout]; }
      set { this[P_timeout] = value; }
    }

    /// <summary>
    /// Url adapter, webservice
    /// </summary>
    [ConfigurationProperty(P_url, DefaultValue = "")]
    public String URL {
      // Returns an empty string when the attribute is absent.
      get { return (String)this[P_url]; }
      set { this[P_url] = value; }
    }
  }
}
