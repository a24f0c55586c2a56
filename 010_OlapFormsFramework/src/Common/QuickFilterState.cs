/*
 * Records a quick filter setting: a filter function and an integer value fixed at construction,
 * plus a caption and a custom-condition flag that callers may change afterwards.
 */
using OlapFramework.Olap.MDX.Configuration;

namespace OlapFormsFramework.Common
{
	/// <summary>
	/// 
	/// </summary>
	public class QuickFilterState
	{
		private string						_Caption;
		private AxisFilterFunctionEnum		_Function;
		private bool						_IsCustomCondition;
		private int							_Value;


		/// <summary>
		/// 
		/// </summary>
		/// <param name="aFunction"></param>
		/// <param name="aValue"></param>
		public QuickFilterState(AxisFilterFunctionEnum aFunction, int aValue)
		{
			// Assigns through the properties rather than the fields; Function and Value have
			// private setters, so within the shown code only this constructor sets them.
			Function = aFunction;
			Value = aValue;
		}


		/// <summary>
		/// 
		/// </summary>
		public string Caption
		{
			get { return _Caption; }
			set { _Caption = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public AxisFilterFunctionEnum Function
		{
			get { return _Function; }
			private set { _Function = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public bool IsCustomCondition
		{
			get { return _IsCustomCondition; }
			set { _IsCustomCondition = value; }
		}

		/// <summary>
		/// 
		/// </summary>
		public int Value
		{
			get { return _Value; }
			private set { _Value = value; }
		}
	}
}
