using System;
using OlapFramework.Olap;
using OlapFramework.Olap.Metadata;


namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
  /// <summary>
  /// Collection of AdvancedMDXEditorCubeObject items.
  /// </summary>
  /// <seealso cref="OlapFramework.Olap.Metadata.OlapCubeCollection">OlapFramework.Olap.Metadata.OlapCubeCollection</seealso>
  /// <seealso cref="OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata.EditorCubeObject">OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata.EditorCubeObject</seealso>
  public class EditorCubeCollection : OlapCubeCollectionBase {
    #region Construction
    /// <summary>
    /// Creates a list of cubes.
    /// </summary>
    /// <param name="aConnectionInfo">The connection details.</param>
    /// <param name="aDatabase">The database the cubes belong to.</param>
    public EditorCubeCollection(OlapConnectionInfo aConnectionInfo, string aDatabase)
      : base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorCubeObject, aDatabase) {
      // no op
    }

    /// <summary>
    /// Creates a list of cubes.
    /// </summary>
    /// <param name="aConnectionInfo">The connection details.</param>
    /// <param name="aDatabase">The database the cubes belong to.</param>
    /// <param name="aCubeID">The cube identifier.</param>
    /// <param name="aCubeCaption">The cube caption.</param>
    /// <param name="aCalculatedMembers">The cube's calculated members</param>
    public EditorCubeCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCubeID, string aCubeCaption, OlapMemberCollectionBase aCalculatedMembers)
      : base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorCubeObject, aDatabase) {
      // The collection is flagged fetched and holds only the cube passed in.
      _calculatedMembers = aCalculatedMembers;
      this.IsFetched = true;
      EditorCubeObject cube = new EditorCubeObject(aCubeID, aCubeCaption, _calculatedMembers);
      // Order matters. The cube is initialized and its Database set before Children is touched,
      // because ChildCollectionCreate builds the dimension collection from ConnectionInfo,
      // Database and ID.
      BusinessObjectInitialize(cube);
      cube.Database = aDatabase;
      cube.Children.Fetch();
      Add(aCubeID, cube);
    }

    /// <summary>
    /// Creates a list of cubes.
    /// </summary>
    /// <param name="aConnectionInfo">The connection details.</param>
    /// <param name="aDatabase">The database the cubes belong to.</param>
    /// <param name="aCubeID">The cube identifier.</param>
    /// <param name="aCubeCaption">The cube caption.</param>
    /// <param name="aDimensions">the list of dimensions.</param>
    /// <param name="aCalculatedMembers">The cube's calculated members</param>
    public EditorCubeCollection(OlapConnectionInfo aConnectionInfo, string aDatabase, string aCubeID, string aCubeCaption, OlapDimensionCollectionBase aDimensions, OlapMemberCollectionBase aCalculatedMembers)
      : base(aConnectionInfo, OlapFormsFrameworkDefs.TYPE_EditorCubeObject, aDatabase) {
      // Same as the constructor above, but the dimensions are copied from aDimensions rather than
      // fetched through Children.Fetch.
      _calculatedMembers = aCalculatedMembers;
      this.IsFetched = true;
      EditorCubeObject cube = new EditorCubeObject(aCubeID, aCubeCaption, _calculatedMembers);
      BusinessObjectInitialize(cube);
      cube.Database = aDatabase;
      DimensionsPopulate(cube, aDimensions);
      Add(aCubeID, cube);
    }

    /// <summary>
    /// Populates cube with children.
    /// </summary>
    /// <param name="aCube">The cube to initialize.</param>
    /// <param name="aDimensions">the list of dimensions.</param> 
    private void DimensionsPopulate(EditorCubeObject aCube, OlapDimensionCollectionBase aDimensions) {
      foreach (OlapDimensionObjectBase source in aDimensions.Values) {
        // Each copied dimension, hierarchy and level gets the same calculated members collection
        // as the cube.
        EditorDimensionObject dimension = new EditorDimensionObject(source.ID,
                                                                    source.Caption,
                                                                    _calculatedMembers);
        // Each object is attached to its parent before its properties are copied from the source.
        aCube.ChildDimensionAdd(dimension);
        source.PropertiesCopyTo(dimension);
        foreach (OlapHierarchyObjectBase hierarchySource in source.Children.Values) {
          EditorHierarchyObject hierarchy = new EditorHierarchyObject(hierarchySource.ID,
                                                                      hierarchySource.Caption,
                                                                      _calculatedMembers);
          dimension.ChildHierarchyAdd(hierarchy);
          hierarchySource.PropertiesCopyTo(hierarchy);
          foreach (OlapLevelObjectBase levelSource in hierarchySource.Children.Values) {
            EditorLevelObject level = new EditorLevelObject(levelSource.ID,
                                                            levelSource.Caption,
                                                            _calculatedMembers);
            hierarchy.ChildLevelAdd(level);
            levelSource.PropertiesCopyTo(level);
          } // foreach
          // The hierarchy and its level list are marked fetched once all copied levels are in.
          // This makes the copy stand as its complete content.
          hierarchy.FetchedSet();
          hierarchy.Children.FetchedSet();
        } // foreach
        // The same is done for the dimension once all of its hierarchies are added.
        dimension.FetchedSet();
        dimension.Children.FetchedSet();
      } // foreach
      // Added after the real dimensions. ChildrenReset finds this dimension under the empty-string
      // key.
      aCube.ChildDimensionAdd(new EditorVisualDimensionObject());
      aCube.FetchedSet();
      aCube.Children.FetchedSet();
    }

    /// <summary>
    /// Makes sure captures are what they should be.
    /// </summary>
    public void ChildrenReset() {
		// Resets the level children of every hierarchy that has children, then the caption of the
		// visual dimension when one is present.
		foreach (OlapCubeObjectBase cube in this.Values) {
			foreach (OlapDimensionObjectBase dimension in cube.Children.Values) {
				foreach (OlapHierarchyObjectBase hierarchy in dimension.Children.Values)
                    if (hierarchy.HasChildren)
						foreach (OlapLevelObjectBase level in hierarchy.Children.Values)
							level.ChildrenReset();
			} // foreach
            // Whatever is stored under the empty key is cast to EditorVisualDimensionObject, so
            // that key must hold only that type.
            if (cube.Children.Contains(string.Empty))
              ((EditorVisualDimensionObject)(cube.Children[string.Empty])).CaptionReset();
		} // foreach
	}

    #endregion
    #region Properties
    /// <summary>
    /// Gets the calculated members collection.
    /// </summary>
    public OlapMemberCollectionBase CalculatedMembers {
      get { return _calculatedMembers; }
    }
    #endregion
    #region Member Variables
    /// <summary>
    /// Member Variable for exposed property CalculatedMembers
    /// </summary>
    private readonly OlapMemberCollectionBase _calculatedMembers;
    #endregion // End: Member variables
  }
}
