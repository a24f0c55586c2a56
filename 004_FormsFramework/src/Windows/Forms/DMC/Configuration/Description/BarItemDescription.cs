/*
 * Describes a menu or toolbar item that is either a leaf bound to an action by name or a container
 * of nested items. Load decides which by the ActionCommand attribute. ActionAssign walks the same
 * tree and looks up each leaf's action in the shared collection.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Collections;

using FrameworkBase.Collections;
using FrameworkBase.Utils;


namespace FormsFramework.Windows.Forms.DMC.Configuration.Description
  {
  public class BarItemDescription : DescriptionBase
    {
    private ActionDescription     _Action;
    private string                _ActionCommand;
    private BarItemDescription[]  _BarItems;

    public BarItemDescription(XmlElement aXmlElement)
              : base(aXmlElement)
      {
      }

    #region Read Configuration section
    protected override void Load (XmlNode aXmlNode)
      {
      base.Load(aXmlNode);
      _ActionCommand = XmlUtils.AttributeStringGet(aXmlNode, "ActionCommand", string.Empty);
      // Without ActionCommand the item is a container, and its BarItem children are read
      // recursively; with it, children are ignored and BarItems stays null.
      if (_ActionCommand.Length == 0)
        {
        ArrayList wList = new ArrayList ();

        foreach (XmlNode wXmlChildNode in aXmlNode.ChildNodes)
          {
          if (!(wXmlChildNode is XmlComment ||
          			wXmlChildNode is XmlWhitespace))
            if (StringUtils.Equals(wXmlChildNode.Name, "BarItem", true))
              wList.Add (new BarItemDescription((XmlElement) wXmlChildNode));
          }

        _BarItems = (BarItemDescription[]) wList.ToArray(typeof (BarItemDescription));
        }
      }

    public override void ActionAssign (NameValueCollectionEx aActions)
      {
      base.ActionAssign (aActions);
      // Containers only pass the collection down to their children; Load built an array, possibly
      // empty, for this case.
      if (_ActionCommand.Length == 0)
        {
        foreach (BarItemDescription wb in BarItems)
          wb.ActionAssign(aActions);
        return;
        }
      _Action = (ActionDescription)aActions[_ActionCommand];
      // An item without its own caption resource takes the action's, so a leaf can be declared
      // with only ActionCommand.
      if (CaptionResourceID.Length == 0)
        CaptionResourceIDSet (_Action.CaptionResourceID);
      }
    #endregion

    #region Public properties
    public ActionDescription Action     { get { return _Action; } }
    public BarItemDescription[] BarItems  { get { return _BarItems; } }
    #endregion
    }
  }
