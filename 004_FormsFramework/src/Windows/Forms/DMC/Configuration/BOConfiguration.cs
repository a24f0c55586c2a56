/*
 * Reads a configuration that holds a refresh flag and a list of column descriptions, on top of the
 * inherited actions, panel buttons and bar items. Load calls the base first, then reads
 * AllowRefresh, which is true when absent, and each Column child. ActionAssign links the inherited
 * items before handing the Actions collection to every column.
 */
using System;
using System.Reflection;
using System.Xml;
using FrameworkBase.Collections;
using FrameworkBase.Utils;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;

namespace FormsFramework.Windows.Forms.DMC.Configuration
  {
  [Serializable]
  public class BOConfiguration : ConfigurationBase
    {
    private bool      _AllowRefresh;
    private BOColumnDescription[]  _Columns;

    public BOConfiguration(string aConfigurationFile, Assembly aResourceAssembly) 
                 : base(aConfigurationFile, aResourceAssembly)
      {
      }
    public BOConfiguration(XmlNode aXmlNode, NameValueCollectionEx aActions) : base(aXmlNode, aActions)
      {
      }

    #region Actions

    protected override void ActionAssign ()
      { 
      base.ActionAssign();

      //===== Assign Actions to Description =====
      if (Columns != null)
        foreach (ColumnDescriptionBase wc in Columns)
          wc.ActionAssign(Actions);
      }
    #endregion

    #region Read Configuration file

    protected override void Load(XmlNode aXmlNode)
      { 
      base.Load(aXmlNode);

      _AllowRefresh = XmlUtils.AttributeBoolGet(aXmlNode, "AllowRefresh", true);

    
      // The array is built even without a Columns node, so Columns is empty rather than null after
      // Load.
      System.Collections.ArrayList wList = new System.Collections.ArrayList ();
      //===== Read Columns definition ======
      XmlNode wXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Columns");
      if (wXmlNode != null)
      foreach (XmlNode wXmlChildNode in wXmlNode.ChildNodes)
        {
        // Comments and whitespace are dropped before the name check, and any other child not named
        // Column is ignored as well.
        if (!(wXmlChildNode is XmlComment) && !(wXmlChildNode is XmlWhitespace))
          if (StringUtils.Equals(wXmlChildNode.Name, "Column", true))
            wList.Add (new BOColumnDescription(wXmlChildNode));
        }
      _Columns = (BOColumnDescription[]) wList.ToArray(typeof (BOColumnDescription));
      }
    #endregion

    #region Public properties
    public bool AllowRefresh      { get { return _AllowRefresh; } }
    public BOColumnDescription[] Columns{ get { return _Columns; } }
    #endregion
    }
  }
