using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Authentication.ExtendedProtection;
using System.ComponentModel;
using Microsoft.AnalysisServices;

namespace Microsoft.AnalysisServices
{
	//
	// TCP based SignedStream implementation
	//

	class TcpSignedStream : TcpSecureStream
	{

		/// <summary>
		/// Construct the SigningStream with a TCP Connection.
		/// It is intial to connected state.
		/// </summary>
		internal TcpSignedStream(TcpStream tcpStream, SecurityContext securityContext) : base(tcpStream, securityContext)
		{
		}

		/// <summary>
		/// Read function for signature verification mode
		/// </summary>
		/// <param name="buffer">buffer to received verified data</param>
		/// <param name="offset">starting index to buffer</param>
		/// <param name="size">how many data to receive</param>
		/// <returns>how many data is received</returns> 

		public override int Read(byte[] buffer, int offset, int size)
		{
			if (disposed)
			{
				throw new ObjectDisposedException(null);
			}

			try
			{
				// A zero-length request returns without touching the network. A return of 0
				// otherwise means end of stream.
				if(size == 0)
				{
					return 0;
				}

				// Loop until verified data is available

				while (dataSizeForRead <= 0)
				{
					// No further block from the network ends the stream and returns 0.
					if(Read() == false) // read a block from network
					{
						return 0;
					}

					// Each received block is checked against its signature under the next sequence
					// number, advanced once per block.
					int income = SSPIWrapper.VerifySignature(ref securityContext.Handle, 0, securityBuffers, ++this.sequenceNumberForRead);
					
					if (income != 0)
					{
						// A nonzero status is a Win32 error code, reported through its system
						// message.
						throw new XmlaStreamException(new System.ComponentModel.Win32Exception(income).Message);
					}

					// securityBuffers[0] locates the verified message bytes inside
					// dataBufferForRead.
					SecurityBufferClass data = securityBuffers[0];
					
					// Offset and size are kept as ushort, so their sum may not exceed 65535.
					if( data.offset + data.size > 65535)
					{
						throw new XmlaStreamException(XmlaSR.InternalError);
					}

					dataOffsetForRead = unchecked((ushort)data.offset);
					dataSizeForRead = unchecked((ushort)data.size);
				}

				ushort count = 0;
				
				int be = dataOffsetForRead;
				int end = dataOffsetForRead + dataSizeForRead;

				int istart = offset;
				int iend = offset + size;

				// Copies at most size bytes; unread message bytes remain for later calls. For
				// example, 500 bytes held with size 200 returns 200 and leaves 300.
				while (be < end && istart < iend)
				{
					buffer[istart] = dataBufferForRead [be];
					be++;
					istart++;
					count++;
				}

				dataSizeForRead -= count;
				dataOffsetForRead += count;

				return count;
			}
			catch (XmlaStreamException)
			{
				throw;
			}
			catch (System.IO.IOException e)
			{
				// Transport and Win32 errors are wrapped into XmlaStreamException for callers.
				throw new XmlaStreamException(e);
			}
			catch (SocketException e)
			{
				throw new XmlaStreamException(e);
			}
			catch (Win32Exception e)
			{
				throw new XmlaStreamException(e);
			}
		}

		/// <summary>
		/// Write function in SigningStream
		/// </summary>
		/// <param name="buffer">data to be write to the stream</param>
		/// <param name="offset">starting index to buffer</param>
		/// <param name="size">how many data to write</param>
		public override void Write(byte[] buffer, int offset, int size)
		{
			if (disposed)
			{
				throw new ObjectDisposedException(null);
			}

			try
			{
				// Each chunk of at most 65535 bytes is signed and sent separately, each with its
				// own sequence number.
				int encryptionLeftLimit = 65535;

				int remainingData = size;

				int encryptionLength = ((encryptionLeftLimit) < (remainingData)) ? (encryptionLeftLimit) : (remainingData);

				while(encryptionLength > 0) 
				{
					securityBuffers[0].offset = offset;
					securityBuffers[0].size 	= encryptionLength;
					securityBuffers[0].token 	= buffer;
					securityBuffers[0].type 	= SecurityBufferType.SECBUFFER_DATA;

					// The token buffer is restored to its full size before each signing call,
					// because the previous call may have changed it.
					securityBuffers[1].offset = 0;
					securityBuffers[1].size   = maxTokenSize;
					securityBuffers[1].token	= tokenBufferForWrite;
					securityBuffers[1].type	= SecurityBufferType.SECBUFFER_TOKEN;

					int outcome = SSPIWrapper.MakeSignature(ref securityContext.Handle, 0, securityBuffers, ++this.sequenceNumberForWrite);

					if (outcome != 0)
					{
						throw new XmlaStreamException(new System.ComponentModel.Win32Exception(outcome).Message);
					}

					// The chunk is sent before the shared buffers are refilled for the next one.
					Write();

					offset += encryptionLength;
					remainingData -= encryptionLength;
					encryptionLength = (encryptionLeftLimit < remainingData) ? encryptionLeftLimit : remainingData;
				}
			}
			catch (XmlaStreamException)
			{
				throw;
			}
			catch (System.IO.IOException e)
			{
				throw new XmlaStreamException(e);
			}
			catch (SocketException e)
			{
				throw new XmlaStreamException(e);
			}
			catch (Win32Exception e)
			{
				throw new XmlaStreamException(e);
			}
		}
	}
}
