/*
 * Adds three bar-item lists, for menu, popup and toolbar, to the actions and panel buttons of
 * ActionConfigurationBase. Load reads the base parts first, then each list from its own child
 * node. ActionAssign links the panel buttons first, then links every item of Menu, Popup and
 * ToolBar, in that order, to the shared Actions collection.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Reflection;

using FrameworkBase.Collections;
using FrameworkBase.Utils;


using FormsFramework.Windows.Forms.DMC.Configuration.Description;

namespace FormsFramework.Windows.Forms.DMC.Configuration
  {
  public abstract class ConfigurationBase : ActionConfigurationBase
    {
    private BarItemDescription[] _Menu;
    private BarItemDescription[] _Popup;
    private BarItemDescription[] _ToolBar;

    public ConfigurationBase(string aConfigurationFile, Assembly aResourceAssembly) 
              : base(aConfigurationFile, aResourceAssembly)
      {
      }

    public ConfigurationBase(XmlNode aXmlNode, NameValueCollectionEx aActions) : base(aXmlNode, aActions)
      {
      }

    #region Command buttons definitions

    /// <summary>
    /// Builds the items of one section from its BarItem children in document order; comments,
    /// whitespace and other names are skipped, and a section with no BarItem gives an empty array.
    /// </summary>
    private BarItemDescription[] GetBarItems (XmlNode aXmlNode)
      {
      ArrayList wList = new ArrayList ();

      foreach (XmlNode wXmlChildNode in aXmlNode.ChildNodes)
      {
        if (!(wXmlChildNode is XmlComment ||
            wXmlChildNode is XmlWhitespace))
          if (StringUtils.Equals(wXmlChildNode.Name, "BarItem", true))
            wList.Add (new BarItemDescription((XmlElement) wXmlChildNode));
      }
      return (BarItemDescription[]) wList.ToArray(typeof (BarItemDescription));
      }
    #endregion

    #region Actions

    protected override void ActionAssign ()
      {
      base.ActionAssign();

      //----- Assign Actions to BarItems -----
      if (Menu != null)
        foreach (BarItemDescription wb in Menu)
          wb.ActionAssign(Actions);


      if (Popup != null)
        foreach (BarItemDescription wb in Popup)
          wb.ActionAssign(Actions);

      if (ToolBar != null)
        foreach (BarItemDescription wb in ToolBar)
          wb.ActionAssign(Actions);
      }
    #endregion

    protected override void Load(XmlNode aXmlNode)
      { 
      base.Load(aXmlNode);
      // A list stays null when its section node is missing but becomes an empty array when the
      // section exists without items; ActionAssign handles both through its null checks.
      XmlNode wXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Menu");
      if (wXmlNode != null)
        _Menu = GetBarItems (wXmlNode);

      wXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Popup");
      if (wXmlNode != null)
        _Popup = GetBarItems (wXmlNode);

      wXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "ToolBar");
      if (wXmlNode != null)
        _ToolBar = GetBarItems (wXmlNode);
      }

    public FormsFramework.Windows.Forms.DMC.Configuration.Description.BarItemDescription[] Menu
      {
      get { return _Menu; }
      }
    public FormsFramework.Windows.Forms.DMC.Configuration.Description.BarItemDescription[] Popup
      {
      get { return _Popup; }
      }
    public FormsFramework.Windows.Forms.DMC.Configuration.Description.BarItemDescription[] ToolBar
      {
      get { return _ToolBar; }
      }
    }
  }
