/*
 * Lifecycle state of a work item: queued, executing, completed or aborted.
 */
namespace FormsFramework.Windows.Forms.TreeViewAdv.Threading
{
	public enum WorkItemStatus
	{
		Completed,
		Queued,
		Executing,
		Aborted
	}
}
