// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the subclass of a new collection item.
namespace DSO
{
    /// <summary>
    /// Subclass of an object created by AddNew.
    /// </summary>
    public enum SubClassTypes
    {
        /// <summary>A regular object.</summary>
        sbclsRegular = 0
    }
}
