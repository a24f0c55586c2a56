namespace LorsaZo.Windows.Forms.Validation
{
	/// <summary>Kind of object a validation entry is about.</summary>
	public enum ValidationObject
	{
		voDimension,
		voHierarchy,
		voLevel,
		voMeasure,
		voProperty,
		voSet,
		voCalculatedMember,
		voFilterRule,
		voSortRule,
		voHighlightRule,
		voFormatRule
	}

	/// <summary>Part of the page settings a validation entry was found in.</summary>
	public enum ValidationLocation
	{
		vlUnknown,
		vlRows,
		vlColumns,
		vlMeasures,
		vlLevels,
		vlSlice,
		vlPages,
		vlFilter,
		vlSort,
		vlHighlight,
		vlFormat,
		vlDetails,
		vlInitParams
	}

	/// <summary>What happened to the object.</summary>
	public enum ValidationAction
	{
		vaChanged,
		vaDeleted
	}
}
