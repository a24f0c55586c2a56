namespace LorsaZo.Windows.Forms.ReportDesigner.Interface
{
	/// <summary>
	/// Display limits of the designer.
	/// </summary>
	public interface IDisplaySettings
	{
		int DrillThroughMaxRows { get; set; }
	}
}
