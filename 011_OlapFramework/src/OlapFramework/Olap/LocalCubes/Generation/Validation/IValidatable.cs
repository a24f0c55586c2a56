namespace OlapFramework.Olap.LocalCubes.Generation.Validation
{
    /// <summary>
    /// Destination object that checks itself (and its selected children) before generation and
    /// writes the outcome into aArgs.Report.
    /// </summary>
    public interface IValidatable
    {
        void Validate(ValidationArgs aArgs);
        bool IsValid();
    }
}
