namespace Microsoft.AnalysisServices
{
}
