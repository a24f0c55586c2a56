// Stand-in for the DSO COM type library of Analysis Services 2000 (Interop.DSO): the results of Validate.
namespace DSO
{
    /// <summary>
    /// Result codes returned by Validate.
    /// </summary>
    public enum ValidateErrorCodes
    {
    }
}
