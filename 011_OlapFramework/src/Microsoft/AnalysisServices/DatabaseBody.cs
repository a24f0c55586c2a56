/*
 * Holds the state behind a Database: ten child collections, all created in the constructor with
 * the owning database as their parent, plus scalar settings that keep their type defaults, except
 * visible, which starts true.
 */
namespace Microsoft.AnalysisServices
{
	internal class DatabaseBody : ProcessableMajorObjectBody
	{
		new public DimensionCollection dimensions;
		new public CubeCollection cubes;
		new public MiningStructureCollection miningStructures;
		new public AssemblyCollection assemblies;
		new public DataSourceCollection dataSources;
		new public DataSourceViewCollection dataSourceViews;
		new public AccountCollection accounts;
		new public RoleCollection roles;
		new public DatabasePermissionCollection databasePermissions;
		new public TranslationCollection translations;

		new public string aggregationPrefix;
		new public string collation;
		new public int language;
		new public long estimatedSize;
		new public string dbStorageLocation;
		new public int processingPriority;
		new public ReadWriteMode readWriteMode;
		new public ImpersonationInfo dataSourceImpersonationInfo;
		new public string masterDataSourceID;

		/// <summary>
		/// Every other scalar field here starts at its type's default, so strings are null and
		/// numbers are zero until something assigns them.
		/// </summary>
		new public bool visible= true;

		public DatabaseBody(Database parent) : base(parent)
		{

			// Each collection is given the Database itself rather than this body, so every
			// collection is parented to the database object.
			dimensions = new DimensionCollection(parent);
			cubes = new CubeCollection(parent);
			miningStructures = new MiningStructureCollection(parent);
			assemblies = new AssemblyCollection(parent);
			dataSources = new DataSourceCollection(parent);
			dataSourceViews = new DataSourceViewCollection(parent);
			accounts = new AccountCollection(parent);
			roles = new RoleCollection(parent);
			databasePermissions = new DatabasePermissionCollection(parent);
			translations = new TranslationCollection(parent);
		}
	}
}
