/*
 * Holds a server version and checks it: major version 9 with a build below 3042 yields
 * spvrSQLSP2Needed, while any other version, or none set, yields spvrSuccess.
 */
using System;


namespace OlapFramework.Olap
{
	[Serializable]
	public class ServerProperties
	{
		private Version _ServerVersion;
		
		public ServerProperties()
		{
		}
		public ServerPropertiesValidationResult ServerVersionValidate()
		{
			if (_ServerVersion != null)
				{
					if (_ServerVersion.Major == 9)
						{
							if (_ServerVersion.Build < 3042)
								{
									return ServerPropertiesValidationResult.spvrSQLSP2Needed;
								}
						}
				}
			return ServerPropertiesValidationResult.spvrSuccess;
		}

        public Version ServerVersion
		{
			get
				{
					return this._ServerVersion;
				}
			set
				{
					this._ServerVersion = value;
				}
		}
	}
}
