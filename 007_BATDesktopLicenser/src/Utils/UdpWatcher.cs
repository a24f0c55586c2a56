/*
 * Counts other copies on the local IPv4 network that share this instance's identifier, and calls a
 * callback once that count passes a limit. At construction a background thread broadcasts one
 * encrypted question to the port, retrying every 30 seconds if it fails. It then keeps a 30-second
 * window open for replies. A second background thread listens on the same port for the object's
 * whole life. It drops packets from its own host, answers other hosts' questions with an echo of
 * their stamp plus a match flag, and passes answers on through AnswerRead and AnswerHandle. Exit
 * or Dispose aborts both threads.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FrameworkBase.Utils;

namespace BATDesktopLicenser.Utils {
    /// <summary>
    /// Callback run by AnswerHandle every time the count of matching replies is above the maximum.
    /// </summary>
    public delegate void CopiesOverflowAction();

    /// <summary>
    /// First byte of every decrypted packet; AnswerGet also reuses these values as the one-byte
    /// match flag in replies.
    /// </summary>
    public enum MessageType : byte {
        mtQuestion = 0,
        mtAnswer = 1
    }

    public class UdpWatcher : IDisposable {
        #region Constructor

        /// <summary>
        /// aIdentifier is compared with the 4-byte identifier in incoming questions. aMaxCount is
        /// how many matching replies are tolerated before aCopiesOverflowAction is called.
        /// </summary>
        public UdpWatcher( Int32 aPort, Int32 aIdentifier, Int32 aMaxCount, CopiesOverflowAction aCopiesOverflowAction ) {
            this.listenerPort = aPort;

            // This body normally runs once. running is cleared after the send and the reply
            // window, and is set again only when an exception forces a retry after ChangeInterval.
            this.broadcastThread = new Thread( delegate() {
                Boolean running = true;
                while( running ) {
                    try {
                        using( Socket skt = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp ) ) {
                            IPAddress addr = IPAddress.Broadcast;
                            IPEndPoint remoteEp = new IPEndPoint( addr, this.listenerPort );
                            // Broadcast must be enabled on the socket, or SendTo to
                            // IPAddress.Broadcast is refused.
                            skt.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1 );
                            skt.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1 );
                            // QuestionSend also records sentTime, which AnswerRead later compares
                            // with the stamp echoed in replies.
                            byte[] data = this.QuestionSend();

                            skt.SendTo( CryptUtils.EncryptData( data ), remoteEp );
                            skt.Close();

                            // Replies are counted only while broadcastSent is true, so answers
                            // arriving after this 30-second sleep are ignored.
                            this.broadcastSent = true;
                            Thread.Sleep( watcherWait );
                            this.broadcastSent = false;

                            running = false;
                        }
                    }
                    catch( ThreadAbortException ) {
                        // An abort from Exit ends the loop here instead of falling into the retry
                        // branch below.
                        break;
                    }
                    catch( Exception ) {
                        Thread.Sleep( ChangeInterval );
                        running = true;
                    }
                }
            } );

            this.broadcastThread.IsBackground = true;
            this.broadcastThread.Start();

            this.listenerThread = new Thread( this.ListenerThreadExec );
            this.listenerThread.IsBackground = true;
            this.listenerThread.Start();

            this.copiesIdentifier = aIdentifier;
            this.maxCopies = aMaxCount;
            this.copiesOverflowAction = aCopiesOverflowAction;
        }

        #endregion

        #region Consts

        /// <summary>
        /// Length of the window during which replies to the broadcast are counted.
        /// </summary>
        private static readonly TimeSpan watcherWait = new TimeSpan( 0, 0, 0, 30 );

        /// <summary>
        /// Delay before retrying a failed broadcast; the listener also waits this long when a
        /// receive completes synchronously.
        /// </summary>
        private static readonly TimeSpan ChangeInterval = new TimeSpan( 0, 0, 0, 30 );

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the reply to a peer's question. The buffer must be at least 9 bytes and start
        /// with mtQuestion. The reply is an mtAnswer byte, the peer's 8-byte stamp, then AnswerGet
        /// of the remaining bytes. A question carrying a matching identifier yields 10 bytes: 1,
        /// the stamp, then 1. Shorter or non-question input returns null, so nothing is sent.
        /// </summary>
        private byte[] QuestionGet( byte[] aBuffer ) {
            if( aBuffer != null && aBuffer.Length >= 9 && aBuffer[0] == 0 ) {
                Int64 aTime = BitConverter.ToInt64( aBuffer, 1 );

                List<byte> lData = new List<byte>();
                lData.Add( (byte)MessageType.mtAnswer );
                lData.AddRange( BitConverter.GetBytes( aTime ) );

                byte[] tempContent = new byte[aBuffer.Length - 9];
                Array.Copy( aBuffer, 9, tempContent, 0, tempContent.Length );
                lData.AddRange( AnswerGet( tempContent ) );

                return lData.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Accepts a reply only inside the broadcast window, and only if it echoes the stamp of
        /// this instance's last question. Late replies and replies to other hosts' questions are
        /// therefore not counted. The bytes after the 9-byte header go to AnswerHandle.
        /// </summary>
        private void AnswerRead( byte[] aBuffer ) {
            if( this.broadcastSent && aBuffer != null && aBuffer.Length >= 9 && aBuffer[0] == (byte)MessageType.mtAnswer ) {
                Int64 raiseMsg = BitConverter.ToInt64( aBuffer, 1 );
                if( raiseMsg == this.sentTime ) {
                    byte[] tempContent = new byte[aBuffer.Length - 9];
                    Array.Copy( aBuffer, 9, tempContent, 0, tempContent.Length );
                    this.AnswerHandle( tempContent );
                }
            }
        }

        /// <summary>
        /// Layout: one mtQuestion byte, then DateTime.Now.Ticks as 8 bytes, kept in sentTime by the
        /// embedded assignment, then the payload from the overridable QuestionGet().
        /// </summary>
        private byte[] QuestionSend() {
            List<byte> lData = new List<byte>();
            lData.Add( (byte)MessageType.mtQuestion );
            lData.AddRange( BitConverter.GetBytes( this.sentTime = DateTime.Now.Ticks ) );
            lData.AddRange( this.QuestionGet() );

            return lData.ToArray();
        }

        /// <summary>
        /// Binds to every local interface on listenerPort, with ReuseAddress so several processes
        /// on one machine can share the port, then handles one datagram per pass of the loop.
        /// </summary>
        private void ListenerThreadExec() {
            try {
                using( Socket skt = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp ) ) {
                    skt.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1 );
                    IPAddress addr = IPAddress.Any;
                    EndPoint remoteEP = new IPEndPoint( addr, this.listenerPort );
                    skt.Bind( remoteEP );

                    while( true ) {
                        using( SocketAsyncEventArgs e = new SocketAsyncEventArgs() ) {
                            e.RemoteEndPoint = remoteEP;
                            e.SetBuffer( new byte[256], 0, 256 );

                            e.Completed += delegate( object sender, SocketAsyncEventArgs s ) {
                                // Signalling first releases the waiting loop before this packet is
                                // processed.
                                this.readerWaiter.Set();

                                if( s.BytesTransferred > 0 ) {
                                    // A packet whose source equals any address of this host is
                                    // dropped, which filters out this instance's own broadcast.
                                    Boolean isLocal = false;
                                    IPHostEntry host = Dns.GetHostEntry( Dns.GetHostName() );
                                    foreach( IPAddress ip in host.AddressList ) {
                                        if( ip.Equals( ((IPEndPoint)s.RemoteEndPoint).Address ) ) {
                                            isLocal = true;
                                            break;
                                        }
                                    }

                                    if( !isLocal ) {
                                        byte[] buffer = new byte[s.BytesTransferred];
                                        Array.Copy( s.Buffer, buffer, s.BytesTransferred );
                                        buffer = CryptUtils.DecryptData( buffer );
                                        if( buffer != null && buffer.Length > 0 ) {
                                            switch( (MessageType)buffer[0] ) {
                                                case MessageType.mtQuestion: {
                                                    using( Socket tempSkt = new Socket( AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp ) ) {
                                                        tempSkt.SetSocketOption( SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1 );
                                                        // The reply goes to the sender's address but always
                                                        // on listenerPort, not on the sender's source port.
                                                        IPEndPoint tempRemoteEp = new IPEndPoint( ((IPEndPoint)s.RemoteEndPoint).Address, this.listenerPort );
                                                        byte[] tempBuffer = this.QuestionGet( buffer );
                                                        if( tempBuffer != null ) {
                                                            tempSkt.SendTo( CryptUtils.EncryptData( tempBuffer ), tempRemoteEp );
                                                        }

                                                        tempSkt.Close();
                                                    }
                                                    break;
                                                }
                                                case MessageType.mtAnswer: {
                                                    this.AnswerRead( buffer );
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            };

                            // True means the receive is pending: Completed will fire, so the loop
                            // waits on readerWaiter. False means it finished synchronously and
                            // Completed is not raised.
                            if( skt.ReceiveFromAsync( e ) ) {
                                this.readerWaiter.WaitOne();
                                // The event is manual-reset, so it must be cleared here for the
                                // next pass to block again.
                                this.readerWaiter.Reset();
                            }
                            else {
                                Thread.Sleep( ChangeInterval );
                            }
                        }
                    }
                }
            }
            catch( ThreadAbortException ) {
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// aAnswer is the flag byte from a peer's AnswerGet; only mtAnswer, meaning the peer's
        /// identifier matched, is counted. With maxCopies 2, the third counted reply makes copies 3
        /// and invokes the callback, as does every later one, because copies is never reset.
        /// </summary>
        protected virtual void AnswerHandle( byte[] aAnswer ) {
            if( aAnswer != null && aAnswer.Length > 0 && aAnswer[0] == (byte)MessageType.mtAnswer ) {
                if( ++this.copies > this.maxCopies ) {
                    this.copiesOverflowAction();
                }
            }
        }

        /// <summary>
        /// Compares the first 4 bytes of the question payload with copiesIdentifier and returns one
        /// flag byte. The flag is mtAnswer on a match and mtQuestion otherwise, including for
        /// payloads shorter than 4 bytes.
        /// </summary>
        protected virtual byte[] AnswerGet( byte[] aQuestion ) {
            List<byte> lData = new List<byte>();
            if( aQuestion != null && aQuestion.Length >= sizeof( Int32 ) && BitConverter.ToInt32( aQuestion, 0 ) == this.copiesIdentifier ) {
                lData.Add( (byte)MessageType.mtAnswer );
            }
            else {
                lData.Add( (byte)MessageType.mtQuestion );
            }

            return lData.ToArray();
        }

        /// <summary>
        /// Payload of every broadcast question: only the 4-byte copiesIdentifier from BitConverter,
        /// which AnswerGet on the receiving side reads back the same way.
        /// </summary>
        protected virtual byte[] QuestionGet() {
            List<byte> lData = new List<byte>();
            lData.AddRange( BitConverter.GetBytes( this.copiesIdentifier ) );

            return lData.ToArray();
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Set by the receive Completed handler and reset by the listener loop after it wakes.
        /// </summary>
        private readonly ManualResetEvent readerWaiter = new ManualResetEvent( false );
        private readonly Thread listenerThread;
        /// <summary>
        /// Number of matching replies; it is only ever incremented.
        /// </summary>
        private Int32 copies;
        private long sentTime;
        private readonly CopiesOverflowAction copiesOverflowAction;
        private readonly Int32 copiesIdentifier;
        private readonly Int32 maxCopies;
        private readonly Int32 listenerPort;
        private readonly Thread broadcastThread;
        /// <summary>
        /// True only during the watcherWait sleep that follows a successful broadcast.
        /// </summary>
        private Boolean broadcastSent;

        #endregion

        #region IDisposable Members

        public void Dispose() {
            this.Exit();
        }

        #endregion

        /// <summary>
        /// Aborts the listener and broadcast threads. Each thread catches ThreadAbortException, so
        /// the abort ends its loop and unwinds its using blocks, which close the sockets.
        /// </summary>
        public void Exit() {
            if( this.listenerThread != null ) {
                this.listenerThread.Abort();
            }
            if( this.broadcastThread != null ) {
                this.broadcastThread.Abort();
            }
        }
    }
}
