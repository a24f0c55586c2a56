/*
 * Exception type for local cube generation errors; its constructors pass straight to the framework
 * base exception.
 */
using System;
using System.Runtime.Serialization;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Exceptions
{
  [Serializable]
  public class GenerationException : FrameworkBase.Exceptions.ExceptionFramework
  {

    #region Constructors

    public GenerationException() : base()
    {}

    public GenerationException(string aMessage) : base(aMessage)
    {}

    /// <summary>
    /// Used when the exception is deserialized, so its base state is restored.
    /// </summary>
    public GenerationException(SerializationInfo aSerializationInfo,
                               StreamingContext aStreamingContext)
                               : base(aSerializationInfo, aStreamingContext)
    {}

    #endregion

  }

}
