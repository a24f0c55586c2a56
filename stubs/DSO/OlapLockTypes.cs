// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the lock kinds of LockObject.
namespace DSO
{
    /// <summary>
    /// Kinds of lock taken by LockObject on a DSO object.
    /// </summary>
    public enum OlapLockTypes
    {
    }
}
