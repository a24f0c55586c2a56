using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Authentication.ExtendedProtection;
using System.ComponentModel;
using Microsoft.AnalysisServices;

namespace Microsoft.AnalysisServices
{
	//
	// TCP based EncryptedStream implementation
	//

	class TcpEncryptedStream : TcpSecureStream
	{

		/// <summary>
		/// Construct the EncryptingStream with a TCP Connection.
		/// It is intial to connected state.
		/// </summary>
		internal TcpEncryptedStream(TcpStream tcpStream, SecurityContext securityContext) : base(tcpStream, securityContext)
		{
		}

		/// <summary>
		/// Read function for Decryption mode
		/// </summary>
		/// <param name="buffer">buffer to received decrypted data</param>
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
				// A zero-length request returns at once without reading the network, so it cannot
				// block. Note that 0 is also returned at end of stream.
				if(size == 0)
				{
					return 0;
				}

				// Loop until decrypted data is available

				while (dataSizeForRead <= 0)
				{
					// When no further block arrives, the stream reports end of data by returning
					// 0.
					if(Read() == false) // read a block from network
					{
						return 0;
					}

					// The sequence number is advanced exactly once per received block, before the
					// call, so the numbering stays in step with the blocks read.
					int income = SSPIWrapper.DecryptMessage(ref this.securityContext.Handle, securityBuffers, ++this.sequenceNumberForRead);
					
					// A nonzero status is a Win32 error code; its system message becomes the
					// exception text.
					if (income != 0)
					{
						throw new XmlaStreamException(new System.ComponentModel.Win32Exception(income).Message);
					}

					// After decryption, securityBuffers[0] gives the plaintext's offset and size,
					// which index dataBufferForRead below.
					SecurityBufferClass data = securityBuffers[0];
					
					// The offset and size are stored as ushort, so their sum must stay within
					// 65535. For example, offset 100 with size 65500 gives 65600, which would
					// wrap.
					if( data.offset + data.size > 65535)
					{
						throw new XmlaStreamException(XmlaSR.InternalError);
					}

					dataOffsetForRead = unchecked((ushort)data.offset);
					dataSizeForRead = unchecked((ushort)data.size);
				}

				ushort count = 0;

				// 
				// Copy the decrypted data into the buffer
				// 

				int be = dataOffsetForRead;
				int end = dataOffsetForRead + dataSizeForRead;

				int istart = offset;
				int iend = offset + size;

				// Copies the smaller of the remaining plaintext and size; the rest stays for the
				// next call. For example, 1000 bytes held with size 300 returns 300 and leaves 700
				// bytes starting 300 further on.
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
				// Already the stream's own exception type, so it is rethrown unchanged with its
				// stack.
				throw;
			}
			catch (System.IO.IOException e)
			{
				// I/O, socket and Win32 failures all surface to callers as XmlaStreamException.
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
		/// Write function in Encryption mode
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
				// Data is encrypted in chunks of at most 65535 bytes, each under its own sequence
				// number. For example, 70000 bytes go out as 65535 and then 4465.
				int encryptionLeftLimit = 65535;

				int remainingData = size;

				int encryptionLength = ((encryptionLeftLimit) < (remainingData)) ? (encryptionLeftLimit) : (remainingData);

				// A size of 0 or less sends nothing.
				while(encryptionLength > 0) 
				{
					securityBuffers[0].offset = offset;
					securityBuffers[0].size 	= encryptionLength;
					securityBuffers[0].token 	= buffer;
					securityBuffers[0].type 	= SecurityBufferType.SECBUFFER_DATA;

					// The token buffer is reset to its full size on every pass, because the
					// previous call may have changed it.
					securityBuffers[1].offset = 0;
					securityBuffers[1].size   = maxTokenSize;
					securityBuffers[1].token	= tokenBufferForWrite;
					securityBuffers[1].type	= SecurityBufferType.SECBUFFER_TOKEN;

					int outcome = SSPIWrapper.EncryptMessage(ref securityContext.Handle, securityBuffers, ++this.sequenceNumberForWrite);

					if (outcome != 0)
					{
						throw new XmlaStreamException(new System.ComponentModel.Win32Exception(outcome).Message);
					}

					// Each chunk is sent before the next is prepared, since securityBuffers and
					// tokenBufferForWrite are reused on every pass.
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
