using System;
using System.Collections.Generic;
using System.IO;
using FrameworkBase.Utils.Archivers;

namespace FrameworkBase.Utils
{
	/// <summary>
	/// Files attached to an error report or a log record, each zipped on its own under its name.
	/// </summary>
	[Serializable]
	public class ZipAttachments : List<ZipAttachment>
	{
		/// <summary>Zips the bytes as the entry <paramref name="aName"/> and adds them.</summary>
		public void AddFromByteArray(string aName, byte[] aData)
		{
			using (MemoryStream vStream = new MemoryStream(aData))
				AddFromStream(aName, vStream);
		}

		/// <summary>Zips the rest of the stream as the entry <paramref name="aName"/> and adds it.</summary>
		public void AddFromStream(string aName, Stream aStream)
		{
			using (MemoryStream vZip = ZipUtils.StreamCompress(aStream, aName, ZipCompressionLevel.Default))
				Add(new ZipAttachment(aName, vZip.ToArray()));
		}
	}
}
