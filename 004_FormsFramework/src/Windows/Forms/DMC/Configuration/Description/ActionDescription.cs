/*
 * Describes one action read from an XML node: its command text, state flags, an optional lookup
 * field and a Key that identifies the action. Load reads the attributes after the base part. It
 * then derives Key and ImageIndex from the Kind attribute, which defaults to FixedCommand.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using FrameworkBase.Utils;

using FormsFramework.Windows.Forms.DMC.Configuration;

namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
  {
  public class ActionDescription : DescriptionBase
    {
    private string      _Command;
    private bool        _DisableOnEdit;
    private bool        _DisableOnReadOnly;
    private bool        _Enabled;
    private bool        _Selected;
    private int         _ImageIndex;
    private object      _Key;
    private ActionKind  _Kind;
    private string      _LookupField;
    private bool        _VisibleOnReadOnly;

    public ActionDescription(XmlNode aXmlNode) : base(aXmlNode)
      {
      }

    #region IniDescriptionFile
    /// <summary>
    /// Internal view of the Kind read by Load; no public property returns it.
    /// </summary>
    internal ActionKind DescriptionKind
      {
      get { return _Kind; }
      }
    #endregion


    #region Read Configuration section
    protected override void Load (XmlNode aXmlNode)
      {
      base.Load(aXmlNode);
      _Command = XmlUtils.AttributeStringGet(aXmlNode, "Command", string.Empty);
      _DisableOnEdit = XmlUtils.AttributeBoolGet(aXmlNode, "DisableOnEdit", false);
      _DisableOnReadOnly = XmlUtils.AttributeBoolGet(aXmlNode, "DisableOnReadOnly", false);
      _Enabled = XmlUtils.AttributeBoolGet(aXmlNode, "Enabled", true);
      _Selected = XmlUtils.AttributeBoolGet(aXmlNode, "Selected", false);     
      _VisibleOnReadOnly = XmlUtils.AttributeBoolGet(aXmlNode, "VisibleOnReadOnly", true);     
      _LookupField = XmlUtils.AttributeStringGet(aXmlNode, "LookupField", string.Empty);
      _Kind = (ActionKind) XmlUtils.AttributeEnumGet(aXmlNode, "Kind", typeof(ActionKind), ActionKind.FixedCommand);
      // For both enum kinds, Command must be text that Enum.Parse accepts for that enum, with case
      // ignored; otherwise Enum.Parse throws ArgumentException, also for an empty Command, so a
      // node with neither Kind nor Command fails to load.
      if (_Kind == ActionKind.FixedCommand)
        {
        _Key = (FixedCommand) Enum.Parse(typeof(FixedCommand), _Command, true);
        // Actions of the enum kinds never take an image index from the node; it is fixed at -1.
        _ImageIndex = -1;
        }
      else if (_Kind == ActionKind.WizardCommand)
        {
        _Key = (WizardCommand) Enum.Parse(typeof(WizardCommand), _Command, true);
        _ImageIndex = -1;
        }
      else
        {
        // Any other kind keeps the raw command string as Key and reads ImageIndex, -1 when absent;
        // for example, Command="Print" gives Key "Print".
        _Key = _Command;
        _ImageIndex = XmlUtils.AttributeIntGet(aXmlNode, "ImageIndex", -1);
        }
      }

    #endregion

    #region Public properties
    public string Command           { get { return _Command; } }
    public bool DisableOnEdit       { get { return _DisableOnEdit; } }
    public bool DisableOnReadOnly   { get { return _DisableOnReadOnly; } }
    public bool Enabled             { get { return _Enabled; } }
    public bool Selected            { get { return _Selected; } }
    public int  ImageIndex          { get { return _ImageIndex; } }
    public Object Key               { get { return _Key; } }
    public string LookupField       { get { return _LookupField; } }
    public bool VisibleOnReadOnly   { get { return _VisibleOnReadOnly; } }
    #endregion
    }
  }
