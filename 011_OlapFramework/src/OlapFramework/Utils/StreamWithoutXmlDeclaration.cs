/*
 * A Stream wrapper that, on the first Read, skips a leading "<?...?>" XML declaration, matching
 * its bytes in the given encoding. If the stream does not start with "<?", the bytes peeked for
 * the check are kept as pending and returned before any further inner reads. Every other member
 * passes straight to the inner stream.
 */
using System;
using System.IO;
using System.Text;

namespace OlapFramework.Utils
{
	public class StreamWithoutXmlDeclaration : Stream
	{
		/// <summary>
		/// The declaration check runs only once, on the first Read.
		/// </summary>
		private bool mFirstRead = true;
		private bool mHasPending;
		/// <summary>
		/// Bytes peeked but not yet returned; mPendingIndex is the next one to hand out.
		/// </summary>
		private byte[] mPending;
		private int mPendingIndex;
		private Encoding mEncoding;
		private Stream mStream;

		public StreamWithoutXmlDeclaration(Stream aStream, Encoding aEncoding)
		{
			SetStream(aStream);
			SetEncoding(aEncoding);
		}

		private static bool BytesEqual(byte[] aFirst, byte[] aSecond)
		{
			if (aFirst.Length != aSecond.Length)
			{
				return false;
			}
			for (int i = 0; i < aFirst.Length; i++)
			{
				if (aFirst[i] != aSecond[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Copies as many pending bytes as fit; e.g. with 2 pending and aCount 1 it returns 1, and
		/// mHasPending stays true until the index reaches the end.
		/// </summary>
		private int ReadPending(byte[] aBuffer, int aOffset, int aCount)
		{
			if (aCount == 0)
			{
				return 0;
			}
			int count = Math.Min(aCount, mPending.Length - mPendingIndex);
			Buffer.BlockCopy(mPending, mPendingIndex, aBuffer, aOffset, count);
			mPendingIndex += count;
			mHasPending = mPendingIndex < mPending.Length;
			return count;
		}

		private void SetPending(byte[] aBuffer, int aOffset, int aCount)
		{
			// An empty peek, such as from an empty stream, leaves mHasPending false.
			if (aCount == 0)
			{
				return;
			}
			mHasPending = true;
			mPending = new byte[aCount];
			Buffer.BlockCopy(aBuffer, aOffset, mPending, 0, aCount);
		}

		private Encoding GetEncoding()
		{
			return mEncoding;
		}

		private void SetEncoding(Encoding aEncoding)
		{
			mEncoding = aEncoding;
		}

		private Stream GetStream()
		{
			return mStream;
		}

		private void SetStream(Stream aStream)
		{
			mStream = aStream;
		}

		public override void Flush()
		{
			GetStream().Flush();
		}

		public override int Read(byte[] aBuffer, int aOffset, int aCount)
		{
			if (mFirstRead)
			{
				mFirstRead = false;
				// Markers are compared as encoded bytes, so their length depends on the encoding:
				// 2 bytes each in UTF-8, 4 in UTF-16.
				byte[] start = GetEncoding().GetBytes("<?");
				byte[] end = GetEncoding().GetBytes("?>");
				byte[] buffer = new byte[start.Length];
				int read = GetStream().Read(buffer, 0, buffer.Length);
				// A short peek is treated as no declaration and its bytes go to pending.
				if (read == buffer.Length && BytesEqual(buffer, start))
				{
					while (true)
					{
						// Scans one byte at a time for the first byte of "?>".
						if (GetStream().Read(buffer, 0, 1) == 1)
						{
							if (buffer[0] != end[0])
							{
								continue;
							}
							bool found = true;
							// Checks the rest of the end marker; on a mismatch the scan resumes
							// with the next byte.
							for (int t = 1; t < end.Length; t++)
							{
								if (found = GetStream().Read(buffer, 0, 1) == 1 && buffer[0] == end[t])
								{
									continue;
								}
								break;
							}
							if (!found)
							{
								continue;
							}
						}
						// Reached once the end marker has fully matched or the inner stream has
						// ended.
						break;
					}
				}
				else
				{
					SetPending(buffer, 0, read);
				}
			}
			if (mHasPending)
			{
				int pendingRead = ReadPending(aBuffer, aOffset, aCount);
				// Fills what is left of the request from the inner stream; e.g. 2 pending bytes
				// and aCount 10 give 2 plus up to 8 more.
				if (pendingRead < aCount)
				{
					byte[] rest = new byte[aCount - pendingRead];
					int streamRead = GetStream().Read(rest, 0, aCount - pendingRead);
					Buffer.BlockCopy(rest, 0, aBuffer, aOffset + pendingRead, streamRead);
					return pendingRead + streamRead;
				}
				return aCount;
			}
			// Once pending is drained, reads pass straight through.
			return GetStream().Read(aBuffer, aOffset, aCount);
		}

		public override long Seek(long aOffset, SeekOrigin aOrigin)
		{
			// Seeking does not reset the declaration check or the pending bytes.
			return GetStream().Seek(aOffset, aOrigin);
		}

		public override void SetLength(long aValue)
		{
			GetStream().SetLength(aValue);
		}

		public override void Write(byte[] aBuffer, int aOffset, int aCount)
		{
			GetStream().Write(aBuffer, aOffset, aCount);
		}

		public override bool CanRead
		{
			get
			{
				return GetStream().CanRead;
			}
		}

		public override bool CanSeek
		{
			get
			{
				return GetStream().CanSeek;
			}
		}

		public override bool CanWrite
		{
			get
			{
				return GetStream().CanWrite;
			}
		}

		public override long Length
		{
			get
			{
				return GetStream().Length;
			}
		}

		public override long Position
		{
			get
			{
				return GetStream().Position;
			}
			set
			{
				GetStream().Position = value;
			}
		}
	}
}
