/*
 * Lists the cube dimensions of one cube, found by database and cube name on the context's AMO
 * server. Each CubeDimension becomes a SourceDimensionItem, so these are the cube's own dimension
 * entries, not the database dimensions they point to.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the dimensions of one cube.
	/// </summary>
	[Serializable]
	public class DimensionsFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceDimensionItem> _Dimensions;
		private readonly string _Database;
		private readonly string _Cube;

		public DimensionsFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceDimensionItem> Dimensions
		{
			get { return _Dimensions; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// Set before the name lookups: if either name does not resolve, the thrown exception
			// leaves Dimensions empty rather than null.
			_Dimensions = new SourceObjectsCollection<SourceDimensionItem>();
			foreach (CubeDimension dimension in aContext.AMOServer.Databases.GetByName(_Database).Cubes.GetByName(_Cube).Dimensions)
				_Dimensions.Add(new SourceDimensionItem(dimension));
		}
	}
}
