using System;

namespace FrameworkBase.Utils.Attributes
{
	/// <summary>
	/// Marks a type whose names must survive obfuscation (found by reflection or serialization).
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class DoNotObfuscateAttribute : Attribute
	{
	}
}
