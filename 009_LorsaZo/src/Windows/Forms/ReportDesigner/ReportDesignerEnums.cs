namespace LorsaZo.Windows.Forms.ReportDesigner
{
	/// <summary>State change of a page's test MDX configuration.</summary>
	public enum TestMDXProperty
	{
		tmpConfigurationModified,
		tmpConfigurationExecuted,
		tmpConfigurationSaved
	}

	/// <summary>Index of a menu glyph in the pages' 16x16 image strip (DesignerPage.png, ScatterPage.png, TreeMapPage.png); None means no glyph.</summary>
	public enum MenuImage
	{
		None = -1,
		DataRefresh,
		DataRefreshAuto,
		DataMDX,
		TableSwap,
		Highlight,
		Format,
		Formatting,
		ExportPng,
		ExportExcel,
		ExportODS,
		ExportPDF,
		ExportRTF,
		Print,
		Select,
		Drag,
		UnLocked,
		Refresh,
		RefreshOff
	}
}
