// Stand-in for the AMO core (Microsoft.AnalysisServices): INamedComponent, an object with an ID and a Name.
namespace Microsoft.AnalysisServices
{
    /// <summary>An object of the model with an ID, a Name and a Description.</summary>
    public interface INamedComponent : IModelComponent
    {
        /// <summary>The identifier, unique in the parent collection.</summary>
        string ID { get; set; }
        /// <summary>The name, unique in the parent collection.</summary>
        string Name { get; set; }
        /// <summary>The description.</summary>
        string Description { get; set; }
    }
}
