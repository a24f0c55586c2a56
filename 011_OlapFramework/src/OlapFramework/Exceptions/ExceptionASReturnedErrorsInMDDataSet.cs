/*
 * Exception that holds a list of error strings along with its message and keeps that list across
 * serialization under the key "Errors". It gives two views of the list: the errors joined by
 * newlines, and a flag that searches the errors for one fixed code.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using FrameworkBase.Exceptions;

namespace OlapFramework.Exceptions
{
	[Serializable]
	public class ExceptionASReturnedErrorsInMDDataSet : ExceptionFramework
	{
		/// <summary>
		/// Set only by the three-argument constructor or by deserialization, and never changed
		/// afterwards.
		/// </summary>
		private readonly ArrayList _Errors;

		/// <summary>
		/// Leaves _Errors null, so ErrorsTextGet returns null and
		/// IsErrorCannotContainCalculatedMembers returns false.
		/// </summary>
		public ExceptionASReturnedErrorsInMDDataSet()
		{
		}

		public ExceptionASReturnedErrorsInMDDataSet(String aMessage, ArrayList aErrors, Exception eInnerException)
			: base(aMessage, eInnerException)
		{
			_Errors = aErrors;
		}
		public ExceptionASReturnedErrorsInMDDataSet(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
			// The key and type must match what GetObjectData writes, or the list will not be found
			// when the exception is deserialized.
			_Errors = (ArrayList)aSerializationInfo.GetValue("Errors", typeof(ArrayList));
		}

		public override void GetObjectData(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
		{
			base.GetObjectData(aSerializationInfo, aStreamingContext);
			aSerializationInfo.AddValue("Errors", Errors, typeof(ArrayList));
		}

		public ArrayList Errors
		{
			get
			{
				return _Errors;
			}
		}

		public String ErrorsTextGet()
		{
			// A null list and an empty list both give null rather than an empty string.
			if (_Errors == null || _Errors.Count == 0)
			{
				return null;
			}
			StringBuilder vResult = new StringBuilder();
			// Each element is cast to String, so the list must hold only strings. For ["a","b"]
			// the builder ends up holding "a\nb\n".
			foreach (String vError in _Errors)
			{
				vResult.Append(vError);
				vResult.Append("\n");
			}
			// Trim removes the trailing newline and any whitespace at the start of the first error
			// or the end of the last, so "a\nb\n" becomes "a\nb".
			return vResult.ToString().Trim();
		}

		public Boolean IsErrorCannotContainCalculatedMembers
		{
			get
			{
				if (_Errors == null)
				{
					return false;
				}
				else
				{
                    foreach (String vError in _Errors)
                    {
                        // The code can appear anywhere inside an error's text, and the first match
                        // returns true.
                        if (vError.Contains("3238658293"))
                        {
                            return true; 
                        }
                    }
				}
				return false;
			}
		}
	}
}
