// Stand-in for the AMO core (Microsoft.AnalysisServices.XmlaClient): XmlaStream, the base of the streams XMLA requests and answers travel on.
namespace Microsoft.AnalysisServices.XmlaClient
{
    using System;
    using System.IO;

    /// <summary>A stream an XMLA request is written to and its answer read from, in the formats it names.</summary>
    internal abstract class XmlaStream : Stream
    {
        /// <summary>The format requests are written in.</summary>
        public abstract DataType GetRequestDataType();

        /// <summary>The format answers come in.</summary>
        public abstract DataType GetResponseDataType();

        public override bool CanRead { get { return true; } }
        public override bool CanWrite { get { return true; } }
        public override bool CanSeek { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
        public override void Flush() { }
    }
}
