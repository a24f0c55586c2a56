namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Destination.Interfaces
{
    /// <summary>
    /// Attribute or hierarchy of a destination dimension that can carry the dimension's slice.
    /// </summary>
    public interface IDimensionHierarchy
    {
        DestinationObjectsCollection<DestinationMemberItem> Members { get; }
        string Name { get; }
        DestinationDimensionItem ParentDimension { get; }
        DateRangeSliceConfiguration SliceConfig { get; set; }
        string Caption { get; }
        bool HasSliceDefined { get; set; }
        void MembersFetch();
    }
}
