namespace FrameworkBase.Utils
{
	/// <summary>
	/// Small generic helpers.
	/// </summary>
	public static class BaseUtils
	{
		/// <summary>A shallow copy of the array; null stays null.</summary>
		public static T[] ArrayClone<T>(T[] aArray)
		{
			return aArray == null ? null : (T[])aArray.Clone();
		}
	}
}
