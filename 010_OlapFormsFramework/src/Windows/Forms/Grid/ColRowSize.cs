/*
 * Keeps a grid column or row size as an auto-size flag plus one width for the collapsed state and
 * one for the expanded state, with value equality and a compact text form. ToString writes the
 * collapsed width only when auto-size is off, and writes the expanded width after a comma only
 * when it differs from the subclass default. ColSize.Parse reads that form back, taking an empty
 * collapsed part as auto-size on. Subclasses supply the defaults and Clone; ColSize takes its
 * defaults from OlapGridProperties.
 */
using System;
using System.Globalization;

namespace OlapFormsFramework.Windows.Forms.Grid
{
    /// <summary>
    /// åsóÒÇÃÉTÉCÉYÇï€éùÇ∑ÇÈÇΩÇﬂÇÃãdï˚ÉNÉâÉXÅB
    /// </summary>
    [Serializable]
    public abstract class ColRowSize
    {
        protected const bool DEFAULT_AUTO_SIZE = true;
        /// <summary>
        /// Splits the collapsed and expanded widths in the text form written by ToString and read
        /// by ColSize.Parse.
        /// </summary>
        protected const char SEPARATOR = ',';
        private bool _AutoSize;
        private int _Collapsed;
        private int _Expanded;

        protected abstract int DefaultCollapsed { get;}
        /// <summary>
        /// ToString compares the expanded width against this value to decide whether to write it.
        /// </summary>
        protected abstract int DefaultExpanded {get;}

        /// <summary>
        /// ColRowSize ÉNÉâÉXÇÃêVÇµÇ¢ÉCÉìÉXÉ^ÉìÉXèâä˙âªÇÇ®Ç±Ç»Ç§ÅBèâä˙âªèàóùÇ≈ÇÕÅAïœêîÇ…ÅtÇ…âiîzÇÉåÅ[ÉfÉBÉìÉOÇÃÉTÉCÉYÇÇ»åÛï·ÇìnÇ∑ÅB
        /// </summary>
        /// <param name="aCollapsed">ÉçÅ[Éhéûç≈ëÂÉåÅ[ÉhÉTÉCÉYÅB</param>
        /// <param name="aExpanded">ÉçÅ[Éhé~ç≈ëÂÉåÅ[ÉhÉTÉCÉYÅB</param>
        /// <param name="aAutoSize">ÉåÅ[ÉhÅ^ÉçÅ[Éhé~ÇÃÇ›êØìÆÅB</param>
        /// <seealso cref="OlapFormsFramework.Windows.Forms.Grid.ColRowSize"/>
        public ColRowSize(int aCollapsed, int aExpanded, bool aAutoSize)
        {
            this._AutoSize = aAutoSize; 
            this._Collapsed = aCollapsed;
            this._Expanded = aExpanded;
        }

        /// <summary>
        /// The same reference, including both null, is equal; exactly one null is unequal;
        /// otherwise all three values must match. The object casts keep the null checks from
        /// calling this operator again.
        /// </summary>
        public static bool operator == (ColRowSize aLeft, ColRowSize aRight) {
            if (object.ReferenceEquals(aLeft, aRight)) {
                return true;
            } 
            if (((object)aLeft != null) && ((object)aRight != null)) {
                return (((aLeft.AutoSize == aRight.AutoSize) && (aLeft.Collapsed == aRight.Collapsed)) && (aLeft.Expanded == aRight.Expanded));
            }
            return false;
        }

        public static bool operator != (ColRowSize aLeft, ColRowSize aRight) {
            if (object.ReferenceEquals(aLeft, aRight)) {
                return false;
            }
            if (((object)aLeft != null) && ((object)aRight != null)) {
                return !(((aLeft.AutoSize == aRight.AutoSize) && (aLeft.Collapsed == aRight.Collapsed)) && (aLeft.Expanded == aRight.Expanded));
            }
            return true;
        }

        /// <summary>
        /// Here vSize != null runs the overloaded operator, which gives false only when vSize is
        /// null, so it acts as a null test. The runtime type is not compared, so two different
        /// subclasses holding the same values are equal.
        /// </summary>
        public override bool Equals(object aObject)
        {
            ColRowSize vSize = aObject as ColRowSize;

            return (vSize != null)
                && (vSize.AutoSize == AutoSize)
                && (vSize.Collapsed == Collapsed)
                && (vSize.Expanded == Expanded);
        }

        public bool Equals(ColRowSize aColRowSize) {
            return ((aColRowSize != null) && (aColRowSize.AutoSize == AutoSize) && (aColRowSize.Collapsed == Collapsed) && (aColRowSize.Expanded == Expanded));
        }

        /// <summary>
        /// InstanceVariableÇÃíléÇ©ÇÁHashValueÇíTçıÇµï‘ÇµÇ‹Ç∑ÅB
        /// </summary>
        /// <returns>HashValue</returns>
        public override int GetHashCode()
        {
            // XOR of the three hashes: AutoSize true (1), Collapsed 20 and Expanded 100 give 1 ^
            // 20 ^ 100 = 113. Equal values always give equal hashes, as Equals requires.
            return this._AutoSize.GetHashCode() ^ this._Collapsed.GetHashCode() ^ this._Expanded.GetHashCode();
        }

