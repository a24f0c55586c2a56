/*
 * Each instance gets kind Error, a fresh Guid and an empty ZipAttachments from the field
 * initializers, and constructors may replace the kind. The list constructor folds several failures
 * into one message. GetObjectData and the serialization constructor store and restore these three
 * fields under the keys "Kind", "Id" and "ZipAttachments", so a binary-serialized exception keeps
 * its id and attachments.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using FrameworkBase.Utils;

namespace FrameworkBase.Exceptions
{
	/// <summary>
	/// Root exception of the framework: carries its <see cref="ExceptionKind"/>, an id that ties the
	/// message shown to the user to the log record, and zip attachments for error reports.
	/// </summary>
	[Serializable]
	public class ExceptionFramework : Exception
	{
		#region Private Members
		/// <summary>
		/// The constructors that take no ExceptionKind leave this at Error.
		/// </summary>
		private ExceptionKind _Kind = ExceptionKind.Error;
		/// <summary>
		/// A new id for each construction; the serialization constructor overwrites it with the
		/// stored one, so the id stays the same after crossing a process.
		/// </summary>
		private Guid _Id = Guid.NewGuid();
		private ZipAttachments _ZipAttachments = new ZipAttachments();
		#endregion

		#region Ctor
		public ExceptionFramework() { }

		public ExceptionFramework(string aMessage) : base(aMessage) { }

		public ExceptionFramework(string aMessage, Exception aInnerException) : base(aMessage, aInnerException) { }

		public ExceptionFramework(string aMessage, ExceptionKind aKind) : base(aMessage)
		{
			_Kind = aKind;
		}

		public ExceptionFramework(string aMessage, Exception aInnerException, ExceptionKind aKind) : base(aMessage, aInnerException)
		{
			_Kind = aKind;
		}

		/// <summary>
		/// Several failures reported as one: the first is the inner exception, the messages of all
		/// follow the message.
		/// </summary>
		public ExceptionFramework(string aMessage, IList<Exception> aExceptions)
			: base(MessagesJoin(aMessage, aExceptions), aExceptions.Count > 0 ? aExceptions[0] : null) { }

		protected ExceptionFramework(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
			: base(aSerializationInfo, aStreamingContext)
		{
			// These keys must match the ones GetObjectData writes; renaming one side makes
			// deserializing throw.
			_Kind = (ExceptionKind)aSerializationInfo.GetValue("Kind", typeof(ExceptionKind));
			_Id = (Guid)aSerializationInfo.GetValue("Id", typeof(Guid));
			_ZipAttachments = (ZipAttachments)aSerializationInfo.GetValue("ZipAttachments", typeof(ZipAttachments));
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Example: "Save failed" with exceptions "A" and "B" gives "Save failed", NewLine, "A",
		/// NewLine, "B". An empty list leaves the message unchanged, and the constructor then
		/// passes null as the inner exception.
		/// </summary>
		private static string MessagesJoin(string aMessage, IList<Exception> aExceptions)
		{
			StringBuilder vResult = new StringBuilder(aMessage);
			foreach (Exception vException in aExceptions)
				vResult.Append(Environment.NewLine).Append(vException.Message);
			return vResult.ToString();
		}
		#endregion

		#region Public Methods
		public override void GetObjectData(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext)
		{
			// The base call stores Message and the inner exception; the fields added below are
			// what the serialization constructor reads back.
			base.GetObjectData(aSerializationInfo, aStreamingContext);
			aSerializationInfo.AddValue("Kind", _Kind, typeof(ExceptionKind));
			aSerializationInfo.AddValue("Id", _Id, typeof(Guid));
			aSerializationInfo.AddValue("ZipAttachments", _ZipAttachments, typeof(ZipAttachments));
		}
		#endregion

		#region Public Properties
		public ExceptionKind Kind { get { return _Kind; } }

		public Guid Id { get { return _Id; } }

		public ZipAttachments ZipAttachments { get { return _ZipAttachments; } }
		#endregion
	}
}
