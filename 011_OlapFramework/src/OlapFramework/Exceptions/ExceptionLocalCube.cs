/*
 * Exception for local cube failures that records an ExceptionLocalCubeType and keeps it across
 * serialization under the key "Type". Every constructor sets the type through InitType, and
 * constructors that take no type use elcUnknown. FromIOExceptionCreate converts an IOException
 * into this exception. It chooses elcLockedFile when the last Win32 error is a sharing violation,
 * and otherwise returns an elcUnknown exception with a fixed message.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionLocalCube : ExceptionFramework
	{
		private ExceptionLocalCubeType fType;
		/// <summary>
		/// Win32 error code for a sharing violation, compared against Marshal.GetLastWin32Error.
		/// </summary>
		private const int ERROR_SHARING_VIOLATION = 32;

		public ExceptionLocalCube()
		{
			InitType(ExceptionLocalCubeType.elcUnknown);
		}

		public ExceptionLocalCube(ExceptionLocalCubeType aType)
		{
			InitType(aType);
		}

		/// <summary>
		/// Uses the inner exception's Message as its own message, so aInnerException must not be
		/// null here.
		/// </summary>
		public ExceptionLocalCube(ExceptionLocalCubeType aType, Exception aInnerException)
			: base(aInnerException.Message, aInnerException)
		{
			InitType(aType);
		}
		public ExceptionLocalCube(string aMessage, Exception aInnerException)
			: base(aMessage, aInnerException)
		{
			InitType(ExceptionLocalCubeType.elcUnknown);
		}

		public ExceptionLocalCube(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
			// Reads the value that GetObjectData stores under "Type"; the two keys must stay in
			// step.
			InitType((ExceptionLocalCubeType)aSerializationInfo.GetValue("Type", typeof(ExceptionLocalCubeType)));
		}

		public override void GetObjectData(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
		{
			base.GetObjectData(aSerializationInfo, aStreamingContext);
			aSerializationInfo.AddValue("Type", fType, typeof(ExceptionLocalCubeType));
		}

		public static ExceptionLocalCube FromIOExceptionCreate(IOException aException)
		{
			// A null exception short-circuits to the else branch without checking the error code.
			// Otherwise the result depends on the last error recorded by a platform call on this
			// thread: 32 gives elcLockedFile, and any other value gives elcUnknown.
			if (aException != null && Marshal.GetLastWin32Error() == ERROR_SHARING_VIOLATION)
			{
				return new ExceptionLocalCube(ExceptionLocalCubeType.elcLockedFile, aException);
			}
			else
			{
				return new ExceptionLocalCube("Unexpected IOException occured.", aException);
			}
		}

		public ExceptionLocalCubeType Type
		{
			get
			{
				return fType;
			}
		}

		private void InitType(ExceptionLocalCubeType aType)
		{
			fType = aType;
		}
	}
}
