namespace OlapFramework
{
	/// <summary>
	/// A member's formatting was changed; aMeasureID names the measure whose format changed.
	/// </summary>
	public delegate void EventHandlerMembersFormattingChange(object aSender, string aMeasureID);
}
