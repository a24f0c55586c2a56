/*
 * Adds nothing to TypeMapping except a public parameterless constructor.
 */
namespace Microsoft.AnalysisServices
{
    internal sealed class PrimitiveMapping : TypeMapping
    {
        public PrimitiveMapping() { }
    }
}
