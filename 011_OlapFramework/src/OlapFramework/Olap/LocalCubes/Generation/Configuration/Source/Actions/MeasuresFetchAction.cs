/*
 * Lists the measures of one measure group, located by database, cube and measure group name on the
 * context's AMO server. Only the group's own Measure objects are read, so calculated members of
 * the MDX script are not part of the result. Each measure becomes a SourceMeasureItem, in
 * collection order.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the measures of one measure group of a cube.
	/// </summary>
	[Serializable]
	public class MeasuresFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceMeasureItem> _Measures;
		private readonly string _Database;
		private readonly string _Cube;
		private readonly string _MeasureGroup;

		public MeasuresFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube, string aMeasureGroup)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
			_MeasureGroup = aMeasureGroup;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceMeasureItem> Measures
		{
			get { return _Measures; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// Assigned before the lookups, so an unresolved name leaves Measures empty behind the
			// exception.
			_Measures = new SourceObjectsCollection<SourceMeasureItem>();
			foreach (Measure measure in aContext.AMOServer.Databases.GetByName(_Database).Cubes.GetByName(_Cube).MeasureGroups.GetByName(_MeasureGroup).Measures)
				_Measures.Add(new SourceMeasureItem(measure));
		}
	}
}
