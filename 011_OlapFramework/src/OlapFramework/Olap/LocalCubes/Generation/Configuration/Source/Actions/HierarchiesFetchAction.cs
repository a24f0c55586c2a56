/*
 * Lists the hierarchies of one cube dimension, reached by database, cube and dimension name on the
 * context's AMO server. It walks the cube-level CubeHierarchy collection, so it sees the
 * hierarchies as the cube exposes them; LevelsFetchAction instead reads levels from the underlying
 * database dimension.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the hierarchies of one cube dimension.
	/// </summary>
	[Serializable]
	public class HierarchiesFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceHierarchyItem> _Hierarchies;
		private readonly string _Database;
		private readonly string _Cube;
		private readonly string _Dimension;

		public HierarchiesFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube, string aDimension)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
			_Dimension = aDimension;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceHierarchyItem> Hierarchies
		{
			get { return _Hierarchies; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// Replaced on each run, and created before the lookups, so a failed name leaves it
			// empty.
			_Hierarchies = new SourceObjectsCollection<SourceHierarchyItem>();
			foreach (CubeHierarchy hierarchy in aContext.AMOServer.Databases.GetByName(_Database).Cubes.GetByName(_Cube).Dimensions.GetByName(_Dimension).Hierarchies)
				_Hierarchies.Add(new SourceHierarchyItem(hierarchy));
		}
	}
}
