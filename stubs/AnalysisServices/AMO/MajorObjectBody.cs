// Stand-in for the AMO core (Microsoft.AnalysisServices): MajorObjectBody, the holder of a major object's properties.
namespace Microsoft.AnalysisServices
{
    /// <summary>Holds the properties of a major object apart from its ID and name, so that they can be loaded later.</summary>
    internal class MajorObjectBody
    {
        #region Fields
        public MajorObject owner;
        public TranslationCollection translations;
        #endregion

        /// <summary>Creates the body of the major object.</summary>
        public MajorObjectBody(MajorObject owner)
        {
            this.owner = owner;
        }
    }
}
