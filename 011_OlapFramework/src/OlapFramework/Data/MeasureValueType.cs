using System;

namespace OlapFramework.Data {
	/// <summary>
	/// Flags enn for all allowable mdxdm:Value types
	/// </summary>
	[Flags]
	[Serializable]
	public enum MeasureValueType {
		/// <summary>
		/// not set
		/// </summary>
		mvtNotSet = 0x0000,
		/// <summary>
		/// number
		/// </summary>
		mvtNumber = 0x0001,
		/// <summary>
		/// xsi:nil="true"
		/// </summary>
		mvtNull = 0x0002,
		/// <summary>
		/// negative number
		/// </summary>
		mvtNegative = 0x0004,
		/// <summary>
		/// Infinity
		/// </summary>
		mvtPositiveInfinity = 0x0008,
		/// <summary>
		/// -Infinity
		/// </summary>
		mvtNegativeInfinity = 0x0010,
		/// <summary>
		/// Error
		/// </summary>
		mvtError = 0x0020,
		/// <summary>
		/// NotSupported
		/// </summary>
		mvtNotSupported = 0x0040,
		/// <summary>
		/// #NaN
		/// </summary>
		mvtNaN = 0x0080,
		/// <summary>
		/// string is not null, treat as string
		/// </summary>
		mvtString = 0x0100,
		/// <summary>
		/// date
		/// </summary>
		mvtDateTime = 0x0200
	}
}
