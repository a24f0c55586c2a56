namespace FrameworkBase
{
	/// <summary>A boolean that can also be unknown (null).</summary>
	public enum ThreeState
	{
		tsNull,
		tsFalse,
		tsTrue
	}
}
