/*
 * Holds a TextWriter and hands out a reader that copies everything it reads into that writer.
 * Draining the reader with ReaderReadToEnd therefore copies the rest of the stream. Dispose
 * disposes the reader, if one was created, and only flushes the writer.
 */
using System;
using System.IO;
using System.Text;

namespace OlapFramework.Utils
{
	public class StreamWrapper : IDisposable
	{
		private TextReader mReader;
		private TextWriter mWriter;

		public StreamWrapper(TextWriter aWriter)
		{
			SetWriter(aWriter);
		}

		public TextReader CreateReader(Stream aStream, Encoding aEncoding, bool aBool)
		{
			StreamReaderAndWriter reader = new StreamReaderAndWriter(aStream, aEncoding, aBool, Writer);
			SetReader(reader);
			return reader;
		}

		public void Dispose()
		{
			if (Reader != null)
			{
				Reader.Dispose();
			}
			// The writer is flushed but not disposed, so the caller keeps ownership of it.
			Writer.Flush();
		}

		public void ReaderReadToEnd()
		{
			// Reads in 100 KiB chunks and discards them, because the reader's echo is the only
			// output needed.
			for (char[] buffer = new char[102400]; Reader.Read(buffer, 0, buffer.Length) > 0; )
			{
			}
		}

		public TextReader Reader
		{
			get
			{
				return mReader;
			}
		}

		private void SetReader(TextReader aReader)
		{
			mReader = aReader;
		}

		public TextWriter Writer
		{
			get
			{
				return mWriter;
			}
		}

		private void SetWriter(TextWriter aWriter)
		{
			mWriter = aWriter;
		}
	}
}
