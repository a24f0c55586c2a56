using System;

namespace LorsaZo
{
	/// <summary>Actions a user may take in the report designer (flags; the navigation levels build on each other).</summary>
	[Flags]
	public enum DesignerAction
	{
		daViewOnly = 0,
		daBasicNavigation = 1,
		daLimitedNavigation = 2,
		daAdvancedNavigation = 4,
		daStructureChange = 8,
		daAllFunctions = daBasicNavigation | daLimitedNavigation | daAdvancedNavigation | daStructureChange
	}

	/// <summary>The module (application) the library runs in.</summary>
	public enum ModuleType
	{
		mtAdmin,
		mtDesktop,
		mtReport,
		mtViewer,
		mtLocalViewer,
		mtServer,
		mtProxyServer
	}

	/// <summary>How a user logs in.</summary>
	public enum AuthenticationKind
	{
		akBATAuthentification,
		akWindowsAuthentification
	}

	/// <summary>Zip level of an exported file; the value is the zip level, clNone writes no zip.</summary>
	public enum CompressionLevel
	{
		clNone = -1,
		clStore = 0,
		clMinimal = 1,
		clNormal = 6,
		clBest = 9
	}

	/// <summary>What a value editor accepts.</summary>
	public enum ValueTypeConstraintsEnum
	{
		vtcNone,
		vtcReal,
		vtcUnsigned,
		vtcDate,
		vtcMask
	}

	/// <summary>Where a measure is shown (flags).</summary>
	[Flags]
	public enum MeasureProperties
	{
		mpNone = 0,
		mpTable = 1,
		mpChart = 2
	}

	/// <summary>Panels the designer shows by default (flags).</summary>
	[Flags]
	public enum DefaultSetting
	{
		dsShowDesigners = 1,
		dsShowDimensionsMeasures = 2,
		dsShowStatusBar = 4
	}

	/// <summary>Whether a page update runs its query.</summary>
	public enum UpdateBehavior
	{
		ubDefault,
		ubNone,
		ubForce,
		ubSuppress
	}

	/// <summary>Actions on the members of a set's dragable control.</summary>
	public enum SetActionType
	{
		satCollapse,
		satExpand,
		satHideItem,
		satHideSiblings,
		satShowSiblings,
		satShowAllChildren,
		satAdvancedDrillDown,
		satAdvancedDrillUp,
		satConvertToDimensionsDC,
		satConvertToRowsColumnsDC
	}

	/// <summary>Change made to a calculated member or set.</summary>
	public enum CalculatedMemberAction
	{
		cmaNew,
		cmaAdd,
		cmaEdit,
		cmaDelete,
		cmaMove
	}

	/// <summary>Why an NRP file could not be read.</summary>
	public enum ExceptionNrpReaderType
	{
		enrtNone,
		enrtWrongSignature,
		enrtWrongSize,
		enrtWrongVersion,
		enrtZip
	}

	/// <summary>Flag byte of an NRP file.</summary>
	[Flags]
	public enum NRPStatus : byte
	{
		Zipped = 1,
		PasswordProtected = 2
	}

	/// <summary>Permission of an administrator on an admin module.</summary>
	public enum AdminPermission
	{
		apForbid,
		apReadOnly,
		apAllow
	}

	/// <summary>Containers of a table page (DesignerPage) whose items make up the page description.</summary>
	public enum DragableControlType
	{
		FormContext,
		FormContextColumn,
		FormContextMeasure,
		FormContextRow,
		FormFilterColumns,
		FormFilterRow,
		FormSortingColumns,
		FormSortingRows
	}

	/// <summary>Containers of a tree-map page (TreeMapPage).</summary>
	public enum OdcTypes
	{
		odcFloorFilter,
		odcContextLevels,
		odcSize,
		odcColor,
		odcText
	}

	/// <summary>Containers of a scatter page (ScatterPage).</summary>
	public enum PageBarType
	{
		rsDetail,
		rsTimeScale,
		rsContext,
		rsX,
		rsY,
		rsSize,
		rsColor
	}
}
