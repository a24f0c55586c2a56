namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
    /// <summary>
    /// Whether the items of a source collection have been fetched from the server.
    /// </summary>
    public enum SourceObjectsCollectionState
    {
        socsNotFetch,
        socsOnline,
    }
}
