using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Longest text a string property may hold.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class MaxLengthAttribute : Attribute
	{
		private readonly int _Length;

		public MaxLengthAttribute(int aLength) { _Length = aLength; }

		public int Length { get { return _Length; } }
	}
}
