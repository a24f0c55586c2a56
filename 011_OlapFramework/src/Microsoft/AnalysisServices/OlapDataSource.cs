using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Microsoft.AnalysisServices
{
    /// <summary>
    /// Represents the DataSource for an Analysis Services database.
    /// </summary>
    /// <threadsafety static="true" instance="false"/>
    [Guid("8427380C-755D-40c1-973E-4EBB6AD14F02")]
    public sealed class OlapDataSource : DataSource
    {
        /// <summary>
        /// Creates the empty target that both Clone overloads copy into before returning it.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public OlapDataSource()
        {
        }

        public OlapDataSource(String name, String id) : base(name, id)
        {
            // Nothing to do here
        }

        /// <summary>
        /// Create a copy of this DataSource.
        /// </summary>
        public override DataSource Clone()
        {
            // This resolves to the typed CopyTo overload below, so Clone() always passes true as
            // the body-loading flag, while Clone(Boolean) passes the caller's flag through.
            return CopyTo(new OlapDataSource());
        }

        /// <include file='doc\ModelComponent.uex' path='docs/doc[@for="ModelComponent.Clone"]/*' />
        /// <internalonly/>
        protected internal override MajorObject Clone(Boolean forceBodyLoading)
        {
            MajorObject clone = new OlapDataSource();
            // The flag is passed unchanged, so whether the body is loaded is left to the caller.
            this.CopyTo(clone, forceBodyLoading);
            return clone;
        }

        /// <summary>
        /// Copies an Olap data source.
        /// </summary>
        /// <param name="obj">Target for the copy.</param>
        /// <returns>The caller's target object.</returns>
        public new OlapDataSource CopyTo(OlapDataSource obj)
        {
            // Hides the base CopyTo so callers get the target back as an OlapDataSource without a
            // cast. The flag is fixed at true.
            this.CopyTo(obj, true);
            return obj;
        }

    }

}
