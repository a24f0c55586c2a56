/*
 * Lists every database on the server held by the execution context's AMO connection, with one
 * SourceDatabaseItem each, in collection order. Unlike the other fetch actions it names no
 * database, so it uses the two-argument base constructor.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the databases of a server.
	/// </summary>
	[Serializable]
	public class DatabasesFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceDatabaseItem> _Databases;

		public DatabasesFetchAction(string aServer, ASServerVersion aServerVersion)
			: base(aServer, aServerVersion)
		{
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceDatabaseItem> Databases
		{
			get { return _Databases; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// A fresh collection is built on each run, so a rerun drops earlier items.
			_Databases = new SourceObjectsCollection<SourceDatabaseItem>();
			foreach (Database database in aContext.AMOServer.Databases)
				_Databases.Add(new SourceDatabaseItem(database));
		}
	}
}
