using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using FrameworkBase.Utils.Highlight;

namespace FormsFramework.Windows.Forms.Editors
{
  /// <summary>
  /// Textový editor s XML zvýrazněním syntaxe.
  /// </summary>
  public class XmlEditor : RichTextBox
  {
    #region Constants

    /// <summary>WM_SETREDRAW message.</summary>
    private const int WM_SETREDRAW = 0x000B;

    /// <summary>EM_SETEVENTMASK message.</summary>
    private const int EM_SETEVENTMASK = 0x0445;

    /// <summary>EM_GETSCROLLPOS message.</summary>
    private const int EM_GETSCROLLPOS = 0x04DD;

    /// <summary>EM_SETSCROLLPOS message.</summary>
    private const int EM_SETSCROLLPOS = 0x04DE;

    #endregion

    #region Fields

    /// <summary>The _base zoom.</summary>
    private double _baseZoom = 1.0;

    /// <summary>The _event mask.</summary>
    private int _eventMask;

    /// <summary>The _highlighter.</summary>
    private readonly XMLHighlighter _highlighter;

    /// <summary>The _invisible.</summary>
    private bool _invisible = true;

    /// <summary>The _rtf parser.</summary>
    private readonly RtfParser _rtfParser;

    /// <summary>The _set text.</summary>
    private bool _setText;

    /// <summary>The _update counter.</summary>
    private int _updateCounter;

    #endregion

    /// <summary>
    /// Konstruktor třídy <see cref="XmlEditor" />.
    /// </summary>
    public XmlEditor()
    {
      SetDefaultProperties();
      _rtfParser = new RtfParser(this);
      _highlighter = new XMLHighlighter(_rtfParser);
    }

