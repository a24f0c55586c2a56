/*
 * Reads a grid-style configuration. On top of the actions, panel buttons and bar items handled by
 * the base classes, Load takes a set of boolean grid options from attributes of the node, a list
 * of column descriptions and an optional hint section. ActionAssign first links the inherited
 * buttons and bar items, then gives the same Actions collection to each column. Only the
 * node-based constructor exists, so this configuration is always built from a node with an actions
 * collection passed in.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Collections;

using FrameworkBase.Collections;
using FrameworkBase.Utils;


using FormsFramework.Windows.Forms.DMC.Configuration.Description;

namespace FormsFramework.Windows.Forms.DMC.Configuration
  {
  [Serializable]
  public class BCConfiguration : ConfigurationBase
    {
    private bool     _AllowColumnMoving;
    private bool     _AllowDrag;
    private bool     _AllowDrop;
    private bool     _AllowFilter;
    private bool     _AllowGridEdit;
    private bool     _AllowGridNew;
    private bool     _AllowSort;
    private BCColumnDescription[]  _Columns;
    private bool     _ColumnsAutoWidth;  
    private bool     _EditingButtonsVisible;
    private bool     _EvenOddRowsShow;
    private bool     _FocusedCellVisible;
    private bool     _HeaderVisible;
    private HintConfiguration _Hint;
    private bool     _IndicatorVisible;
    private bool     _NavigatorVisible;
    private bool     _MovingButtonsVisible;

    public BCConfiguration(XmlNode aXmlNode, NameValueCollectionEx aActions) : base(aXmlNode, aActions)
      {
      // Makes Left the panel alignment for this kind; it runs after the base constructors, so it
      // replaces any Align value assigned while they ran, including one read from a PanelButtons
      // Align attribute.
      Align = HorizontalAlignment.Left;
      }

    #region Actions

    /// <summary>
    /// Calling the base first links panel buttons and bar items before any column; after Load,
    /// Columns is an array, possibly empty, so the loop runs whenever Load has run.
    /// </summary>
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

      // Each flag falls back to the literal given when its attribute is absent; for example, a
      // node with only AllowSort="false" still leaves AllowGridEdit true and AllowDrag false.
      _AllowFilter = XmlUtils.AttributeBoolGet(aXmlNode, "AllowFilter", false);
      _AllowColumnMoving      = XmlUtils.AttributeBoolGet(aXmlNode, "AllowColumnMoving", false);
      _AllowDrag              = XmlUtils.AttributeBoolGet(aXmlNode, "AllowDrag",  false);
      _AllowDrop              = XmlUtils.AttributeBoolGet(aXmlNode, "AllowDrop",  false);
      _AllowGridEdit          = XmlUtils.AttributeBoolGet(aXmlNode, "AllowGridEdit",  true);
      _AllowGridNew           = XmlUtils.AttributeBoolGet(aXmlNode, "AllowGridNew",    false);
      _AllowSort              = XmlUtils.AttributeBoolGet(aXmlNode, "AllowSort",    true);
      _ColumnsAutoWidth       = XmlUtils.AttributeBoolGet(aXmlNode, "ColumnsAutoWidth",    true);
      _EditingButtonsVisible  = XmlUtils.AttributeBoolGet(aXmlNode, "EditingButtonsVisible", true);
      _EvenOddRowsShow        = XmlUtils.AttributeBoolGet(aXmlNode, "EvenOddRowsShow", false);
      _FocusedCellVisible     = XmlUtils.AttributeBoolGet(aXmlNode, "FocusedCellVisible", false);
      _HeaderVisible          = XmlUtils.AttributeBoolGet(aXmlNode, "HeaderVisible",   true);
      _NavigatorVisible       = XmlUtils.AttributeBoolGet(aXmlNode, "NavigatorVisible", true);
      _IndicatorVisible       = XmlUtils.AttributeBoolGet(aXmlNode, "IndicatorVisible", true);
      _MovingButtonsVisible   = XmlUtils.AttributeBoolGet(aXmlNode, "MovingButtonsVisible", true);
    
      // Columns are gathered in document order; the array below is built even without a Columns
      // node, so Columns is empty rather than null after Load.
      ArrayList wList = new ArrayList ();
      //===== Read Columns definition ======
      XmlNode wXmlNode = XmlUtils.ChildNodeFind(aXmlNode, "Columns");
      if (wXmlNode != null)
      foreach (XmlNode wXmlChildNode in wXmlNode.ChildNodes)
        {
        // Only comments are skipped here; whitespace nodes fall through to the name check and are
        // dropped there, since their name is "#whitespace", not Column.
        if (!(wXmlChildNode is XmlComment))
          if (StringUtils.Equals(wXmlChildNode.Name, "Column", true))
            wList.Add (new BCColumnDescription(wXmlChildNode));
        }
      _Columns = (BCColumnDescription[]) wList.ToArray(typeof (BCColumnDescription));

      //===== Read Hint section ======
      XmlNode wXmlHintNode = XmlUtils.ChildNodeFind(aXmlNode, "Hint");
      // Hint stays null when the node has no Hint child, so callers must check it before use.
      if (wXmlHintNode != null)
        _Hint = new HintConfiguration (wXmlHintNode);
      }
    #endregion

     #region Public properties
    public bool AllowColumnMoving       { get { return _AllowColumnMoving; } }
    public bool AllowDrag               { get { return _AllowDrag; } }
    public bool AllowDrop   			  { get { return _AllowDrop; } }
    public bool AllowFilter             { get { return _AllowFilter; } }
    public bool AllowGridEdit           { get { return _AllowGridEdit; } }
    public bool AllowGridNew            { get { return _AllowGridNew; } }
    public bool AllowSort               { get { return _AllowSort; } }
    public BCColumnDescription[] Columns{ get { return _Columns; } }
    public bool ColumnsAutoWidth        { get { return _ColumnsAutoWidth; } }
    public bool EditingButtonsVisible   { get { return _EditingButtonsVisible; } }
    public bool EvenOddRowsShow         { get { return _EvenOddRowsShow; } }
    public bool FocusedCellVisible      { get { return _FocusedCellVisible; } }
    public bool HeaderVisible           { get { return _HeaderVisible; } }
    public HintConfiguration Hint       { get { return _Hint; } }
    public bool IndicatorVisible        { get { return _IndicatorVisible; } }
    public bool NavigatorVisible        { get { return _NavigatorVisible; } }
    public bool MovingButtonsVisible    { get { return _MovingButtonsVisible; } }


    #endregion
  }
}
