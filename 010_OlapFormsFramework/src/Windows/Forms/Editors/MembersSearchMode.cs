namespace OlapFormsFramework.Windows.Forms.Editors
{
	/// <summary>
	/// What member filters are matched against: the caption or the unique name (key).
	/// </summary>
	public enum MembersSearchMode
	{
		msmCaption = 0,
		msmUniqueName = 1
	}
}
