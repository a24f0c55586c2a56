// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): how far Clone copies an object.
namespace DSO
{
    /// <summary>
    /// How much of an object Clone copies to its target.
    /// </summary>
    public enum CloneOptions
    {
        /// <summary>The properties, the minor and the major children.</summary>
        cloneMajorChildren = 2
    }
}
