// Stand-in for VBA.VbVarType (the VBA type library referenced by the DSO COM type library of Analysis Services 2000).
namespace VBA
{
    /// <summary>
    /// Variant data types of the VBA library.
    /// </summary>
    public enum VbVarType
    {
    }
}
