/*
 * Exception that builds its message from the rejected value of the "Limitations" AppSetting and
 * keeps the cause as the inner exception.
 */
using System;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionLimitations : FrameworkBase.Exceptions.ExceptionFramework
	{
		/// <summary>
		/// A null aLimitations is concatenated as empty text, giving "has invalid value """.
		/// </summary>
		public ExceptionLimitations(String aLimitations, Exception eInnerException) : 
			base("AppSetting \"Limitations\" has invalid value \"" + aLimitations + "\".", eInnerException) 
		{
		}
	}
}
