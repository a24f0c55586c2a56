/*
 * Lists the measure groups of one cube, found by database and cube name on the context's AMO
 * server, with one SourceMeasureGroupItem per MeasureGroup in collection order. Like the other AMO
 * fetch actions it gives the base a null ASAccessInfo, whereas MembersFetchAction passes the
 * caller's access info and reads through ADOMD.
 */
using System;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	/// <summary>
	/// Reads the measure groups of one cube.
	/// </summary>
	[Serializable]
	public class MeasureGroupsFetchAction : ActionBase
	{
		private SourceObjectsCollection<SourceMeasureGroupItem> _MeasureGroups;
		private readonly string _Database;
		private readonly string _Cube;

		public MeasureGroupsFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
		}

		/// <summary>
		/// Null until the action has run.
		/// </summary>
		public SourceObjectsCollection<SourceMeasureGroupItem> MeasureGroups
		{
			get { return _MeasureGroups; }
		}

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			// Created ahead of the lookups, so a failed name leaves it empty.
			_MeasureGroups = new SourceObjectsCollection<SourceMeasureGroupItem>();
			foreach (MeasureGroup measureGroup in aContext.AMOServer.Databases.GetByName(_Database).Cubes.GetByName(_Cube).MeasureGroups)
				_MeasureGroups.Add(new SourceMeasureGroupItem(measureGroup));
		}
	}
}
