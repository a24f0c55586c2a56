/*
 * Reads the MDX script of one cube from an Analysis Services database through the AMO server held
 * by the execution context. ExecuteImplementation joins the text of every script command into
 * Scripts, one command per line. It also records a CalculationSettings entry for each calculated
 * member name not already in the list. Callers read both properties after the action has run;
 * Scripts stays null until then.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;

using OlapFramework.Olap.DataPortal;

using Microsoft.AnalysisServices;

#endregion

namespace OlapFramework.Olap.LocalCubes.Generation.Configuration.Source.Actions
{
	[Serializable]
	public class ScriptsFetchAction : ActionBase
	{
		#region Fields (4) 

		private List<CalculationSettings> _CalculationSettings;
		private readonly string _Cube;
		private readonly string _Database;
		private string _Scripts;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// No access info is passed to the base; the database and cube names are kept for the
		/// lookup at execution time.
		/// </summary>
		public ScriptsFetchAction(string aServer, ASServerVersion aServerVersion, string aDatabase, string aCube)
			: base(aServer, aServerVersion, aDatabase, (ASAccessInfo)null)
		{
			_Database = aDatabase;
			_Cube = aCube;
		}

		#endregion Constructors 

		#region Properties (2) 

		public List<CalculationSettings> CalculationSettings
		{
			get { return _CalculationSettings ?? (_CalculationSettings = new List<CalculationSettings>()); }
		}

		public string Scripts
		{
			get { return _Scripts; }
		}

		#endregion Properties 

		#region Methods (1) 

		protected override void ExecuteImplementation(OlapExecutionContext aContext)
		{
			Database db = aContext.AMOServer.Databases.GetByName(_Database);
			Cube cube = db.Cubes.GetByName(_Cube);
			StringBuilder sb = new StringBuilder();

			foreach (MdxScript mdxScript in cube.MdxScripts)
			{
				foreach (Command command in mdxScript.Commands)
				{
					sb.AppendLine(command.Text);
				}

				foreach (CalculationProperty calculationProperty in mdxScript.CalculationProperties)
				{
					// Only member calculations are kept, and a name already in the list is
					// skipped, so if two scripts describe the same member the first one's display
					// folder and format string win.
					if (calculationProperty.CalculationType == CalculationType.Member &&
					    CalculationSettings.Find(delegate(CalculationSettings a)
					                             { return a.Name == calculationProperty.CalculationReference; }) == null)
					{
						CalculationSettings.Add(new CalculationSettings
						                        	{
						                        		DisplayFolder = calculationProperty.DisplayFolder,
						                        		FormatString = calculationProperty.FormatString,
						                        		Name = calculationProperty.CalculationReference
						                        	});
					}

				}
			}

			_Scripts = sb.ToString();
		}

		#endregion Methods 
	}
}
