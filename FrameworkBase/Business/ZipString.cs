using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FrameworkBase.Business
{
	/// <summary>
	/// A long text kept gzip-compressed (UTF-8) in the database; converts explicitly from and to string.
	/// </summary>
	[Serializable]
	public class ZipString
	{
		#region Variables
		private string _Value;
		#endregion

		public ZipString() { }

		public ZipString(string aValue) { _Value = aValue; }

		#region Methods
		/// <summary>
		/// The compressed bytes stored in the database; null for a null text.
		/// </summary>
		public byte[] BytesGet()
		{
			if (_Value == null) return null;
			using (MemoryStream tStream = new MemoryStream())
			{
				using (GZipStream tZip = new GZipStream(tStream, CompressionMode.Compress))
				{
					byte[] tBytes = Encoding.UTF8.GetBytes(_Value);
					tZip.Write(tBytes, 0, tBytes.Length);
				}
				return tStream.ToArray();
			}
		}

		/// <summary>
		/// The text of compressed database bytes.
		/// </summary>
		public static ZipString FromBytes(byte[] aBytes)
		{
			if (aBytes == null) return new ZipString();
			using (GZipStream tZip = new GZipStream(new MemoryStream(aBytes), CompressionMode.Decompress))
			using (StreamReader tReader = new StreamReader(tZip, Encoding.UTF8))
				return new ZipString(tReader.ReadToEnd());
		}

		public override string ToString() { return _Value; }

		/// <summary>
		/// Size of the compressed text in bytes; 0 for a null text.
		/// </summary>
		public long MemoryUsed
		{
			get
			{
				byte[] tBytes = BytesGet();
				return tBytes == null ? 0 : tBytes.Length;
			}
		}

		public static explicit operator ZipString(string aValue) { return new ZipString(aValue); }

		public static explicit operator string(ZipString aValue) { return aValue == null ? null : aValue._Value; }
		#endregion
	}
}
