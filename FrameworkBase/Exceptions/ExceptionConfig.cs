using System;
using System.Configuration;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// A configuration file could not be read; the inner exception tells where.
	/// </summary>
	[Serializable]
	public class ExceptionConfig : ExceptionFramework
	{
		private readonly ConfigKind _ConfigKind;

		public ExceptionConfig(ConfigKind aConfigKind, ConfigurationErrorsException aInnerException)
			: base(aInnerException.Message, aInnerException, ExceptionKind.Configuration)
		{
			_ConfigKind = aConfigKind;
		}

		/// <summary>Which configuration could not be read.</summary>
		public ConfigKind ConfigKind { get { return _ConfigKind; } }
	}
}
