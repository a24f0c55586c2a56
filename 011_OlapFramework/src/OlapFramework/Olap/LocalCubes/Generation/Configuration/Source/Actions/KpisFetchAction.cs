/*
 * Lists the KPIs defined on one cube, located by database and cube name through the context's AMO
 * server. One SourceKpiItem is added per Kpi, keeping AMO order.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the KPIs of one cube.
	/// </summary>
	[Serializable]
	public class KpisFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceKpiItem> _Kpis;
		private readonly string _Database;
		private readonly string _Cube;

		public KpisFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceKpiItem> Kpis
		{
			get { return _Kpis; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// Built before the lookups, so a name that fails to resolve leaves an empty
			// collection.
			_Kpis = new SourceObjectsCollection<SourceKpiItem>();
			foreach (Kpi kpi in aContext.AMOServer.Databases.GetByName(_Database).Cubes.GetByName(_Cube).Kpis)
				_Kpis.Add(new SourceKpiItem(kpi));
		}
	}
}
