/*
 * Exception raised with a message only. It has no other constructors and adds no state.
 */
using System;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionDuplicateInDataset : FrameworkBase.Exceptions.ExceptionFramework
	{
		public ExceptionDuplicateInDataset(String aMessage) : base(aMessage) { }
	}
}
