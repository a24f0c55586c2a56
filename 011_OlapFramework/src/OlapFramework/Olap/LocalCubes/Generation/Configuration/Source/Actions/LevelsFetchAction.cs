/*
 * Lists the levels of one hierarchy and records each level's position, with 0 for the first level
 * in AMO order. The hierarchy is found on the database dimension behind the cube dimension
 * (CubeDimension.Dimension), not on the cube's hierarchy collection. Its name must therefore be
 * the name of a hierarchy of that database dimension.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the levels of one hierarchy of a cube dimension, with their positions.
	/// </summary>
	[Serializable]
	public class LevelsFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceLevelItem> _Levels;
		private readonly string _Database;
		private readonly string _Cube;
		private readonly string _Dimension;
		private readonly string _Hierarchy;

		public LevelsFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube, string aDimension, string aHierarchy)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
			_Dimension = aDimension;
			_Hierarchy = aHierarchy;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceLevelItem> Levels
		{
			get { return _Levels; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			_Levels = new SourceObjectsCollection<SourceLevelItem>();
			// A database, cube, dimension or hierarchy name that does not resolve ends this chain
			// in an exception and leaves Levels empty.
			LevelCollection levels = aContext.AMOServer.Databases.GetByName(_Database).Cubes.GetByName(_Cube).Dimensions.GetByName(_Dimension).Dimension.Hierarchies.GetByName(_Hierarchy).Levels;
			// The loop is indexed so the index can travel with each level: three levels get
			// positions 0, 1 and 2.
			for (int i = 0; i < levels.Count; i++)
				_Levels.Add(new SourceLevelItem(levels[i], i));
		}
	}
}
