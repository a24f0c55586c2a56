/*
 * Creates one ResourceManager for the assembly's LorsaZo.Strings resources on first access and
 * reuses it afterwards.
 */
using System.Resources;

namespace LorsaZo.Res.Properties
{
	/// <summary>The text resources of the library (LorsaZo.Strings).</summary>
	internal static class Resources
	{
		private static ResourceManager _ResourceManager;

		public static ResourceManager ResourceManager
		{
			get { return _ResourceManager ?? (_ResourceManager = new ResourceManager("LorsaZo.Strings", typeof(Resources).Assembly)); }
		}
	}
}
