/*
 * Event data for writing a value back through a tooltip item: the item and value are fixed at
 * construction, and handlers answer through the Cancel and DataUpdated flags.
 */
using System;
using OlapFramework;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Common.EventArguments
{
	/// <summary>
	/// 
	/// </summary>
	public class EventArgsWriteBack : EventArgs
	{
		private readonly ToolTipItem	_Item;
		private readonly object			_Value;
		/// <summary>
		/// Both flags start false, so a handler that sets neither leaves the write uncancelled and
		/// reports no update.
		/// </summary>
		private bool					_Cancel;
		private bool					_DataUpdated;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="aItem"></param>
		/// <param name="aValue"></param>
		public EventArgsWriteBack(ToolTipItem aItem, object aValue)
		{
			_Item = aItem;
			_Value = aValue;
		}


		/// <summary>
		/// 
		/// </summary>
		public bool Cancel
		{
			get { return _Cancel; }
			set { _Cancel = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public bool DataUpdated
		{
			get { return _DataUpdated; }
			set { _DataUpdated = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public ToolTipItem Item
		{
			get { return _Item; }
		}

		/// <summary>
		/// 
		/// </summary>
		public object Value
		{
			get { return _Value; }
		}
	}
}
