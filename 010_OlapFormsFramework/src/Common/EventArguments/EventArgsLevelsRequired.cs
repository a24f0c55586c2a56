/*
 * Event data naming a hierarchy, with a Levels collection that stays null until a handler assigns
 * the levels for it.
 */
using System;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Common.EventArguments
{
	public class EventArgsLevelsRequired : EventArgs
	{
		private string hierarchy;
		private OlapLevelCollectionBase levels;
		public EventArgsLevelsRequired(string aHierarchy)
		{
			hierarchy = aHierarchy;
		}

		public string Hierarchy
		{
			get { return hierarchy; }
		}

		public OlapLevelCollectionBase Levels
		{
			get { return levels; }
			set
			{
				levels = value;
			}
		}
	}
}
