namespace OlapFramework.Olap.LocalCubes.Generation.Configuration
{
    /// <summary>
    /// Whether the children of a destination collection have been created from the source.
    /// </summary>
    public enum DestinationObjectsCollectionState
    {
        docsOffline,
        docsOnline,
    }
}
