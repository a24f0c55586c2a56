/*
 * Holds the visual settings of an OLAP grid: colours, the label font, text orientation, a
 * StringFormat, per-column and per-row pixel sizes, and a tooltip switch. The StringFormat carries
 * alignment, trimming, format flags and hotkey handling. A process-wide DPI scale, set through the
 * static DPIScale setter, drives the static default and minimum cell dimensions. The column and
 * row size setters and LineAlignment notify listeners through OnPropertyChanged, which RaiseEvents
 * can silence; the other setters change state silently. The instance owns its Font and
 * StringFormat and releases them in Dispose, which the finalizer also calls when no explicit call
 * was made.
 */
using System;
using System.Drawing;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;

using System.Collections.Generic;
using System.Drawing.Design;

using OlapFormsFramework.Utils;
using ColRowSize = System.Collections.Generic.KeyValuePair<string, int>;
using OlapFormsFramework.Designers;
using System.ComponentModel;

namespace OlapFormsFramework.Windows.Forms.Grid
{
    /// <summary>
    /// Třída určující vzhled souřadnicového systému.
    /// </summary>
    [TypeConverter(typeof(OlapGridConverter))]
    public class OlapGridProperties : IDisposable
    {
        public delegate void EventHandlerOlapGridPropertyChanged(object aSender, bool aDoRedraw);
        /// <summary>
        /// Shared by every instance and every static size property; it starts at 1.0, so unscaled
        /// sizes apply until DPIScale is set.
        /// </summary>
        static float
            DPI_SCALE = 1.0f;

        /// <summary>
        /// Raises PropertyChanged only when RaiseEvents is true and at least one handler is
        /// attached, passing aDoRedraw through in the event arguments. In this class only the
        /// ColSizes and RowSizes setters (always with true) and LineAlignment (with true, when the
        /// value actually changes) call it.
        /// </summary>
        internal void OnPropertyChanged(bool aDoRedraw)
        {
            if (RaiseEvents && PropertyChanged != null)
                PropertyChanged(this, new EventArgsOlapGridProperties(aDoRedraw));
        }

        /// <summary>
        /// Write-only; a new value changes what every default and minimum size property returns
        /// from then on, for all grids in the process, but it does not alter sizes already stored
        /// in ColSizes or RowSizes.
        /// </summary>
        public static float DPIScale
        {
            set { DPI_SCALE = value; }
        }

        public static int DefaultCollapsedHeight
        {
            get
            {
                // Rounds up after scaling so a fractional result is never cut below the scaled
                // size: at a scale of 1.25 this gives 20, and at 1.1 it gives ceil(17.6) = 18.
                return (int)Math.Ceiling(16 * DPI_SCALE);
            }
        }

        public static int DefaultCollapsedWidth
        {
            get
            {
                // Scales a base of 96 rather than 16; at a scale of 1.5 this yields 144.
                return (int)Math.Ceiling(96 * DPI_SCALE);
            }
        }

        public static int DefaultExpandedHeight
        {
            get
            {
                return (int)Math.Ceiling(16 * DPI_SCALE);
            }
        }

        public static int DefaultExpandedWidth
        {
            get
            {
                return (int)Math.Ceiling(16 * DPI_SCALE);
            }
        }

        /// <summary>
        /// MinimumHeight and MinimumWidth use the same base of 16 as the expanded defaults, so at
        /// any scale they equal DefaultExpandedHeight and DefaultExpandedWidth.
        /// </summary>
        public static int MinimumHeight
        {
            get
            {
                return (int)Math.Ceiling(16 * DPI_SCALE);
            }
        }

        public static int MinimumWidth
        {
            get
            {
                return (int)Math.Ceiling(16 * DPI_SCALE);
            }
        }


        /// <summary>
        /// mDisposed lets Dispose run its body once; mRaiseEvents starts true, so events fire
        /// unless a caller turns them off.
        /// </summary>
        private bool
            mDisposed = false,
            mRaiseEvents = true;
        private Color
            mColorGrid, mColorCell,
            mColorItem, mColorHotTrack;
        /// <summary>
        /// Readonly, so the list instances never change; the setters refill them in place, and the
        /// properties also use them as lock objects.
        /// </summary>
        private readonly List<ColRowSize>
            mColSizes, mRowSizes;
        /// <summary>
        /// Volatile so the Font getter sees the latest reference assigned by the setter from any
        /// thread.
        /// </summary>
        private volatile Font
            mFont;
        private bool mForceRowsColsInit;
        private Orientation mOrientation;
        /// <summary>
        /// A single StringFormat holds text alignment, line alignment, flags, trimming and hotkey
        /// prefix; the matching properties read and write it directly rather than keeping separate
        /// fields.
        /// </summary>
        private StringFormat mStringFormat;
        private bool mToolTipsShow;

