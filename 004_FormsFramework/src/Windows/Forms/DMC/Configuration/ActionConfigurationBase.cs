/*
 * Holds the actions and panel-button part of an XML-driven configuration and links each button
 * description to its action. Load takes an Actions collection and a PanelButtons list, with
 * alignment and flow direction, from child nodes. ActionAssign then hands the Actions collection
 * to every panel button. Derived classes extend both Load and ActionAssign and call the base
 * first, so buttons are read and linked before their own parts.
 */
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using FormsFramework.Windows.Forms.DMC.Configuration.Description;
using FrameworkBase.Collections;
using FrameworkBase.Utils;

namespace FormsFramework.Windows.Forms.DMC.Configuration
  {
  public abstract class ActionConfigurationBase : XmlConfigurationBase
    {
    private NameValueCollectionEx   _Actions;
    private FlowDirection           _FlowDirection;
    private ButtonDescription[]     _PanelButtons;
    private HorizontalAlignment     _Align = HorizontalAlignment.Right;

    public ActionConfigurationBase(string aConfigurationFile, Assembly aResourceAssembly)
              : base(aConfigurationFile, aResourceAssembly)
      {
      // Actions is non-null here only if it was set while the base constructor ran; otherwise
      // nothing is linked.
      if (Actions != null)
        ActionAssign ();
      }

    public ActionConfigurationBase(XmlNode aXmlNode, NameValueCollectionEx aActions)
              : base(aXmlNode)
      {
      // Assigned after the base constructor, so the passed collection replaces any Actions set
      // during base construction; linking then runs even when it is null.
      _Actions = aActions;
      ActionAssign();
      }

    #region Actions
    protected override void Load(XmlNode aXmlNode)
      {
      //===== Read Actions ======
      XmlNode wXmlNode;

      wXmlNode = XmlUtils.ChildNodeFind (aXmlNode, "Actions");
      if (wXmlNode != null)
        _Actions = ActionsLoad(wXmlNode);

      //===== Read PanelButtons definition ======
      wXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "PanelButtons");
      if (wXmlNode != null)
        {
        _PanelButtons = ButtonsLoad(wXmlNode); 
        _Align = (HorizontalAlignment)XmlUtils.AttributeEnumGet(wXmlNode, "Align", typeof (HorizontalAlignment), HorizontalAlignment.Right);
        _FlowDirection = (FlowDirection)XmlUtils.AttributeEnumGet(wXmlNode, "FlowDirection", typeof (FlowDirection), FlowDirection.LeftToRight);
        }
      }

    public HorizontalAlignment Align
      {
      get { return _Align; }
      protected set { _Align = value;}
      }

    public NameValueCollectionEx Actions
      {
      get { return _Actions; }
      }
    public FlowDirection FlowDirection
      {
      get { return _FlowDirection; }
      protected set { _FlowDirection = value;}
      }
    public ButtonDescription[] PanelButtons
      {
      get { return _PanelButtons; }
      }

    protected virtual void ActionAssign ()
      {
      if (PanelButtons != null)
        foreach (ButtonDescription wd in PanelButtons)
          wd.ActionAssign(Actions);
      }
    #endregion
    #region Overriding to store variables
    /// <summary>
    /// Only swaps the array and does not call ActionAssign, so the new buttons are not linked by
    /// this call.
    /// </summary>
    internal void PanelButtonsSet(ButtonDescription[] aButtonsDescription) 
      {
      _PanelButtons = aButtonsDescription;
      }
    #endregion
    }
  }
