/*
 * Event data carrying a fixed action string and a State object that can be read and set after
 * construction.
 */
using System;

namespace OlapFormsFramework.Common.EventArguments
{
	public class EventArgsDragableControlAction : EventArgs
	{
		private readonly string action;
		private object state;

		public EventArgsDragableControlAction(string aAction)
		{
			action = aAction;
		}

		public string Action
		{
			get { return action; }
		}

		public object State
		{
			get { return state; }
			set
			{
				state = value;
			}
		}
	}
}
