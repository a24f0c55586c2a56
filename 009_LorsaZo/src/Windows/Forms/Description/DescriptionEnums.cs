namespace LorsaZo.Windows.Forms.Description
{
	/// <summary>Which parts of a description item are resource keys to localise.</summary>
	public enum LocalizableType
	{
		ltNone,
		ltName,
		ltValue,
		ltBoth,
		ltComplexValue,
		ltNameComplexValue
	}

	/// <summary>Segments of a page description.</summary>
	public enum DescriptionSegmentName
	{
		dsnContext,
		dsnRows,
		dsnColumns,
		dsnMeasures,
		dsnFilterRows,
		dsnFilterColumns,
		dsnSortingRows,
		dsnSortingColumns,
		dsnHiglights,
		dsnGroups,
		dsnDetails,
		dsnColorSettings,
		dsnOX,
		dsnOY,
		dsnScatterMeasureX,
		dsnScatterMeasureY,
		dsnScatterMeasureSize,
		dsnScatterMeasureColor,
		dsnScatterPages,
		dsnOtherParameters
	}
}