        /// <summary>
        /// Overridden メソッド。現在の状態を表す String インスタンスを返します。
        /// </summary>
        /// <returns>現在の状態を表す文字列。</returns>
        /// <seealso cref="OlapFormsFramework.Windows.Forms.Grid.ColRowSize"/>
        public override string ToString()
        {
            // Example: AutoSize false, Collapsed 20 and the default expanded width give "20";
            // AutoSize true with expanded 150, not the default, gives ",150"; all defaults give an
            // empty string. With AutoSize true the collapsed width is not written, so Parse
            // restores the default in its place.
            string vStringRes = string.Empty;
            if (!this._AutoSize)
            {
                vStringRes += this._Collapsed.ToString(CultureInfo.InvariantCulture);
            }
            if (this._Expanded != this.DefaultExpanded)
            {
                vStringRes += SEPARATOR + this._Expanded.ToString(CultureInfo.InvariantCulture);
            }

            return vStringRes;
        }
        public abstract ColRowSize Clone();

        /// <summary>
        /// ñ¢ê‡ - AutoSize == true ã≥Å[ÇÎ âﬂóÏÇÃÉ\ÅpÉXÇÕóáäOóp
        /// </summary>
        public int this[bool aIsExpanded]
        {
            // True selects the expanded width and false the collapsed one; AutoSize is not
            // consulted.
            get
            {
                if (aIsExpanded)
                {
                    return this._Expanded;
                }
                return this._Collapsed;
            }
            set
            {
                if (aIsExpanded)
                {
                    this._Expanded = value;
                }
                else
                {
                    this._Collapsed = value;
                }
            }
        }


        /* ÉvÉçÉpÉeÉB */

        #region ÉvÉçÉpÉeÉB

        public bool AutoSize
        {
            get { return _AutoSize; }
            set { _AutoSize = value; }
        }

        public int Collapsed
        {
            get { return _Collapsed; }
            set { _Collapsed = value; }
        }

        public int Expanded
        {
            get { return _Expanded; }
            set { _Expanded = value; }
        }

        #endregion ÉvÉçÉpÉeÉB

    }

    /// <summary>
    /// Column size whose defaults come from OlapGridProperties; the constructors without aAutoSize
    /// turn auto-size on.
    /// </summary>
    [Serializable]
    public class ColSize : ColRowSize
    {
        public ColSize()
            : base(OlapGridProperties.DefaultCollapsedWidth, OlapGridProperties.DefaultExpandedWidth, true)
        {
            return;
        }
        public ColSize(int aCollapsed)
            : base(aCollapsed, OlapGridProperties.DefaultExpandedWidth, true)
        {
            return;
        }
        public ColSize(int aCollapsed, int aExpanded)
            : base(aCollapsed, aExpanded, true)
        {
            return;
        }
        public ColSize(int aCollapsed, int aExpanded, bool aAutoSize)
            : base(aCollapsed, aExpanded, aAutoSize)
        {
            return;
        }

        /// <summary>
        /// InstanceVariableÇÃí«â¡
        /// </summary>
        /// <exception cref="System.FormatException">ê jÕÆÍ∏ÈÏ∞ƒ≥∏‚ÇÃï˚ñ@Ç™ñºÅX∑¸≥µãKäiÇà·î≠</exception>
        public static ColRowSize Parse(string aString)
        {
            // Only the first comma splits, so "30,200" gives collapsed 30, expanded 200 and
            // auto-size off, "30" keeps the default expanded width, and "" gives auto-size with
            // both defaults. A part that is not an integer, such as "2,3" in "1,2,3", makes
            // int.Parse throw FormatException, a too-large number throws OverflowException, and a
            // null string throws NullReferenceException.
            int vCharIndexOfSeparator = aString.IndexOf(SEPARATOR);
            string vCollapedSizeString = (vCharIndexOfSeparator >= 0) ?
                aString.Substring(0, vCharIndexOfSeparator) :
                aString;
            string vExpandedSizeString = (vCharIndexOfSeparator >= 0) ?
                aString.Substring(vCharIndexOfSeparator + 1) :
                string.Empty;

            bool vAutoSize = vCollapedSizeString == string.Empty;
            int vCollapsedSize = (vCollapedSizeString != string.Empty) ? int.Parse(vCollapedSizeString, CultureInfo.InvariantCulture) : OlapGridProperties.DefaultCollapsedWidth;
            int vExpandedSize = (vExpandedSizeString != string.Empty) ? int.Parse(vExpandedSizeString, CultureInfo.InvariantCulture) : OlapGridProperties.DefaultExpandedWidth;

            return new ColSize(vCollapsedSize, vExpandedSize, vAutoSize);
        }

        protected override int DefaultCollapsed
        {
            get { return OlapGridProperties.DefaultCollapsedWidth; }
        }

        protected override int DefaultExpanded
        {
            get { return OlapGridProperties.DefaultExpandedWidth; }
        }

        /// <summary>
        /// Returns a new ColSize with the same three values, so it compares equal to this object
        /// under == while being a separate instance.
        /// </summary>
        public override ColRowSize Clone() {
            int vCollapsed = Collapsed;
            int vExpanded = Expanded;
            return new ColSize(vCollapsed, vExpanded, AutoSize);
        }
    }
}
