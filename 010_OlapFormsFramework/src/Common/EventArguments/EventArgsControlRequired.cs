/*
 * Event data that names a hierarchy and an optional level, with ControlType and IsColumns left
 * open for a handler to fill in on the same instance.
 */
using System;

namespace OlapFormsFramework.Common.EventArguments
{
	public class EventArgsControlRequired : EventArgs
	{
		private readonly string hierarchy;
		private readonly string level;
		private ControlType controlType;
		private bool isColumns;
		/// <summary>
		/// Leaves Level null.
		/// </summary>
		public EventArgsControlRequired(string aHierarchy)
			: this(aHierarchy, null)
		{
		}

		public EventArgsControlRequired(string aHierarchy, string aLevel)
		{
			hierarchy = aHierarchy;
			level = aLevel;
		}

		public ControlType ControlType
		{
			get { return controlType; }
			set
			{
				controlType = value;
			}
		}

		public string Hierarchy
		{
			get { return hierarchy; }
		}

		public bool IsColumns
		{
			get { return isColumns; }
			set
			{
				isColumns = value;
			}
		}

		public string Level
		{
			get { return level; }
		}
	}
}
