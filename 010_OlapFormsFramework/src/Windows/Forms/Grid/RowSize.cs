/*
 * Column-style size for grid rows: it holds collapsed and expanded heights plus an auto-size flag.
 * The constructors fill in defaults from OlapGridProperties and turn auto-size on unless told
 * otherwise. Parse and Clone rebuild instances of the same row type.
 */
using System;
using System.Globalization;

namespace OlapFormsFramework.Windows.Forms.Grid {
	[Serializable]
	public class RowSize : ColRowSize {

		public RowSize()
			: base(
				OlapGridProperties.DefaultCollapsedHeight,
				OlapGridProperties.DefaultExpandedHeight,
				true
				) {
		}
	
		public RowSize(int aCollapsed)
			: base(
				aCollapsed,
				OlapGridProperties.DefaultExpandedHeight,
				true
				) {
		}
	
		public RowSize(int aCollapsed, int aExpanded)
			: base(
				aCollapsed,
				aExpanded,
				true
				) {
		}
	
		public RowSize(int aCollapsed, int aExpanded, bool aAutoSize)
			: base(
				aCollapsed,
				aExpanded,
				aAutoSize
				) {
		}
	
		public static ColRowSize Parse(string aString) {

			// Reads "collapsed,expanded". For example, "20,40" gives 20, 40 and no auto-size,
			// ",40" gives the default collapsed height, 40 and auto-size, and "20" gives 20 with
			// the default expanded height. Int32.Parse throws on non-numeric parts.
			int lSplit = aString.IndexOf(',');
			string lColWidth = (lSplit >= 0) ? aString.Substring(0, lSplit) : aString;
			string lRowHeight = (lSplit >= 0) ? aString.Substring(lSplit + 1) : String.Empty;

			bool lAutoSize = (lColWidth == String.Empty);
			int lCollapsed = (lColWidth != String.Empty)?Int32.Parse(lColWidth, CultureInfo.InvariantCulture) : OlapGridProperties.DefaultCollapsedHeight;
			int lExpanded = (lRowHeight != String.Empty)?Int32.Parse(lRowHeight, CultureInfo.InvariantCulture) : OlapGridProperties.DefaultExpandedHeight;

			return new RowSize(lCollapsed, lExpanded, lAutoSize);
		}

		protected override int DefaultCollapsed {
			get {
				return OlapGridProperties.DefaultCollapsedHeight;
			}
		}
	
		protected override int DefaultExpanded {
			get {
				return OlapGridProperties.DefaultExpandedHeight;
			}
		}
	
		public override ColRowSize Clone() {
			return new RowSize(Collapsed, Expanded, AutoSize);
		}
			
	}
}
