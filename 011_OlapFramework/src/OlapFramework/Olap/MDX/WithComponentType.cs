namespace OlapFramework.Olap.MDX
{
	/// <summary>
	/// Kind of a WITH component of an MDX query.
	/// </summary>
	public enum WithComponentType
	{
		wkMember,
		wkSet,
		wkMeasure,
	}
}
