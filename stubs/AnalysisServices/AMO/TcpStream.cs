// Stand-in for the AMO core (Microsoft.AnalysisServices): TcpStream, the clear-text TCP stream to a server.
namespace Microsoft.AnalysisServices
{
    using System.Net.Sockets;
    using Microsoft.AnalysisServices.XmlaClient;

    /// <summary>The clear-text TCP stream to a server; the secure streams send their blocks on it.</summary>
    internal class TcpStream : ClearTextXmlaStream
    {
        #region Fields
        internal readonly NetworkStream networkStream;
        #endregion

        /// <summary>Creates the stream over the connected client.</summary>
        internal TcpStream(TcpClient client)
        {
            networkStream = client.GetStream();
        }

        public override int Read(byte[] buffer, int offset, int size)
        {
            return networkStream.Read(buffer, offset, size);
        }

        public override void Write(byte[] buffer, int offset, int size)
        {
            networkStream.Write(buffer, offset, size);
        }

        public override void Flush()
        {
            networkStream.Flush();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                networkStream.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
