namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Events
{
    /// <summary>
    /// A destination object created a child (see DestinationObjectBase.ChildAdded).
    /// </summary>
    public delegate void EventHandlerChildAdded(DestinationObjectBase aParent, DestinationObjectBase aChild);
}
