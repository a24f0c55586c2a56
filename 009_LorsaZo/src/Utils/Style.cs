/*
 * Builds a numbered table of cell styles, each an immutable set of font, colours, alignment,
 * orientation and format code. OXStyles hands out IDs counting up from a start index, one per
 * entry in its full table. Styles added as format styles are also kept in a second table. A new
 * style that matches any of them reuses that style's ID. The other StyleAdd overloads derive new
 * entries from a format style looked up by ID, overriding only the font or one colour.
 */
using System;
using System.Collections.Generic;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using System.Drawing;

namespace LorsaZo.Utils
{
    /// <summary>
    /// Immutable style value. Equality compares every setting except ID, so two styles with
    /// different IDs can be equal. The hash mixes only the format code, font, colour and flag
    /// fields, which equal styles always share, so it stays consistent with Equals.
    /// </summary>
    [CLSCompliant(false)]
    public class OXStyle
    {
        private readonly uint WFID;
        private readonly string WFFormatCode;
        private readonly string WFFontName;
        private readonly float WFFontSize;
        private readonly int WFTextColorRgb;
        private readonly int WFBackColorRgb;
        private readonly bool WFIsBold;
        private readonly bool WFIsItalic;
        private readonly bool WFIsStrikeout;
        private readonly bool WFIsUnderline;
        private readonly AlignHorizontal WFAlignHorizontal;
        private readonly AlignVertical WFAlignVertical;
        private readonly Orientation WFOrientation;

        public OXStyle(uint aID, string aFontName, float aFontSize, int aTextColorRgb, int aBackColorRgb, 
            bool aIsBold, bool aIsItalic, bool aIsStrikeout, bool aIsUnderline,
            AlignHorizontal aAlignHorizontal, AlignVertical aAlignVertical, 
            Orientation aOrientation, string aFormatCode)
        {
            this.WFID = aID;
            this.WFFontName = aFontName;
            this.WFFontSize = aFontSize;
            this.WFTextColorRgb = aTextColorRgb;
            this.WFBackColorRgb = aBackColorRgb;
            this.WFIsBold = aIsBold;
            this.WFIsItalic = aIsItalic;
            this.WFIsStrikeout = aIsStrikeout;
            this.WFIsUnderline = aIsUnderline;
            this.WFAlignHorizontal = aAlignHorizontal;
            this.WFAlignVertical = aAlignVertical;
            this.WFOrientation = aOrientation;
            this.WFFormatCode = aFormatCode;
        }

        /// <summary>
        /// Only exact OXStyle instances can be equal, not subclasses, because the runtime type must
        /// be typeof(OXStyle).
        /// </summary>
        public override bool Equals(Object aObject)
        {
            if (aObject == null || aObject.GetType() != typeof(OXStyle))
            {
                return false;
            }
            return this.Equals((OXStyle)aObject);
        }

        public bool Equals(OXStyle aStyle)
        {
            return this.WFFormatCode == aStyle.FormatCode &&
                this.WFFontName == aStyle.FontName && this.WFFontSize == aStyle.FontSize && this.WFTextColorRgb == aStyle.TextColorRgb && this.WFBackColorRgb == aStyle.BackColorRgb &&
                this.WFIsBold == aStyle.IsBold && this.WFIsItalic == aStyle.IsItalic && this.WFIsStrikeout == aStyle.IsStrikeout && this.WFIsUnderline == aStyle.IsUnderline &&
                this.WFAlignHorizontal == aStyle.AlignHorizontal && this.WFAlignVertical == aStyle.AlignVertical && this.WFOrientation == aStyle.Orientation;
        }

        /// <summary>
        /// Alignment and orientation are left out of the hash, so styles that differ only in those
        /// get the same hash, and Equals then tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return this.WFFormatCode.GetHashCode() ^ this.WFFontName.GetHashCode() ^ this.WFFontSize.GetHashCode() ^ this.WFTextColorRgb.GetHashCode() ^ this.WFBackColorRgb.GetHashCode() ^ 
                this.WFIsBold.GetHashCode() ^ this.WFIsItalic.GetHashCode() ^ this.WFIsStrikeout.GetHashCode() ^ this.WFIsUnderline.GetHashCode();
        }

        public uint ID { get { return WFID; } }
        public string FormatCode { get { return WFFormatCode; } }
        public string FontName { get { return WFFontName; } }
        public float FontSize { get { return WFFontSize; } }
        public int TextColorRgb { get { return WFTextColorRgb; } }
        public int BackColorRgb { get { return WFBackColorRgb; } }
        public bool IsBold { get { return WFIsBold; } }
        public bool IsItalic { get { return WFIsItalic; } }
        public bool IsStrikeout { get { return WFIsStrikeout; } }
        public bool IsUnderline { get { return WFIsUnderline; } }

