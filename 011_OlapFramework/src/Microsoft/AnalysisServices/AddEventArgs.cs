namespace Microsoft.AnalysisServices {
    using System;
    using System.ComponentModel;
    
    /// <include file='doc\AddEventArgs.uex' path='docs/doc[@for="AddEventArgs"]/*' />
    /// <devdoc>
    ///    <para>Provides data for the
    ///       <see cref='Microsoft.AnalysisServices.ModelComponentCollection.AddEventArgs'/> event.</para>
    /// </devdoc>
    public sealed class AddEventArgs : CollectionChangeEventArgs {
        /// <include file='doc\AddEventArgs.uex' path='docs/doc[@for="AddEventArgs.index"]/*' />
        private int index = -1;

        /// <include file='doc\AddEventArgs.uex' path='docs/doc[@for="AddEventArgs.AddEventArgs"]/*' />
        internal AddEventArgs(object element, int index) : base(CollectionChangeAction.Add, element) {
            // This is the only constructor and it always sets index, so the initial -1 is never
            // observed. Only this assembly can create these arguments.
            this.index = index;
        }

        /// <include file='doc\AddEventArgs.uex' path='docs/doc[@for="AddEventArgs.Index"]/*' />
        public int Index {
            get {
                return index;
            }
        }
    }
}
