namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>State change of a page's test MDX configuration.</summary>
	public enum TestMDXProperty
	{
		tmpConfigurationModified,
		tmpConfigurationExecuted,
		tmpConfigurationSaved
	}
}