    /// <summary>
    /// Raises the <see cref="System.Windows.Forms.TextBoxBase.TextChanged"/> event.
    /// </summary>
    /// <param name="aEventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    protected override void OnTextChanged(EventArgs aEventArgs)
    {
      // Setting Rtf inside Highlight raises TextChanged again, and _setText stops that from
      // highlighting recursively. Edits below the size limit never reach base.OnTextChanged.
      // Handlers only see changes made while _setText is set, or text of 25000 characters or more.
      if (_setText == false && IsTextSizeSafe())
      {
        // A hidden control is not highlighted now. _invisible records that OnVisibleChanged must
        // do it later.
        if (Visible)
        {
          Highlight();
          _invisible = false;
        }
        else
        {
          _invisible = true;
        }
        return;
      }
      base.OnTextChanged(aEventArgs);
    }
    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.VisibleChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);
      // _invisible starts true, so the first show highlights the text. Only a text change while
      // visible clears it, so until then every visibility change highlights again.
      if (_invisible && IsTextSizeSafe())
      {
        Highlight();
      }
    }

    /// <summary>
    /// Zahájení editace editoru - začátek bloku, kdy se nemá chytat událost změny textu (ta se naplno projeví až v metodě EndUpdate po jejím ukončení).
    /// </summary>
    public void BeginUpdate()
    {
      // Calls may nest. Only the outermost call saves the event mask, which EM_SETEVENTMASK
      // returns, and switches redraw off.
      _updateCounter++;
      if (_updateCounter > 1)
        return;
      _eventMask = SendMessage(Handle, EM_SETEVENTMASK, 0, 0);
      SendMessage(Handle, WM_SETREDRAW, 0, 0);
    }

    /// <summary>
    /// SendMessage with POINT.
    /// </summary>
    /// <param name="hWnd">The hWnd.</param>
    /// <param name="Msg">The Message.</param>
    /// <param name="wParam">The wParam.</param>
    /// <param name="lParam">The lParam.</param>
    /// <returns>Integer result.</returns>
    [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
    public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref Point lParam);

    /// <summary>
    /// SendMessage.
    /// </summary>
    /// <param name="hWnd">The hWnd.</param>
    /// <param name="Msg">The Message.</param>
    /// <param name="wParam">The wParam.</param>
    /// <param name="lParam">The lParam.</param>
    /// <returns>Integer result.</returns>
    [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
    public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

    /// <summary>
    /// Ukončení editace editoru - je třeba v metodě spustit přemalování vhodným způsobem.
    /// </summary>
    public void EndUpdate()
    {
      // Each call must pair with a BeginUpdate. Redraw and the saved mask come back only when the
      // count reaches zero. Nothing is invalidated here, so a repaint is left to the caller.
      _updateCounter--;
      if (_updateCounter > 0)
        return;
      SendMessage(Handle, WM_SETREDRAW, 1, 0);
      SendMessage(Handle, EM_SETEVENTMASK, 0, _eventMask);
    }

    /// <summary>
    /// Zobrazení zvýraznění syntaxe XML kódu v editoru.
    /// </summary>
    public void Highlight()
    {
      BeginUpdate();

      // Replacing Rtf resets the caret, the selection and the scroll offset. They are saved first
      // and restored in finally, even if parsing throws.
      int selectionStart = SelectionStart;
      int selectionLength = SelectionLength;
      Point scrollPos = GetScrollPos();
      try
      {
        _setText = true;

        Rtf = _highlighter.Parse(Text);
      }
      finally
      {
        SelectionStart = selectionStart;
        SelectionLength = selectionLength;

        SetScrollPos(scrollPos);
        _setText = false;
        EndUpdate();
      }
    }

    /// <summary>
    /// Gets or sets the text string that is the current contents of the <see cref="T:System.Windows.Forms.TextBox" />.
    /// </summary>
    public override string Text
    {
      get { return base.Text; }


      set
      {
        if (Text != value)
        {
          // Assigning the current value again does nothing, so it raises no change event and no
          // highlight.
          base.Text = String.Empty;
          base.Text = value;
        }
      }
    }

    /// <summary>
    /// Gets scroll position.
    /// </summary>
    /// <returns>Scroll position.</returns>
    private Point GetScrollPos()
    {
      Point point = new Point();
      SendMessage(Handle, EM_GETSCROLLPOS, 0, ref point);
      return point;
    }

    /// <summary>
    /// Kontrola maximální dovolené délky editovaného textu - nad tímto limitem nebudou prováděny automatické úkony, protože editor je téměř nepoužitelný.
    /// </summary>
    /// <returns>Return TRUE if text lenght is safe, else FALSE.</returns>
    private bool IsTextSizeSafe()
    {
      // Vrací true pokud je text kratší než 25000 znaků.
      return Text.Length < 25000;
    }

    /// <summary>
    /// Nastavení properties komponenty na výchozí hodnoty.
    /// </summary>
    private void SetDefaultProperties()
    {
      WordWrap = false;
      AcceptsTab = true;
    }

    /// <summary>
    /// Sets scroll position.
    /// </summary>
    /// <param name="point">Scroll position.</param>
    private void SetScrollPos(Point point)
    {
      Point originalPoint = point;

      if (point.Y < 0)
        point.Y = 0;

      if (point.X < 0)
        point.X = 0;

      double preciseYPoint = point.Y;
      Point setValue = originalPoint;
      // _baseZoom is the ratio of sent to reported Y learned on the previous call. For example, if
      // reaching 200 needed sending 250, the ratio is 1.25 and a request for 400 starts at 500. X
      // keeps its unclamped value.
      setValue.Y = (int)(preciseYPoint * _baseZoom);

      Point comparationValue = new Point();
      SendMessage(Handle, EM_SETSCROLLPOS, 0, ref setValue);
      SendMessage(Handle, EM_GETSCROLLPOS, 0, ref comparationValue);

      int counter = 0;
      const int maxCounter = 100;
      // The loop corrects by about half the remaining gap, at most 100 times. For example, target
      // 200 and reported 180 give setValue += 11.
      while (comparationValue.Y != point.Y)
      {
        if (comparationValue.Y > point.Y)
          setValue.Y -= (comparationValue.Y - point.Y) / 2 - 1;
        else if (comparationValue.Y < point.Y)
          setValue.Y += ((point.Y - comparationValue.Y) / 2) + 1;

        SendMessage(Handle, EM_SETSCROLLPOS, 0, ref setValue);
        SendMessage(Handle, EM_GETSCROLLPOS, 0, ref comparationValue);

        counter++;
        // If set value falure maximum, then store last value and return.
        if (counter >= maxCounter || comparationValue.Y == point.Y)
        {
          // This runs only if the first attempt missed. An exact first hit leaves _baseZoom
          // unchanged.
          _baseZoom = (double)setValue.Y / (double)point.Y;
          return;
        }
      }
    }
  }

}