        public AlignHorizontal AlignHorizontal { get { return WFAlignHorizontal; } }
        public AlignVertical AlignVertical { get { return WFAlignVertical; } }
        public Orientation Orientation { get { return WFOrientation; } }
    }

    [CLSCompliant(false)]
    public class OXStyles
    {
        /// <summary>
        /// Holds format styles only, keyed by ID. It is the only table searched for duplicates, and
        /// the source for the derived overloads.
        /// </summary>
        private readonly Dictionary<uint, OXStyle> WFFormatStyles;
        /// <summary>
        /// Holds every style handed out, keyed by ID; its count decides the next ID.
        /// </summary>
        private readonly Dictionary<uint, OXStyle> WFAllStyles;
        private readonly uint WFStartIndex;

        public OXStyles(uint aStartIndex)
        {
            this.WFFormatStyles = new Dictionary<uint, OXStyle>();
            this.WFAllStyles = new Dictionary<uint, OXStyle>();
            this.WFStartIndex = aStartIndex;
        }

        /// <summary>
        /// The next free ID is the start index plus the number of stored styles. Entries are never
        /// removed here, so IDs stay unique and contiguous. For example, with start 5 and three
        /// styles stored, the next ID is 8.
        /// </summary>
        private uint IDGet()
        {
            return this.WFStartIndex + (uint)this.WFAllStyles.Count;
        }

        /// <summary>
        /// Adds a style from its settings. If it equals a stored format style, that style's ID is
        /// returned and nothing is added, whether or not the new one is a format style. Otherwise
        /// it gets the next ID, goes into the full table, and also into the format table when
        /// aIsFormat is true. Non-format styles are not searched, so identical ones each get their
        /// own ID.
        /// </summary>
        public uint StyleAdd(bool aIsFormat, string aFontName, int aFontSize, int aTextColorRgb, int aBackColorRgb,
            bool aIsBold, bool aIsItalic, bool aIsStrikeout, bool aIsUnderline,
            AlignHorizontal aAlignHorizontal, AlignVertical aAlignVertical, 
            Orientation aOrientation, string aFormatString, int aLCID)
        {
            // The candidate takes the next ID before the duplicate check. When a match is found,
            // the candidate is discarded, and because the count does not grow, its ID stays free.
            OXStyle vNewStyle = new OXStyle(IDGet(), aFontName, aFontSize, aTextColorRgb, aBackColorRgb, aIsBold, aIsItalic, aIsStrikeout, aIsUnderline, aAlignHorizontal, aAlignVertical, aOrientation, aFormatString);
            foreach (OXStyle vStyle in this.WFFormatStyles.Values)
            {
                if (vNewStyle.Equals(vStyle))
                {
                    return vStyle.ID;
                }
            }
            if (aIsFormat)
            {
                this.WFFormatStyles.Add(vNewStyle.ID, vNewStyle);
            }
            this.WFAllStyles.Add(vNewStyle.ID, vNewStyle);
            return vNewStyle.ID;
        }


        /// <summary>
        /// Copies alignment, orientation and format code from format style aStyleID, and takes the
        /// font and both colours from the arguments. The ID must belong to a format style, or the
        /// dictionary lookup throws KeyNotFoundException. The result always gets a new ID, with no
        /// duplicate check, and is not added to the format table.
        /// </summary>
        public uint StyleAdd(uint aStyleID, Font aFont, int aTextColorRgb, int aBackColorRgb)
        {
            OXStyle vOldStyle = this.WFFormatStyles[aStyleID];
            OXStyle vNewStyle = new OXStyle(IDGet(), aFont.Name, aFont.Size, aTextColorRgb, aBackColorRgb,
                aFont.Bold, aFont.Italic, aFont.Strikeout, aFont.Underline, 
                vOldStyle.AlignHorizontal, vOldStyle.AlignVertical, vOldStyle.Orientation,
                vOldStyle.FormatCode);
            this.WFAllStyles.Add(vNewStyle.ID, vNewStyle);
            return vNewStyle.ID;
        }

        /// <summary>
        /// Copies format style aStyleID and replaces one colour: the background when aIsBackColor
        /// is true, otherwise the text colour, keeping the other. The same lookup and new-ID rules
        /// apply as in the Font overload.
        /// </summary>
        public uint StyleAdd(uint aStyleID, int aColorRgb, bool aIsBackColor)
        {
            OXStyle vOldStyle = this.WFFormatStyles[aStyleID];
            OXStyle vNewStyle = new OXStyle(IDGet(), vOldStyle.FontName, vOldStyle.FontSize, aIsBackColor ? vOldStyle.TextColorRgb : aColorRgb, aIsBackColor ? aColorRgb : vOldStyle.BackColorRgb,
                vOldStyle.IsBold, vOldStyle.IsItalic, vOldStyle.IsStrikeout, vOldStyle.IsUnderline,
                vOldStyle.AlignHorizontal, vOldStyle.AlignVertical, vOldStyle.Orientation,
                vOldStyle.FormatCode);
            this.WFAllStyles.Add(vNewStyle.ID, vNewStyle);
            return vNewStyle.ID;
        }

        /// <summary>
        /// Returns the full table itself, not a copy, so changes made through it also change the
        /// IDs handed out next.
        /// </summary>
        public Dictionary<uint, OXStyle> Styles
        {
            get { return this.WFAllStyles; }
        }

    } //OXStyles 

}
