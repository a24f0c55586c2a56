// Stand-in for the AMO core (Microsoft.AnalysisServices): IModelComponent, the interface of every object of the model.
namespace Microsoft.AnalysisServices
{
    using System.Collections;
    using System.ComponentModel;

    /// <summary>An object of the model: it knows its parent and the collection that holds it.</summary>
    public interface IModelComponent : IComponent
    {
        /// <summary>The object that owns this one, or null.</summary>
        IModelComponent Parent { get; }
        /// <summary>The collection that holds this object, or null.</summary>
        ModelComponentCollection ParentCollection { get; }
        /// <summary>The name shown to the user.</summary>
        string FriendlyName { get; }
        /// <summary>The friendly names from the top owner down to this object.</summary>
        string FriendlyPath { get; }
        /// <summary>The key of this object in its collection.</summary>
        string KeyForCollection { get; }
        /// <summary>Checks the object, adding what is wrong to the collection.</summary>
        bool Validate(ValidationErrorCollection errors, bool includeDetailedErrors, ServerEdition serverEdition);
        /// <summary>Adds the major objects this one refers to.</summary>
        Hashtable GetReferences(Hashtable references, bool forMajorChildrenAlso);
    }
}
