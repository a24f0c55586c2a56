/*
 * Describes one grid column read from a Column node: width, filter and filter text, a fixed
 * command and a DevExpress sort order, on top of what ColumnDescriptionBase reads. Load calls the
 * base first, then reads these attributes.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Xml;


using FrameworkBase.Utils;

using FormsFramework.Windows.Forms.DMC.Configuration;

namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
  {
  [Serializable]
  public sealed class BCColumnDescription : ColumnDescriptionBase
    {
    private FixedCommand  _Command;
    private string        _Filter;
    private string        _FilterText;
    private DevExpress.Data.ColumnSortOrder	_SortOrder;
    private int           _Width;

    public BCColumnDescription(XmlNode aXmlNode) 
      : base(aXmlNode)
      {
      }

    #region Read Configuration section
    protected override void Load (XmlNode aXmlNode)
      {
      base.Load (aXmlNode);
      // Width is 0 when the attribute is absent; Filter and FilterText default to empty strings.
      _Width = XmlUtils.AttributeIntGet(aXmlNode, "Width", 0);
      _Filter = XmlUtils.AttributeStringGet(aXmlNode, "Filter", string.Empty);
      _FilterText = XmlUtils.AttributeStringGet(aXmlNode, "FilterText", string.Empty);
      // Command and SortOrder fall back to FixedCommand.Unknown and ColumnSortOrder.None, so a
      // column without these attributes has no command and is not sorted.
      _Command = (FixedCommand)
                      XmlUtils.AttributeEnumGet(aXmlNode, "Command", typeof(FixedCommand), FixedCommand.Unknown);
      _SortOrder = (DevExpress.Data.ColumnSortOrder)
                      XmlUtils.AttributeEnumGet(aXmlNode, "SortOrder", typeof(DevExpress.Data.ColumnSortOrder), DevExpress.Data.ColumnSortOrder.None);
      }

    #endregion

    #region Public properties
    public FixedCommand Command     { get { return _Command; } }
    public string Filter            { get { return _Filter; } }
    public string FilterText        { get { return _FilterText; } }
    public DevExpress.Data.ColumnSortOrder SortOrder { get { return _SortOrder; } }
    public int Width                { get { return _Width; } }
    #endregion
    }
  }
