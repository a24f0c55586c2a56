/*
 * Carries an ActionBase as a request parameter and takes its connection info and database from
 * that action. Unlike the base class, it keeps a settable IsSecurity flag that starts true.
 */
using System;

namespace OlapFramework.Olap.DataPortal.Parameters
{
	/// <summary>
	/// Defines object used for getting tuples from OLAP.
	/// </summary>
	[Serializable]
	public class OlapDataPortalParameterAction : OlapDataPortalParameterBase
	{
		#region _Action

		private ActionBase _Action;

		#endregion

		#region _IsSecurity

		private bool _IsSecurity;

		#endregion

		#region Constructors

		public OlapDataPortalParameterAction()
		{
			// The flag starts true; in the base class IsSecurity always reads false and ignores
			// assignments.
			_IsSecurity = true;
		}

		#endregion
		#region Properties

		/// <summary>
		/// Gets information about action.
		/// </summary>
		public ActionBase Action
		{
			get
			{
				return _Action;
			}

			set
			{
				ActionBase currentAction = value;

				_Action = currentAction;
				// A null action clears _Action but leaves any ConnectionInfo and Database set
				// earlier.
				if (currentAction != null)
				{
					// These values are read from the action once, at assignment, and are not
					// refreshed afterwards.
					this.ConnectionInfo = _Action.OlapConnectionInfoGet();
					this.SetDatabase(_Action.Database);
				}
			}
		}

		public override bool IsSecurity
		{
			get { return _IsSecurity; }

			set { _IsSecurity = value; }
		}
		#endregion
	}
}
