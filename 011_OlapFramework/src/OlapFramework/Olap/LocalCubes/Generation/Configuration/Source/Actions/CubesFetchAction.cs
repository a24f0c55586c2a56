/*
 * Lists the cubes of one database, found by name through the context's AMO server, and wraps each
 * Cube in a SourceCubeItem in collection order. Each run builds a fresh Cubes collection.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the cubes of one database.
	/// </summary>
	[Serializable]
	public class CubesFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceCubeItem> _Cubes;
		private readonly string _Database;

		public CubesFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceCubeItem> Cubes
		{
			get { return _Cubes; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// Assigned first, so an unknown database name leaves an empty collection behind the
			// exception.
			_Cubes = new SourceObjectsCollection<SourceCubeItem>();
			foreach (Cube cube in aContext.AMOServer.Databases.GetByName(_Database).Cubes)
				_Cubes.Add(new SourceCubeItem(cube));
		}
	}
}
