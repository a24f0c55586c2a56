/*
 * Holds a local cube's file path, password and server version as a serializable record with
 * settable properties. ToString returns the path.
 */
using System;
using FrameworkBase.Data;

namespace OlapFramework.Olap
{
    [Serializable]
    public class LocalCubeInfo : XmlSerializableBase
	{
		private string _Password;
		private string _Path;
		private ASServerVersion _ServerVersion;
		
		public LocalCubeInfo()
		{
		}
		
		/// <summary>
		/// This constructor leaves ServerVersion at its type's default value.
		/// </summary>
		public LocalCubeInfo(string aPath, string aPassword)
		{		
			_Path = aPath;
			_Password = aPassword;
		}

		public LocalCubeInfo(string aPath, string aPassword, ASServerVersion aServerVersion)
		{		
			_Path = aPath;
			_Password = aPassword;
			_ServerVersion = aServerVersion;
		}

		public override string ToString()
		{
			return Path;
		}

		public string Password { get { return _Password; } set { _Password = value; } }
		public string Path { get { return _Path; } set { _Path = value; } }
		public ASServerVersion ServerVersion { get { return _ServerVersion; } set { _ServerVersion = value; } }
	}
}
