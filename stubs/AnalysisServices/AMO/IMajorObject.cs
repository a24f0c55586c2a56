// Stand-in for the AMO core (Microsoft.AnalysisServices): IMajorObject, an object that the server creates, alters and drops on its own.
namespace Microsoft.AnalysisServices
{
    using System;
    using System.Xml;

    /// <summary>A major object: it has a body of properties, a path and a reference on the server.</summary>
    public interface IMajorObject : INamedComponent
    {
        /// <summary>The type the object is scripted as.</summary>
        Type BaseType { get; }
        /// <summary>The reference that names the object on the server.</summary>
        ObjectReference ObjectReference { get; }
        /// <summary>The database the object lives in.</summary>
        Database ParentDatabase { get; }
        /// <summary>The server the object lives on.</summary>
        Server ParentServer { get; }
        /// <summary>The path of IDs from the server down to the object.</summary>
        string Path { get; }
        /// <summary>Creates the body that holds the object's properties.</summary>
        void CreateBody();
        /// <summary>Tells whether the object depends on the given one.</summary>
        bool DependsOn(IMajorObject obj);
        /// <summary>Writes the object's reference (its ID elements).</summary>
        void WriteRef(XmlWriter writer);
    }
}