        /// <param name="aColorGrid">Barva mřížky buněk</param>
        /// <param name="aColorCell">Barva buněk matice</param>
        /// <param name="aColorItem">Barva popisků os kurzoru</param>
        /// <param name="aColorHotTrack">Barva zvýrazněné buňky</param>
        /// <param name="aToolTipsShow">Zda se má zobrazovat ToolTip na buňce.</param>
        /// <param name="aFont">Font textu popisků.</param>
        /// <param name="aOrientation">Orientace textu popisků.</param>
        /// <param name="aTextAlignment">Horizontální zarovnání těchto textů.</param>
        /// <param name="aLineAlignment">Vertikální zarovnání těchto textů.</param>
        /// <param name="aFormatFlags">Jak text mřížky má byt formátován.</param>
        /// <param name="aTrimming">Jak text v buňce má byt oříznut, když se tam nevejde.</param>
        /// <param name="aUseMnemonic">Jak je zpracováván znak '&' v textu.</param>
        /// <param name="aRowSizes">Výšky řádků v pixelech.</param>
        /// <param name="aColSizes">Šířky sloupců v pixelech.</param>
        public OlapGridProperties(
           Color aColorGrid, Color aColorCell,Color aColorItem,bool aToolTipsShow,
           Font aFont, Orientation aOrientation,
           StringAlignment aTextAlignment, StringAlignment aLineAlignment, StringFormatFlags aFormatFlags,
           StringTrimming aTrimming, System.Drawing.Text.HotkeyPrefix aUseMnemonic,
           IEnumerable<ColRowSize> aRowSizes, IEnumerable<ColRowSize> aColSizes, Color aColorHotTrack)
        {
            mColorGrid = aColorGrid;
            mColorCell = aColorCell;
            mColorItem = aColorItem;
            // The font is kept by reference, not copied, and Dispose later disposes it, so a font
            // passed here should not be shared with anything that still needs it after this object
            // is disposed.
            mFont = aFont;
            mOrientation = aOrientation;
            // Starts from a copy of GenericDefault, so the assignments below change only this
            // instance and never the shared generic format.
            mStringFormat = new StringFormat(StringFormat.GenericDefault);
            mStringFormat.Alignment = aTextAlignment;
            mStringFormat.FormatFlags = aFormatFlags;
            mStringFormat.LineAlignment = aLineAlignment;
            mStringFormat.Trimming = aTrimming;
            mStringFormat.HotkeyPrefix = aUseMnemonic;
            mToolTipsShow = aToolTipsShow;
            // Copies both sequences into new lists, so later changes to the caller's collections
            // do not reach this object; passing null makes the List constructor throw.
            mRowSizes = new List<ColRowSize>(aRowSizes);
            mColSizes = new List<ColRowSize>(aColSizes);
            mColorHotTrack = aColorHotTrack;
        }

