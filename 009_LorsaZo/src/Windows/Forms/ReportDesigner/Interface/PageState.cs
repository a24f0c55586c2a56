namespace LorsaZo.Windows.Forms.ReportDesigner.Interface
{
	/// <summary>Whether a page is inside an update block.</summary>
	public enum PageState
	{
		psNormal,
		psUpdating
	}
}
