/*
 * Represents one pivot grid cell: its display text, raw value, format, culture and colours, plus
 * the measure it belongs to. Totals are built with TotalCreate as decimal zero and grow through
 * TotalAdd. Every value change re-renders the text through FormatDecimal, which applies named or
 * custom number formats and falls back to a fixed pattern. ValueSet handles values arriving as
 * strings; for numeric cells it can borrow a format from the matching measure in a collection.
 */
using System;
using System.Drawing;
using System.Globalization;
using OlapFramework.Olap.Metadata;

namespace OlapFramework.Data
{
  /// <summary>
  /// A cell of grid.
  /// </summary>
  [Serializable()]
  public class OlapDataItem
  {
    private Color _BackColor;
    private Color _ForeColor; 
    private string _FormatString;
    private int _LCID;
    private string _MeasureCaption; /// Измерения этой ячейки могут объединяться формулой
    private string _MeasureID; /// Измерения этой ячейки могут объединяться формулой
    private OlapDataItemState _State;
    private string _Text;
    private object _Value;
    private string _measureCaption; // Nicer printing for totals

    private SearchStatus _SearchStatus;

    public OlapDataItem(string aText, object aValue, string aFormatString, int aLCID,  Color aBackColor, Color aForeColor, OlapDataItemState aState)
    {
      _Text = aText;
      _Value = aValue;
      _FormatString = aFormatString;
      _LCID = aLCID;
      _BackColor = aBackColor;
      _ForeColor = aForeColor;
      _State = aState;
    }

    /// <summary>
    /// Formats decimal number according to given format and culture.
    /// </summary>
    private static string FormatDecimal(decimal aNumber, string aFormatString, int aLCID)
    {
      CultureInfo lCulture;
      
      // An LCID of -1 means no culture was given, so the invariant culture is used for formatting.
      if (aLCID == -1)
        lCulture = CultureInfo.InvariantCulture;
      else
        lCulture = CultureInfo.GetCultureInfo(aLCID);
        
      string lResult;

      // With no format, or "Currency" under the invariant culture, the grouped two-decimal pattern
      // is used, e.g. 1234.5 becomes "1,234.50".
      if ((string.IsNullOrEmpty(aFormatString)) || (aLCID == -1 && aFormatString == "Currency"))
        lResult = aNumber.ToString("#,#.00", lCulture);
      else
      {
        try 
        {
          switch (aFormatString)
          {
            case "Standard": lResult = aNumber.ToString("#,#.00", lCulture); break;
            // The percent pattern scales by 100, so 0.125 renders as "12.50%".
            case "Percent": lResult = aNumber.ToString("0.00%", lCulture); break;
            case "Currency": lResult = aNumber.ToString("C", lCulture); break;
              
            // Any other string is passed through as a custom numeric format; if formatting throws,
            // the catch below falls back to the grouped two-decimal pattern.
            default: lResult = aNumber.ToString(aFormatString, lCulture); break;
          }
        } catch
        {
           lResult = aNumber.ToString("#,#.00", lCulture);
        }
      }
        
      return lResult;
    }
    
    /// <summary>
    /// Sets the measure of this cell.
    /// </summary>
    internal void MeasureSet(string aMeasureID, string aMeasureCaption)
    {
      _MeasureID = aMeasureID;
      _MeasureCaption = aMeasureCaption;
    }

    /// <summary>
    /// Создает OlapDataItem для создания строк/столбцов с другими измерениями (суммами)
    /// </summary>
    internal static OlapDataItem TotalCreate(string aMeasureID, string aMeasureCaption, string aFormatString, int aLCID)
    {
      decimal lValue = 0;
      string lText = FormatDecimal(lValue, aFormatString, aLCID);
      // Totals start as decimal zero, which TotalAdd's cast relies on, and get a fixed grey
      // background with the default foreground.
      OlapDataItem lResult = new OlapDataItem(lText, lValue, aFormatString, aLCID, Color.FromArgb(230, 227, 223), Color.Empty, OlapDataItemState.odisTotal);
      // The decorated caption is shown, while the raw caption is kept separately so
      // TotalCaptionRefresh can rebuild the decorated form later.
      lResult.MeasureSet(aMeasureID, OlapFrameworkDefs.TOTAL_CAPTION(aMeasureCaption));
      lResult._measureCaption = aMeasureCaption;
      return lResult;
    }
 
    internal void TotalCaptionRefresh() 
    {
      _MeasureCaption = OlapFrameworkDefs.TOTAL_CAPTION(_measureCaption);
    }

    /// <summary>
    /// Изменяет значение ячейки, нарушает свойства грида.
    /// </summary>
    internal void TotalAdd(decimal aValue)
    {
      // Only total cells accumulate; calls on ordinary cells are ignored without error.
      if (_State != OlapDataItemState.odisTotal)
        return;
      
      decimal lValue;
      lValue = (decimal)_Value + aValue;
      _Value = lValue;
      
      // Text is re-rendered after every addition, e.g. 0 + 5 + 2.5 displays 7.5 in the cell's
      // format.
      _Text = FormatDecimal(lValue, _FormatString, _LCID);
    }

    public OlapDataItem Clone()
    {
      // The constructor does not take the measure fields, so they are copied through the object
      // initializer.
      return new OlapDataItem(_Text, _Value, _FormatString, _LCID, this._BackColor, _ForeColor, _State){
          _measureCaption = this._measureCaption,  
          _MeasureID = this._MeasureID, 
          _MeasureCaption = _MeasureCaption};
    }
    
    /// <summary>
    /// Nessesary for consistency when measures folding 
    /// </summary>
    public void ValueSet(object aValue, OlapMeasureCollectionBase aMeasures)
    {
      decimal d;
      string lFormat;

      switch (_State)
      {
        case OlapDataItemState.odisNumber: 
          // Numeric cells expect a string value, parsed with the current culture.
          if (decimal.TryParse((string)aValue, out d))
          {
            _Value = d;
            
            lFormat = _FormatString;
            // When the cell has no format of its own, it borrows the format of the measure whose
            // ID matches this cell's measure; the cell's stored format is left unchanged.
            if (string.IsNullOrEmpty(lFormat))
              foreach (OlapMeasureObjectBase measure in aMeasures.Values)
                if (measure.ID == _MeasureID)
                {
                  lFormat = measure.FormatString;
                  break;
                }
                
            _Text = OlapDataItem.FormatDecimal(d, lFormat, _LCID);
          }
          else
          {
            // Text that does not parse as a decimal is stored and shown as given.
            _Value = aValue;
            _Text = aValue.ToString();
          }
          break;
        default:
          _Value = aValue;
          _Text = aValue.ToString();
          break;
      }
    }
    
    public Color BackColor {get {return _BackColor;}}
    public Color ForeColor {get {return _ForeColor;}}
    public string FormatString {get {return _FormatString;}}
    public bool IsTotal {get {return _State == OlapDataItemState.odisTotal;}}
    public int LCID {get {return _LCID;}}
    public string MeasureCaption {get {return _MeasureCaption;}}
    public string MeasureID {get {return _MeasureID;}}
    public SearchStatus SearchStatus {get {return _SearchStatus;} set {_SearchStatus = value;} }
    public OlapDataItemState State {get {return _State;}}
    public string Text {get {return _Text;}}
    public object Value {get {return _Value;}}
  }
}
