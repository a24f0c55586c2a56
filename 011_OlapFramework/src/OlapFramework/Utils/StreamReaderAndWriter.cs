/*
 * A StreamReader that also writes every character it returns to an optional TextWriter, so the
 * text consumed can be captured as it is read. Each override calls the base read and then echoes
 * only what was actually returned.
 */
using System.IO;
using System.Text;

namespace OlapFramework.Utils
{
	public class StreamReaderAndWriter : StreamReader
	{
		private TextWriter mTextWriterTo;

		public StreamReaderAndWriter(Stream aStream, Encoding aEncoding, bool aDetectEncodingFromByteOrderMarks, TextWriter aTextWriterTo) : base(aStream, aEncoding, aDetectEncodingFromByteOrderMarks)
		{
			SetTextWriterTo(aTextWriterTo);
		}

		private TextWriter GetTextWriterTo()
		{
			return mTextWriterTo;
		}

		private void SetTextWriterTo(TextWriter aTextWriterTo)
		{
			mTextWriterTo = aTextWriterTo;
		}

		private bool HasTextWriterTo()
		{
			return GetTextWriterTo() != null;
		}

		public override int Read()
		{
			// -1 marks end of stream and is not echoed.
			int result = base.Read();
			if (HasTextWriterTo() && result != -1)
			{
				GetTextWriterTo().Write((char)result);
			}
			return result;
		}

		public override int Read(char[] aBuffer, int aIndex, int aCount)
		{
			int result = base.Read(aBuffer, aIndex, aCount);
			// Only the result characters starting at aIndex are echoed, not the whole buffer.
			if (HasTextWriterTo() && 0 < result)
			{
				GetTextWriterTo().Write(aBuffer, aIndex, result);
			}
			return result;
		}

		/// <summary>
		/// Loops on base.Read rather than this.Read so characters are echoed once, as one block at
		/// the end; stops when aCount is filled or a read returns 0, e.g. reads of 6 then 4 fill a
		/// count of 10.
		/// </summary>
		public override int ReadBlock(char[] aBuffer, int aIndex, int aCount)
		{
			int result = 0;
			int read;
			do
			{
				read = base.Read(aBuffer, aIndex + result, aCount - result);
				result += read;
			}
			while (0 < read && result < aCount);
			if (HasTextWriterTo())
			{
				GetTextWriterTo().Write(aBuffer, aIndex, result);
			}
			return result;
		}

		public override string ReadLine()
		{
			// The base reader strips the line terminator, so the echoed text has none.
			string result = base.ReadLine();
			if (HasTextWriterTo())
			{
				GetTextWriterTo().Write(result);
			}
			return result;
		}

		public override string ReadToEnd()
		{
			string result = base.ReadToEnd();
			if (HasTextWriterTo())
			{
				GetTextWriterTo().Write(result);
			}
			return result;
		}
	}
}
