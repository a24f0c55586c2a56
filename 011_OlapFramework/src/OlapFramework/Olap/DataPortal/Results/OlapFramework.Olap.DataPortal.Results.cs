/*
 * Serializable result objects for data portal actions. ActionResult holds the action and an
 * exception slot; the cancel, execution-status and queue results extend it with a status or
 * request info. Their constructors start each status at its unknown member.
 * OlapDataPortalResultAction holds only an exception and does not derive from ActionResult.
 */
using System;
using FrameworkBase.Data;
using OlapFramework;
using OlapFramework.Olap;

namespace OlapFramework.Olap.DataPortal.Results {
	[Serializable]
	public class ActionCancelResult : ActionResult {
		private ActionStatus _Status;
		public ActionCancelResult() {
			// Starts at asUnknown, so a result whose status is never assigned reads as unknown
			// instead of the enum's default member.
			this.Status = ActionStatus.asUnknown;
		}

		public ActionStatus Status {
			get {
				return this._Status;
			}
			set {
				this._Status = value;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Results {
	[Serializable]
	public class ActionExecutionStatusResult : ActionResult {
		private ActionStatus _Status;
		private ExecutionStatus _ExecutionStatus;
		public ActionExecutionStatusResult() {
			this.Status = ActionStatus.asUnknown;
			// Both values start at their unknown members, so a caller can tell unset values apart
			// from real ones.
			this.ExecutionStatus = ExecutionStatus.esUnknown;
		}

		public ActionStatus Status {
			get {
				return this._Status;
			}
			set {
				this._Status = value;
			}
		}

		public ExecutionStatus ExecutionStatus {
			get {
				return this._ExecutionStatus;
			}
			set {
				this._ExecutionStatus = value;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Results {
	[Serializable]
	public class ActionQueueResult : ActionResult {
		/// <summary>
		/// Null until set, since the constructor does not assign it.
		/// </summary>
		private OlapRequestInfo _RequestInfo;
		public ActionQueueResult() {
		}

		public OlapRequestInfo RequestInfo {
			get {
				return this._RequestInfo;
			}
			set {
				this._RequestInfo = value;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Results {
	[Serializable]
	public class ActionResult : XmlSerializableBase {
		private ActionBase _Action;
		/// <summary>
		/// Null until assigned through the Exception property.
		/// </summary>
		private Exception _Exception;
		public ActionResult() {
		}

		public ActionBase Action {
			get {
				return this._Action;
			}
			set {
				this._Action = value;
			}
		}

		public Exception Exception {
			get {
				return this._Exception;
			}
			set {
				this._Exception = value;
			}
		}
	}
}

namespace OlapFramework.Olap.DataPortal.Results {
	[Serializable]
	public class OlapDataPortalResultAction : XmlSerializableBase {
		private Exception _Exception;

		public OlapDataPortalResultAction() {
		}

		public Exception Exception {
			get {
				return this._Exception;
			}
			set {
				this._Exception = value;
			}
		}
	}
}
