using System;
using System.Collections.Generic;
using FrameworkBase.Utils;

namespace OlapFormsFramework.Common.EventArguments
{
	public class EventArgsDrillByRequired : EventArgs
	{
		/// <summary>
		/// Stays null until a handler assigns it. Each entry pairs a string with a list of string
		/// and object pairs.
		/// </summary>
		private List<Pair<string, List<Pair<string, object>>>> drillByList;
		/// <summary>
		/// Gets or sets the drill by list.
		/// </summary>
		/// <value>The drill by list.</value>
		public List<Pair<string, List<Pair<string, object>>>> DrillByList
		{
			get { return drillByList; }
			set
			{
				drillByList = value;
			}
		}
	}
}
