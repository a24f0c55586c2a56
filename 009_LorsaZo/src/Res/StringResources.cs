/*
 * Creates the LorsaZo.Strings ResourceManager on first access and returns that same instance
 * afterwards.
 */
using System.Resources;

namespace LorsaZo.Res
{
	/// <summary>The string table of the library (LorsaZo.Strings).</summary>
	internal static class StringResources
	{
		private static ResourceManager _ResourceManager;

		public static ResourceManager ResourceManager
		{
			get { return _ResourceManager ?? (_ResourceManager = new ResourceManager("LorsaZo.Strings", typeof(StringResources).Assembly)); }
		}
	}
}
