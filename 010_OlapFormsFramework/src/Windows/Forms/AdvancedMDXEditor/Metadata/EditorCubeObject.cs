using OlapFramework.Olap.Metadata;
using OlapFramework.Olap.Attributes;
using OlapFramework.Olap;

namespace OlapFormsFramework.Windows.Forms.AdvancedMDXEditor.Metadata
{
  /// <summary>
  /// A Cube from the OLAP Metadata
  /// </summary>
  public class EditorCubeObject : OlapCubeObjectBase {
    #region Construction
    /// <summary>
    /// Initializer.
    /// </summary>
    /// <param name="aID">The ID.</param>
    /// <param name="aCaption">The Caption</param>
    public EditorCubeObject(string aID, string aCaption)
      : base(aID, aCaption) {
      // no op
    }

    /// <summary>
    /// Initializer.
    /// </summary>
    /// <param name="aID">The ID.</param>
    /// <param name="aCaption">The Caption</param>
    /// <param name="aCalculatedMembers">Calculated Members</param>
    public EditorCubeObject(string aID, string aCaption, OlapMemberCollectionBase aCalculatedMembers)
      : base(aID, aCaption) {
      // May be null. The two-argument constructor never sets it.
      _calculatedMembers = aCalculatedMembers;
    }

    #endregion
    #region Children
    /// <summary>
    /// Creates the DB children.
    /// </summary>
    /// <returns>The child object.</returns>
    protected override OlapMetadataCollectionBase ChildCollectionCreate()
    {
        // The dimension collection takes this cube's connection, database, ID and calculated
        // members, so Database must be set before Children is first used.
        return new EditorDimensionCollection(ConnectionInfo, Database, ID, CalculatedMembers); 
    }

    #endregion
    #region Properties
    /// <summary>
    /// Gets or sets the calculated members + sets of that object.
    /// </summary>
    [MetadataObjectProperty(InitSource.srcUndefined, "CalculatedMembers")]
    public OlapMemberCollectionBase CalculatedMembers {
      // The attribute marks this value as supplied at construction, and it is passed down to every
      // child collection created here.
      get { return _calculatedMembers; }
      set { _calculatedMembers = value; }
    }
    #endregion
    #region Member variables
    /// <summary>
    /// The cube's calculated members. May be null.
    /// </summary>
    private OlapMemberCollectionBase _calculatedMembers;
    #endregion
  }
}
