namespace OlapFramework
{
	/// <summary>
	/// Asks the owner of the metadata for captions.
	/// </summary>
	public delegate object EventHandlerCaptionsRequired(object aSender, CaptionsRequest aRequest, string aParameter);
}
