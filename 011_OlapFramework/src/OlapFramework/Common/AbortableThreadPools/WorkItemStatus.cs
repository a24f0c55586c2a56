namespace OlapFramework.Common.AbortableThreadPools {
	/// <summary>
	/// Represents states of the work item.
	/// </summary>
	public enum WorkItemStatus {
		/// <summary>
		/// Work item is completed.
		/// </summary>
		wisCompleted,

		/// <summary>
		/// Work item is in the queue and waiting for execution.
		/// </summary>
		wisQueued,

		/// <summary>
		/// Work item is executing in a thread.
		/// </summary>
		wisExecuting,

		/// <summary>
		/// Work item is aborted.
		/// </summary>
		wisAborted,
	}
}
