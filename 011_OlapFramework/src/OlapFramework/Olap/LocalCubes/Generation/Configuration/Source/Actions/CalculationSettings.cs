using System;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Display folder and format string of one calculated member of an MDX script, keyed by the
	/// member reference ("[Measures].[Profit]").
	/// </summary>
	[Serializable]
	public class CalculationSettings
	{
		public string DisplayFolder { get; set; }
		public string FormatString { get; set; }
		public string Name { get; set; }
	}
}
