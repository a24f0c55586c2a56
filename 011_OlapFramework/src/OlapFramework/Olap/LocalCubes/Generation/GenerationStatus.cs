namespace OlapFramework.Olap.LocalCubes.Generation
{
    /// <summary>
    /// Outcome of a cube generation (see CubeGenerationResult).
    /// </summary>
    public enum GenerationStatus
    {
        gsSuccess,
        gsFailed,
    }
}
