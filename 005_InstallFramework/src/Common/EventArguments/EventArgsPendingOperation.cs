/*
 * Carries a pending operation and an optional caller state object through an event, with writable
 * Action and ActionToAllApplied values so that a handler can record its response on the same
 * instance.
 */
using System;
using InstallFramework.Common;

namespace InstallFramework.Common.EventArguments
{
	internal class EventArgsPendingOperation : EventArgs
	{
		#region Fields
		/// <summary>
		/// Neither constructor assigns this, so it keeps the enum's default value until a handler
		/// sets it.
		/// </summary>
		private PendingOperationAction _Action;
		private bool _ActionToAllApplied;
		private PendingOperation _Operation;
		private object _State;		
		#endregion

		#region Constructors
		/// <summary>
		/// Delegates to the two-argument constructor with a null state.
		/// </summary>
		public EventArgsPendingOperation(PendingOperation aOperation) : this(aOperation, null)
		{}

		public EventArgsPendingOperation(PendingOperation aOperation, object aState)
		{
			_Operation = aOperation;
			_State = aState; 
		}
		#endregion

		#region Properties
		public bool ActionToAllApplied
		{
			get
			{
				return _ActionToAllApplied;
			}
			set
			{
				_ActionToAllApplied = value;
			}
		}

		public PendingOperation Operation
		{
			get
			{
				return _Operation;
			}
			set
			{
				_Operation = value;
			}
		}

		public PendingOperationAction Action
		{
			get
			{
				return _Action;
			}
			set
			{
				_Action = value;
			}
		}

		public object State
		{
			get
			{
				return _State;
			}
			set
			{
				_State = value;
			}
		}
		#endregion
	}
}
