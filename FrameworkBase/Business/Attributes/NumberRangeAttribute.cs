/*
 * Holds two bounds for a numeric property as double, so one attribute serves integer and
 * floating-point properties alike.
 */
using System;

namespace FrameworkBase.Business.Attributes
{
	/// <summary>
	/// Inclusive range a numeric property must lie in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class NumberRangeAttribute : Attribute
	{
		private readonly double _MinValue;
		private readonly double _MaxValue;

		/// <summary>
		/// The bounds are stored exactly as given, with no check on their order.
		/// </summary>
		public NumberRangeAttribute(double aMinValue, double aMaxValue)
		{
			_MinValue = aMinValue;
			_MaxValue = aMaxValue;
		}

		public double MinValue { get { return _MinValue; } }
		public double MaxValue { get { return _MaxValue; } }
	}
}
