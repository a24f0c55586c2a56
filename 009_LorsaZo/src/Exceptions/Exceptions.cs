#region Using.

using System;
using FrameworkBase.Exceptions;

#endregion

namespace LorsaZo.Exceptions
{
	/// <summary>
	/// Indicates that there was a problem with a drill by operation.
	/// </summary>
	public class ExceptionDrillBy : ExceptionFramework
	{
		#region Constructors.

		/// <summary>
		/// Does nothing.
		/// </summary>
		public ExceptionDrillBy()
		{
		}

		/// <summary>
		/// Instantiates the exception with a special message.
		/// </summary>
		/// <param name="aMessage">Message associated.</param>
		public ExceptionDrillBy(string aMessage) :
			base(aMessage)
		{
		}

		#endregion
	}

	/// <summary>
	/// Indicates exceptions triggered in <see cref="NrpReader"/>
	/// </summary>
	public class ExceptionNrpReader : ExceptionFramework
	{
		#region Data.

		/// <summary>
		/// Stays at the enum's default value when a constructor without a type argument is used.
		/// </summary>
		private ExceptionNrpReaderType _Type;

		#endregion

		#region Constructors.

		/// <summary>
		/// Standard constructor.
		/// </summary>
		public ExceptionNrpReader()
		{
		}

		/// <summary>
		/// Instantiates a new data layer exception.
		/// </summary>
		/// <param name="aMessage">Exception explanation.</param>
		/// <param name="eInnerException">Inner exception.</param>
		public ExceptionNrpReader(string aMessage, Exception eInnerException) :
			base(aMessage, eInnerException)
		{
		}

		/// <summary>
		/// Instantiates a new data layer exception.
		/// </summary>
		/// <param name="aType">Type of exception for easier classification of the exception.</param>
		public ExceptionNrpReader(ExceptionNrpReaderType aType)
		{
			// Both typed constructors set the type through InternalInitialize, so it is assigned
			// in one place only.
			InternalInitialize(aType);
		}

		/// <summary>
		/// Instantiates a new data layer exception.
		/// </summary>
		/// <param name="aType">Type of exception for easier classification of the exception.</param>
		/// <param name="aMessage">Exception explanation.</param>
		public ExceptionNrpReader(ExceptionNrpReaderType aType, string aMessage) :
			base(aMessage)
		{
			InternalInitialize(aType);
		}

		#endregion

		#region Properties.

		/// <summary>
		/// Gets an enum value indicating the type of error the user is trying to acccomplish. For
		/// easier handling of different exceptions.
		/// </summary>
		public ExceptionNrpReaderType Type { get { return this._Type; } }

		#endregion

		#region Privates / Protecteds.

		/// <summary>
		/// Only the constructors call this, so Type cannot change after construction.
		/// </summary>
		private void InternalInitialize(ExceptionNrpReaderType e)
		{
			this._Type = e;
		}

		#endregion
	}
}
