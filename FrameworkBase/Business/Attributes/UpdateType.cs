using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Statements a mapped property is written by; None = read only.
	/// </summary>
	[Flags]
	public enum UpdateType
	{
		None = 0,
		Insert = 1,
		Update = 2,
	}
}
