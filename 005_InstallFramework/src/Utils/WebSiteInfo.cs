/*
 * Read-only record of a web site's name, comment, path and version, set once through the
 * constructor and exposed only by getters.
 */
using System;

namespace InstallFramework.Utils
{
	public class WebSiteInfo
	{
		private string _Comment;
		public string Comment
		{
			get
			{
				return _Comment;
			}
		}

		private string _Name;
		public string Name
		{
			get
			{
				return _Name;
			}
		}

		private string _Path;
		public string Path
		{
			get
			{
				return _Path;
			}
		}

		private Version _Version;
		public Version Version
		{
			get
			{
				return _Version;
			}
		}

		#region Constructors
		/// <summary>
		/// Arguments are stored unchecked, so any of them may be null; the Version instance is
		/// shared with the caller.
		/// </summary>
		public WebSiteInfo(string aName, string aComment, string aPath, Version aVersion)
		{
			_Name = aName;
			_Comment = aComment;
			_Path = aPath;
			_Version = aVersion;
		}
		#endregion
	}
}
