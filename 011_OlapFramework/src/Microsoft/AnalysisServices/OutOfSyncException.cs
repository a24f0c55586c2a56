using System;
using System.Runtime.Serialization;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// <para>
    /// Represents the errors that occur in the Analysis Services client object model when the client object model is out of sync with the server object model.
    /// </para><para>
    /// This error is usually caused by client code referring to a <see cref="MajorObject"/> that doesn't exist on the server.</para>
    /// </summary>
    [Serializable]
    public sealed class OutOfSyncException : AmoException
    {
        /// <summary>
        /// Set by the public constructor, which rejects null, or by deserialization.
        /// </summary>
        private ObjectReference unknownReference;

        /// <include file='doc\OutOfSyncException.uex' path='docs/doc[@for="OutOfSyncException.OutOfSyncException10"]/*' />
        public OutOfSyncException(ObjectReference unknownReference)
            : base(unknownReference == null ? String.Empty : SR.OutOfSyncException(unknownReference.Serialize()))
        {
            // The base constructor call runs before this check. That is why the message expression
            // guards null itself: it avoids calling Serialize on null, and an empty message is
            // used until this throw.
            if (unknownReference == null) throw new ArgumentNullException("unknownReference");
            this.unknownReference = unknownReference;
        }

        /// <include file='doc\OutOfSyncException.uex' path='docs/doc[@for="OutOfSyncException.OutOfSyncException11"]/*' />
        private OutOfSyncException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key "ObjectReference" must match the one written in GetObjectData.
            unknownReference = (ObjectReference)info.GetValue("ObjectReference", typeof(ObjectReference));
        }
        /// <include file='doc\OutOfSyncException.uex' path='docs/doc[@for="OutOfSyncException.GetObjectData"]/*' />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");

            // The field is stored before the base data under the key the serialization constructor
            // reads back.
            info.AddValue("ObjectReference", unknownReference, typeof(ObjectReference));
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Gets the reference to the object that is unknown to the server.
        /// </summary>
        public ObjectReference UnknownReference
        {
            get
            {
                return unknownReference;
            }
        }

    }
}
