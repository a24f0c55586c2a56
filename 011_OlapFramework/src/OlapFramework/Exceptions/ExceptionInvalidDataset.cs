/*
 * Exception created from a message only, with no additional state.
 */
using System;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionInvalidDataset : FrameworkBase.Exceptions.ExceptionFramework
	{
		public ExceptionInvalidDataset(String aMessage) : base(aMessage) { }
	}
}
