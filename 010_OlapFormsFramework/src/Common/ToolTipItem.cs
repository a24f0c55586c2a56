/*
 * Describes what lies under the mouse in an OLAP grid and builds the tooltip text for it. One
 * constructor records a data cell with its left and top trees, grid position and a callback for
 * hierarchy captions; the other records a single header tree node. HintGet() serves the header
 * case, while HintGet with format rules serves the cell case, joining each tree's path from
 * TreeCaptionsGet with the measure caption and the value text from FormattedTextGet. Each overload
 * reads only the fields its own constructor sets, so callers must pick the overload that matches
 * how the item was built.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Drawing;
using FrameworkBase.Utils;
using OlapFramework;
using OlapFramework.Data;
using OlapFramework.Olap.Metadata;
using OlapFormsFramework.Windows.Forms.Grid.Formatting;

namespace OlapFormsFramework.Common
{
	/// <summary>
	/// Data structure for tooltips
	/// </summary>
	public class ToolTipItem
	{
		/// <summary>
		/// Set only by the cell constructor; for header items it stays null, and TreeCaptionsGet
		/// then uses the raw hierarchy names.
		/// </summary>
		private OlapFramework.EventHandlerCaptionsRequired		_captionsRequest;
		private	bool						_IsData;
		private int							_ItemColumn;
		private OlapDataItem				_ItemData;
		private int							_ItemRow;
		private OlapDataTree				_ItemTreeLeft;
		private OlapDataTree				_ItemTreeTop;
		private OlapDataTree				_ItemTree;
		private RectangleF					_Rectangle;


		/// <summary>
		/// 
		/// </summary>
		/// <param name="aRectangle"></param>
		/// <param name="aItem"></param>
		/// <param name="aTreeLeft"></param>
		/// <param name="aTreeTop"></param>
		/// <param name="aItemRow"></param>
		/// <param name="aItemColumn"></param>
		/// <param name="aCaptionsRequest"></param>
		public ToolTipItem(RectangleF aRectangle, OlapDataItem aItem, OlapDataTree aTreeLeft, OlapDataTree aTreeTop, int aItemRow, int aItemColumn, OlapFramework.EventHandlerCaptionsRequired aCaptionsRequest)
		{
			_IsData = true;
			_ItemData = aItem;
			_ItemTreeLeft = aTreeLeft;
			_ItemTreeTop = aTreeTop;
			_ItemRow = aItemRow;
			_ItemColumn = aItemColumn;
			_ItemTree = null;
			_Rectangle = aRectangle;
			_captionsRequest = aCaptionsRequest;
		}


		/// <summary>
		/// 
		/// </summary>
		/// <param name="aRectangle"></param>
		/// <param name="aItem"></param>
		public ToolTipItem(RectangleF aRectangle, OlapDataTree aItem)
		{
			// Row, column and the caption callback keep their defaults here, so ItemRow and
			// ItemColumn read 0 for header items.
			_IsData = false;
			_ItemData = null;
			_ItemTreeLeft = null;
			_ItemTreeTop = null;
			_ItemTree = aItem;
			_Rectangle = aRectangle;
		}

		/// <summary>
		/// A resource key, not display text: HintGet looks it up in this assembly and formats it
		/// with the error item's Value and Text.
		/// </summary>
		const string ToolTipItem_Text_Error = "ToolTipItem_Text_Error";

		private const string ERROR_TEXT = "#ERR";
		private const string STR_TEXT_NO_DATA_ONE_TREE = "{0}";
		private const string STR_TEXT_NO_TREES = "{0}: {1}";
		/// <summary>
		/// The templates compose: left path, newline, top path, blank line, then measure and value.
		/// For example left "Year: 2020", top "Geo: North", measure "Sales" and value "10" give
		/// those two lines, an empty line, then "Sales: 10".
		/// </summary>
		private static readonly string STR_TEXT = STR_TEXT_NO_DATA_ONE_TREE + Environment.NewLine + "{1}" + Environment.NewLine + Environment.NewLine + "{2}: " + "{3}";
		private static readonly string STR_TEXT_NO_DATA = STR_TEXT_NO_DATA_ONE_TREE + Environment.NewLine + "{1}";
		private static readonly string STR_TEXT_ONE_TREE = STR_TEXT_NO_DATA_ONE_TREE + Environment.NewLine + Environment.NewLine + "{1}: " + "{2}";

		/// <summary>
		/// Takes the first rule whose ItemID equals the cell's MeasureID, so a later rule for the
		/// same measure is never used; with no match the default is returned, and a null default is
		/// handled by FormattedTextGet.
		/// </summary>
		private static FormatSettings FormatGet(OlapDataItem aItem, List<FormatRuleClass> aFormatRules, FormatSettings aDefaultFormat)
		{
			FormatRuleClass rule = null;
			foreach(var item in aFormatRules)
			{
				if (item.ItemID == aItem.MeasureID)
				{
					rule = item;
					break;
				}
			}

			if (rule == null)
				return aDefaultFormat;

			return rule.Format;
		}

		private static String FormattedTextGet(OlapDataItem aItem, List<FormatRuleClass> aFormatRules, FormatSettings aDefaultFormat)
		{
			String result = null;

			switch(aItem.State)
			{
				case OlapDataItemState.odisNumber:
					{
						FormatSettings format = FormatGet(aItem, aFormatRules, aDefaultFormat);

						// Uses the item's own Text when no format applies or the category is
						// default; otherwise Value is unboxed as decimal, so a numeric cell must
						// hold a boxed decimal for this cast to succeed.
						result = (format == null || format.NumberCategory == FormatNumberCategory.fcDefault) ? aItem.Text : format.Format((decimal)aItem.Value);
					}
					break;

				case OlapDataItemState.odisDateTime:
					{
						FormatSettings format = FormatGet(aItem, aFormatRules, aDefaultFormat);

						// Same rule for dates, with Value unboxed as DateTime.
						result = (format == null || format.DateCategory == FormatDateCategory.fdcDefault) ? aItem.Text : format.Format((DateTime)aItem.Value);
					}
					break;

				case OlapDataItemState.odisString:
					result = aItem.Value.ToString();
					break;

				case OlapDataItemState.odisTotal:
					result = aItem.Text;
					break;

				case OlapDataItemState.odisError:
					result = ERROR_TEXT;
					break;
			}

			// Any state outside the five cases returns null, which string.Format renders as empty
			// text.
			return result;
		}

		private string TreeCaptionsGet(OlapDataTree aData)
		{
			// A hidden tree yields null, which HintGet treats the same as an empty path.
			if (aData.Visible == false)
				return null;

			StringBuilder sb = new StringBuilder();
			string previous = null;
			Stack<OlapDataTree> hierarchySet = new Stack<OlapDataTree>();

			// Walks up to, but not including, the node whose Parent is null, skipping the Measures
			// hierarchy and non-regular nodes; enumerating the stack then gives the path from the
			// top level down.
			while (aData.Parent != null)
			{
				if (aData.NameHierchy != "[Measures]")
				{
					var node = aData;

					if (node.IsRegularNode)
						hierarchySet.Push(aData);
				}

				aData = aData.Parent;
			}

			foreach (var item in hierarchySet)
			{
				// Consecutive levels of one hierarchy share a single label and are joined by dots,
				// while a new hierarchy starts a new line. For example Date/2020, Date/Q1,
				// Geo/North gives "Date: 2020.Q1" and then "Geo: North".
				if (previous != item.NameHierchy)
				{
					if (previous != null)
						sb.AppendLine();

					previous = item.NameHierchy;

					string caption = null;
					if (_captionsRequest != null)
					{
						// A throwing callback is swallowed and the raw hierarchy name is used
						// instead, so a failed caption lookup does not stop the tooltip.
						try
						{
							caption = _captionsRequest(this, OlapFramework.CaptionsRequest.Hierarchy, previous) as string;
						}
						catch { }
					}

					sb.Append((string.IsNullOrEmpty(caption)) ? previous : caption);
					sb.Append(": ");
				}
				else
					sb.Append(".");

				sb.Append(item.Caption);
			}

			return sb.ToString();
		}


		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string	HintGet()
		{
			// Property nodes show "property name: caption", or an empty string when the caption is
			// empty; other nodes show the caption alone.
			if (_ItemTree.IsPropertyNode)
			{
				if (string.IsNullOrEmpty(_ItemTree.Caption))
					return string.Empty;

				return string.Format(STR_TEXT_NO_TREES, _ItemTree.PropertyToShowName, _ItemTree.Caption);
			}
			
			return _ItemTree.Caption;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public string HintGet(List<FormatRuleClass> aFormatRules, FormatSettings aDefaultFormat)
		{
			// A cell without a data item shows only its paths: both of them, the one that has
			// text, or an empty string when neither has.
			if (_ItemData == null)
			{
				string left = TreeCaptionsGet(_ItemTreeLeft);

				string top = TreeCaptionsGet(_ItemTreeTop);

				if (string.IsNullOrEmpty(left) || string.IsNullOrEmpty(top))
				{
					if (string.IsNullOrEmpty(left) && string.IsNullOrEmpty(top))
						return string.Empty;

					return string.Format(STR_TEXT_NO_DATA_ONE_TREE, (string.IsNullOrEmpty(left)) ? top : left);
				}

				return string.Format(STR_TEXT_NO_DATA, left, top);
			}
			else
			{
				// Error cells skip the paths and show the resource text keyed by
				// ToolTipItem_Text_Error.
				if (_ItemData.State == OlapDataItemState.odisError)
					return ResourceUtils.StringFormat(Assembly.GetExecutingAssembly(), ToolTipItem_Text_Error, _ItemData.Value, _ItemData.Text);
				else
				{
					string left = TreeCaptionsGet(_ItemTreeLeft);

					string top = TreeCaptionsGet(_ItemTreeTop);

					string data = FormattedTextGet(_ItemData, aFormatRules, aDefaultFormat);

					// With both paths empty the result is just "measure: value"; with only one, it
					// is that path, a blank line, then "measure: value".
					if (string.IsNullOrEmpty(left) || string.IsNullOrEmpty(top))
					{
						if (string.IsNullOrEmpty(left) && string.IsNullOrEmpty(top))
                            return string.Format(STR_TEXT_NO_TREES, _ItemData.MeasureCaption, data);

						return string.Format(STR_TEXT_ONE_TREE, (string.IsNullOrEmpty(left)) ? top : left, _ItemData.MeasureCaption, data);
					}

					return string.Format(STR_TEXT, left, top, _ItemData.MeasureCaption, data);
				}
			}
		}


		/// <summary>
		/// 
		/// </summary>
		public bool IsData
		{
			get {return(_IsData);}
		}

		/// <summary>
		/// 
		/// </summary>
		public int ItemColumn
		{
			get {return(_ItemColumn);}
		}

		/// <summary>
		/// 
		/// </summary>
		public OlapDataItem ItemData
		{
			get {return(_ItemData);}
		}

		/// <summary>
		/// 
		/// </summary>
		public int ItemRow
		{
			get {return(_ItemRow);}
		}

		/// <summary>
		/// 
		/// </summary>
		public OlapDataTree	ItemTreeLeft
		{
			get {return(_ItemTreeLeft);}
		}

		/// <summary>
		/// 
		/// </summary>
		public OlapDataTree ItemTreeTop
		{
			get {return(_ItemTreeTop);}
		}
		
		/// <summary>
		/// 
		/// </summary>
		public OlapDataTree ItemTree
		{
			get {return(_ItemTree);}
		}

		/// <summary>
		/// 
		/// </summary>
		public RectangleF Rectangle
		{
			get {return(_Rectangle);}
		}
	}
}
