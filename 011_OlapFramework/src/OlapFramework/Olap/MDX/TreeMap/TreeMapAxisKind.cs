namespace OlapFramework.Olap.MDX.TreeMap
{
	/// <summary>
	/// Axis of a tree map member; the value indexes the builder's axis names ROWS, COLUMNS, SLICE.
	/// </summary>
	public enum TreeMapAxisKind
	{
		akRows,
		akColumns,
		akSlice,
	}
}
