namespace FrameworkBase.Business
{
	/// <summary>
	/// A business object that is only marked for deletion and deleted when its collection is saved.
	/// </summary>
	public interface IDeferredDeletableObject
	{
		void DeferredDelete();
	}
}