        /// <summary>
        /// The grid's standard look: system colours, Verdana 8, one default row and column size.
        /// </summary>
        public OlapGridProperties()
            : this(SystemColors.ControlDark, SystemColors.Window, SystemColors.WindowText, true, new Font("Verdana", 8),
                   Orientation.oHorizontal, StringAlignment.Far, StringAlignment.Center,
                   StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap, StringTrimming.None,
                   System.Drawing.Text.HotkeyPrefix.None, new ColRowSize[] { new RowSize() }, new ColRowSize[] { new ColSize() }, Color.Blue)
        {
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization.
        /// </summary>
        ~OlapGridProperties()
        {
            Dispose();
        }

        #region IDisposable Members
        public void Dispose()
        {
            // Repeated calls return here, so the font and string format are disposed at most once.
            if (mDisposed)
                return;
            mDisposed = true;
            // Goes through the properties, so it disposes whichever Font and StringFormat are
            // current at this moment, including ones assigned through the setters after
            // construction.
            if (Font != null)
                Font.Dispose();
            if (StringFormat != null)
                StringFormat.Dispose();
            // Keeps the finalizer from calling Dispose again after an explicit call.
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Events

        /// <summary>
        /// Class that holds event arguments.
        /// </summary>
        public class EventArgsOlapGridProperties : EventArgs
        {
            private readonly bool
                mDoRedraw;

            /// <summary>
            /// Immutable carrier; the flag tells handlers whether the change requires the grid to
            /// be redrawn.
            /// </summary>
            public EventArgsOlapGridProperties(bool aDoRedraw)
            {
                mDoRedraw = aDoRedraw;
            }

            public bool DoRedraw
            {
                get { return mDoRedraw; }
            }
        }

        /// <summary>
        /// Event that is raised when a grid property changes.
        /// </summary>
        public event EventHandler<EventArgsOlapGridProperties> PropertyChanged;

        #endregion

        /// <summary>
        /// Barva pozadí mřížkového systému.
        /// </summary>
        [
        Editor("System.Windows.Forms.ImageEditorIndex, System.Design",
            typeof(UITypeEditor)),
        DefaultValue(typeof(Color), "White")]
        
        public Color ColorCell
        {
            get { return mColorCell; }
            set { mColorCell = value; }
        }

        /// <summary>
        /// Barva mřížky buněk.
        /// </summary>
        [
        Editor("System.Windows.Forms.ImageEditorIndex, System.Design",
            typeof(UITypeEditor)),
        DefaultValue(typeof(Color), "Gray")]
        public Color ColorGrid
        {
            get { return mColorGrid; }
            set { mColorGrid = value; }
        }


        /// <summary>
        /// Barva popisků os.
        /// </summary>
        [
        Editor("System.Windows.Forms.ImageEditorIndex, System.Design",
            typeof(UITypeEditor)),
        DefaultValue(typeof(Color), "SkyBlue")]
        public Color ColorItem
        {
            get { return mColorItem; }
            set { mColorItem = value; }
        }

        /// <summary>
        /// Definuje barvu buňky gridu, která je aktuálně ukazovaná myší.
        /// </summary>
        [
        Editor("System.Windows.Forms.ImageEditorIndex, System.Design",
            typeof(UITypeEditor)),
        DefaultValue(typeof(Color), "Blue")]
        public Color ColorHotTrack
        {
            get { return mColorHotTrack; }
            set { mColorHotTrack = value; }
        }

        /// <summary>
        /// Jednotlivé šířky sloupců.
        /// </summary>
        public List<ColRowSize> ColSizes
        {
            get
            {
                // Returns the live internal list, not a copy; the lock is held only while the
                // reference is read, so callers that enumerate or edit the returned list do so
                // outside it.
                lock (mColSizes)
                {
                    return mColSizes;
                }
            }
            set
            {
                // When ListUtils.ListCompare reports the lists as matching, nothing is copied and
                // no event fires.
                if (ListUtils.ListCompare(mColSizes, value))
                    return;

                // Clears and refills the same list under its lock instead of replacing it, so
                // references obtained earlier from the getter see the new contents. For example,
                // assigning a two-entry list over a one-entry list leaves mColSizes holding those
                // two entries.
                lock (mColSizes)
                {
                    mColSizes.Clear();
                    for (int i = 0; i < value.Count; i++)
                    {
                        mColSizes.Add(value[i]);
                    }
                }
                // Raised after the lock is released, with redraw requested.
                OnPropertyChanged(true);
            }
        }

        /// <summary>
        /// Výškové velikosti řádků v pixelech.
        /// </summary>
        public List<ColRowSize> RowSizes
        {
            get
            {
                lock (mRowSizes)
                {
                    return mRowSizes;
                }
            }
            set
            {
                if (ListUtils.ListCompare(mRowSizes, value))
                    return;

                // Same in-place refill as ColSizes, under the lock of mRowSizes.
                lock (mRowSizes)
                {
                    mRowSizes.Clear();

                    for (int i = 0; i < value.Count; i++)
                    {
                        mRowSizes.Add(value[i]);
                    }
                }
                OnPropertyChanged(true);
            }
        }

        /// <summary>
        /// Font textu popisků.
        /// </summary>
        [
        DefaultValue(typeof(Font), "Verdana, 10pt, style=Regular")]
        public Font Font
        {
            get
            {
                // Reads the volatile field once, so the null check and the lock act on the same
                // object even if the setter runs concurrently; returns null when no font is set.
                Font font = mFont;
                if (font == null)
                    return null;
                lock (font)
                    return mFont;
            }
            set
            {
                // Replaces the reference without disposing the previous font and without raising
                // PropertyChanged; Dispose later releases only the font that is current at that
                // time.
                mFont = value;
            }
        }

        /// <summary>
        /// Indikuje, že grid má dopočítávat své pixelové rozměry.
        /// </summary>
        public bool ForceRowsColsInit
        {
            get { return mForceRowsColsInit; }
            set { mForceRowsColsInit = value; }
        }

        /// <summary>
        /// Definuje chování formátování textu v rámci buňky tabulky v gridu.
        /// </summary>
        [DefaultValue(typeof(StringFormatFlags), "MeasureTrailingSpaces,NoWrap")]
        public StringFormatFlags FormatFlags
        {
            get { return StringFormat.FormatFlags; }
            set
            {
                // Changes the shared StringFormat in place and raises no PropertyChanged, unlike
                // LineAlignment.
                StringFormat stringFormat = StringFormat;
                stringFormat.FormatFlags = value;
            }
        }

        /// <summary>
        /// Určuje chování vertikálního umístění textu v textboxu.
        /// </summary>
        [DefaultValue(typeof(StringAlignment), "Center")]
        public StringAlignment LineAlignment
        {
            get { return StringFormat.LineAlignment; }
            set
            {
                // Compares first, so setting the current value raises no event; a different value
                // triggers a notification that requests a redraw.
                if (StringFormat.LineAlignment != value)
                {
                    StringFormat.LineAlignment = value;
                    OnPropertyChanged(true);
                }
            }
        }

        /// <summary>
        /// Orientace popisků os mřížky.
        /// </summary>
        [
        DefaultValue(typeof(Orientation), "oAuto")]
        public Orientation Orientation
        {
            get { return mOrientation; }
            set { mOrientation = value; }
        }

        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
        public StringFormat StringFormat
        {
            get { return mStringFormat; }
            // Replacing it swaps the object behind TextAlignment, LineAlignment, FormatFlags,
            // Trimming and UseMnemonic at once; the previous instance is not disposed here and no
            // event is raised.
            set { mStringFormat = value; }
        }

        /// <summary>
        /// Definuje horizontální zarovnání textu v textboxu.
        /// </summary>
        [
        DefaultValue(typeof(StringAlignment), "Far")]
        public StringAlignment TextAlignment
        {
            get { return StringFormat.Alignment; }
            set
            {
                // Like FormatFlags, this writes into the shared StringFormat and raises no event.
                StringFormat stringFormat = StringFormat;
                stringFormat.Alignment = value;
            }
        }

        /// <summary>
        /// Indikuje, zda se má zobrazovat ToolTip na buňce.
        /// </summary>
        [DefaultValue(true)]
        public bool ToolTipsShow
        {
            get { return mToolTipsShow; }
            set { mToolTipsShow = value; }
        }

        /// <summary>
        /// Specifies how text is trimmed when it does not fit from drawing area.
        /// </summary>
        [
        DefaultValue(typeof(StringTrimming), "None")]
        public StringTrimming Trimming
        {
            get
            {
                return StringFormat.Trimming;
            }
            set
            {
                // Writes into the shared StringFormat without notifying listeners.
                StringFormat stringFormat = StringFormat;
                stringFormat.Trimming = value;
            }
        }

        /// <summary>
        /// Specifies how the hot key prefix is interpreted.
        /// </summary>
        [
        DefaultValue(typeof(System.Drawing.Text.HotkeyPrefix), "None")]
        public System.Drawing.Text.HotkeyPrefix UseMnemonic
        {
            get
            {
                return StringFormat.HotkeyPrefix;
            }
            set
            {
                // Writes into the shared StringFormat without notifying listeners.
                StringFormat stringFormat = StringFormat;
                stringFormat.HotkeyPrefix = value;
            }
        }


        public bool RaiseEvents
        {
            // While false, OnPropertyChanged drops notifications; nothing is queued, so changes
            // made in the meantime are not reported when it becomes true again.
            get { return mRaiseEvents; }
            set { mRaiseEvents = value; }
        }
    }
}
