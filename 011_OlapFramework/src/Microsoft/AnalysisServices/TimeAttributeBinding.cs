using System;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents an attribute binding that targets a standard time dimension.
    /// </summary>
    /// <seealso cref="T:Microsoft.AnalysisServices.Binding" />
    [Guid("D6636A59-84BB-4356-A528-5FBEEDD14F4A")]
    public sealed class TimeAttributeBinding : Binding
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Microsoft.AnalysisServices.TimeAttributeBinding"/> class.
        /// </summary>
        public TimeAttributeBinding()
        {
        }

        /// <summary>
        /// Creates a copy of this instance.
        /// </summary>
        /// <returns>A copy of this instance.</returns>
        public override Binding Clone()
        {
            // Returns a fresh instance built by the default constructor. Nothing is read from this
            // instance, so the copy never reflects its state.
            return new TimeAttributeBinding();
        }
    }
}
