using System;
using OlapFramework.Olap.Metadata;

namespace OlapFormsFramework.Common.EventArguments
{
	/// <summary>
	/// Summary description for EventArgsActionsRequired.
	/// </summary>
	public class EventArgsActionsRequired : EventArgs
	{
		/// <summary>
		/// The request is fixed at construction. Actions is the only mutable member and stays null
		/// until a handler fills it in.
		/// </summary>
		private OlapActionCollectionBase actions;
		private readonly OlapActionType actionType;
		private readonly string coordinate;
		private readonly OlapCoordinateType coordinateType;
		/// <summary>
		/// The coordinate string is kept as given, and its kind is set by the coordinate type.
		/// </summary>
		public EventArgsActionsRequired(OlapActionType aActionType, OlapCoordinateType aCoordinateType, string aCoordinate)
		{
			actionType = aActionType;
			coordinateType = aCoordinateType;
			coordinate = aCoordinate;
		}

		/// <summary>
		/// Gets or sets the actions.
		/// </summary>
		/// <value>The actions.</value>
		public OlapActionCollectionBase Actions
		{
			get { return actions; }
			set
			{
				actions = value;
			}
		}

		/// <summary>
		/// Gets the type of the action.
		/// </summary>
		/// <value>The type of the action.</value>
		public OlapActionType ActionType
		{
			get { return actionType; }
		}

		/// <summary>
		/// Gets the coordinate.
		/// </summary>
		/// <value>The coordinate.</value>
		public string Coordinate
		{
			get { return coordinate; }
		}

		/// <summary>
		/// Gets the type of the coordinate.
		/// </summary>
		/// <value>The type of the coordinate.</value>
		public OlapCoordinateType CoordinateType
		{
			get { return coordinateType; }
		}
	}
}
