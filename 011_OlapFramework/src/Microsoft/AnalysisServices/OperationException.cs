using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents the errors that occur when executing an operation, such as Backup, Restore or DBCC.
    /// </summary>
    [Serializable]
    public sealed class OperationException : AmoException
    {
        /// <summary>
        /// Every constructor sets this field, and the public constructor rejects null.
        /// </summary>
        XmlaResultCollection m_results;

        /// <summary>
        /// Creates an OperationException holding a single result.
        /// </summary>
        /// <param name="result">The result describing the error.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Internal usage only")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate", Justification = "internal, no external callers, validation has occurred before this point")]
        internal OperationException(XmlaResult result)
        {
            // Wrapping the single result in a collection lets Message and Results treat both
            // constructors the same way.
            m_results = new XmlaResultCollection();
            m_results.Add(result);
        }

        /// <summary>
        /// Creates an OperationException holding the given results.
        /// </summary>
        /// <param name="results">The results describing the errors.</param>
        public OperationException(XmlaResultCollection results)
        {
            if (results == null) throw new ArgumentNullException("results");

            m_results = results;
        }

        /// <summary>
        /// Constructs an OperationException instance with serialized data.
        /// </summary>
        /// <param name="info">Object that contains the serialized data.</param>
        /// <param name="context">Description of the source and destination streams associated with deserialization.</param>
        private OperationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key "Results" must match the one written in GetObjectData.
            this.m_results = (XmlaResultCollection)info.GetValue("Results", typeof(XmlaResultCollection));
        }
        /// <include file='doc\OperationException.uex' path='docs/doc[@for="OperationException.GetObjectData"]/*' />
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null) throw new ArgumentNullException("info");
            // The subclass field is stored under "Results", which the serialization constructor
            // reads back.
            info.AddValue("Results", this.m_results, typeof(XmlaResultCollection));
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Gets a message that describes the current exception.
        /// </summary>
        /// <value>
        /// A message that describes the current exception.
        /// </value>
        public override String Message
        {
            get
            {
                // Result messages are joined by "\n" with no trailing newline. For example, three
                // results give "a\nb\nc". This requires at least one result, because the last
                // entry is read directly.
                String text = string.Empty;
                Int32 i;
                for (i = 0; i < this.m_results.Count - 1; i++) text += this.m_results[i].MessagesText + "\n";
                return text + m_results[m_results.Count - 1].MessagesText;
            }
        }

        /// <summary>
        /// Gets the <see cref="XmlaResultCollection"/> containing error information
        /// </summary>
        public XmlaResultCollection Results
        {
            get
            {
                return this.m_results;
            }
        }

    }
}
