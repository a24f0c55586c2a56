namespace FrameworkBase.Business
{
	/// <summary>
	/// A wrapper whose inner value is what editors show and store.
	/// </summary>
	public interface IValueContainer
	{
		object Value { get; }
	}
}
