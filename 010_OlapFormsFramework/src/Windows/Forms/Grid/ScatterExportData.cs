/*
 * Bundles a scatter view's settings (page, highlight gradient, item size bounds, an actual flag,
 * scatter data, per-axis logarithmic scale flags and measure format rules) into one object. The
 * constructor takes every value at once and read-only properties hand them back unchanged, with no
 * logic in between.
 */
using OlapFormsFramework.Windows.Forms.Grid.Formatting;
using OlapFormsFramework.Windows.Forms.Grid.HighlightRules;
using OlapFormsFramework.Windows.Forms.Grid.Scatter;

namespace OlapFormsFramework.Windows.Forms.Grid {
	public class ScatterExportData {
		/// <summary>
		/// Only the constructor assigns these fields, so an instance keeps the state it was built
		/// with.
		/// </summary>
		private float _page;
		private GradientKindClass _highlightGradient;
		private int _itemMaxSize;
		private int _itemMinSize;
		private bool _actual;
		private FormatRulesClass _formatRules;
		private OlapScatterFormsData _data;
		private bool _XLog;
		private bool _YLog;
		
		/// <summary>
		/// Arguments are stored as given, with no null checks and no check that aItemMinSize is at
		/// most aItemMaxSize. The parameter order (scatter data before the axis flags, format rules
		/// last) differs from the field order, so match call sites by position carefully.
		/// </summary>
		public ScatterExportData(float aCurrentPage, GradientKindClass aGradient, int aItemMaxSize, int aItemMinSize, bool aIsActual, OlapScatterFormsData aScatterData, bool aXLogarithmicScale, bool aYLogarithmicScale, FormatRulesClass aMeasureFormatRules)
		{
			this._page=aCurrentPage;
			this._highlightGradient=aGradient;
			this._itemMaxSize=aItemMaxSize;
			this._itemMinSize=aItemMinSize;
			this._actual=aIsActual;
			this._data=aScatterData;
			this._XLog=aXLogarithmicScale;
			this._YLog=aYLogarithmicScale;
			this._formatRules=aMeasureFormatRules;
		}
		
		/// <summary>
		/// Kept as a float, as it was passed in, rather than rounded to a whole page number.
		/// </summary>
		public float CurrentPage { 
			get {
				return _page;
			} 
		}
		public GradientKindClass Gradient { 
			get {
				return _highlightGradient;
			} 
		}
		public int ItemMaxSize { 
			get {
				return _itemMaxSize;
			} 
		}
		public int ItemMinSize { 
			get {
				return _itemMinSize;
			} 
		}
		public bool IsActual { 
			get {
				return _actual;
			} 
		}
		public FormatRulesClass MeasuresFormatRules { 
			get {
				return _formatRules;
			} 
		}
		public OlapScatterFormsData ScatterData { 
			get {
				return _data;
			} 
		}
		/// <summary>
		/// Each axis has its own flag, so one axis can be logarithmic while the other stays linear.
		/// </summary>
		public bool XLogarithmicScale { 
			get {
				return _XLog;
			} 
		}
		public bool YLogarithmicScale { 
			get {
				return _YLog;
			} 
		}
	}
}
