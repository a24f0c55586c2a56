using System;
using System.Collections.Generic;
using System.IO;

using FrameworkBase.Data;

using OlapFramework.Olap.MDX;

namespace OlapFramework.Olap.DataPortal
{
	/// <summary>
	/// OlapDataPortalResultDownload. Serializable; Allowed Threading: yes is instance data, no is static data, instance is already thread-safe, static is thread-safe
	/// </summary>
	[Serializable]
	public class OlapDataPortalResultDownload : XmlSerializableBase
	{
		#region Manual

		#region variables

		private string _CacheFileName;

		private bool _Compressed;

		private Dictionary<string, OlapFramework.Olap.MDX.KeyRangeInfo> _KeyRangeInfos;

		private long _Size;

		private Stream _Stream;

		private string _URL;

		#endregion // variables

		#region Construction

		/// <summary>
		/// Leaves URL, stream and key ranges null, size 0 and compressed false.
		/// </summary>
		public OlapDataPortalResultDownload()
		{
		} // OlapDataPortalResultDownload.OlapDataPortalResultDownload

		/// <summary>
		/// The stream reference is stored as is and not read here, so the caller and this result
		/// share its position and lifetime.
		/// </summary>
		public OlapDataPortalResultDownload(
			string aURL, 
			long aSize,
			bool aCompressed,
			Stream aStream,
			Dictionary<string, OlapFramework.Olap.MDX.KeyRangeInfo> aKeyRangeInfos)
		{
			this._URL = aURL;
			this._Size = aSize;
			this._Compressed = aCompressed;
			this._Stream = aStream;
			this._KeyRangeInfos = aKeyRangeInfos;
		} // OlapDataPortalResultDownload.OlapDataPortalResultDownload

		#endregion // Construction

		#region GetSet.write/read
		public bool Compressed {get {return _Compressed;}}

		public Dictionary<string, OlapFramework.Olap.MDX.KeyRangeInfo> KeyRangeInfos {get {return _KeyRangeInfos;} set {_KeyRangeInfos = value;}}

		public long Size {get {return _Size;}}

		public Stream Stream {get {return _Stream;}}

		public string URL {get {return _URL;}}

		#endregion // GetSet write: KeyRangeInfos, read: Compressed, Size, Stream, URL

		/// <summary>
		/// Internal, so only this assembly can change the URL after construction; the public URL
		/// property stays read-only.
		/// </summary>
		internal void URLSet(string aValue)
		{
			_URL = aValue;
		}

		/// <summary>
		/// Records the cache file the proxy downloaded the result into, once the download is complete.
		/// </summary>
		internal void CacheFileNameSet(string aValue)
		{
			_CacheFileName = aValue;
		}
		#endregion // Manual
	}
}
