// Stand-in for the AMO core (Microsoft.AnalysisServices): TcpSecureStream, the base of the signed and encrypted TCP streams.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.IO;

    /// <summary>
    /// Sends and receives SSPI-protected blocks over a TcpStream: each block is the data length and the
    /// token length (two little-endian ushorts), then the data, then the token.
    /// </summary>
    internal abstract class TcpSecureStream : Microsoft.AnalysisServices.XmlaClient.XmlaStream
    {
        #region Fields
        protected TcpStream tcpStream;
        protected SecurityContext securityContext;
        protected bool disposed;
        protected int maxTokenSize;
        protected int sequenceNumberForRead;
        protected int sequenceNumberForWrite;
        protected byte[] dataBufferForRead = new byte[65535];
        protected byte[] tokenBufferForRead;
        protected byte[] tokenBufferForWrite;
        protected ushort dataOffsetForRead;
        protected ushort dataSizeForRead;
        protected SecurityBufferClass[] securityBuffers = new SecurityBufferClass[] { new SecurityBufferClass(), new SecurityBufferClass() };
        #endregion

        /// <summary>Creates the stream over the TCP stream with the established context.</summary>
        protected TcpSecureStream(TcpStream tcpStream, SecurityContext securityContext)
        {
            this.tcpStream = tcpStream;
            this.securityContext = securityContext;
            maxTokenSize = securityContext.MaxTokenSize;
            tokenBufferForRead = new byte[maxTokenSize];
            tokenBufferForWrite = new byte[maxTokenSize];
        }

        /// <summary>Reads one block into the buffers; false at the end of the stream.</summary>
        protected bool Read()
        {
            byte[] header = new byte[4];
            if (!ReadFull(header, 4))
            {
                return false;
            }
            int dataSize = BitConverter.ToUInt16(header, 0);
            int tokenSize = BitConverter.ToUInt16(header, 2);
            if (tokenSize > tokenBufferForRead.Length || !ReadFull(dataBufferForRead, dataSize) || !ReadFull(tokenBufferForRead, tokenSize))
            {
                throw new XmlaStreamException(XmlaSR.UnknownServerResponseFormat);
            }
            securityBuffers[0].Set(dataBufferForRead, 0, dataSize, SecurityBufferType.SECBUFFER_DATA);
            securityBuffers[1].Set(tokenBufferForRead, 0, tokenSize, SecurityBufferType.SECBUFFER_TOKEN);
            return true;
        }

        /// <summary>Writes the block the buffers hold.</summary>
        protected void Write()
        {
            SecurityBufferClass data = securityBuffers[0];
            SecurityBufferClass token = securityBuffers[1];
            tcpStream.Write(BitConverter.GetBytes((ushort)data.size), 0, 2);
            tcpStream.Write(BitConverter.GetBytes((ushort)token.size), 0, 2);
            tcpStream.Write(data.token, data.offset, data.size);
            tcpStream.Write(token.token, token.offset, token.size);
            tcpStream.Flush();
        }

        private bool ReadFull(byte[] buffer, int size)
        {
            int read = 0;
            while (read < size)
            {
                int count = tcpStream.Read(buffer, read, size - read);
                if (count <= 0)
                {
                    return false;
                }
                read += count;
            }
            return true;
        }

        public override DataType GetRequestDataType()
        {
            return DataType.TextXml;
        }

        public override DataType GetResponseDataType()
        {
            return DataType.TextXml;
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                tcpStream.Dispose();
            }
            disposed = true;
            base.Dispose(disposing);
        }
    }
}
